// Stand-in for Quiksoft EasyMail's Parse namespace: reads a stored MIME message (.eml/.rml) and hands on its parts
// and attachments, with the parsing done by MimeKit.
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace Quiksoft.EasyMail.Parse
{
    /// <summary>Licence key holder; the callers set a placeholder key, which the stand-in keeps.</summary>
    public static class License
    {
        public static string Key;
    }

    /// <summary>A parsed e-mail message.</summary>
    public class EmailMessage
    {
        private readonly MimeMessage objMessage;

        public EmailMessage()
        {
            objMessage = new MimeMessage();
        }

        public EmailMessage(Stream objStream)
        {
            objMessage = MimeMessage.Load(objStream);
        }

        /// <summary>Every leaf part of the message, body parts included.</summary>
        public List<EmailMessagePart> EmailMessageParts
        {
            get
            {
                var lstParts = new List<EmailMessagePart>();
                foreach (MimeEntity objEntity in objMessage.BodyParts)
                    if (objEntity is MimePart objPart) lstParts.Add(new EmailMessagePart(objPart));
                return lstParts;
            }
        }

        /// <summary>The parts sent as attachments.</summary>
        public List<Attachment> Attachments
        {
            get
            {
                var lstAttachments = new List<Attachment>();
                foreach (MimeEntity objEntity in objMessage.Attachments)
                    if (objEntity is MimePart objPart) lstAttachments.Add(new Attachment(objPart));
                return lstAttachments;
            }
        }
    }

    /// <summary>One part of a parsed message.</summary>
    public class EmailMessagePart
    {
        protected readonly MimePart objPart;

        internal EmailMessagePart(MimePart objPart)
        {
            this.objPart = objPart;
        }

        /// <summary>The Content-ID header as sent (with its angle brackets), or "".</summary>
        public string ContentID
        {
            get { return objPart.Headers[HeaderId.ContentId] ?? ""; }
        }

        public string ContentType
        {
            get { return objPart.ContentType.MediaType; }
        }

        public string ContentSubType
        {
            get { return objPart.ContentType.MediaSubtype; }
        }

        /// <summary>Writes the decoded content of the part to the stream.</summary>
        public void DecodePart(Stream objStream)
        {
            objPart.Content.DecodeTo(objStream);
        }
    }

    /// <summary>An attachment of a parsed message.</summary>
    public class Attachment : EmailMessagePart
    {
        internal Attachment(MimePart objPart) : base(objPart)
        {
        }

        public string Filename
        {
            get { return objPart.FileName ?? ""; }
        }

        /// <summary>Writes the decoded attachment to a file.</summary>
        public void Save(string strFileName, bool boolOverwrite)
        {
            using (var objFile = new FileStream(strFileName, boolOverwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
                DecodePart(objFile);
        }
    }
}

namespace Quiksoft.EasyMail.SMTP
{
    /// <summary>Stand-in for EasyMail SMTP's licence key holder (nothing is sent through SMTP).</summary>
    public static class License
    {
        public static string Key;
    }

    /// <summary>A message to compose; the fax dialog holds one and sends nothing through it.</summary>
    public class EmailMessage
    {
    }
}

namespace Quiksoft.EasyMail.SSL
{
    /// <summary>Stand-in for EasyMail SSL's licence key holder.</summary>
    public static class License
    {
        public static string Key;
    }
}
