// Stand-in for Vector.Common.Forms configuration dialog types: ConfigurationDialogBaseForm, ConfigurationPageView,
// IConfigurationPageController and TitledGroup.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Vector.Common.Forms
{
  /// <summary>A page of a configuration dialog: gives its view and takes part in opening and closing.</summary>
  public interface IConfigurationPageController
  {
    /// <summary>Unique among the pages of a dialog.</summary>
    uint PageID { get; }
    Control ConfigurationPageView { get; }
    void OnViewOpening();
    void OnViewOpened();
    /// <summary>Asked when the dialog closes with the given result; false keeps it open.</summary>
    bool OnViewClosing(DialogResult closingReason);
    /// <summary>Commits the page's changes; true when something was changed.</summary>
    bool SavePageData();
    void CancelPageData();
    void OnViewClosed();
  }

  /// <summary>The view of a configuration page.</summary>
  public partial class ConfigurationPageView : UserControl
  {
    public ConfigurationPageView() { BackColor = SystemColors.Window; }
  }

  /// <summary>Dialog with a navigation list of pages on the left, the selected page on the right and OK, Cancel, Help.</summary>
  public abstract partial class ConfigurationDialogBaseForm : Form
  {
    protected Button mOK, mCancel, mHelp, mShowMoreButton;
    protected Panel mNavigationArea, mNavigationPanel, mConfigurationPagePanel;
    protected ItemPanel mButtonsPanel;
    private readonly List<KeyValuePair<ButtonItem, IConfigurationPageController>> mPages = new List<KeyValuePair<ButtonItem, IConfigurationPageController>>();
    private bool mInitialized, mSaved;

    protected ConfigurationDialogBaseForm()
    {
      SuspendLayout();
      mOK = new Button { Name = "mOK", Text = "OK" };
      mCancel = new Button { Name = "mCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
      mHelp = new Button { Name = "mHelp", Text = "Help" };
      mShowMoreButton = new Button { Name = "mShowMoreButton", Text = "...", Dock = DockStyle.Bottom, Visible = false };
      mButtonsPanel = new ItemPanel { Name = "mButtonsPanel", Dock = DockStyle.Fill, BackColor = SystemColors.Window };
      mNavigationPanel = new Panel { Name = "mNavigationPanel", Dock = DockStyle.Fill };
      mNavigationArea = new Panel { Name = "mNavigationArea", BorderStyle = BorderStyle.FixedSingle, Width = 110 };
      mConfigurationPagePanel = new Panel { Name = "mConfigurationPagePanel", BorderStyle = BorderStyle.FixedSingle };
      mNavigationPanel.Controls.Add(mButtonsPanel);
      mNavigationPanel.Controls.Add(mShowMoreButton);
      mNavigationArea.Controls.Add(mNavigationPanel);
      Controls.AddRange(new Control[] { mConfigurationPagePanel, mNavigationArea, mOK, mCancel, mHelp });
      mOK.Click += (s, e) => AcceptPages();
      mHelp.Click += (s, e) => ShowHelp();
      mShowMoreButton.Click += (s, e) => ShowMoreMenu();
      mButtonsPanel.Resize += (s, e) => UpdateShowMore();
      AcceptButton = mOK;
      CancelButton = mCancel;
      KeyPreview = true;
      FormBorderStyle = FormBorderStyle.Sizable;
      MinimizeBox = MaximizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(560, 400);
      ResumeLayout(false);
    }

    /// <summary>True after OK when at least one page saved a change.</summary>
    public bool DirtyFlag { get; protected set; }

    /// <summary>Creates the pages with <see cref="AddConfigurationPage"/>; called once when the dialog opens.</summary>
    protected abstract void InitializeConfigurationPages();

    /// <summary>Shows the help of the dialog (Help button and F1).</summary>
    protected abstract void ShowHelp();

    /// <summary>Adds the page's button to the navigation; clicking it shows the page's view.</summary>
    protected void AddConfigurationPage(ButtonItem button, IConfigurationPageController page)
    {
      if (button == null || page == null) throw new ArgumentNullException(button == null ? nameof(button) : nameof(page));
      foreach (var p in mPages)
        if (p.Value.PageID == page.PageID) throw new ArgumentException("A page with ID " + page.PageID + " was already added.", nameof(page));
      mPages.Add(new KeyValuePair<ButtonItem, IConfigurationPageController>(button, page));
      if (!mButtonsPanel.Items.Contains(button)) mButtonsPanel.Items.Add(button);
      button.Click += (s, e) => SelectPage(page);
      Control view = page.ConfigurationPageView;
      view.Dock = DockStyle.Fill;
      view.Visible = false;
      mConfigurationPagePanel.Controls.Add(view);
      UpdateShowMore();
    }

    /// <summary>Shows the page's view and marks its navigation button.</summary>
    private void SelectPage(IConfigurationPageController page)
    {
      foreach (var p in mPages)
      {
        bool selected = p.Value == page;
        p.Key.Checked = selected;
        p.Value.ConfigurationPageView.Visible = selected;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      if (!mInitialized)
      {
        mInitialized = true;
        InitializeConfigurationPages();
        foreach (var p in mPages) p.Value.OnViewOpening();
        if (mPages.Count > 0) SelectPage(mPages[0].Value);
      }
      base.OnLoad(e);
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      foreach (var p in mPages) p.Value.OnViewOpened();
    }

    // OK: every page must agree to close, then each saves; a page that saved a change sets DirtyFlag.
    private void AcceptPages()
    {
      foreach (var p in mPages)
        if (!p.Value.OnViewClosing(DialogResult.OK))
        {
          foreach (var q in mPages) q.Value.CancelPageData();
          return;
        }
      foreach (var p in mPages)
        if (p.Value.SavePageData()) DirtyFlag = true;
      mSaved = true;
      DialogResult = DialogResult.OK;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (!e.Cancel && !mSaved)
        foreach (var p in mPages) p.Value.CancelPageData();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      foreach (var p in mPages) p.Value.OnViewClosed();
      base.OnFormClosed(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.F1 && !e.Handled) { e.Handled = true; ShowHelp(); }
    }

    protected override void OnHelpRequested(HelpEventArgs hevent) { hevent.Handled = true; }

    // The buttons in a row at the bottom right, the navigation on the left and the page beside it.
    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);
      if (mOK == null) return;
      Size cs = ClientSize;
      int m = 8, bh = Math.Max(mOK.Height, 23), by = cs.Height - m - bh, x = cs.Width - m;
      foreach (Button b in new[] { mHelp, mCancel, mOK })
      {
        int w = Math.Max(b.Width, 75);
        x -= w;
        b.SetBounds(x, by, w, bh);
        x -= 6;
      }
      int navW = Math.Max(mNavigationArea.Width, 90), top = m, h = Math.Max(0, by - m - top);
      mNavigationArea.SetBounds(m, top, navW, h);
      mConfigurationPagePanel.SetBounds(m + navW + 6, top, Math.Max(0, cs.Width - 2 * m - navW - 6), h);
    }

    private void UpdateShowMore() { mShowMoreButton.Visible = mButtonsPanel.ItemsHeight > mButtonsPanel.Height + (mShowMoreButton.Visible ? mShowMoreButton.Height : 0); }

    // Offers every page in a menu, for the pages whose buttons the navigation has no room for.
    private void ShowMoreMenu()
    {
      var menu = new ContextMenuStrip();
      foreach (var p in mPages)
      {
        var page = p.Value;
        var mi = new ToolStripMenuItem(p.Key.Text, p.Key.Image, (s, e) => SelectPage(page)) { Checked = p.Key.Checked };
        menu.Items.Add(mi);
      }
      menu.Closed += (s, e) => BeginInvoke(new MethodInvoker(menu.Dispose));
      menu.Show(mShowMoreButton, new Point(0, mShowMoreButton.Height));
    }
  }

  /// <summary>A group of controls under a title; its <see cref="Group"/> child draws the title with the image.</summary>
  public partial class TitledGroup : Panel
  {
    private Image mImage;
    private bool mAutoSizeGroup;

    public TitledGroup()
    {
      Group = new TitleBar(this) { Dock = DockStyle.Top, Name = "Group" };
      Controls.Add(Group);
    }

    /// <summary>The title child.</summary>
    public Control Group { get; }
    public Image Image { get { return mImage; } set { mImage = value; Group.Height = TitleHeight; Group.Invalidate(); } }
    /// <summary>True fits the height to the lowest child.</summary>
    public bool AutoSizeGroup { get { return mAutoSizeGroup; } set { mAutoSizeGroup = value; PerformLayout(); } }

    public override string Text { get { return base.Text; } set { base.Text = value; Group?.Invalidate(); } }

    private int TitleHeight { get { return Math.Max(Font.Height, mImage?.Height ?? 0) + 8; } }

    protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Group.Height = TitleHeight; }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);
      if (Group.Height != TitleHeight) Group.Height = TitleHeight;
      if (!mAutoSizeGroup) return;
      int bottom = Group.Bottom;
      foreach (Control c in Controls) if (c != Group && c.Visible) bottom = Math.Max(bottom, c.Bottom);
      if (Height != bottom + 6) Height = bottom + 6;
    }

    private sealed class TitleBar : Control
    {
      private readonly TitledGroup mOwner;
      public TitleBar(TitledGroup owner)
      {
        mOwner = owner;
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        Graphics g = e.Graphics;
        g.Clear(mOwner.BackColor);
        int x = 2;
        if (mOwner.mImage != null) { g.DrawImage(mOwner.mImage, x, (Height - mOwner.mImage.Height) / 2); x += mOwner.mImage.Width + 4; }
        using (var bold = new Font(mOwner.Font, FontStyle.Bold))
        {
          Size ts = TextRenderer.MeasureText(g, mOwner.Text, bold);
          TextRenderer.DrawText(g, mOwner.Text, bold, new Point(x, (Height - ts.Height) / 2), mOwner.ForeColor);
          x += ts.Width + 4;
        }
        using (var p = new Pen(SystemColors.ControlDark)) g.DrawLine(p, x, Height / 2, Width - 2, Height / 2);
      }
    }
  }
}
