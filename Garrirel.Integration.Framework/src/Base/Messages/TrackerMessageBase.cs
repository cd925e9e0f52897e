using System;
using Garrirel.Integration.Common.TrackerData;
using Garrirel.Integration.Framework.Base.Messages;
using System.Xml.Serialization;

namespace Garrirel.Integration.Framework.Base.Messages
{
	/// <summary>
	/// Summary description for TrackerMessageBase.
	/// </summary>
	[XmlType(Namespace="http://www.garrirel.example/Integration/")]
	public abstract class TrackerMessageBase : MessageBase
	{
		/// <summary>
		/// Id of the current entity
		/// </summary>
		[XmlIgnore]
		public abstract string EntityId{get;set;}
		/// <summary>
		/// Type of the current entity
		/// </summary>
		[XmlIgnore]
		public abstract EntityType EntityType{get;set;}
		/// <summary>
		/// Year/period to get the data for
		/// </summary>
		[XmlIgnore]
		public abstract int TaxYear{get;set;}
		/// <summary>
		/// Specific taskid
		/// </summary>
		[XmlIgnore]
		public abstract string TaskID{get;set;}
		/// <summary>
		/// Task id of task to insert new tasks after.
		/// </summary>
		[XmlIgnore]
		public abstract string InsertAfterTaskID{get;set;}
		/// <summary>
		/// Template id to load
		/// </summary>
		[XmlIgnore]
		public abstract string TemplateID{get;set;}
		/// <summary>
		/// TrackerData used.
		/// </summary>
		[XmlIgnore]
		public abstract TrackerData TrackerData{get; set;}
	}
}
