// Stand-in for Janus.Windows.UI.Tab (Janus WinForms controls): UITab is a WinForms TabControl and UITabPage a TabPage
// with a Key; SelectedTabChanged follows the selected page.
using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    public class UITabPage : TabPage
    {
        /// <summary>The name callers use to tell the pages apart.</summary>
        public string Key { get; set; }
    }

    public class TabEventArgs : EventArgs
    {
        public TabEventArgs(UITabPage page)
        {
            Page = page;
        }

        public UITabPage Page { get; }
    }

    public delegate void TabEventHandler(object sender, TabEventArgs e);

    public class UITab : TabControl, System.ComponentModel.ISupportInitialize
    {
        public UITab()
        {
            TabPages = new UITabPageCollection(this);
        }

        public new UITabPageCollection TabPages { get; }

        public new UITabPage SelectedTab
        {
            get { return base.SelectedTab as UITabPage; }
            set { base.SelectedTab = value; }
        }

        public event TabEventHandler SelectedTabChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedTabChanged != null)
                SelectedTabChanged(this, new TabEventArgs(SelectedTab));
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so the designer's calls are only
        /// accepted, whereas the Janus control defers its setup between them as ISupportInitialize
        /// intends.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UITabPageCollection
    {
        private readonly TabControl _owner;

        internal UITabPageCollection(TabControl owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _owner.TabPages.Count; }
        }

        public UITabPage this[int index]
        {
            get { return (UITabPage)_owner.TabPages[index]; }
        }

        public void Add(UITabPage page)
        {
            _owner.TabPages.Add(page);
        }

        public void AddRange(UITabPage[] pages)
        {
            _owner.TabPages.AddRange(pages);
        }
    }
}
