/*
 * Type-ahead combo box that completes typed text to the first item starting with it, ignoring case
 * and the items' surrounding spaces, and highlights the completed part so further typing replaces
 * it. OnKeyUp does the completion and, when MustBeValid is set, strips a keystroke that leaves no
 * match; OnKeyPress moves on with Enter, swallows repeated presses through the KeyRelease flag and
 * checks text on Ctrl+V. OnLeave completes or clears text that matches no item, and Escape closes
 * the form holding the combo.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Relate.Controls;


namespace Relate.Controls
{
    public class RelateReportCombo : System.Windows.Forms.ComboBox
    {
        private System.ComponentModel.Container components = null;

        public RelateReportCombo()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.Font = new System.Drawing.Font("Tahoma", 8);

            this.KeyDown += new KeyEventHandler(OnKeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnKeyPress);
            this.KeyUp += new KeyEventHandler(OnKeyUp);
            this.Leave += new System.EventHandler(OnLeave);
            this.Resize += new System.EventHandler(OnResize);
            this.Move += new System.EventHandler(OnMove);
            this.TextChanged += new System.EventHandler(OnTextChanged);

        }

        #region Additional Props/Methods
        string strMessage = "";
        bool boolMessage = false;
        bool boolMustbeValid = true;

        [System.ComponentModel.Category("Relate")]
        public bool ShowMessage
        {
            get { return boolMessage; }
            set { boolMessage = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public string Message
        {
            get { return strMessage; }
            set { strMessage = value; }
        }

        [System.ComponentModel.Category("Relate")]
        [System.ComponentModel.Description("Whether Data Types must be Validated")]
        public bool MustBeValid
        {
            get { return boolMustbeValid; }
            set { boolMustbeValid = value; }
        }

        #endregion

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        private void OnResize(System.Object Sender, EventArgs e)
        {
        }

        private void OnMove(System.Object Sender, EventArgs e)
        {
        }

        private void OnTextChanged(object Sender, System.EventArgs e)
        {
        }

        private void MakeReadOnly()
        {
            MakeReadWrite();
            Visible = false;
        }


        private void MakeReadWrite()
        {
            Visible = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {


        }


        private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape closes the containing form when the top-level control is a Form; the rest of
            // the handler still runs afterwards.
            if (e.KeyData == System.Windows.Forms.Keys.Escape)
                if ((TopLevelControl as System.Windows.Forms.Form) is System.Windows.Forms.Form)
                    (TopLevelControl as System.Windows.Forms.Form).Close();

            try
            {
                // Backspace is left alone so the user can delete characters without the text being
                // completed again.
                if (e.KeyCode != System.Windows.Forms.Keys.Back)
                {
                    if (Text == "") { return; }
                    // Empty text, or text that already equals an item exactly, needs no
                    // completion.
                    if (Items.IndexOf(Text) > -1) { return; }

                    int c, index = -1, len = 0;
                    string strVal = null;
                    string strItem = null;

                    len = Text.Length;
                    strVal = Text;
                    for (c = 0; c < Items.Count; c++)
                    {
                        // Each item is trimmed and cut to the typed length, then compared
                        // case-insensitively, which makes this a prefix match; the first matching
                        // item wins.
                        strItem = Items[c].ToString().Trim();
                        if (strItem.Length > len)
                            strItem = strItem.Substring(0, len);
                        if (strItem.ToUpper() == strVal.ToUpper())
                        {
                            index = c;
                            break;
                        }
                    }

                    if (index > -1)
                    {
                        // Selecting the item replaces Text with the full entry, then the part
                        // after what was typed is highlighted. Example: items 'Apple' and
                        // 'Banana', typed 'ba' gives len 2, 'Banana' is chosen and Select(2, 4)
                        // highlights 'nana'.
                        SelectedIndex = index;
                        if (len >= 0 && Text.Trim().Length - len >= 0)
                            Select(len, Text.Trim().Length - len);
                    }
                    else if (MustBeValid)
                    {
                        // No item starts with the text: caret is one left of the cursor, the spot
                        // of a character just typed at the cursor, and the text is first cut back
                        // by its last character.
                        int caret = SelectionStart - 1;
                        string strTyped = Text;

                        len--;
                        Text = strVal.Substring(0, len);
                        if (Text == "") { return; }
                        if (Items.IndexOf(Text) > -1)
                        {
                            if (len >= 0)
                                Select(len, 0);
                            return;
                        }

                        // Removes the character at caret and keeps len characters. Example: 'abxc'
                        // with the cursor after 'x' gives caret 2 and len 3, so 'ab' + 'c' =
                        // 'abc'; a caret of 0 or less empties the text.
                        if (caret > 0)
                            strTyped = strTyped.Substring(0, caret) + strTyped.Substring(caret + 1, len - caret);
                        else
                            strTyped = "";

                        Text = strTyped;
                        strVal = Text;
                        // The shortened text is searched again with the same prefix rule; if it
                        // still matches nothing, it is left as shortened.
                        for (c = 0; c < Items.Count; c++)
                        {
                            strItem = Items[c].ToString().Trim();
                            if (strItem.Length > len)
                                strItem = strItem.Substring(0, len);
                            if (strItem.ToUpper() == strVal.ToUpper())
                            {
                                index = c;
                                break;
                            }
                        }

                        if (index > -1)
                        {
                            SelectedIndex = index;
                            if (len >= 0 && Text.Trim().Length - len >= 0)
                                Select(len, Text.Trim().Length - len);
                        }
                    }
                }

                // Return removes the highlight so the completed entry is no longer selected.
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                    Select(0, 0);
            }
            finally
            {
                // Re-arms KeyRelease in every case, including the early returns, so the next
                // KeyPress is accepted.
                KeyRelease = true;
            }
        }
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

	    /// <summary>
	    /// Cleared by the first KeyPress and set again in OnKeyUp; while it is false, further
	    /// KeyPress events, such as those from a held-down key, are discarded.
	    /// </summary>
	    private bool KeyRelease = true;
	    private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	    {
	        if (e.KeyChar == (char)13)
	        {
                // Enter moves focus forward within the parent, considering nested controls and not
                // only tab stops, without wrapping past the last control.
                Parent.SelectNextControl(this, true, false, true, false);
            }
            else if (KeyRelease)
            {
                KeyRelease = false;
            }
            else
            {
                e.Handled = true;
                return;
            }

			if (MustBeValid)
			{
				// Character 22 is what Ctrl+V produces; the current Text is then completed to the
				// first prefix match, or cleared when nothing matches.
				if (System.Convert.ToInt16(e.KeyChar) == 22)
				{
					if (Text == "") { return; }
					if (Items.IndexOf(Text) > -1) { return; };
					int c, index = -1, len = 0;
					string strVal = null;
					string strItem = null;
					len = Text.Length;
					strVal = Text;
					for (c = 0; c < Items.Count; c++)
					{
						strItem = Items[c].ToString().Trim();
						if (strItem.Length > len)
							strItem = strItem.Substring(0,len);
						if (strItem.ToUpper() == strVal.ToUpper())
						{
							index = c;
							break;
						}

					}

					if (index > - 1)
					{
						SelectedIndex = index;
						if (len >= 0 && Text.Trim().Length - len >= 0)
							this.Select(len, Text.Trim().Length - len);
					}
					else
					{
						
						Text = "";
						}
							
				}
			}
		}

		private void OnLeave(object sender, System.EventArgs e)
		{
			// Without MustBeValid any text may stay; empty text or an exact item needs no check
			// either.
			if (!MustBeValid) { return; }
			if (Text == "") { return; }
			if (Items.IndexOf(Text) > -1) { return; };

			int c, index = -1, len = 0;
			string strVal = null;
			string strItem = null;

			len = Text.Length;
			strVal = Text;
			for (c = 0; c < Items.Count; c++)
			{
				strItem = Items[c].ToString().Trim();
				if (strItem.Length > len)
					strItem = strItem.Substring(0, len);
				if (strItem.ToUpper() == strVal.ToUpper())
				{
					index = c;
					break;
				}
			}

			if (index > -1)
			{
				SelectedIndex = index;
				if (len >= 0 && Text.Trim().Length - len >= 0)
					Select(len, Text.Trim().Length - len);
			}
			else
			{
				// Text that is not the start of any item is discarded on leave.
				Text = "";
			}
			
            // Clears the highlight left by completion; the early returns above skip this.
            Select(0, 0);
		}
    }
}
