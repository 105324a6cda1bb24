/*
 * Wraps an AddinHelper and exposes its currentQuery entry as a string through BuilderResolver.
 */
namespace MivaFen.Inspector
{
  public class PluginScope
  {
    internal PluginScope(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
    }

    internal AddinHelper NavigateXmlFile
    {
      get
      {
        return lineAvailable;
      }
      set
      {
        lineAvailable = value;
      }
    }
    /// <summary>
    /// The getter and the setter both use the currentQuery key.
    /// </summary>
    public string SaveLine
    {
      get
      {
        return lineAvailable.CleanPackage(SelectionLoader.currentQuery, "");
      }
      set
      {
        // A null value is stored as empty text, so after a set the entry holds a BuilderResolver.
        lineAvailable[SelectionLoader.currentQuery] = new BuilderResolver(value ?? "");
      }
    }


    public PluginScope()
    {
      lineAvailable = new AspectStack();
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.address;

      lineAvailable[SelectionLoader.firstValues] = SelectionLoader.urlLength;
      // Seeds currentQuery so that the getter reads a stored entry instead of its fallback.
      lineAvailable[SelectionLoader.currentQuery] = new BuilderResolver("");

    }

    private AddinHelper lineAvailable;
  }
}
