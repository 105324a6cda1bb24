/*
 * Plain holder for an array of DeploymentManager entries (the same entry type
 * NetworkLayout.GeneratePlugin builds), two ints and two TemplateStack kinds. The constructor sets
 * nothing, so the array starts null, the ints start at 0 and the kinds start at TemplateStack's
 * default value.
 */
namespace MivaFen.Xamarin.iOS
{
  internal class ToolbarEditor
  {
    private DeploymentManager[] activeValues;
    private int urlDisposed;
    private int keywordsMap;
    private TemplateStack versionSet;
    private TemplateStack valuesLength;

    public ToolbarEditor()
    {
    }

    /// <summary>
    /// Stores and returns the array reference itself, so changes made through it show up wherever
    /// the same array is held.
    /// </summary>
    internal DeploymentManager[] TestIcon
    {
      get
      {
        return this.activeValues;
      }

      set
      {
        this.activeValues = value;
      }
    }

    internal int OpenPlugin
    {
      get
      {
        return this.urlDisposed;
      }

      set
      {
        this.urlDisposed = value;
      }
    }

    internal int ReplaceToolbar
    {
      get
      {
        return this.keywordsMap;
      }

      set
      {
        this.keywordsMap = value;
      }
    }

    internal TemplateStack OpenContext
    {
      get
      {
        return this.versionSet;
      }

      set
      {
        this.versionSet = value;
      }
    }

    internal TemplateStack RemoveDirectory
    {
      get
      {
        return this.valuesLength;
      }

      set
      {
        this.valuesLength = value;
      }
    }
  }
}
