/*
 * Holds four integers behind read-write properties, and copies all four at once from another
 * instance, either through the copy constructor or in place through BatchBuildEmulator.
 */
namespace MivaFen.Uwp
{
  internal class ConditionLayout
  {
    private int logCollection;
    private int childUrl;
    private int keywordsEnabled;
    private int addressList;

    internal ConditionLayout()
    {
    }

    /// <summary>
    /// Copies field by field from the given instance; a null argument throws as soon as its fields
    /// are read.
    /// </summary>
    internal ConditionLayout(ConditionLayout logCollection)
    {
      this.logCollection = logCollection.logCollection;
      childUrl = logCollection.childUrl;
      keywordsEnabled = logCollection.keywordsEnabled;
      addressList = logCollection.addressList;
    }

    internal int HideDockingPane
    {
      get
      {
        return logCollection;
      }

      set
      {
        logCollection = value;
      }
    }

    internal int ReduceDisk
    {
      get
      {
        return childUrl;
      }

      set
      {
        childUrl = value;
      }
    }

    internal int RegisterStub
    {
      get
      {
        return keywordsEnabled;
      }

      set
      {
        keywordsEnabled = value;
      }
    }

    internal int AddIcon
    {
      get
      {
        return addressList;
      }

      set
      {
        addressList = value;
      }
    }

    /// <summary>
    /// Overwrites all four values in place with those of the given instance, the same copy the
    /// second constructor performs.
    /// </summary>
    internal void BatchBuildEmulator(ConditionLayout logCollection)
    {
      this.logCollection = logCollection.logCollection;
      childUrl = logCollection.childUrl;
      keywordsEnabled = logCollection.keywordsEnabled;
      addressList = logCollection.addressList;
    }
  }
}
