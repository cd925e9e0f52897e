#region USING DIRECTIVES

using System.Data;
using System.Xml.Serialization;

using Garrirel.Integration.Framework.Interfaces;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	///<summary>
	///<para>
	/// Abstract Entity Transfer base class. This is the base for messages used
	/// for transferring entity data from one provider to another.
	///</para>
	///<para>
	///	<seealso cref="Garrirel.Integration.Framework.Base.Messages.MessageBase" />
	///</para>
	///</summary>
	public abstract class EntityUpliftMessageBase : MessageBase, IEntityUpliftData
	{
		#region ATTRIBUTES

		///<summary>
		/// Holds a reference to the private delegate that the 'EntityDataRequired' 
		/// event uses to invoke call-back methods with.
		///</summary>
		private EntityUpliftEvent _entityDataRequiredMethodInvoker;

		///<summary>
		/// Holds a reference to the private delegate that the 'EntityMapped' 
		/// event uses to invoke call-back methods with.
		///</summary>
		private EntityUpliftEvent _entityMappedMethodInvoker;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Left out of XML serialization, so the table never travels inside a serialized message.
		/// </summary>
		[XmlIgnore]
		public abstract DataTable EntityTransferList { get; set; }

		#endregion

		#region EVENTS AND DELEGATES

		/// <summary>
		/// Entity Data Required delegate.
		/// </summary>
		public event EntityUpliftEvent EntityDataRequired
		{
			// Synchronized locks the instance while adding or removing, so concurrent subscribers
			// do not lose each other's delegates.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_entityDataRequiredMethodInvoker += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_entityDataRequiredMethodInvoker -= value;
			}
		}
		
		/// <summary>
		/// Entity Mapped delegate.
		/// </summary>
		public event EntityUpliftEvent EntityMapped
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_entityMappedMethodInvoker += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_entityMappedMethodInvoker -= value;
			}
		}

		/// <summary>
		/// Handlers report back by changing e, which is returned.
		/// </summary>
		public EntityUpliftEventArguments Raise_EntityDataRequired(EntityUpliftEventArguments e)
		{
			EntityUpliftEvent handler = _entityDataRequiredMethodInvoker;
			if (handler != null)
				handler(this, e);

			return e;
		}

		public EntityUpliftEventArguments Raise_EntityMapped(EntityUpliftEventArguments e)
		{
			EntityUpliftEvent handler = _entityMappedMethodInvoker;
			if (handler != null)
				handler(this, e);

			return e;
		}

		#endregion
	}
}
