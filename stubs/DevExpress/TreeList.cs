// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms suite): TreeList is a TreeView whose nodes hold one value
// per TreeListColumn and show the visible columns' values as their text; the column layout is saved and restored
// as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Handler { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Blending { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Controls { internal static class NamespaceMarker { } }

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class TreeListColumn : Component
    {
        internal TreeListColumnCollection collection;
        internal int visibleIndex = -1;
        string caption = "";
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get { return caption; } set { caption = value ?? ""; collection?.Tree?.RefreshNodes(); } }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public SortOrder SortOrder { get; set; } = SortOrder.None;
        public int SortIndex { get; set; } = -1;
        public FormatInfo Format { get; } = new FormatInfo();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        /// <summary>
        /// ColumnEdit is only stored here and no in-place editor is ever opened; DevExpress uses
        /// this repository item to display and edit the column's cells.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public Type ColumnType { get; set; } = typeof(object);
        public object Tag { get; set; }
        public int AbsoluteIndex { get { return collection == null ? -1 : collection.IndexOf(this); } }
        /// <summary>Position among the visible columns, -1 when hidden; the other columns move up or down.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { if (collection == null) visibleIndex = value; else collection.SetVisibleIndex(this, value); }
        }
        public bool Visible { get { return visibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? collection?.VisibleCount ?? 0 : -1; } }
        public void BestFit()
        {
            TreeList t = collection?.Tree;
            if (t == null) return;
            int w = TextRenderer.MeasureText(caption, t.Font).Width;
            foreach (TreeListNode n in t.AllNodes()) w = Math.Max(w, TextRenderer.MeasureText(n.GetDisplayText(this), t.Font).Width);
            Width = w + 8;
        }
        public string GetTextCaption() { return caption != "" ? caption : FieldName; }
        public override string ToString() { return GetTextCaption(); }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        internal TreeListColumnCollection(TreeList tree) { Tree = tree; }
        public TreeList Tree { get; }
        public TreeListColumn this[string fieldName] { get { foreach (TreeListColumn c in this) if (c.FieldName == fieldName) return c; return null; } }
        public TreeListColumn ColumnByName(string name) { foreach (TreeListColumn c in this) if (c.Name == name) return c; return null; }
        public TreeListColumn ColumnByFieldName(string fieldName) { return this[fieldName]; }
        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }
        public TreeListColumn Add() { TreeListColumn c = new TreeListColumn(); Add(c); return c; }
        internal int VisibleCount { get { return this.Count(c => c.visibleIndex >= 0); } }
        protected override void InsertItem(int index, TreeListColumn item)
        {
            base.InsertItem(index, item);
            item.collection = this;
            int wanted = item.visibleIndex;
            item.visibleIndex = -1;
            if (wanted >= 0) SetVisibleIndex(item, wanted);
        }
        protected override void RemoveItem(int index) { this[index].collection = null; base.RemoveItem(index); SetVisibleIndex(null, -1); }
        internal void SetVisibleIndex(TreeListColumn col, int index)
        {
            List<TreeListColumn> visible = this.Where(c => c.visibleIndex >= 0 && c != col).OrderBy(c => c.visibleIndex).ToList();
            if (col != null && index >= 0) visible.Insert(Math.Min(index, visible.Count), col);
            if (col != null && index < 0) col.visibleIndex = -1;
            for (int i = 0; i < visible.Count; i++) visible[i].visibleIndex = i;
            Tree?.RefreshNodes();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree node holding one value per column.</summary>
    public class TreeListNode : TreeNode
    {
        internal object[] values;
        internal TreeListNode(TreeList tree, object[] values) { TreeList = tree; this.values = values ?? new object[0]; Nodes = new TreeListNodes(tree, base.Nodes); }
        public TreeList TreeList { get; }
        public new TreeListNodes Nodes { get; }
        public new TreeListNode ParentNode { get { return base.Parent as TreeListNode; } }
        /// <summary>
        /// Id here is the node's index among its siblings, so nodes under different parents can
        /// share an Id; DevExpress gives each node an Id that is unique within the whole tree.
        /// </summary>
        public int Id { get { return Index; } }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        public bool Expanded { get { return IsExpanded; } set { if (value) Expand(); else Collapse(); } }
        public bool Selected { get { return TreeView != null && TreeView.SelectedNode == this; } set { if (value && TreeView != null) TreeView.SelectedNode = this; } }
        public new int Level { get { return base.Level; } }
        public object GetValue(TreeListColumn column) { return column == null ? null : GetValue(column.AbsoluteIndex); }
        public object GetValue(int columnIndex) { return columnIndex >= 0 && columnIndex < values.Length ? values[columnIndex] : null; }
        public object GetValue(string fieldName) { return GetValue(TreeList.Columns[fieldName]); }
        public void SetValue(TreeListColumn column, object value) { SetValue(column.AbsoluteIndex, value); }
        public void SetValue(string fieldName, object value) { SetValue(TreeList.Columns[fieldName], value); }
        public void SetValue(int columnIndex, object value)
        {
            if (columnIndex < 0) return;
            if (columnIndex >= values.Length) Array.Resize(ref values, columnIndex + 1);
            values[columnIndex] = value;
            UpdateText();
        }
        public string GetDisplayText(TreeListColumn column) { return column == null ? "" : column.Format.GetDisplayText(GetValue(column)); }
        public string GetDisplayText(int columnIndex) { return GetDisplayText(TreeList.Columns[columnIndex]); }
        public string GetDisplayText(string fieldName) { return GetDisplayText(TreeList.Columns[fieldName]); }
        public new object this[object columnId] { get { return columnId is TreeListColumn c ? GetValue(c) : columnId is int i ? GetValue(i) : GetValue(Convert.ToString(columnId)); } set { if (columnId is TreeListColumn c) SetValue(c, value); else if (columnId is int i) SetValue(i, value); else SetValue(Convert.ToString(columnId), value); } }
        /// <summary>The node shows its visible columns' values, in column order, separated by two spaces.</summary>
        internal void UpdateText()
        {
            List<TreeListColumn> cols = TreeList.Columns.Where(c => c.visibleIndex >= 0).OrderBy(c => c.visibleIndex).ToList();
            Text = string.Join("  ", cols.Select(GetDisplayText).Where(t => t != ""));
        }
    }

    public class TreeListNodes : IEnumerable
    {
        readonly TreeList tree;
        readonly TreeNodeCollection inner;
        internal TreeListNodes(TreeList tree, TreeNodeCollection inner) { this.tree = tree; this.inner = inner; }
        public int Count { get { return inner.Count; } }
        public TreeListNode this[int index] { get { return (TreeListNode)inner[index]; } }
        public TreeListNode FirstNode { get { return inner.Count > 0 ? this[0] : null; } }
        public TreeListNode LastNode { get { return inner.Count > 0 ? this[inner.Count - 1] : null; } }
        public TreeListNode Add(object[] values) { TreeListNode n = new TreeListNode(tree, values); inner.Add(n); n.UpdateText(); return n; }
        public void Remove(TreeListNode node) { inner.Remove(node); }
        public void Clear() { inner.Clear(); }
        public int IndexOf(TreeListNode node) { return inner.IndexOf(node); }
        public IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Cell, Column, ColumnButton, Button, RowIndicator, Empty, StateImage, SelectImage, Row }

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public Point MousePoint { get; internal set; }
    }

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, string cellText)
        { Graphics = graphics; Bounds = bounds; Appearance = appearance; Node = node; Column = column; CellText = cellText; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public string CellText { get; set; }
        public object CellValue { get { return Node?.GetValue(Column); } }
        public bool Handled { get; set; }
        public bool Focused { get; internal set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    /// <summary>
    /// The view, behavior, menu and selection options are only stored in this stub. Apart from the
    /// three view flags written into the saved layout, they have no effect on drawing or input,
    /// unlike DevExpress, where they shape both.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowSummaryFooter { get; set; }
        public bool ShowPreview { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool MoveOnEdit { get; set; }
        public bool ExpandNodeOnDrag { get; set; }
        public bool ResizeNodes { get; set; }
        public bool AutoSelectAllInEditor { get; set; }
        public bool AutoNodeHeight { get; set; }
        public bool DragNodes { get; set; }
        public bool ImmediateEditor { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; }
        public bool AutoChangeParent { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject CustomizationFormHint { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject();
        public AppearanceObject ColumnFilterButtonActive { get; } = new AppearanceObject();
        public AppearanceObject DetailTip { get; } = new AppearanceObject();
    }

    /// <summary>The tree: a TreeView whose nodes are TreeListNodes; nodes are drawn through CustomDrawNodeCell.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        TreeListNode lastFocused;
        /// <summary>
        /// The stub builds on a WinForms TreeView and owner-draws each node as a single line of
        /// text. The DevExpress TreeList shows a separate cell for each visible column.
        /// </summary>
        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, base.Nodes);
            HideSelection = false;
            FullRowSelect = true;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
        }
        public TreeListColumnCollection Columns { get; }
        public new TreeListNodes Nodes { get; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public new BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// DataSource, KeyFieldName and ParentFieldName are only stored here, and setting them
        /// creates no nodes; DevExpress binds to the source and builds the hierarchy from the key
        /// and parent fields.
        /// </summary>
        public object DataSource { get; set; }
        public DevExpress.XtraEditors.Repository.PersistentRepository ExternalRepository { get; set; }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object StateImageList { get; set; }
        public object SelectImageList { get; set; }
        public int TreeLevelWidth { get; set; } = 18;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event NodeEventHandler AfterExpand2;
        public TreeListNode FocusedNode { get { return SelectedNode as TreeListNode; } set { SelectedNode = value; } }
        public TreeListColumn FocusedColumn { get; set; }
        public int VisibleNodesCount { get { return VisibleNodes().Count; } }
        internal IEnumerable<TreeListNode> AllNodes()
        {
            Stack<TreeListNode> stack = new Stack<TreeListNode>(Nodes.Cast<TreeListNode>().Reverse());
            while (stack.Count > 0)
            {
                TreeListNode n = stack.Pop();
                yield return n;
                foreach (TreeListNode c in n.Nodes.Cast<TreeListNode>().Reverse()) stack.Push(c);
            }
        }
        List<TreeListNode> VisibleNodes()
        {
            List<TreeListNode> list = new List<TreeListNode>();
            foreach (TreeListNode n in AllNodes())
            {
                TreeListNode p = n.ParentNode;
                bool shown = true;
                while (p != null) { if (!p.IsExpanded) { shown = false; break; } p = p.ParentNode; }
                if (shown) list.Add(n);
            }
            return list;
        }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            object[] values = nodeData as object[] ?? new[] { nodeData };
            return parentNode == null ? Nodes.Add(values) : parentNode.Nodes.Add(values);
        }
        /// <summary>
        /// parentNodeId is ignored in this stub, so the node is always added at the root level;
        /// DevExpress appends it under the node with that Id.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, null); }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag) { TreeListNode n = AppendNode(nodeData, parentNode); n.Tag = tag; return n; }
        public void DeleteNode(TreeListNode node) { node?.Remove(); }
        public void ClearNodes() { Nodes.Clear(); }
        public TreeListNode GetNodeByVisibleIndex(int index) { List<TreeListNode> v = VisibleNodes(); return index >= 0 && index < v.Count ? v[index] : null; }
        public int GetVisibleIndexByNode(TreeListNode node) { return VisibleNodes().IndexOf(node); }
        public TreeListNode FindNodeByFieldValue(string fieldName, object value) { return AllNodes().FirstOrDefault(n => Equals(n.GetValue(fieldName), value)); }
        public void ExpandAll2() { ExpandAll(); }
        public void MoveFirst() { FocusedNode = GetNodeByVisibleIndex(0); }
        public void MoveNext() { FocusedNode = GetNodeByVisibleIndex(GetVisibleIndexByNode(FocusedNode) + 1) ?? FocusedNode; }
        public void MovePrev() { FocusedNode = GetNodeByVisibleIndex(GetVisibleIndexByNode(FocusedNode) - 1) ?? FocusedNode; }
        public new void BeginUpdate() { base.BeginUpdate(); }
        public new void EndUpdate() { base.EndUpdate(); RefreshNodes(); }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { RefreshNodes(); }
        public void LayoutChanged() { RefreshNodes(); }
        public void BestFitColumns() { foreach (TreeListColumn c in Columns) if (c.Visible) c.BestFit(); }
        /// <summary>Shows a window where columns can be ticked on and off.</summary>
        public void ColumnsCustomization()
        {
            Form f = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, Size = new Size(200, 260), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
            CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            List<TreeListColumn> cols = Columns.Where(c => c.OptionsColumn.ShowInCustomizationForm).ToList();
            foreach (TreeListColumn c in cols) list.Items.Add(c.GetTextCaption(), c.Visible);
            list.ItemCheck += (s, e) => cols[e.Index].Visible = e.NewValue == CheckState.Checked;
            f.Controls.Add(list);
            f.Show(FindForm());
        }
        internal void RefreshNodes() { foreach (TreeListNode n in AllNodes()) n.UpdateText(); }
        /// <summary>Node rows are hit as cells; the TreeView has no column header row.</summary>
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeViewHitTestInfo h = HitTest(pt);
            TreeListHitInfo info = new TreeListHitInfo { MousePoint = pt, Node = h.Node as TreeListNode };
            info.HitInfoType = h.Node == null ? HitInfoType.Empty : (h.Location == TreeViewHitTestLocations.PlusMinus ? HitInfoType.Button : HitInfoType.Cell);
            // Column is always the first visible column, whatever the point's x position;
            // DevExpress reports the column under the point.
            info.Column = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault();
            return info;
        }
        protected virtual void RaiseCustomDrawNodeCell(CustomDrawNodeCellEventArgs e) { CustomDrawNodeCell?.Invoke(this, e); }
        /// <summary>Each node is drawn with the appearance that CustomDrawNodeCell handlers leave in the arguments.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            TreeListNode node = e.Node as TreeListNode;
            if (node == null || e.Bounds.IsEmpty) { e.DrawDefault = true; base.OnDrawNode(e); return; }
            bool focused = (e.State & TreeNodeStates.Selected) != 0;
            AppearanceObject a = new AppearanceObject();
            a.Assign(focused ? Appearance.FocusedRow : Appearance.Row);
            if (focused && a.BackColor.IsEmpty) a.BackColor = SystemColors.Highlight;
            if (focused && a.ForeColor.IsEmpty) a.ForeColor = SystemColors.HighlightText;
            // CustomDrawNodeCell is raised once per node here, always with the first visible
            // column and the whole row's joined text; DevExpress raises it once for each visible
            // cell, with that cell's own text and bounds.
            TreeListColumn col = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault();
            CustomDrawNodeCellEventArgs args = new CustomDrawNodeCellEventArgs(e.Graphics, e.Bounds, a, node, col, node.Text) { Focused = focused };
            RaiseCustomDrawNodeCell(args);
            base.OnDrawNode(e);
            if (args.Handled) return;
            Color back = a.BackColor.IsEmpty ? BackColor : a.BackColor;
            using (SolidBrush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, e.Bounds);
            TextRenderer.DrawText(e.Graphics, args.CellText, a.Font ?? Font, e.Bounds, a.ForeColor.IsEmpty ? ForeColor : a.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            TreeListNode old = lastFocused;
            lastFocused = FocusedNode;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, lastFocused));
        }
        /// <summary>
        /// Only three view options and six column properties are written here; a layout saved by
        /// DevExpress holds many more settings.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            XElement root = new XElement("XtraSerializer", new XElement("Options",
                new XAttribute("AutoWidth", OptionsView.AutoWidth), new XAttribute("ShowHorzLines", OptionsView.ShowHorzLines), new XAttribute("ShowVertLines", OptionsView.ShowVertLines)));
            foreach (TreeListColumn c in Columns)
                root.Add(new XElement("Column", new XAttribute("Name", c.Name), new XAttribute("FieldName", c.FieldName), new XAttribute("Caption", c.Caption),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder)));
            System.Xml.XmlWriter w = System.Xml.XmlWriter.Create(stream, new System.Xml.XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new System.Text.UTF8Encoding(false) });
            new XDocument(root).Save(w);
            w.Flush();
        }
        /// <summary>Reads a saved layout; columns are matched by Name, or FieldName when unnamed.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            XElement o = root.Element("Options");
            if (o != null)
            {
                OptionsView.AutoWidth = (bool?)o.Attribute("AutoWidth") ?? OptionsView.AutoWidth;
                OptionsView.ShowHorzLines = (bool?)o.Attribute("ShowHorzLines") ?? OptionsView.ShowHorzLines;
                OptionsView.ShowVertLines = (bool?)o.Attribute("ShowVertLines") ?? OptionsView.ShowVertLines;
            }
            List<Tuple<TreeListColumn, int>> order = new List<Tuple<TreeListColumn, int>>();
            foreach (XElement x in root.Elements("Column"))
            {
                string name = (string)x.Attribute("Name") ?? "";
                TreeListColumn c = (name != "" ? Columns.ColumnByName(name) : null) ?? Columns[(string)x.Attribute("FieldName") ?? ""];
                if (c == null) continue;
                c.Caption = (string)x.Attribute("Caption") ?? c.Caption;
                c.Width = (int?)x.Attribute("Width") ?? c.Width;
                c.SortOrder = (SortOrder)Enum.Parse(typeof(SortOrder), (string)x.Attribute("SortOrder") ?? "None");
                order.Add(Tuple.Create(c, (int?)x.Attribute("VisibleIndex") ?? -1));
            }
            foreach (Tuple<TreeListColumn, int> t in order) t.Item1.visibleIndex = -1;
            foreach (Tuple<TreeListColumn, int> t in order.Where(t => t.Item2 >= 0).OrderBy(t => t.Item2)) t.Item1.visibleIndex = Columns.VisibleCount;
            RefreshNodes();
        }
        public void SaveLayoutToXml(string file) { using (FileStream f = File.Create(file)) SaveLayoutToStream(f); }
        public void RestoreLayoutFromXml(string file) { using (FileStream f = File.OpenRead(file)) RestoreLayoutFromStream(f); }
    }
}
