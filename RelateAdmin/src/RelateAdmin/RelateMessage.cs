/*
 * Static helpers that show Windows Forms message boxes with fixed captions and icons, so callers
 * pass only the text and get back either the DialogResult or a bool. Several helpers build their
 * prompt by joining a fixed prefix to the caller's words in one of three static string fields, and
 * each call overwrites that field before showing it. The other prompts are fixed strings held in
 * static fields. The delete and reset confirmations make No the default button, so pressing Enter
 * declines.
 */
using System.Windows.Forms;

namespace RelateAdmin
{
	public class RelateMessage
	{
        /// <summary>
        /// Fixed prompts shown by the parameterless MsgDelete and by MsgSaveChanges.
        /// </summary>
        private static string  strDelete=" Are you sure you want to delete this record?";
        private static string  strSaveChanges=" Do you want to save changes you have made?";

        /// <summary>
        /// Buffers for built prompts. strCustomDelete is shared by the MsgDelete overloads,
        /// MsgReset and MsgResetUI, and each call rebuilds it in full, so no text carries over
        /// between calls.
        /// </summary>
        private static string  strCustomDelete;
        private static string  strCustomInValid;
        private static string  strCustomEnter;
        
        /// <summary>
        /// Shown by MsgNameChange and MsgAddressChange. The text asks whether to create a new Name
        /// or Address, so a Yes answer means create a new one rather than edit the shared one.
        /// </summary>
        private static string strMsgNameChange="This Name is shared between other entities.\nChanging this Name will affect other entities who share this Name.\n\nDo you want to create a new Name?";
        private static string strMsgAddressChange="This Address is shared between other entities.\nChanging this Address will affect other entities who share this Address.\n\nDo you want to create a new Address?";
        
		/// <summary>
		/// All other members are static, so callers need no instance.
		/// </summary>
		public RelateMessage()
		{
		}

        public static void MsgError (string strMsg)
        {
			MessageBox.Show (strMsg,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error );
        }

        public static void MsgInformation (string strMsg)
        {
			MessageBox.Show (strMsg,"Information",MessageBoxButtons.OK,MessageBoxIcon.Information );
        }

        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No.
        /// </summary>
        public static DialogResult MsgConfirmation (string strMsg)
        {
     		return MessageBox.Show (strMsg,"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question );
		}

        /// <summary>
        /// Returns DialogResult.OK or DialogResult.Cancel.
        /// </summary>
        public static DialogResult MsgOkCancel (string strMsg)
        {
			return MessageBox.Show (strMsg,"Confirm",MessageBoxButtons.OKCancel,MessageBoxIcon.Question ); 
		}

        public static void MsgWarning (string strMsg)
        {
			MessageBox.Show (strMsg,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning  );       
        }
        
        public static bool MsgDelete ()
        {
    		// Button2 makes No the default button, so pressing Enter returns false and only an
    		// explicit Yes returns true.
    		if (MessageBox .Show (strDelete,"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon .Question ,MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
			{
				return true;	
			}
			else
			{
				return false;
			}
       }

        /// <summary>
        /// Example: MsgDelete("record") asks "Are you sure you want to delete this record?", with
        /// No as the default.
        /// </summary>
        public static bool MsgDelete (string strMsg)
        {
            strCustomDelete = "";
            strCustomDelete = "Are you sure you want to delete this " ;
           	strCustomDelete = strCustomDelete + strMsg + "?";
            if (MessageBox .Show (strCustomDelete,"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon .Question ,MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
			{
				return true;	
			}
			else
			{
				return false;
			}
        }

        /// <summary>
        /// Appends the given name to the administrative-access question, and returns true only for
        /// Yes, with No as the default button.
        /// </summary>
        public static bool MsgReset (string strMsg)
        {
            strCustomDelete = "";
            strCustomDelete = "Are you sure you want to give administrative access right to " ;
           	strCustomDelete = strCustomDelete + strMsg + "?";
            if (MessageBox .Show (strCustomDelete,"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question ,MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
                return true;	
			else
				return false;
        }
        
        /// <summary>
        /// Takes the whole action phrase, so MsgResetUI("reset the layout") asks "Are you sure you
        /// want to reset the layout?".
        /// </summary>
        public static bool MsgResetUI (string strMsg)
        {
            strCustomDelete = "";
            strCustomDelete = "Are you sure you want to " ;
           	strCustomDelete = strCustomDelete + strMsg + "?";
            if (MessageBox .Show (strCustomDelete,"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question ,MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
                return true;	
			else
				return false;
        }
        
        /// <summary>
        /// Puts a space between the two parts, so MsgDelete("Customer", "C01") asks "Are you sure
        /// you want to delete this Customer C01?".
        /// </summary>
        public static bool MsgDelete (string strMsg,string strCode)
        {
            strCustomDelete = "";
            strCustomDelete = "Are you sure you want to delete this " ;
           	strCustomDelete = strCustomDelete + strMsg + " " + strCode +  "?";
            if (MessageBox .Show (strCustomDelete,"Confirm",MessageBoxButtons.YesNo ,MessageBoxIcon .Question ,MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
				return true;
			else
				return false;
        }

        /// <summary>
        /// Yes is the default button here, and Cancel is a third result distinct from No.
        /// </summary>
        public static DialogResult MsgSaveChanges ()
        {
    		return MessageBox .Show (strSaveChanges,"Confirm",MessageBoxButtons.YesNoCancel ,MessageBoxIcon .Question,MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Prepends "Invalid ", so MsgInvalid("Code") shows "Invalid Code" in an OK-only box.
        /// </summary>
        public static DialogResult MsgInvalid (string strInValidCode)
        {
            strCustomInValid ="";
            strCustomInValid = "Invalid ";
            strCustomInValid = strCustomInValid + strInValidCode;
			return MessageBox.Show (strCustomInValid,"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

        /// <summary>
        /// Prepends "Enter ". The restore dialog passes "or Select Database Name" to show "Enter or
        /// Select Database Name".
        /// </summary>
        public static DialogResult MsgEnter (string strEnter)
        {
            strCustomEnter = "";
            strCustomEnter = "Enter ";
            strCustomEnter = strCustomEnter + strEnter;
			return MessageBox.Show (strCustomEnter,"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
        
        /// <summary>
        /// Returns Retry or Cancel, so a caller can repeat an operation while Retry is chosen.
        /// </summary>
        public static DialogResult MsgRetryCancel (string ErrorMessage )
        {
 			return MessageBox.Show (ErrorMessage,"Information",MessageBoxButtons.RetryCancel ,MessageBoxIcon.Information  );                
        }
        
        /// <summary>
        /// Unlike the delete prompts, Yes is the default button here.
        /// </summary>
        public static DialogResult MsgNameChange ()
        {
    		return MessageBox .Show (strMsgNameChange,"Name Change Confirmation",MessageBoxButtons.YesNo,MessageBoxIcon.Question ,MessageBoxDefaultButton.Button1);
        }

        public static DialogResult MsgAddressChange ()
        {
    		return MessageBox .Show (strMsgAddressChange,"Address Change Confirmation",MessageBoxButtons.YesNo,MessageBoxIcon.Question ,MessageBoxDefaultButton.Button1);
        }

	}
}
