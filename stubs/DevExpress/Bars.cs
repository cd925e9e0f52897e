// Stand-in for DevExpress.XtraBars (DevExpress WinForms suite): a BarManager lays out its Bars as ToolStrips inside
// the BarDockControls (Panels) of its form; bar items become ToolStrip buttons and hosted editors, and their clicks
// raise ItemClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Helpers { internal static class NamespaceMarker { } }

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8, KeyTip = 16 }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command of a bar; its links on bars show it as ToolStrip items.</summary>
    public class BarItem : Component
    {
        string caption = "", hint = "";
        bool enabled = true;
        BarItemVisibility visibility;
        int imageIndex = -1;
        Image glyph;
        internal readonly List<ToolStripItem> shown = new List<ToolStripItem>();
        public BarManager Manager { get; set; }
        public string Name { get; set; } = "";
        public int Id { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }
        public Guid CategoryGuid { get; set; }
        /// <summary>
        /// The shortcut is only stored in this stub, so pressing it raises no ItemClick, unlike
        /// DevExpress, where an item's ItemShortcut runs the item as a click does.
        /// </summary>
        public DevExpress.Utils.KeyShortcut ItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public int Width { get; set; }
        public List<BarItemLink> Links { get; } = new List<BarItemLink>();
        public string Caption { get { return caption; } set { caption = value ?? ""; Update(); } }
        public string Hint { get { return hint; } set { hint = value ?? ""; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Update(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Update(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; Update(); } }
        public event ItemClickEventHandler ItemClick;
        /// <summary>Raises ItemClick on the item and then on its manager.</summary>
        public void PerformClick() { OnClick(Links.FirstOrDefault()); }
        internal void OnClick(BarItemLink link)
        {
            if (!enabled) return;
            ItemClickEventArgs e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            Manager?.RaiseItemClick(e);
        }
        internal Image Image
        {
            get
            {
                if (glyph != null) return glyph;
                if (imageIndex >= 0 && Manager?.Images is DevExpress.Utils.ImageCollection ic && imageIndex < ic.Images.Count) return ic.Images[imageIndex];
                if (imageIndex >= 0 && Manager?.Images is ImageList il && imageIndex < il.Images.Count) return il.Images[imageIndex];
                return null;
            }
        }
        internal virtual ToolStripItem CreateToolStripItem(BarItemLink link)
        {
            ToolStripButton b = new ToolStripButton();
            b.Click += (s, e) => OnClick(link);
            return b;
        }
        /// <summary>Shows the current caption, hint, image, enabled state and visibility on every ToolStrip item of this item.</summary>
        internal virtual void Update()
        {
            foreach (ToolStripItem t in shown)
            {
                t.Text = (t.Tag as BarItemLink)?.Caption ?? caption;
                t.ToolTipText = hint != "" ? hint : t.Text;
                t.Enabled = enabled;
                t.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
                t.Image = Image;
                t.DisplayStyle = t.Image == null || PaintStyle == BarItemPaintStyle.CaptionGlyph || PaintStyle == BarItemPaintStyle.Caption
                    ? (t.Image == null || PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText)
                    : ToolStripItemDisplayStyle.Image;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        /// <summary>
        /// ButtonStyle, Down, AllowAllUp and GroupIndex are only stored here: a click never toggles
        /// Down and the button is never drawn pressed, unlike DevExpress, where a Check button
        /// flips Down on each click and shows it.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get; set; }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
        public int LargeImageIndex { get; set; } = -1;
        public Image LargeGlyph { get; set; }
        public int MinSize2 { get; set; }
        internal override ToolStripItem CreateToolStripItem(BarItemLink link)
        {
            ToolStripItem b = base.CreateToolStripItem(link);
            b.TextImageRelation = TextImageRelation.ImageAboveText;
            return b;
        }
    }

    public class BarStaticItem : BarItem
    {
        internal override ToolStripItem CreateToolStripItem(BarItemLink link) { return new ToolStripLabel(); }
    }

    /// <summary>An editor on a bar: the caption, then a text box showing EditValue.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        public RepositoryItem Edit { get; set; }
        public int EditHeight { get; set; }
        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                foreach (ToolStripItem t in shown) if (t is ToolStripTextBox tb) tb.Text = Convert.ToString(value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        internal override ToolStripItem CreateToolStripItem(BarItemLink link)
        {
            ToolStripTextBox box = new ToolStripTextBox { Text = Convert.ToString(editValue) };
            if (Width > 0) box.Width = Width;
            box.TextChanged += (s, e) =>
            {
                decimal d;
                editValue = Edit is RepositoryItemSpinEdit && decimal.TryParse(box.Text, out d) ? d : box.Text;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            };
            return box;
        }
        internal override void Update()
        {
            foreach (ToolStripItem t in shown) { t.Enabled = Enabled; t.Visible = Visibility != BarItemVisibility.Never; t.ToolTipText = Caption; }
        }
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
        string caption;
        public bool BeginGroup { get; set; }
        /// <summary>The link's own caption, or the item's when none was set.</summary>
        public string Caption { get { return caption ?? Item.Caption; } set { caption = value; Item.Update(); } }
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
    }

    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal event EventHandler Changed;
        public BarItemLink Add(BarItem item) { BarItemLink l = new BarItemLink(item); Add(l); return l; }
        public BarItemLink Add(BarItem item, bool beginGroup) { BarItemLink l = Add(item); l.BeginGroup = beginGroup; return l; }
        public void AddRange(BarItem[] items) { foreach (BarItem i in items) Add(i); }
        protected override void InsertItem(int index, BarItemLink item) { base.InsertItem(index, item); item.Item.Links.Add(item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { this[index].Item.Links.Remove(this[index]); base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>How the designer stores a link of a bar.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// The userDefine argument is dropped here, so a link loaded from this info always shows
        /// its item's own caption and paint style, unlike DevExpress, which applies the values that
        /// userDefine names to the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// The caption and mostRecentlyUsed arguments are ignored in this stub, so a caption stored
        /// for the link is lost, whereas DevExpress gives the link that caption when userDefine
        /// includes Caption.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
        { Item = item; BeginGroup = beginGroup; Visible = visible; Width = width; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, DevExpress.Utils.KeyShortcut keyTip, BarItemPaintStyle paintStyle)
            : this(userDefine, item, caption, beginGroup, mostRecentlyUsed, visible, width) { }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public bool Visible { get; } = true;
        public int Width { get; }
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] infos) { base.AddRange(infos); }
    }

    public class BarOptions
    {
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawSizeGrip { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
        public bool AllowDelete { get; set; }
        public bool Hidden { get; set; }
    }

    /// <summary>A toolbar; shown as a ToolStrip in the dock control of its DockStyle.</summary>
    public class Bar
    {
        internal ToolStrip strip;
        public Bar() { }
        public Bar(BarManager manager) { Manager = manager; manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get; internal set; }
        public string BarName { get; set; } = "";
        public string Text { get; set; } = "";
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public Point Offset { get; set; }
        /// <summary>
        /// Read only when Build runs, so setting it after the strips exist changes nothing until
        /// the next Build, unlike DevExpress, where a bar shows or hides at once.
        /// </summary>
        public bool Visible { get; set; } = true;
        public BarOptions OptionsBar { get; } = new BarOptions();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public void AddItem(BarItem item) { ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { ItemLinks.AddRange(items); }
        /// <summary>Turns the designer's link list into links, once.</summary>
        internal void LoadLinks()
        {
            foreach (LinkPersistInfo info in LinksPersistInfo)
            {
                // An item that is already linked on the bar is skipped, so one item never gets two
                // links on the same bar here, while DevExpress lets one item have several links on
                // a bar.
                if (ItemLinks.Any(l => l.Item == info.Item)) continue;
                BarItemLink l = ItemLinks.Add(info.Item, info.BeginGroup);
                l.Visible = info.Visible;
                l.Width = info.Width;
            }
        }
    }

    public class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean ScaleIcons { get; set; }
        public Size DefaultGlyphSize { get; set; } = new Size(16, 16);
        public Size DefaultLargeGlyphSize { get; set; } = new Size(32, 32);
    }

    public class BarsCollection : Collection<Bar>
    {
        readonly BarManager manager;
        internal BarsCollection(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (Bar b in bars) if (!Contains(b)) Add(b); }
        public Bar this[string name] { get { return this.FirstOrDefault(b => b.BarName == name); } }
        protected override void InsertItem(int index, Bar item) { base.InsertItem(index, item); item.Manager = manager; }
    }

    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (BarItem i in items) if (!Contains(i)) Add(i); }
        public BarItem this[string name] { get { return this.FirstOrDefault(i => i.Name == name); } }
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); item.Manager = manager; }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, BarDockControl item) { base.InsertItem(index, item); item.Manager = manager; }
    }

    /// <summary>Owns the bars and items of a form and builds their ToolStrips when initialisation ends.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        int initCount;
        Control form;
        public BarManager() { Bars = new BarsCollection(this); Items = new BarItems(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public BarsCollection Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        /// <summary>
        /// Only stored in this stub, so no bar layout is ever saved or restored, unlike DevExpress,
        /// which keeps the layout in the registry when this is true.
        /// </summary>
        public bool AutoSaveInRegistry { get; set; }
        public bool ShowFullMenus { get; set; }
        public bool ShowScreenTipsInToolbars { get; set; } = true;
        public BarAndDockingController Controller { get; set; }
        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public event ItemClickEventHandler ItemClick;
        internal void RaiseItemClick(ItemClickEventArgs e) { ItemClick?.Invoke(this, e); }
        public Control Form { get { return form; } set { form = value; if (initCount == 0) Build(); } }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Build(); } }
        public void BeginUpdate() { BeginInit(); }
        public void EndUpdate() { EndInit(); }
        public void ForceInitialize() { Build(); }
        BarDockControl DockFor(BarDockStyle style)
        {
            // A bar docked None or Standalone is put into the top dock control here, unlike
            // DevExpress, where a None bar floats in its own window at FloatLocation and a
            // Standalone bar sits in a StandaloneBarDockControl.
            DockStyle want = style == BarDockStyle.Bottom ? DockStyle.Bottom : style == BarDockStyle.Left ? DockStyle.Left : style == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
            return DockControls.FirstOrDefault(d => d.Dock == want);
        }
        /// <summary>Puts one ToolStrip per visible bar into its dock control, rows in DockRow order.</summary>
        void Build()
        {
            if (form == null) return;
            foreach (Bar bar in Bars.OrderByDescending(b => b.DockRow).ThenByDescending(b => b.DockCol))
            {
                bar.LoadLinks();
                BarDockControl dock = DockFor(bar.DockStyle);
                if (bar.strip != null) { bar.strip.Parent?.Controls.Remove(bar.strip); bar.strip.Dispose(); }
                foreach (BarItemLink l in bar.ItemLinks) l.Item.shown.RemoveAll(t => t.Owner == null || t.Owner == bar.strip);
                if (!bar.Visible || dock == null) { bar.strip = null; continue; }
                ToolStrip strip = new ToolStrip { Text = bar.Text, GripStyle = ToolStripGripStyle.Hidden, Dock = dock.Dock == DockStyle.Left || dock.Dock == DockStyle.Right ? dock.Dock : DockStyle.Top, CanOverflow = true };
                if (bar.DockStyle == BarDockStyle.Left || bar.DockStyle == BarDockStyle.Right) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                foreach (BarItemLink link in bar.ItemLinks)
                {
                    if (link.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    if (link.Width > 0) link.Item.Width = link.Width;
                    ToolStripItem t = link.Item.CreateToolStripItem(link);
                    t.Tag = link;
                    if (link.Item is BarEditItem) strip.Items.Add(new ToolStripLabel(link.Item.Caption));
                    strip.Items.Add(t);
                    link.Item.shown.Add(t);
                    link.Item.Update();
                    if (!link.Visible) t.Visible = false;
                }
                bar.strip = strip;
                dock.Controls.Add(strip);
            }
        }
    }

    public class BarManagerCategory
    {
        public BarManagerCategory() { }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
    }
}
