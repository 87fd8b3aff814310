// Stand-in for DevExpress.XtraGrid.Columns: a grid column (bound field, caption, width, position, visibility, editor, options).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
  public partial class OptionsColumn
  {
    internal GridColumn Owner;
    private bool mAllowEdit = true, mReadOnly;
    /// <summary>False: the cells open no editor.</summary>
    public bool AllowEdit { get { return mAllowEdit; } set { mAllowEdit = value; Owner?.Changed(); } }
    /// <summary>True: the cells open no editor that could change the value.</summary>
    public bool ReadOnly { get { return mReadOnly; } set { mReadOnly = value; Owner?.Changed(); } }
    /// <summary>False: the user can't drag the header edge.</summary>
    public bool AllowSize { get; set; } = true;
    /// <summary>True: best fit leaves the width as it is.</summary>
    public bool FixedWidth { get; set; }
  }

  public partial class OptionsColumnFilter { public bool AllowFilter { get; set; } = true; }

  /// <summary>A column: shows the row property FieldName through its ColumnEdit.</summary>
  public partial class GridColumn : Component
  {
    private int mWidth = 75, mMinWidth = 20, mMaxWidth, mVisibleIndex = -1;
    private string mCaption;
    private RepositoryItem mColumnEdit;

    public GridColumn()
    {
      OptionsColumn = new OptionsColumn { Owner = this };
    }

    public string Name { get; set; }
    public string FieldName { get; set; } = string.Empty;
    public OptionsColumn OptionsColumn { get; }
    public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    public ShowButtonModeEnum ShowButtonMode { get; set; }
    internal GridView View { get; set; }

    /// <summary>Cell appearance; its Font falls back to the view's row font.</summary>
    public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

    public string Caption { get { return mCaption ?? FieldName; } set { mCaption = value; Changed(); } }

    public RepositoryItem ColumnEdit { get { return mColumnEdit; } set { mColumnEdit = value; Changed(); } }

    public int MinWidth { get { return mMinWidth; } set { mMinWidth = Math.Max(0, value); Width = mWidth; } }
    /// <summary>0: no upper limit.</summary>
    public int MaxWidth { get { return mMaxWidth; } set { mMaxWidth = Math.Max(0, value); Width = mWidth; } }

    public int Width
    {
      get { return mWidth; }
      set
      {
        int w = Math.Max(value, mMinWidth);
        if (mMaxWidth > 0) w = Math.Min(w, mMaxWidth);
        if (w == mWidth) return;
        mWidth = w;
        View?.LayoutChanged();
      }
    }

    /// <summary>The width on screen: Width while visible, else 0.</summary>
    public int VisibleWidth { get { return Visible ? Width : 0; } }

    /// <summary>Position among the visible columns, -1 when hidden; setting moves the column there (and shows it).</summary>
    public int VisibleIndex
    {
      get { return View != null ? View.VisibleColumnsList.IndexOf(this) : mVisibleIndex; }
      set
      {
        if (View != null) View.MoveColumn(this, value);
        else mVisibleIndex = value < 0 ? -1 : value;
      }
    }

    public bool Visible
    {
      get { return VisibleIndex >= 0; }
      set
      {
        if (value == Visible) return;
        VisibleIndex = value ? int.MaxValue : -1;
      }
    }

    internal int RequestedVisibleIndex { get { return mVisibleIndex; } }

    /// <summary>Sizes the column to its widest display text (and its caption).</summary>
    public void BestFit() { View?.BestFitColumn(this); }

    internal void Changed() { View?.LayoutChanged(); }

    public override string ToString() { return Caption; }
  }

  public partial class GridColumnCollection : Collection<GridColumn>
  {
    private readonly GridView mView;

    internal GridColumnCollection(GridView view) { mView = view; }

    public void AddRange(GridColumn[] columns)
    {
      foreach (var c in columns) Add(c);
    }

    protected override void InsertItem(int index, GridColumn item)
    {
      base.InsertItem(index, item);
      mView.OnColumnAdded(item);
    }

    protected override void RemoveItem(int index)
    {
      var c = this[index];
      base.RemoveItem(index);
      mView.OnColumnRemoved(c);
    }
  }
}
