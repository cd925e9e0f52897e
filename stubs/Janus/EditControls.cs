// Stand-in for Janus.Windows.EditControls (Janus WinForms controls): UIButton, UICheckBox and the combo boxes derive
// from the WinForms Button, CheckBox and ComboBox; only the members the callers use are added.
using System;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    public class UIButton : Button
    {
    }

    public class UICheckBox : CheckBox
    {
    }

    public enum ComboStyle
    {
        Combo,
        DropDownList
    }

    /// <summary>An entry of a UIComboBox: a value shown by its text.</summary>
    public class UIComboBoxItem
    {
        public UIComboBoxItem()
        {
        }

        public UIComboBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public string Text { get; set; }

        public override string ToString()
        {
            return Text ?? (Value == null ? string.Empty : Value.ToString());
        }
    }

    public class UIComboBox : ComboBox
    {
        /// <summary>DropDownList lets the user only pick an item; Combo also takes typed text.</summary>
        public ComboStyle ComboStyle
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
            set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        /// <summary>Raised when the selected item changes, from the user or from code.</summary>
        public event EventHandler SelectedItemChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, e);
        }
    }

    public class UIComboBox2 : UIComboBox
    {
        public delegate void SpecialKeyPress();

        /// <summary>Raised when Alt+F4 is pressed while the combo has the focus.</summary>
        public event SpecialKeyPress AltF4KeyPress;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Alt | Keys.F4) && AltF4KeyPress != null)
            {
                AltF4KeyPress();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
