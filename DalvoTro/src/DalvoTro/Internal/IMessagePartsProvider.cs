/*
 * These interfaces let code read or replace a message's part collection or its text.
 */
using DalvoTro.Common;


namespace DalvoTro.Internal
{
    internal interface IMessagePartsProvider
    {
        MessagePartCollection MessageParts { get; set; }
    }

    internal interface IMessageTextProvider
    {
        string Text { get; set; }
    }
}
