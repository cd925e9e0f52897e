using System.Windows.Forms;

namespace Garrirel.SharedNET.UI
{
	/// <summary>
	/// Text box that masks its input as a password.
	/// </summary>
	public class PasswordTextBox : System.Windows.Forms.TextBox
	{
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams paramss = base.CreateParams;
				// 0x20 is the Win32 ES_PASSWORD edit style, so input is masked natively.
				paramss.Style |= 0x20;
				return paramss;
			}
		}
	}
}
