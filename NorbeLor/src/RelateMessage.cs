/*
 * Shows the application's modal dialogs through MessageBox and hands the user's choice back to the
 * caller as a DialogResult or bool. Most texts go through RelateFunctions.ReadXml before display.
 * The delete, invalid and enter prompts are built from several such pieces plus raw arguments. All
 * members are static, and the three strCustom fields are shared scratch buffers that each prompt
 * builder resets and rebuilds. Errors with an operation name go to frm_ErrorDlg instead of
 * MessageBox.
 */
using System;
using System.Windows.Forms;

namespace NorbeLor
{
	public class RelateMessage
	{

		
		#region Variables

		/// <summary>
		/// These default texts are never shown directly; each is passed through
		/// RelateFunctions.ReadXml at display time.
		/// </summary>
		static string strDelete="Are you sure you want to delete this record?";
		static string strSaveChanges="Do you want to save changes you have made?";
        /// <summary>
        /// The embedded \n sequences break the dialog text into separate lines, with a blank line
        /// before the question.
        /// </summary>
        static string strMsgNameChange = "This Name is shared between other entities.\nChanging this Name will affect other entities who share this Name.\n\nDo you want to create a new Name?";
        static string strMsgAddressChange = "This Address is shared between other entities.\nChanging this Address will affect other entities who share this Address.\n\nDo you want to create a new Address?";

		/// <summary>
		/// These hold only the most recently built prompt; every method that uses one clears it
		/// first, so no text carries over between calls.
		/// </summary>
		static string strCustomDelete;
		static string strCustomInValid;
		static string strCustomEnter;

		#endregion

		#region Constructor, Destructor for RelateMessage class

		/// <summary>
		/// This holds no state because every member is static, so callers never need an instance.
		/// </summary>
		public RelateMessage()
		{
	
		}

		#endregion



