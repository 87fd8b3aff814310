using System.Collections.Generic;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
  /// <summary>
  /// Container to store the information for predefined filter groups in this application
  /// </summary>
  public class PredefFilterGroupData
  {
    public PredefFilterGroupData(string name, bool expanded)
    {
      this.mName = name;
      this.mExpanded = expanded;
      // Filters are kept sorted by key using the default ordinal string comparison.
      this.mFilters = new SortedDictionary<string, PredefFilterData>();
    }

    /// <summary>
    /// Gets the name of the filter group
    /// </summary>
    public string Name
    {
      get
      {
        return this.mName;
      }
    }

    /// <summary>
    /// Gets whether the filter group is expanded or not
    /// </summary>
    public bool Expanded
    {
      get
      {
        return this.mExpanded;
      }
    }

    public IDictionary<string, PredefFilterData> Filters
    {
      get
      {
        return this.mFilters;
      }
    }

    private string mName;
    private bool mExpanded;
    private IDictionary<string, PredefFilterData> mFilters;
  }

  public class PredefFilterData
  {
    /// <summary>
    /// Contructor
    /// </summary>
    public PredefFilterData(string name, bool active, bool forceActivateFilter)
    {
      this.Name = name;
      this.Active = active;
      this.ForceActivateFilter = forceActivateFilter;
    }

    /// <summary>
    /// Gets whether the filter is active or not
    /// </summary>
    public bool Active { get; set; }

    /// <summary>
    /// Gets or sets whether the filter should be forced to active or not.
    /// </summary>
    public bool ForceActivateFilter { get; set; }

    /// <summary>
    /// Gets or sets the name of the filter
    /// </summary>
    public string Name { get; set; }
  }

  /// <summary>
  /// Compares filter entries by the filter name only; the dictionary key and the Active and
  /// ForceActivateFilter flags are ignored, so two entries with the same name count as duplicates.
  /// </summary>
  class PredefFilterDataComparer : IEqualityComparer<KeyValuePair<string, PredefFilterData>>
  {
    #region IEqualityComparer<PredefFilterData> Members

    public bool Equals(KeyValuePair<string, PredefFilterData> x, KeyValuePair<string, PredefFilterData> y)
    {
      // KeyValuePair is a struct, so these reference checks compare boxed copies: the first is
      // never true and the second never matches, and equality always comes from the name.
      if (object.ReferenceEquals(x, y))
      {
        return true;
      }

      if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
      {
        return false;
      }

      // A null Value throws here; two null names are equal.
      return string.CompareOrdinal(x.Value.Name, y.Value.Name) == 0;
    }

    public int GetHashCode(KeyValuePair<string, PredefFilterData> filterData)
    {
      if (object.ReferenceEquals(filterData, null))
      {
        return 0;
      }

      //Get hash code for the Name field if it is not null. 
      int hashNameCode = filterData.Value.Name == null ? 0 : filterData.Value.Name.GetHashCode();

      //Return the name hash code
      return hashNameCode;
    }

    #endregion
  }
}
