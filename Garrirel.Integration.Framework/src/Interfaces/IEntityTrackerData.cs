/*
 * Describes a tracker message with read-only result, entity and timestamp fields, settable task,
 * template, insert-after task and tax year values, the TrackerData payload, and a string-keyed
 * indexer for extra values.
 */
using System;
using Garrirel.Integration.Common.TrackerData;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IEntityTrackerData
    {
        MessageResult Result { get; }
        string ResultDetails { get; }
        EntityType EntityType { get; }
        string EntityId { get; }
        string ServiceProviderId { get; }
        DateTime ClientTimeStamp { get; }
        DateTime ServerTimeStamp { get; }
        string TaskID { get; set; }
        string TemplateID { get; set; }
        string InsertAfterTaskID { get; set; }
        int TaxYear { get; set; }
        object this[string key] { get; set; }
        TrackerData TrackerData { get; set; }
    }
}
