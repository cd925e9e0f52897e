// Stand-in for DevExpress.XtraEditors (DevExpress WinForms suite): the editors are WinForms containers around a
// TextBox (TextBoxMaskBox, reached by callers as Controls[0]) with WinForms buttons and a drop-down (ListBox,
// MonthCalendar); the simple controls derive straight from Button, CheckBox, ListBox, CheckedListBox, Label, Panel.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates the DevExpress XtraEditors controls with plain WinForms controls. Each value editor
    /// wraps a TextBox that passes keys, clicks and wheel turns to the owning editor first. Typed
    /// text is parsed into EditValue as it changes, and the value is formatted back into text on
    /// set, on leave and on property changes. Changes to Properties are pushed onto the inner
    /// WinForms parts. Drop-down editors show a ListBox or MonthCalendar inside a
    /// ToolStripDropDown.
    /// </summary>
    public class BaseControl : Control
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// Only stored here; nothing in this class shows it on hover, whereas DevExpress shows an
        /// editor's ToolTip through its tool tip controller.
        /// </summary>
        public string ToolTip { get; set; }
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
    }

    /// <summary>The inner text box of an editor; it hands keys, clicks and wheel turns to its owner first.</summary>
    [ToolboxItem(false)]
    public class TextBoxMaskBox : TextBox
    {
        readonly TextEdit owner;
        internal TextBoxMaskBox(TextEdit owner) { this.owner = owner; BorderStyle = BorderStyle.None; }
        public TextEdit OwnerEdit { get { return owner; } }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            owner.RaiseKeyDown(e);
            if (!e.Handled) base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e) { owner.RaiseKeyUp(e); if (!e.Handled) base.OnKeyUp(e); }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            owner.RaiseKeyPress(e);
            if (!e.Handled) base.OnKeyPress(e);
        }
        protected override void OnClick(EventArgs e) { base.OnClick(e); owner.RaiseClick(e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); owner.RaiseDoubleClick(e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); owner.RaiseMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); owner.RaiseMouseUp(e); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); owner.MaskBoxTextChanged(); }
        /// <summary>Wheel turns reach the MouseWheel handlers as DXMouseEventArgs; unless one marks them handled, the editor spins.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            DXMouseEventArgs args = DXMouseEventArgs.GetMouseArgs(e);
            base.OnMouseWheel(args);
            if (!args.Handled && e.Delta != 0) owner.DoSpin(e.Delta > 0);
        }
    }

    /// <summary>Base of the value editors: EditValue, Properties and Enter-moves-next.</summary>
    public class BaseEdit : BaseControl, ISupportInitialize
    {
        readonly RepositoryItem repositoryItem;
        object editValue;
        public BaseEdit()
        {
            repositoryItem = CreateRepositoryItem();
            repositoryItem.changed = OnPropertiesChanged;
            SetStyle(ControlStyles.Selectable, false);
        }
        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties { get { return repositoryItem; } }
        public bool EnterMoveNextControl { get; set; }
        public bool IsModified { get; set; }
        public string ErrorText { get; set; }
        public bool InplaceType { get; set; }
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event InvalidValueExceptionEventHandler InvalidValue;
        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) { UpdateDisplayText(); return; }
                object old = editValue;
                if (EditValueChanging != null)
                {
                    ChangingEventArgs ce = new ChangingEventArgs(old, value);
                    EditValueChanging(this, ce);
                    if (ce.Cancel) return;
                }
                if (!repositoryItem.RaiseEditValueChanging(this, old, value)) return;
                editValue = value;
                IsModified = true;
                UpdateDisplayText();
                OnEditValueChanged();
            }
        }
        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            repositoryItem.RaiseEditValueChanged(this);
        }
        /// <summary>Sets the value from the typed text without rewriting the text.</summary>
        internal void SetEditValueFromText(object value)
        {
            if (Equals(editValue, value)) return;
            editValue = value;
            IsModified = true;
            OnEditValueChanged();
        }
        internal virtual void UpdateDisplayText() { }
        /// <summary>Called after every change of Properties; applies them to the WinForms parts.</summary>
        protected virtual void OnPropertiesChanged() { }
        public virtual bool DoValidate() { return true; }
        public virtual void Reset() { EditValue = null; }
        /// <summary>
        /// Empty body, so no key reaches the editor, unlike DevExpress, where SendKey feeds the key
        /// to the editor as if typed.
        /// </summary>
        public void SendKey(object message, object args) { }
        public virtual void SelectAll() { }
        public void BeginInit() { repositoryItem.BeginInit(); }
        public void EndInit() { repositoryItem.EndInit(); }
        protected void RaiseInvalidValue(InvalidValueExceptionEventArgs e) { InvalidValue?.Invoke(this, e); }
        internal void RaiseKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Enter && e.Modifiers == Keys.None && EnterMoveNextControl && !AcceptsEnter)
            {
                DoValidate();
                Control host = Parent;
                while (host != null && !(host is ContainerControl)) host = host.Parent;
                (host ?? Parent)?.SelectNextControl(this, true, true, true, true);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        internal virtual bool AcceptsEnter { get { return false; } }
        internal void RaiseKeyUp(KeyEventArgs e) { OnKeyUp(e); }
        internal void RaiseKeyPress(KeyPressEventArgs e) { OnKeyPress(e); }
        internal void RaiseClick(EventArgs e) { OnClick(e); }
        internal void RaiseDoubleClick(EventArgs e) { OnDoubleClick(e); }
        internal void RaiseMouseDown(MouseEventArgs e) { OnMouseDown(e); }
        internal void RaiseMouseUp(MouseEventArgs e) { OnMouseUp(e); }
        protected override void OnLeave(EventArgs e)
        {
            DoValidate();
            base.OnLeave(e);
        }
    }

    /// <summary>Single-line editor over a TextBox; EditValue is the text.</summary>
    public class TextEdit : BaseEdit
    {
        readonly TextBoxMaskBox maskBox;
        bool updating;
        public TextEdit()
        {
            maskBox = new TextBoxMaskBox(this) { Dock = DockStyle.Fill };
            Controls.Add(maskBox);
            BackColor = SystemColors.Window;
            Padding = new Padding(2, 3, 2, 1);
            Size = new Size(100, 20);
            OnPropertiesChanged();
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        protected TextBoxMaskBox MaskBox { get { return maskBox; } }
        public event SpinEventHandler Spin;
        protected override Size DefaultSize { get { return new Size(100, 20); } }
        public override string Text
        {
            get { return maskBox == null ? base.Text : maskBox.Text; }
            set { if (maskBox != null) maskBox.Text = value ?? ""; else base.Text = value; }
        }
        public int SelectionStart { get { return maskBox.SelectionStart; } set { maskBox.SelectionStart = value; } }
        public int SelectionLength { get { return maskBox.SelectionLength; } set { maskBox.SelectionLength = value; } }
        public string SelectedText { get { return maskBox.SelectedText; } set { maskBox.SelectedText = value; } }
        public override void SelectAll() { maskBox.SelectAll(); }
        public void Select(int start, int length) { maskBox.Select(start, length); }
        public new void Select() { maskBox.Select(); }
        public new bool Focus() { return maskBox.Focus(); }
        public override bool Focused { get { return maskBox.Focused; } }
        public void DeselectAll() { maskBox.DeselectAll(); }
        public void ScrollToCaret() { maskBox.ScrollToCaret(); }
        public void Copy() { maskBox.Copy(); }
        public void Paste() { maskBox.Paste(); }
        public void Cut() { maskBox.Cut(); }
        public void Undo() { maskBox.Undo(); }
        public bool CanUndo { get { return maskBox.CanUndo; } }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); maskBox.Focus(); }
        /// <summary>The editor leaves the tab order through its inner box.</summary>
        protected override void OnTabStopChanged(EventArgs e) { base.OnTabStopChanged(e); if (maskBox != null) maskBox.TabStop = TabStop && Properties.AllowFocused; }
        protected override void OnCursorChanged(EventArgs e) { base.OnCursorChanged(e); maskBox.Cursor = Cursor; }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); BackColor = Enabled ? maskBox.BackColor : SystemColors.Control; }
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (maskBox == null) return;
            RepositoryItemTextEdit p = Properties;
            maskBox.ReadOnly = p.ReadOnly || (p is RepositoryItemButtonEdit b && b.TextEditStyle != TextEditStyles.Standard);
            // A MaxLength of 0 becomes the TextBox limit of 32767 characters here, while in
            // DevExpress 0 means no limit.
            maskBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            maskBox.PasswordChar = p.PasswordChar;
            maskBox.CharacterCasing = p.CharacterCasing;
            maskBox.TabStop = TabStop && p.AllowFocused;
            if (p.Appearance.Options.UseFont && p.Appearance.Font != null) maskBox.Font = p.Appearance.Font;
            if (p.Appearance.Options.UseForeColor && !p.Appearance.ForeColor.IsEmpty) maskBox.ForeColor = p.Appearance.ForeColor;
            if (p.Appearance.Options.UseBackColor && !p.Appearance.BackColor.IsEmpty) { maskBox.BackColor = p.Appearance.BackColor; BackColor = p.Appearance.BackColor; }
            if (p.Appearance.Options.UseTextOptions) maskBox.TextAlign = p.Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : p.Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            if (!Focused) UpdateDisplayText();
        }
        /// <summary>The text for the current value: NullText for no value, else the display format.</summary>
        protected virtual string FormatEditValue(object value)
        {
            if (value == null || value is DBNull) return Properties.NullText;
            return Properties.GetDisplayText(value);
        }
        /// <summary>Turns typed text into a value; false leaves the value as it was.</summary>
        protected virtual bool ParseEditText(string text, out object value) { value = text; return true; }
        internal override void UpdateDisplayText()
        {
            if (maskBox == null) return;
            updating = true;
            try { maskBox.Text = FormatEditValue(EditValue); }
            finally { updating = false; }
        }
        internal void MaskBoxTextChanged()
        {
            if (!updating)
            {
                object v;
                if (ParseEditText(maskBox.Text, out v)) SetEditValueFromText(v);
            }
            OnTextChanged(EventArgs.Empty);
        }
        /// <summary>On leaving, the text is read into the value and shown again in the display format.</summary>
        public override bool DoValidate()
        {
            object v;
            if (ParseEditText(maskBox.Text, out v))
            {
                if (!Equals(v, EditValue)) EditValue = v;
                else if (this is ButtonEdit) UpdateDisplayText();
            }
            // Always returns true, and raises neither Validating nor InvalidValue. Text that fails
            // to parse just leaves the old value. DevExpress returns false when validation fails.
            return true;
        }
        protected override void OnEnter(EventArgs e)
        {
            if ((EditValue == null || EditValue is DBNull) && Properties.NullText != "" && maskBox.Text == Properties.NullText)
            {
                updating = true; maskBox.Text = ""; updating = false;
            }
            base.OnEnter(e);
        }
        internal void DoSpin(bool up)
        {
            SpinEventArgs e = new SpinEventArgs(up);
            Spin?.Invoke(this, e);
            (Properties as RepositoryItemSpinEdit)?.RaiseSpin(this, e);
            if (!e.Handled && !Properties.ReadOnly) OnSpin(up);
        }
        /// <summary>What a spin (Up/Down key or wheel) does to the value; numeric editors step it.</summary>
        protected virtual void OnSpin(bool up) { }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && e.Modifiers == Keys.None && IsSpinKeyEditor)
            {
                DoSpin(e.KeyCode == Keys.Up);
                e.Handled = true;
            }
        }
        internal virtual bool IsSpinKeyEditor { get { return false; } }
    }

    /// <summary>Multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { MaskBox.Multiline = true; Size = new Size(100, 96); OnPropertiesChanged(); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        internal override bool AcceptsEnter { get { return Properties.AcceptsReturn; } }
        public string[] Lines { get { return MaskBox.Lines; } set { MaskBox.Lines = value; } }
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (MaskBox == null) return;
            MaskBox.Multiline = true;
            MaskBox.AcceptsReturn = Properties.AcceptsReturn;
            MaskBox.AcceptsTab = Properties.AcceptsTab;
            MaskBox.WordWrap = Properties.WordWrap;
            MaskBox.ScrollBars = Properties.ScrollBars;
        }
    }

    /// <summary>Text editor with WinForms buttons at its side.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly Panel buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };
        string shownButtons;
        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            OnPropertiesChanged();
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (buttonPanel == null) return;
            // The buttons are made again only when what they show has changed.
            string key = string.Join("|", Properties.Buttons.Select(b => b.Kind + ";" + b.DisplayText + ";" + b.Width + ";" + b.Enabled + ";" + b.Visible + ";" + (b.Image == null)));
            if (key == shownButtons) return;
            shownButtons = key;
            foreach (Control old in buttonPanel.Controls.Cast<Control>().ToList()) old.Dispose();
            int width = 0;
            for (int i = Properties.Buttons.Count - 1; i >= 0; i--)
            {
                EditorButton eb = Properties.Buttons[i];
                if (!eb.Visible) continue;
                Button b = new Button { Text = eb.DisplayText, Image = eb.Image, Enabled = eb.Enabled, Dock = DockStyle.Left, Width = eb.Width > 0 ? eb.Width : 17, FlatStyle = FlatStyle.Flat, TabStop = false, Font = new Font(FontFamily.GenericSansSerif, 6f), Tag = eb };
                b.FlatAppearance.BorderSize = 0;
                b.Click += (s, e) => OnClickButton((EditorButton)((Button)s).Tag);
                buttonPanel.Controls.Add(b);
                width += b.Width;
            }
            buttonPanel.Width = width;
        }
        /// <summary>A button click raises ButtonClick/ButtonPressed; drop-down editors open their list.</summary>
        protected virtual void OnClickButton(EditorButton button)
        {
            ButtonPressed?.Invoke(this, new ButtonPressedEventArgs(button));
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
            Properties.RaiseButtonClick(this, button);
        }
        public void PerformClick(EditorButton button) { OnClickButton(button); }
    }

    /// <summary>Button editor with a drop-down shown in a ToolStripDropDown.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        ToolStripDropDown dropDown;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        public bool IsPopupOpen { get { return dropDown != null && dropDown.Visible; } }
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Closed;
        public event CancelEventArgsHandler QueryPopUp;
        public delegate void CancelEventArgsHandler(object sender, CancelEventArgs e);
        /// <summary>The control shown in the drop-down; null means the editor has none.</summary>
        protected virtual Control CreatePopupControl() { return null; }
        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && ((e.KeyCode == Keys.Down && e.Alt) || e.KeyCode == Keys.F4)) { ShowPopup(); e.Handled = true; return; }
            base.OnKeyDown(e);
        }
        public virtual void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled) return;
            CancelEventArgs q = new CancelEventArgs();
            QueryPopUp?.Invoke(this, q);
            if (q.Cancel) return;
            Control c = CreatePopupControl();
            if (c == null) return;
            ClosePopup();
            dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            ToolStripControlHost host = new ToolStripControlHost(c) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = c.Size };
            dropDown.Items.Add(host);
            Properties.RaisePopup(this);
            Popup?.Invoke(this, EventArgs.Empty);
            dropDown.Show(this, new Point(0, Height));
            c.Focus();
        }
        /// <summary>Closes the drop-down, taking the value when accept is true.</summary>
        protected void ClosePopup(object value, bool accept)
        {
            CloseUpEventArgs e = new CloseUpEventArgs(value, accept);
            Properties.RaiseCloseUp(this, e);
            CloseUp?.Invoke(this, e);
            ClosePopup();
            if (e.AcceptValue) EditValue = e.Value;
            Closed?.Invoke(this, EventArgs.Empty);
            MaskBox.Focus();
        }
        public void ClosePopup()
        {
            if (dropDown == null) return;
            ToolStripDropDown d = dropDown;
            dropDown = null;
            d.Close();
            d.Dispose();
        }
        public void CancelPopup() { ClosePopup(); }
    }

    /// <summary>Text editor with a drop-down ListBox of Properties.Items.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }
        public object SelectedItem { get { return SelectedIndex >= 0 ? EditValue : null; } set { EditValue = value; } }
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }
        /// <summary>Typed text that matches an item's text takes that item as the value.</summary>
        protected override bool ParseEditText(string text, out object value)
        {
            foreach (object o in Properties.Items)
                if (Convert.ToString(o) == text) { value = o; return true; }
            value = text == "" ? null : text;
            return true;
        }
        protected override void OnPropertiesChanged()
        {
            if (base.Properties is RepositoryItemComboBox p && p.Sorted) p.Items.Sort();
            base.OnPropertiesChanged();
        }
        protected override Control CreatePopupControl()
        {
            ListBox list = new ListBox { IntegralHeight = false, Font = Font, BorderStyle = BorderStyle.FixedSingle };
            foreach (object o in Properties.Items) list.Items.Add(o);
            list.Size = new Size(Width, Math.Max(1, Math.Min(Properties.Items.Count, Properties.DropDownRows)) * list.ItemHeight + 4);
            list.SelectedIndex = SelectedIndex;
            list.Click += (s, e) => { if (list.SelectedIndex >= 0) ClosePopup(list.SelectedItem, true); };
            list.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && list.SelectedIndex >= 0) ClosePopup(list.SelectedItem, true);
                if (e.KeyCode == Keys.Escape) ClosePopup(null, false);
            };
            return list;
        }
    }

    /// <summary>
    /// Behaves as a plain ComboBoxEdit here, without the per-item images and values that the
    /// DevExpress ImageComboBoxEdit shows.
    /// </summary>
    public class ImageComboBoxEdit : ComboBoxEdit { }
    /// <summary>
    /// Behaves as a plain ComboBoxEdit here; typed entries are never added to Items, unlike the
    /// DevExpress MRUEdit, which adds them to its list.
    /// </summary>
    public class MRUEdit : ComboBoxEdit { }

    /// <summary>Lookup editor: the value is the ValueMember of a DataSource row, the text its DisplayMember.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEditBase(); }
        public new RepositoryItemLookUpEditBase Properties { get { return (RepositoryItemLookUpEditBase)base.Properties; } }
        /// <summary>The data source index of the current row, or -1.</summary>
        public int ItemIndex
        {
            get { return EditValue == null ? -1 : Properties.GetDataSourceRowIndex(Properties.ValueMember, EditValue); }
            set { EditValue = value < 0 ? null : Properties.GetDataSourceValue(Properties.ValueMember, value); }
        }
        public object GetSelectedDataRow() { int i = ItemIndex; return i < 0 ? null : Properties.Rows[i]; }
        public object GetColumnValue(string fieldName) { return Properties.FieldValue(GetSelectedDataRow(), fieldName); }
        public object OldEditValue { get; private set; }
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); }
        protected override string FormatEditValue(object value)
        {
            if (value == null || value is DBNull) return Properties.NullText;
            int i = Properties.GetDataSourceRowIndex(Properties.ValueMember, value);
            return i < 0 ? Properties.NullText : Properties.GetDisplayText(i);
        }
        /// <summary>Typed text picks the first row whose display text matches (ignoring case); empty text clears.</summary>
        protected override bool ParseEditText(string text, out object value)
        {
            value = null;
            if (text == "") return true;
            IList rows = Properties.Rows;
            for (int i = 0; i < rows.Count; i++)
                if (string.Equals(Properties.GetDisplayText(i), text, StringComparison.CurrentCultureIgnoreCase))
                { value = Properties.GetDataSourceValue(Properties.ValueMember, i); return true; }
            return false;
        }
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (MaskBox != null && !Focused) UpdateDisplayText();
        }
        /// <summary>
        /// Shows a single ListBox of display texts, whereas the DevExpress LookUpEdit drop-down is
        /// a grid with columns and a header.
        /// </summary>
        protected override Control CreatePopupControl()
        {
            IList rows = Properties.Rows;
            ListBox list = new ListBox { IntegralHeight = false, Font = Font, BorderStyle = BorderStyle.FixedSingle };
            for (int i = 0; i < rows.Count; i++) list.Items.Add(Properties.GetDisplayText(i));
            list.Size = new Size(Math.Max(Width, Properties.PopupWidth), Math.Max(1, Math.Min(rows.Count, Properties.DropDownRows)) * list.ItemHeight + 4);
            list.SelectedIndex = ItemIndex;
            Action take = () => { if (list.SelectedIndex >= 0) ClosePopup(Properties.GetDataSourceValue(Properties.ValueMember, list.SelectedIndex), true); };
            list.Click += (s, e) => take();
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) take(); if (e.KeyCode == Keys.Escape) ClosePopup(null, false); };
            return list;
        }
    }

    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }
    }

    /// <summary>Date editor: text in EditFormat, a MonthCalendar drop-down; EditValue is a DateTime or null.</summary>
    public class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
        public DateTime DateTime
        {
            get { return EditValue is DateTime d ? d : DateTime.MinValue; }
            set { EditValue = value; }
        }
        protected override string FormatEditValue(object value)
        {
            if (value is DateTime d)
                return Properties.DisplayFormat.FormatString != "" ? d.ToString(Properties.DisplayFormat.FormatString, CultureInfo.CurrentCulture) : d.ToShortDateString();
            return base.FormatEditValue(value);
        }
        /// <summary>Reads the text in EditFormat, then in the current and en-GB cultures; blank text is no date.</summary>
        protected override bool ParseEditText(string text, out object value)
        {
            value = null;
            if (text.Trim() == "") return true;
            DateTime d;
            string fmt = Properties.EditFormat.FormatString;
            if ((fmt != "" && fmt.Length > 1 && DateTime.TryParseExact(text.Trim(), fmt, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, new CultureInfo("en-GB"), DateTimeStyles.None, out d))
            { value = d; return true; }
            return false;
        }
        protected override Control CreatePopupControl()
        {
            MonthCalendar cal = new MonthCalendar { MaxSelectionCount = 1 };
            if (EditValue is DateTime d && d > cal.MinDate && d < cal.MaxDate) cal.SetDate(d);
            cal.DateSelected += (s, e) => ClosePopup(e.Start, true);
            cal.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) ClosePopup(null, false); if (e.KeyCode == Keys.Enter) ClosePopup(cal.SelectionStart, true); };
            return cal;
        }
    }

    /// <summary>Shared numeric behaviour of SpinEdit and CalcEdit: decimal Value, digits-only input, stepping.</summary>
    internal static class NumericText
    {
        internal static bool Parse(string text, out object value)
        {
            decimal d;
            value = 0m;
            string t = text.Trim();
            if (t == "") return true;
            if (decimal.TryParse(t, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) { value = d; return true; }
            return false;
        }
        internal static bool Accepts(char c)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return char.IsControl(c) || char.IsDigit(c) || c == '-' || sep.IndexOf(c) >= 0;
        }
        internal static decimal ToDecimal(object v)
        {
            if (v == null || v is DBNull) return 0m;
            try { return Convert.ToDecimal(v, CultureInfo.CurrentCulture); } catch { return 0m; }
        }
    }

    public class BaseSpinEdit : ButtonEdit
    {
        internal override bool IsSpinKeyEditor { get { return true; } }
    }

    public class SpinEdit : BaseSpinEdit
    {
        public SpinEdit() { EditValue = 0m; MaskBox.TextAlign = HorizontalAlignment.Right; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        public decimal Value { get { return NumericText.ToDecimal(EditValue); } set { EditValue = Properties.Clamp(value); } }
        protected override bool ParseEditText(string text, out object value) { return NumericText.Parse(text, out value); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); if (!NumericText.Accepts(e.KeyChar)) e.Handled = true; }
        protected override void OnSpin(bool up) { Value = Value + (up ? Properties.Increment : -Properties.Increment); }
        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Index == Properties.SpinButtonIndex) DoSpin(button.Kind != ButtonPredefines.SpinDown && button.Kind != ButtonPredefines.Minus && button.Kind != ButtonPredefines.Down);
        }
    }

    /// <summary>
    /// CreatePopupControl is not overridden, so it returns null and ShowPopup opens nothing. The
    /// DevExpress CalcEdit drops down a calculator.
    /// </summary>
    public class CalcEdit : PopupBaseEdit
    {
        public CalcEdit() { EditValue = 0m; MaskBox.TextAlign = HorizontalAlignment.Right; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCalcEdit(); }
        public new RepositoryItemCalcEdit Properties { get { return (RepositoryItemCalcEdit)base.Properties; } }
        public decimal Value { get { return NumericText.ToDecimal(EditValue); } set { EditValue = value; } }
        internal override bool IsSpinKeyEditor { get { return true; } }
        protected override bool ParseEditText(string text, out object value) { return NumericText.Parse(text, out value); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); if (!NumericText.Accepts(e.KeyChar)) e.Handled = true; }
        protected override void OnSpin(bool up) { Value = Value + (up ? 1 : -1); }
    }

    /// <summary>Check box; EditValue follows Checked through ValueChecked/ValueUnchecked.</summary>
    public class CheckEdit : CheckBox, ISupportInitialize
    {
        readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();
        public CheckEdit()
        {
            properties.changed = OnPropertiesChanged;
            properties.Caption = "Check";
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties { get { return properties; } }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public bool EnterMoveNextControl { get; set; }
        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get { return CheckState == CheckState.Indeterminate ? properties.ValueGrayed : Checked ? properties.ValueChecked : properties.ValueUnchecked; }
            set
            {
                if (value == null || value is DBNull) { if (properties.AllowGrayed) CheckState = CheckState.Indeterminate; else Checked = false; }
                else Checked = Equals(value, properties.ValueChecked) || (value is bool b && b) || (value is int i && i != 0);
            }
        }
        protected virtual void OnPropertiesChanged()
        {
            Text = properties.Caption;
            ThreeState = properties.AllowGrayed;
            SetStyle(ControlStyles.Selectable, properties.AllowFocused);
            TabStop = properties.AllowFocused;
            AutoCheck = !properties.ReadOnly;
            properties.Appearance.ApplyTo(this);
        }
        public override string Text { get { return base.Text; } set { base.Text = value; if (properties.Caption != value) properties.Caption = value; } }
        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseCheckedChanged(this);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Enter && EnterMoveNextControl) { Parent?.SelectNextControl(this, true, true, true, true); e.Handled = true; }
        }
        public void BeginInit() { properties.BeginInit(); }
        public void EndInit() { properties.EndInit(); }
    }

    /// <summary>Radio buttons for Properties.Items; EditValue is the chosen item's Value.</summary>
    public class RadioGroup : Panel, ISupportInitialize
    {
        readonly RepositoryItemRadioGroup properties = new RepositoryItemRadioGroup();
        int selectedIndex = -1;
        public RadioGroup() { properties.changed = Rebuild; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemRadioGroup Properties { get { return properties; } }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public event EventHandler SelectedIndexChanged;
        public event EventHandler EditValueChanged;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public object EditValue
        {
            get { return selectedIndex >= 0 && selectedIndex < properties.Items.Count ? properties.Items[selectedIndex].Value : null; }
            set { SelectedIndex = properties.Items.GetItemIndexByValue(value); }
        }
        void Rebuild()
        {
            Controls.Clear();
            int n = properties.Items.Count;
            int cols = properties.Columns > 0 ? properties.Columns : n;
            for (int i = 0; i < n; i++)
            {
                RadioGroupItem item = properties.Items[i];
                int index = i;
                RadioButton rb = new RadioButton { Text = item.Description, Enabled = item.Enabled, Checked = i == selectedIndex, AutoSize = true };
                rb.Location = new Point(4 + (i % Math.Max(1, cols)) * Math.Max(60, Width / Math.Max(1, cols)), 4 + (i / Math.Max(1, cols)) * 22);
                rb.CheckedChanged += (s, e) => { if (rb.Checked) SelectedIndex = index; };
                Controls.Add(rb);
            }
        }
        public void BeginInit() { properties.BeginInit(); }
        public void EndInit() { properties.EndInit(); }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// ButtonStyle and ImageLocation are only stored and never applied to the Button. In
        /// DevExpress they change the border and where the image sits.
        /// </summary>
        public BorderStyles ButtonStyle { get; set; }
        public ImageLocation ImageLocation { get; set; }
        ToolTip toolTip;
        /// <summary>Text shown when the mouse rests on the button.</summary>
        public string ToolTip
        {
            get { return toolTip == null ? "" : toolTip.GetToolTip(this); }
            set { if (toolTip == null) toolTip = new ToolTip(); toolTip.SetToolTip(this, value); }
        }
        public bool AllowFocus { get { return GetStyle(ControlStyles.Selectable); } set { SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
        public object ImageList { get; set; }
    }

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    /// <summary>
    /// Checked is a plain property that a click never toggles and that has no effect on the look. A
    /// DevExpress CheckButton flips Checked on each click and shows itself pressed.
    /// </summary>
    public class CheckButton : SimpleButton { public bool Checked { get; set; } }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The rows of a CheckedListBoxControl: each value added is held as a CheckedListBoxItem.</summary>
    public class CheckedListBoxItemCollection : IEnumerable
    {
        readonly CheckedListBoxControl owner;
        internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }
        CheckedListBox.ObjectCollection Rows { get { return ((CheckedListBox)owner).Items; } }
        public int Count { get { return Rows.Count; } }
        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)Rows[index]; } }
        CheckedListBoxItem Wrap(object value, CheckState state)
        {
            CheckedListBoxItem item = value as CheckedListBoxItem ?? new CheckedListBoxItem(value) { checkState = state };
            item.owner = owner;
            return item;
        }
        public int Add(object value) { return Add(value, CheckState.Unchecked); }
        public int Add(object value, bool isChecked) { return Add(value, isChecked ? CheckState.Checked : CheckState.Unchecked); }
        public int Add(object value, CheckState state)
        {
            CheckedListBoxItem item = Wrap(value, state);
            return Rows.Add(item, item.CheckState);
        }
        public int Add(object value, string description) { return Add(new CheckedListBoxItem(value, description)); }
        public void AddRange(object[] values) { foreach (object v in values) Add(v); }
        public void Insert(int index, object value) { CheckedListBoxItem item = Wrap(value, CheckState.Unchecked); Rows.Insert(index, item); owner.SetItemCheckState(index, item.CheckState); }
        /// <summary>The row of an item, or of the first item whose value or text equals the argument.</summary>
        public int IndexOf(object value)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                CheckedListBoxItem item = this[i];
                if (ReferenceEquals(item, value) || Equals(item.Value, value) || (value is string s && item.ToString() == s)) return i;
            }
            return -1;
        }
        public bool Contains(object value) { return IndexOf(value) >= 0; }
        public void Remove(object value) { int i = IndexOf(value); if (i >= 0) RemoveAt(i); }
        public void RemoveAt(int index) { this[index].owner = null; Rows.RemoveAt(index); }
        public void Clear() { foreach (CheckedListBoxItem i in this) i.owner = null; Rows.Clear(); }
        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
    }

    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl() { CheckOnClick = true; Items = new CheckedListBoxItemCollection(this); }
        public new CheckedListBoxItemCollection Items { get; }
        public object GetItemValue(int index) { return Items[index].Value; }
        public string GetItemText(int index) { return Items[index].ToString(); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>Checks every item of the list.</summary>
        public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, false); }
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            Items[ice.Index].checkState = ice.NewValue;
        }
        public void BeginInit() { }
        public void EndInit()
        {
            for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, Items[i].CheckState);
        }
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        BorderStyles borderStyle;
        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A plain Form here, and this class never reads its LookAndFeel, unlike the skinned DevExpress
    /// XtraForm.
    /// </summary>
    public class XtraForm : Form { public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(); }
    public class XtraUserControl : UserControl { public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(); }

    public class XtraMessageBox
    {
        /// <summary>
        /// Shows the standard WinForms MessageBox rather than the skinned DevExpress dialog.
        /// </summary>
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
    }
}
