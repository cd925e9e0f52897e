// Stand-in for DevExpress.XtraEditors.Repository, .Controls and .Mask (DevExpress WinForms suite): the editor
// settings ("Properties") that the editors apply to their WinForms parts, editor buttons and item collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaskProperties
    {
        internal event EventHandler Changed;
        MaskType maskType = MaskType.None; string editMask = ""; bool useAsDisplay;
        public MaskType MaskType { get { return maskType; } set { maskType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public string EditMask { get { return editMask; } set { editMask = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool UseMaskAsDisplayFormat { get { return useAsDisplay; } set { useAsDisplay = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool ShowPlaceHolders { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool BeepOnError { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean AutoComplete { get; set; }
        /// <summary>Numeric masks ("f2", "d", "n0", "c"…) give the numeric editors their display format.</summary>
        internal bool IsNumeric { get { return maskType == MaskType.Numeric || (maskType == MaskType.None && editMask != ""); } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Undo, Redo, OK, Delete, Plus, Minus, SpinUp, SpinDown, SpinLeft, SpinRight, DropDown, Search, Clear }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
    public enum StyleIndeterminate { Unchecked, Grayed, Inactive }
    public enum CheckStyles { Standard, Radio, Style1, Style2, UserDefined }
    public enum PopupBorderStyles { Default, NoBorder, Simple, Flat, Style3D }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum EditValueChangedFiringMode { Default, Buffered }

    /// <summary>A button at the side of a ButtonEdit; the editor turns it into a WinForms Button.</summary>
    public class EditorButton
    {
        internal event EventHandler Changed;
        ButtonPredefines kind = ButtonPredefines.Ellipsis; string caption = ""; int width = -1;
        bool enabled = true, visible = true, isLeft;
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { this.kind = kind; }
        /// <summary>
        /// Constructors here drop imageAlignment, imageLocation, appearance, superTip and
        /// enableImageTransparency, so the button never shows them; DevExpress keeps these
        /// arguments on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image)
            : this(kind, caption, width, enabled, visible, isLeft, imageAlignment, image, null, "", null) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image, KeyShortcut shortcut, string toolTip, object tag)
        { this.kind = kind; this.caption = caption ?? ""; this.width = width; this.enabled = enabled; this.visible = visible; this.isLeft = isLeft; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, DevExpress.Utils.ToolTipController superTip)
            : this(kind, caption, width, enabled, visible, isLeft, imageAlignment, image, shortcut, toolTip, tag) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, imageAlignment, image, shortcut, toolTip, tag) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, DevExpress.XtraEditors.ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, HorzAlignment.Center, image, shortcut, toolTip, tag) { }
        void Raise() { Changed?.Invoke(this, EventArgs.Empty); }
        public ButtonPredefines Kind { get { return kind; } set { kind = value; Raise(); } }
        public string Caption { get { return caption; } set { caption = value ?? ""; Raise(); } }
        public int Width { get { return width; } set { width = value; Raise(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Raise(); } }
        public bool Visible { get { return visible; } set { visible = value; Raise(); } }
        public bool IsLeft { get { return isLeft; } set { isLeft = value; Raise(); } }
        public Image Image { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SerializableAppearanceObject Appearance { get; } = new SerializableAppearanceObject();
        public int Index { get; internal set; }
        /// <summary>Text shown on the WinForms button for this kind.</summary>
        internal string DisplayText
        {
            get
            {
                if (caption != "") return caption;
                switch (kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "▼";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "▲";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "<";
                    case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return ">";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Glyph: return "";
                    default: return "…";
                }
            }
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;
        void OnChanged(object s, EventArgs e) { Changed?.Invoke(this, EventArgs.Empty); }
        public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) Add(b); }
        public EditorButton this[string caption] { get { foreach (EditorButton b in this) if (b.Caption == caption) return b; return null; } }
        public int VisibleCount { get { int n = 0; foreach (EditorButton b in this) if (b.Visible) n++; return n; } }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); item.Changed += OnChanged; Reindex(); }
        protected override void RemoveItem(int index) { this[index].Changed -= OnChanged; base.RemoveItem(index); Reindex(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); item.Changed += OnChanged; Reindex(); }
        protected override void ClearItems() { foreach (EditorButton b in this) b.Changed -= OnChanged; base.ClearItems(); OnChanged(this, EventArgs.Empty); }
        void Reindex() { for (int i = 0; i < Count; i++) this[i].Index = i; OnChanged(this, EventArgs.Empty); }
    }

    /// <summary>Items of a ComboBoxEdit drop-down.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        internal event EventHandler Changed;
        public int Add(object item) { return List.Add(item); }
        public void AddRange(object[] items) { foreach (object o in items) List.Add(o); }
        public void Insert(int index, object item) { List.Insert(index, item); }
        public void Remove(object item) { List.Remove(item); }
        public bool Contains(object item) { return List.Contains(item); }
        public int IndexOf(object item) { return List.IndexOf(item); }
        public object this[int index] { get { return List[index]; } set { List[index] = value; } }
        /// <summary>
        /// BeginUpdate does nothing in this stub, so each Add, Insert, Remove or Clear still raises
        /// Changed at once, and EndUpdate raises one more; in DevExpress, BeginUpdate holds change
        /// notifications back until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnClearComplete() { Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnInsertComplete(int index, object value) { Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) { Changed?.Invoke(this, EventArgs.Empty); }
        internal void Sort() { InnerList.Sort(Comparer<object>.Create((a, b) => string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase))); }
    }

    /// <summary>A column of the LookUpEdit drop-down.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, int width) { FieldName = fieldName; Caption = fieldName; Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width) { FieldName = fieldName; Caption = caption; Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        { FieldName = fieldName; Caption = caption; Width = width; FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder)
            : this(fieldName, caption, width, formatType, formatString, visible, alignment) { SortOrder = sortOrder; }
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public int Width { get; set; } = 20;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public bool Visible { get; set; } = true;
        public HorzAlignment Alignment { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { foreach (LookUpColumnInfo c in columns) Add(c); }
        public LookUpColumnInfo this[string fieldName] { get { foreach (LookUpColumnInfo c in this) if (c.FieldName == fieldName) return c; return null; } }
        public int VisibleCount { get { int n = 0; foreach (LookUpColumnInfo c in this) if (c.Visible) n++; return n; } }
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) { Value = value; Description = description; CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled) : this(value, description, checkState) { Enabled = enabled; }
        internal CheckedListBox owner;
        internal CheckState checkState;
        public object Value { get; set; }
        public string Description { get; set; }
        /// <summary>The item's check; in a list, setting it checks or unchecks the list row.</summary>
        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                checkState = value;
                int i = owner == null ? -1 : owner.Items.IndexOf(this);
                if (i >= 0 && owner.GetItemCheckState(i) != value) owner.SetItemCheckState(i, value);
            }
        }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() { return Description; }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;
        public void AddRange(RadioGroupItem[] items) { foreach (RadioGroupItem i in items) Add(i); }
        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
        public int GetItemIndexByValue(object value) { for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i; return -1; }
    }

    public class SpinEventArgs : HandledEventArgs
    {
        public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; set; }
    }
    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value, bool accept) { Value = value; AcceptValue = accept; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(string errorText, Exception exception) { ErrorText = errorText; Exception = exception; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public ExceptionMode ExceptionMode { get; set; }
        public string WindowCaption { get; set; }
        public string WindowText { get; set; }
    }
    public class InvalidValueExceptionEventArgs : ExceptionEventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value) : base(errorText, exception) { Value = value; }
        public object Value { get; }
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public class BaseContainerValidateEditorEventArgs : CancelEventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get { return !Cancel; } set { Cancel = !value; } }
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor. Each change tells the owning editor, which applies it to its WinForms parts.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        internal Action changed;
        int lockCount;
        bool readOnly, allowFocused = true, autoHeight = true;
        string nullText = "";
        BorderStyles borderStyle;
        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
            DisplayFormat.Changed += (s, e) => OnPropertiesChanged();
            EditFormat.Changed += (s, e) => OnPropertiesChanged();
        }
        protected void OnPropertiesChanged() { if (lockCount == 0) changed?.Invoke(); }
        protected void Set<T>(ref T field, T value) { field = value; OnPropertiesChanged(); }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public bool ReadOnly { get { return readOnly; } set { Set(ref readOnly, value); } }
        public bool AllowFocused { get { return allowFocused; } set { Set(ref allowFocused, value); } }
        public bool AutoHeight { get { return autoHeight; } set { Set(ref autoHeight, value); } }
        public string NullText { get { return nullText; } set { Set(ref nullText, value ?? ""); } }
        public BorderStyles BorderStyle { get { return borderStyle; } set { Set(ref borderStyle, value); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public ExceptionMode ExceptionMode { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        /// <summary>How many editors use these settings: the editor that made them, if any.</summary>
        public int LinkCount { get { return changed == null ? 0 : 1; } }
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        internal void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        internal bool RaiseEditValueChanging(object sender, object oldValue, object newValue)
        {
            if (EditValueChanging == null) return true;
            ChangingEventArgs e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging(sender, e);
            return !e.Cancel;
        }
        public virtual void BeginInit() { lockCount++; }
        public virtual void EndInit() { if (--lockCount <= 0) { lockCount = 0; OnPropertiesChanged(); } }
        public void BeginUpdate() { BeginInit(); }
        public void EndUpdate() { EndInit(); }
        public virtual string GetDisplayText(object editValue) { return DisplayFormat.GetDisplayText(editValue); }
        /// <summary>Takes the settings of another item, as an editor does from one made by its designer.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            // Only the settings below are copied; appearances, the mask's other options and the
            // event handlers keep their own values, unlike DevExpress, whose Assign also copies
            // appearances and subscribed handlers.
            BeginUpdate();
            ReadOnly = item.ReadOnly; AllowFocused = item.AllowFocused; AutoHeight = item.AutoHeight;
            NullText = item.NullText; BorderStyle = item.BorderStyle;
            DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat);
            EndUpdate();
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength; char passwordChar; CharacterCasing casing = CharacterCasing.Normal;
        public RepositoryItemTextEdit() { Mask.Changed += (s, e) => OnPropertiesChanged(); }
        public int MaxLength { get { return maxLength; } set { Set(ref maxLength, value); } }
        public char PasswordChar { get { return passwordChar; } set { Set(ref passwordChar, value); } }
        public CharacterCasing CharacterCasing { get { return casing; } set { Set(ref casing, value); } }
        public MaskProperties Mask { get; } = new MaskProperties();
        public bool HideSelection { get; set; } = true;
        public bool ValidateOnEnterKey { get; set; }
        public override void Assign(RepositoryItem item)
        {
            RepositoryItemTextEdit text = item as RepositoryItemTextEdit;
            if (text != null)
            {
                MaxLength = text.MaxLength; PasswordChar = text.PasswordChar; CharacterCasing = text.CharacterCasing;
                Mask.MaskType = text.Mask.MaskType; Mask.EditMask = text.Mask.EditMask;
                Mask.UseMaskAsDisplayFormat = text.Mask.UseMaskAsDisplayFormat; Mask.ShowPlaceHolders = text.Mask.ShowPlaceHolders;
            }
            base.Assign(item);
        }
        public override string GetDisplayText(object editValue)
        {
            // A non-empty EditMask with MaskType None still counts as numeric here, so it formats
            // the value; DevExpress applies no mask when MaskType is None.
            if (Mask.UseMaskAsDisplayFormat && Mask.IsNumeric && editValue is IFormattable f)
                return f.ToString(Mask.EditMask, null);
            return base.GetDisplayText(editValue);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        bool acceptsReturn = true, acceptsTab, wordWrap = true; ScrollBars scrollBars = ScrollBars.Vertical;
        public bool AcceptsReturn { get { return acceptsReturn; } set { Set(ref acceptsReturn, value); } }
        public bool AcceptsTab { get { return acceptsTab; } set { Set(ref acceptsTab, value); } }
        public bool WordWrap { get { return wordWrap; } set { Set(ref wordWrap, value); } }
        public ScrollBars ScrollBars { get { return scrollBars; } set { Set(ref scrollBars, value); } }
        public int LinesCount { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public RepositoryItemButtonEdit()
        {
            Buttons.Changed += (s, e) => OnPropertiesChanged();
            Buttons.Add(new EditorButton());
        }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public BorderStyles ButtonsStyle { get; set; }
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { Set(ref textEditStyle, value); } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object sender, EditorButton b)
        {
            // Both events fire together on one click in this stub; in DevExpress, ButtonPressed
            // fires when the button is pressed and ButtonClick only after it is released over it.
            ButtonPressed?.Invoke(sender, new ButtonPressedEventArgs(b));
            ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(b));
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons[0].Kind = ButtonPredefines.Combo; }
        public int PopupWidth { get; set; }
        public Size PopupFormSize { get; set; }
        public Size PopupFormMinSize { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public bool ImmediatePopup { get; set; }
        public PopupBorderStyles PopupBorderStyle { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public event EventHandler Popup;
        public event EventHandler QueryPopUp;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Closed;
        internal void RaisePopup(object sender) { QueryPopUp?.Invoke(sender, EventArgs.Empty); Popup?.Invoke(sender, EventArgs.Empty); }
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); Closed?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        bool sorted; int dropDownRows = 7;
        public RepositoryItemComboBox() { Items.Changed += (s, e) => OnPropertiesChanged(); }
        /// <summary>The settings themselves, for code that treats the item like its editor.</summary>
        public RepositoryItemComboBox Properties { get { return this; } }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public bool Sorted { get { return sorted; } set { Set(ref sorted, value); } }
        public int DropDownRows { get { return dropDownRows; } set { Set(ref dropDownRows, value); } }
        public int DropDownItemHeight { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool CaseSensitiveSearch { get; set; }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        internal void RaiseSelectedIndexChanged(object sender) { SelectedIndexChanged?.Invoke(sender, EventArgs.Empty); SelectedValueChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox { public object SmallImages { get; set; } }

    public class RepositoryItemMRUEdit : RepositoryItemComboBox { }

    /// <summary>The data behind a lookup: rows of DataSource read through WinForms binding helpers.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        object dataSource; string displayMember = "", valueMember = ""; int dropDownRows = 7;
        public object DataSource { get { return dataSource; } set { Set(ref dataSource, value); } }
        public string DisplayMember { get { return displayMember; } set { Set(ref displayMember, value ?? ""); } }
        public string ValueMember { get { return valueMember; } set { Set(ref valueMember, value ?? ""); } }
        public int DropDownRows { get { return dropDownRows; } set { Set(ref dropDownRows, value); } }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean ShowDropDown2 { get; set; }
        public bool AutoSearchColumnIndex { get; set; }
        public SearchMode SearchMode { get; set; }
        public bool CaseSensitiveSearch { get; set; }
        public int BestFitMode { get; set; }
        internal IList Rows { get { return dataSource == null ? new object[0] : ListBindingHelper.GetList(dataSource, null) as IList ?? new object[0]; } }
        internal object FieldValue(object row, string field)
        {
            if (row == null) return null;
            if (string.IsNullOrEmpty(field)) return row;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(row).Find(field, true);
            return pd == null ? null : pd.GetValue(row);
        }
        static bool Same(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull;
            if (b == null || b is DBNull) return false;
            if (a.Equals(b)) return true;
            try { return Convert.ChangeType(b, a.GetType()).Equals(a); } catch { return string.Equals(Convert.ToString(a), Convert.ToString(b)); }
        }
        /// <summary>The index of the first row whose field equals the value, or -1.</summary>
        public int GetDataSourceRowIndex(string fieldName, object value)
        {
            IList rows = Rows;
            for (int i = 0; i < rows.Count; i++)
                if (Same(FieldValue(rows[i], fieldName), value)) return i;
            return -1;
        }
        public int GetDataSourceRowCount() { return Rows.Count; }
        public object GetDataSourceValue(string fieldName, int rowIndex)
        {
            IList rows = Rows;
            return rowIndex < 0 || rowIndex >= rows.Count ? null : FieldValue(rows[rowIndex], fieldName);
        }
        public object GetDataSourceValue(LookUpColumnInfo column, int rowIndex) { return GetDataSourceValue(column.FieldName, rowIndex); }
        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            int i = GetDataSourceRowIndex(valueMember, keyValue);
            return i < 0 ? null : Rows[i];
        }
        public object GetDataSourceRowByDisplayValue(object displayValue)
        {
            int i = GetDataSourceRowIndex(displayMember, displayValue);
            return i < 0 ? null : Rows[i];
        }
        public object GetKeyValueByDisplayValue(object displayValue) { return FieldValue(GetDataSourceRowByDisplayValue(displayValue), valueMember); }
        public object GetKeyValueByDisplayText(string displayText) { return GetKeyValueByDisplayValue(displayText); }
        public object GetDisplayValueByKeyValue(object keyValue) { return FieldValue(GetDataSourceRowByKeyValue(keyValue), displayMember); }
        public string GetDisplayText(int rowIndex) { return Convert.ToString(GetDataSourceValue(displayMember, rowIndex)); }
        public override string GetDisplayText(object editValue)
        {
            if (editValue == null || editValue is DBNull) return "";
            return Convert.ToString(GetDisplayValueByKeyValue(editValue));
        }
    }

    public enum SearchMode { OnlyInPopup, AutoComplete, AutoFilter, AutoSearch }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        /// <summary>
        /// PopulateColumns and ForceInitialize have empty bodies in this stub, so Columns stays as
        /// it was; in DevExpress, PopulateColumns builds a column for each field of DataSource.
        /// </summary>
        public void PopulateColumns() { }
        public void ForceInitialize() { }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime; EditFormat.FormatString = "d";
        }
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MinValue;
        public bool ShowClear { get; set; } = true;
        public bool ShowToday { get; set; } = true;
        public object NullDate { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public DevExpress.Utils.DefaultBoolean VistaDisplayMode { get; set; }
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        public int Precision { get; set; } = 6;
        public bool IsFloatValue { get; set; } = true;
        public bool ShowCloseButton { get; set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal minValue, maxValue;
        public RepositoryItemSpinEdit() { Buttons[0].Kind = ButtonPredefines.SpinUp; }
        public decimal MinValue { get { return minValue; } set { Set(ref minValue, value); } }
        public decimal MaxValue { get { return maxValue; } set { Set(ref maxValue, value); } }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public int SpinButtonIndex { get; set; }
        public bool AllowNullInput2 { get; set; }
        public event SpinEventHandler Spin;
        internal void RaiseSpin(object sender, SpinEventArgs e) { Spin?.Invoke(sender, e); }
        /// <summary>Clamps a value to MinValue..MaxValue; both 0 means no limit.</summary>
        internal decimal Clamp(decimal v)
        {
            if (minValue == 0 && maxValue == 0) return v;
            return Math.Min(Math.Max(v, minValue), maxValue);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        public string Caption { get { return caption; } set { Set(ref caption, value ?? ""); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public event EventHandler CheckedChanged;
        internal void RaiseCheckedChanged(object sender) { CheckedChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items.Changed += (s, e) => OnPropertiesChanged(); }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
    }

    public class RepositoryItemImageEdit : RepositoryItemPopupBase { }
    public class RepositoryItemPictureEdit : RepositoryItem { public PictureBoxSizeMode SizeMode { get; set; } }
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemProgressBar : RepositoryItem { public int Minimum { get; set; } public int Maximum { get; set; } = 100; }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) Add(i); }
        public RepositoryItem this[string name] { get { foreach (RepositoryItem i in this) if (i.Name == name) return i; return null; } }
    }

    /// <summary>Holds repository items shared by grids.</summary>
    public class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer container) { container?.Add(this); }
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
