using System;

namespace RelateTAPI
{
	/// <summary>
	/// The telephony settings of the phone dialog, which keeps them under its REG_PATH
	/// (Software\Relate Software\RelateTAPI\). The dialog declares the object and calls no member.
	/// </summary>
	public class TAPISettings
	{
	}
}
