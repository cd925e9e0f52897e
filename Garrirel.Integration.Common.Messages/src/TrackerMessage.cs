namespace Garrirel.Integration.Common.Messages {
    using System;
    using System.Xml.Serialization;
    using Garrirel.Integration.Common;
    using Garrirel.Integration.Common.Metadata;
    using Garrirel.Integration.Framework;
    using Garrirel.Integration.Framework.Base.Messages;
    using Garrirel.Integration.Framework.Functions;
    using Garrirel.Integration.Common.TrackerData;
    using Garrirel.Integration.Framework.Interfaces;

	/// <summary>
	/// Message to retrieve and manipulate tracker (checklist) information for
	/// a given tax year and entity.
	/// </summary>
	[Serializable()]
    [XmlRoot(Namespace = "http://www.garrirel.example/Integration/")]
    public class TrackerMessage : TrackerMessageBase {
		#region EntityId
		/// <summary>
		/// Id of the entity for which the tracker list is returned.
		/// </summary>
		[XmlIgnore()]
		public override string EntityId {
			get {
                // Returns null when no id was stored; the cast yields null rather than throwing if
                // a non-string value sits under this key.
                object obj = Get("EntityId");
                return obj as string;
			}
			set {
                Set("EntityId", value);
			}
		}
		#endregion EntityId

        #region EntityType
        /// <summary>
        /// Type of entity for which to return the tracker list data.
        /// </summary>
        [XmlIgnore()]
        public override EntityType EntityType {
            get {
                object obj = Get("EntityType");
                // On first read the default enum value is stored, so later reads and serialization
                // see an explicit value rather than a missing one.
                if (obj == null) {
                    obj = default(EntityType);
                    Set("EntityType", obj);
                }
                return (EntityType)obj;
            }
            set {
                Set("EntityType", value);
            }
        }
        #endregion EntityType

        #region TaskID
        /// <summary>
        /// The ID of a task.
        /// <para>
        /// The ID of the task to show or insert a new task (if null (missing)) 
        /// above the task with the given ID.
        /// <b>NOTE</b> New tasks are new tasks created by this method and not
        /// derived from templates (TemplateID not null (missing)).
        /// </para>
        /// </summary>
        [XmlIgnore()]
        public override string TaskID {
            get {
                // Null means no task id was given, which the summary treats as a request to insert
                // a new task rather than show an existing one.
                return Get("TaskID") as string;
            }
            set {
                Set("TaskID", value);
            }
        }
        #endregion TaskID

        #region TemplateID
        /// <summary>
        /// The ID of a template task.
        /// <para>
        /// The ID of the template to use when constructing a new task in XPS
        /// for display.
        /// <b>NOTE</b> If a new task derived from a template is inserted also TaskID 
        /// should be both used and be not null (missing).
        /// </para>
        /// <para>
        /// This TemplateID can be ignored if a new task above an existing one 
        /// should be inserted (TaskID is not null (missing)).
        /// </para>
        /// </summary>
        [XmlIgnore()]
        public override string TemplateID {
            get {
                // Null when absent; a template id only matters when a new task is built from a
                // template.
                return Get("TemplateID") as string;
            }
            set {
                Set("TemplateID", value);
            }
        }
        #endregion TemplateID

        #region InsertAfterTaskID
        /// <summary>
        /// The ID of a task to insert the new task behind.
        /// <para>
        /// The ID of a task to insert the new task behind (if not null (missing)) or
        /// the task to edit to save data to when create is false.
        /// </para>
        /// </summary>
        [XmlIgnore()]
        public override string InsertAfterTaskID {
            get {
                // Null when absent, in which case no insertion point after an existing task is
                // given.
                return Get("InsertAfterTaskID") as string;
            }
            set {
                Set("InsertAfterTaskID", value);
            }
        }
        #endregion InsertAfterTaskID

        #region TaxYear
        /// <summary>Tax year for which to return tracker data.</summary>
        [XmlIgnore()]
        public override int TaxYear {
            get {
                object obj = Get("TaxYear");
                // A missing tax year reads as zero and is stored as zero, so callers cannot tell
                // an unset year from an explicit zero.
                if (obj == null) {
                    obj = 0;
                    Set("TaxYear", obj);
                }
                return (int)obj;
            }
            set {
                Set("TaxYear", value);
            }
        }
        #endregion TaxYear

        #region TrackerData
        /// <summary><see cref="TrackerData"/> to save (insert or update) to XPS.</summary>
        [XmlIgnore()]
        public override TrackerData TrackerData {
            get {
                object obj = Get("TrackerData");
                // A fresh empty TrackerData is created and stored on first read, so callers can
                // fill it in place and the changes stay in the message.
                if (obj == null) {
                    obj = new TrackerData();
                    Set("TrackerData", obj);
                }
                return (TrackerData)obj;
            }
            set {
                Set("TrackerData", value);
            }
        }
        #endregion TrackerData
    }
}
