// Stand-in for ComponentFactory.Krypton.Navigator (the Krypton WinForms navigator, not served here):
// a panel showing one page at a time under a strip of tab buttons; pages are panels that can be hidden
// from the strip, and dragged to another place on it (AllowPageDrag); the navigator's button specs are buttons at the end of the same strip.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public enum MapKryptonPageImage { Small, Medium, Large, LargeMedium }
    public enum ButtonDisplayLogic { None, Context }
    /// <summary>
    /// Krypton's CloseButtonAction also has values that remove or hide the page; this stub has only
    /// None.
    /// </summary>
    public enum CloseButtonAction { None }
    public enum ButtonDisplay { Hide, Show }
    public enum BarItemSizing { Individual, SameWidthAndHeight }

    public class NavigatorState
    {
        public PaletteTab Tab { get; } = new PaletteTab();
    }

    public class NavigatorBar
    {
        private readonly KryptonNavigator owner;
        private VisualOrientation barOrientation = VisualOrientation.Top;

        internal NavigatorBar(KryptonNavigator owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// These bar settings are only stored and change nothing on the strip, while in Krypton
        /// they change how the tabs are drawn and sized.
        /// </summary>
        public MapKryptonPageImage BarMapImage { get; set; }
        public TabBorderStyle TabBorderStyle { get; set; }
        public TabStyle TabStyle { get; set; }
        public ButtonOrientation ItemOrientation { get; set; }
        public BarItemSizing ItemSizing { get; set; }

        public VisualOrientation BarOrientation
        {
            get { return barOrientation; }
            set { barOrientation = value; owner.PlaceStrip(); }
        }
    }

    public class NavigatorButton
    {
        internal NavigatorButton(KryptonNavigator owner)
        {
            ButtonSpecs = new ButtonSpecNavigatorCollection(owner);
        }

        public ButtonDisplayLogic ButtonDisplayLogic { get; set; }
        public CloseButtonAction CloseButtonAction { get; set; }
        /// <summary>
        /// No close button is ever put on the strip here, whatever this says; Krypton shows one
        /// when it is Show.
        /// </summary>
        public ButtonDisplay CloseButtonDisplay { get; set; }
        public Keys CloseButtonShortcut { get; set; }
        public ButtonSpecNavigatorCollection ButtonSpecs { get; }
    }

    public class NavigatorPanel
    {
        public PaletteBackStyle PanelBackStyle { get; set; }
    }

    /// <summary>A button shown at the end of the navigator's tab strip.</summary>
    public class ButtonSpecNavigator : Component
    {
        internal readonly ToolStripButton Item = new ToolStripButton();
        private ButtonEnabled enabled = ButtonEnabled.Container;
        private bool visible = true;

        public ButtonSpecNavigator()
        {
            Item.Alignment = ToolStripItemAlignment.Right;
            Item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            Item.Click += (s, e) => Click?.Invoke(this, e);
        }

        public event EventHandler Click;

        public string Text { get { return Item.Text; } set { Item.Text = value; } }
        public Image Image { get { return Item.Image; } set { Item.Image = value; } }
        public PaletteButtonStyle Style { get; set; }
        public string UniqueName { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Item.Available = value; }
        }

        public ButtonEnabled Enabled
        {
            get { return enabled; }
            // Container counts as enabled here; in Krypton it makes the button follow its
            // container's enabled state.
            set { enabled = value; Item.Enabled = value != ButtonEnabled.False; }
        }
    }

    public class ButtonSpecNavigatorCollection : Collection<ButtonSpecNavigator>
    {
        private readonly KryptonNavigator owner;

        internal ButtonSpecNavigatorCollection(KryptonNavigator owner)
        {
            this.owner = owner;
        }

        public void AddRange(ButtonSpecNavigator[] specs)
        {
            foreach (ButtonSpecNavigator spec in specs)
                Add(spec);
        }

        /// <summary>
        /// Only adding a spec lays the strip out again; a removed spec stays on the strip until the
        /// next SyncStrip, whereas Krypton drops its button at once.
        /// </summary>
        protected override void InsertItem(int index, ButtonSpecNavigator item)
        {
            base.InsertItem(index, item);
            owner.SyncStrip();
        }
    }

    /// <summary>One page of a navigator. <see cref="Visible"/> says whether the page has a tab at all.</summary>
    public class KryptonPage : Panel, ISupportInitialize
    {
        private bool visible = true;
        private Image imageSmall;
        private Image imageLarge;

        public KryptonPage()
        {
            StateCommon.Tab.Back.Changed += (s, e) => Changed();
        }

        internal KryptonNavigator Navigator { get; set; }

        public Size AutoHiddenSlideSize { get; set; }
        public int Flags { get; set; }
        public bool LastVisibleSet { get; set; }
        public string ToolTipTitle { get; set; }
        public string UniqueName { get; set; }
        public string TextTitle { get; set; }
        public NavigatorState StateCommon { get; } = new NavigatorState();

        public Image ImageSmall { get { return imageSmall; } set { imageSmall = value; Changed(); } }
        public Image ImageLarge { get { return imageLarge; } set { imageLarge = value; Changed(); } }

        public new bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Changed();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Changed();
        }

        public override string ToString()
        {
            return "KryptonPage " + Text;
        }

        private void Changed()
        {
            Navigator?.SyncStrip();
        }
    }

    public class KryptonPageCollection : Collection<KryptonPage>
    {
        private readonly KryptonNavigator owner;

        internal KryptonPageCollection(KryptonNavigator owner)
        {
            this.owner = owner;
        }

        public int VisibleCount
        {
            get
            {
                int count = 0;
                foreach (KryptonPage page in this)
                    if (page.Visible)
                        count++;
                return count;
            }
        }

        public void AddRange(KryptonPage[] pages)
        {
            foreach (KryptonPage page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, KryptonPage item)
        {
            base.InsertItem(index, item);
            owner.Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            KryptonPage page = this[index];
            base.RemoveItem(index);
            owner.Detach(page);
        }

        protected override void ClearItems()
        {
            KryptonPage[] pages = new KryptonPage[Count];
            CopyTo(pages, 0);
            base.ClearItems();
            foreach (KryptonPage page in pages)
                owner.Detach(page);
        }

        protected override void SetItem(int index, KryptonPage item)
        {
            KryptonPage old = this[index];
            base.SetItem(index, item);
            owner.Detach(old);
            owner.Attach(item);
        }
    }

    public class KryptonNavigator : System.Windows.Forms.Panel, ISupportInitialize
    {
        private readonly ToolStrip strip = new ToolStrip();
        private readonly System.Windows.Forms.Panel client = new System.Windows.Forms.Panel();
        private KryptonPage selectedPage;
        private KryptonPage dragPage;

        public KryptonNavigator()
        {
            Pages = new KryptonPageCollection(this);
            Bar = new NavigatorBar(this);
            Button = new NavigatorButton(this);
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.ImageScalingSize = new Size(32, 32);
            client.Dock = DockStyle.Fill;
            Controls.Add(client);
            Controls.Add(strip);
            PlaceStrip();
            strip.MouseDown += (s, e) => dragPage = AllowPageDrag ? PageAt(e.Location) : null;
            strip.MouseUp += (s, e) => DropPage(PageAt(e.Location));
        }

        private KryptonPage PageAt(Point location)
        {
            return strip.GetItemAt(location)?.Tag as KryptonPage;
        }

        /// <summary>Puts the dragged page at the place of the page it is dropped on.</summary>
        private void DropPage(KryptonPage target)
        {
            KryptonPage page = dragPage;
            dragPage = null;
            if (page == null || target == null || target == page)
                return;
            int index = Pages.IndexOf(target);
            Pages.Remove(page);
            Pages.Insert(index, page);
            SelectedPage = page;
        }

        public event EventHandler SelectedPageChanged;

        public KryptonPageCollection Pages { get; }
        public NavigatorBar Bar { get; }
        public NavigatorButton Button { get; }
        public NavigatorPanel Panel { get; } = new NavigatorPanel();
        public NavigatorState StateCommon { get; } = new NavigatorState();
        public bool AllowPageDrag { get; set; }
        /// <summary>
        /// Only stored: dragging tabs to reorder them is governed by AllowPageDrag here, while in
        /// Krypton AllowPageReorder is the setting that allows it.
        /// </summary>
        public bool AllowPageReorder { get; set; }

        public KryptonPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value != null && !Pages.Contains(value))
                    return;
                if (selectedPage == value)
                    return;
                selectedPage = value;
                SyncStrip();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedIndex
        {
            get { return selectedPage == null ? -1 : Pages.IndexOf(selectedPage); }
            set { SelectedPage = value >= 0 && value < Pages.Count ? Pages[value] : null; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            SyncStrip();
        }

        /// <summary>Room for the tab strip and the largest page content (children not docked, at their place in the page).</summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size content = new Size(100, 50);
            foreach (KryptonPage page in Pages)
            {
                foreach (Control child in page.Controls)
                {
                    if (child.Dock != DockStyle.None)
                        continue;
                    Size size = child.AutoSize ? child.GetPreferredSize(Size.Empty) : child.Size;
                    content.Width = Math.Max(content.Width, child.Left + size.Width + page.Padding.Right);
                    content.Height = Math.Max(content.Height, child.Top + size.Height + page.Padding.Bottom);
                }
            }
            Size bar = strip.GetPreferredSize(Size.Empty);
            if (strip.Dock == DockStyle.Top)
                return new Size(Math.Max(content.Width, bar.Width), content.Height + bar.Height);
            return new Size(content.Width + bar.Width, Math.Max(content.Height, bar.Height));
        }

        public override void Refresh()
        {
            SyncStrip();
            base.Refresh();
        }

        internal void PlaceStrip()
        {
            bool vertical = Bar != null && (Bar.BarOrientation == VisualOrientation.Left || Bar.BarOrientation == VisualOrientation.Right);
            strip.Dock = vertical ? (Bar.BarOrientation == VisualOrientation.Left ? DockStyle.Left : DockStyle.Right) : DockStyle.Top;
            strip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }

        internal void Attach(KryptonPage page)
        {
            page.Navigator = this;
            page.Dock = DockStyle.Fill;
            ((Control)page).Visible = false;
            client.Controls.Add(page);
            SyncStrip();
        }

        internal void Detach(KryptonPage page)
        {
            page.Navigator = null;
            client.Controls.Remove(page);
            if (selectedPage == page)
            {
                selectedPage = null;
                SyncStrip();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                SyncStrip();
            }
        }

        /// <summary>Lays the tab strip out anew from the pages and button specs, and shows the selected page.</summary>
        internal void SyncStrip()
        {
            if (Pages == null || Button == null)
                return;
            bool reselect = false;
            if (selectedPage == null || !selectedPage.Visible)
            {
                KryptonPage first = null;
                foreach (KryptonPage page in Pages)
                    if (page.Visible) { first = page; break; }
                reselect = first != selectedPage;
                selectedPage = first;
            }

            strip.SuspendLayout();
            strip.Items.Clear();
            foreach (KryptonPage page in Pages)
            {
                KryptonPage target = page;
                // BarMapImage is ignored here: a tab always shows ImageSmall, else ImageLarge,
                // scaled to 32 by 32, whereas Krypton picks the image by BarMapImage.
                ToolStripButton tab = new ToolStripButton(page.Text, page.ImageSmall ?? page.ImageLarge);
                tab.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                tab.Tag = page;
                tab.Checked = page == selectedPage;
                tab.Available = page.Visible;
                if (!page.StateCommon.Tab.Back.Color1.IsEmpty)
                    tab.BackColor = page.StateCommon.Tab.Back.Color1;
                tab.Click += (s, e) => SelectedPage = target;
                strip.Items.Add(tab);
                ((Control)page).Visible = page == selectedPage;
            }
            foreach (ButtonSpecNavigator spec in Button.ButtonSpecs)
                strip.Items.Add(spec.Item);
            strip.ResumeLayout();

            if (reselect)
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
