#region USING DIRECTIVES


#endregion

namespace Garrirel.Integration.Framework.Base.Messages
{
	///<summary>
	///<para>
	///	<b>EntityTransferRequest</b> message is for requesting Entity.
	///</para>
	///</summary>
	public abstract class EntityTransferMessageBase : EntityUpliftMessageBase
	{

	}
}