		#region MsgError
        public static void MsgError(String strMsg)
        {
            // This offers only OK and returns nothing, so the caller cannot react to the user's
            // choice.
            MessageBox.Show(RelateFunctions.ReadXml(strMsg), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
		#endregion

		#region MsgInformation
        public static void MsgInformation(String strMsg)
        {
            MessageBox.Show(RelateFunctions.ReadXml(strMsg), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
		#endregion

		#region MsgConfirmation
        public static System.Windows.Forms.DialogResult MsgConfirmation(String strMsg)
        {
            // This returns DialogResult.Yes or DialogResult.No, and the caller must compare the
            // result itself.
            return MessageBox.Show(RelateFunctions.ReadXml(strMsg), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
		#endregion

		#region MsgOkCancel
        public static System.Windows.Forms.DialogResult MsgOkCancel(String strMsg)
        {
            return MessageBox.Show(RelateFunctions.ReadXml(strMsg), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
		#endregion
		
		#region MsgWarning
        public static void MsgWarning(String strMsg)
        {
            MessageBox.Show(RelateFunctions.ReadXml(strMsg), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
		#endregion

		#region MsgDelete
        public static bool MsgDelete()
        {
            // Button2 makes No the default, so pressing Enter does not confirm the delete; only an
            // explicit Yes returns true.
            if (MessageBox.Show(RelateFunctions.ReadXml(strDelete), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		#endregion

		#region MsgDelete
        public static bool MsgDelete(String strMsg)
        {
            strCustomDelete = "";
            // The result is the translated prefix, a space, the translated strMsg and "?". For
            // strMsg "Customer" it reads "<prefix> <Customer text>?".
            strCustomDelete = RelateFunctions.ReadXml("Are you sure you want to delete this") + " ";
            strCustomDelete = strCustomDelete + RelateFunctions.ReadXml(strMsg) + "?";

            if (MessageBox.Show(strCustomDelete, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        #region DeleteRecurrence
        public static bool DeleteRecurrence(String strMsg)
        {
            strCustomDelete = "";
            // This reverses MsgDelete(String): the caller's message comes first on its own line,
            // and the generic question follows it.
            strCustomDelete = RelateFunctions.ReadXml(strMsg) +"\n";
            strCustomDelete = strCustomDelete + RelateFunctions.ReadXml("Are you sure you want to delete this") + "?";

            if (MessageBox.Show(strCustomDelete, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
  
  
        #region MsgDelete
        public static bool MsgDelete(String strMsg, String strCode)
        {
            strCustomDelete = "";
            strCustomDelete = RelateFunctions.ReadXml("Are you sure you want to delete this") + " ";
            // strCode is appended untranslated after the translated strMsg. For ("Invoice",
            // "INV01") the text ends "<Invoice text> INV01?".
            strCustomDelete = strCustomDelete + RelateFunctions.ReadXml(strMsg) + " " + strCode + "?";
            if (MessageBox.Show(strCustomDelete, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region MsgSaveChanges
        public static System.Windows.Forms.DialogResult MsgSaveChanges()
        {
            // Yes is the default here, so Enter means save, and callers must also handle
            // DialogResult.Cancel.
            return MessageBox.Show(RelateFunctions.ReadXml(strSaveChanges), "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region MsgInvalid
        public static System.Windows.Forms.DialogResult MsgInvalid(String strInValidCode)
        {
            strCustomInValid = "";
            // Only the word before the code is translated; strInValidCode is shown exactly as
            // passed.
            strCustomInValid = RelateFunctions.ReadXml("Invalid") + " ";
            strCustomInValid += strInValidCode;
            return MessageBox.Show(strCustomInValid, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region MsgEnter
        public static System.Windows.Forms.DialogResult MsgEnter(String strEnter)
        {
            strCustomEnter = "";
            strCustomEnter = RelateFunctions.ReadXml("Enter") + " ";
            // Unlike MsgInvalid, both the prefix and the caller's text go through ReadXml.
            strCustomEnter += RelateFunctions.ReadXml(strEnter);
            return MessageBox.Show(strCustomEnter, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region MsgRetryCancel
        public static System.Windows.Forms.DialogResult MsgRetryCancel(String ErrorMessage)
        {
            // This returns DialogResult.Retry or DialogResult.Cancel, despite the Information
            // caption and icon.
            return MessageBox.Show(RelateFunctions.ReadXml(ErrorMessage),"Information", MessageBoxButtons.RetryCancel,MessageBoxIcon.Information);
        }
        #endregion
 
        #region ShowException
        public static void ShowException(string strOperation, string strErrorMessage)
        {
            frm_ErrorDlg oErrorDlg = new frm_ErrorDlg(strOperation, strErrorMessage);

            // ShowDialog blocks until the dialog closes, so Dispose runs only afterwards; a form
            // shown modally is not disposed on close.
            oErrorDlg.ShowDialog();

            oErrorDlg.Dispose();

        }
        #endregion


        #region MsgNameChange
        public static System.Windows.Forms.DialogResult MsgNameChange()
        {
            // Yes answers the question "create a new Name?", No keeps the shared Name, and Cancel
            // must be handled separately by the caller.
            return MessageBox.Show(RelateFunctions.ReadXml(strMsgNameChange), "Name Change Confirmation", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region MsgAddressChange
        public static System.Windows.Forms.DialogResult MsgAddressChange()
        {
            // The result has the same meaning as MsgNameChange, but for a shared Address.
            return MessageBox.Show(RelateFunctions.ReadXml(strMsgAddressChange), "Address Change Confirmation", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region MsgReset
        public static bool MsgReset(String strMsg)
        {
            strCustomDelete = "";
            // This text bypasses ReadXml and reuses the strCustomDelete buffer. strMsg is inserted
            // as-is, and the default button is No.
            strCustomDelete = "Are you sure you want to give administrative access right to ";
            strCustomDelete = strCustomDelete + strMsg + "?";

            if (MessageBox.Show(strCustomDelete, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                return true;
            else
                return false;
        }
        #endregion
    }
}
