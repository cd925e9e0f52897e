/*
 * Carries an entity update message to entity uplift event handlers. The message is fixed at
 * construction and exposed read-only, though handlers can still change the message itself.
 */
#region USING DIRECTIVES

using System;

#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	public class EntityUpliftEventArguments : EventArgs
	{
		#region ATTRIBUTES

		private EntityUpdateMessageBase _message;

		#endregion

		#region PROPERTIES

		public virtual EntityUpdateMessageBase EntityTransferData
		{
			get
			{
				return _message;
			}
		}

		#endregion

		#region CONSTRUCTORS

		///<summary>
		/// <para>
		///	The constructor.
		///</para>
		///</summary>
		public EntityUpliftEventArguments(EntityUpdateMessageBase message)
		{
			_message = message;
		}
		#endregion
	}
}
