/*
 * Wraps one AddinHelper entry of a GroupDesigner list and exposes its messageID entry as a
 * ComponentSite value. It pairs that entry with a SymbolHelper built from this wrapper and a
 * TextFileSettings. The internal constructor wraps an existing entry, while the public one builds
 * a fresh AspectStack with default keys.
 */
using DevExpress.XtraGrid.Columns;

namespace MivaFen.Inspector
{
  public class LineDictionary
  {
    internal LineDictionary(AddinHelper lineAvailable, TextFileSettings managerInitialized)
    {
      this.lineAvailable = lineAvailable;
      // The SymbolHelper receives this wrapper and the settings passed in by the caller, such as
      // GroupDesigner's constructor.
      this.managerInitialized = new SymbolHelper(this, managerInitialized);

    }

    internal AddinHelper SaveLine
    {
      get
      {
        return lineAvailable;
      }

      set {

        lineAvailable = value;
      }
    }

    /// <summary>
    /// A missing entry, an entry that is not a DriveLoader, or an unknown name all read as
    /// ComponentSite.childVariable.
    /// </summary>
    public ComponentSite RebuildAddin
    {
      get
      {
        ComponentSite value = ComponentSite.childVariable;
        // The getter switches on the AddMethod text of the DriveLoader: connector2, decision,
        // merge and split map to four values, and any other text leaves childVariable.
        var x = lineAvailable[SelectionLoader.messageID] as DriveLoader;
        if (x != null)
        {
          var s = x.AddMethod;
          
          switch (s)
          {

            case "connector2":
              value = ComponentSite.lineAvailable;
              break;
            case "decision":
              value = ComponentSite.managerInitialized;
              break;
            case "merge":
              value = ComponentSite.activeMessage;
              break;
            case "split":
              value = ComponentSite.lastPropStore;
              break;
          }
        }
        return value;
      }

      set
      {
        // childVariable removes the entry by writing null. Each other listed value writes its
        // SelectionLoader constant, and an unlisted value changes nothing.
        if (value == ComponentSite.childVariable)
        {
          lineAvailable[SelectionLoader.messageID] = null;
        }
        else
        {
          switch (value)
          {
            case ComponentSite.lineAvailable: lineAvailable[SelectionLoader.messageID] = SelectionLoader.addressToken;
              break;
            case ComponentSite.managerInitialized:
              lineAvailable[SelectionLoader.messageID] = SelectionLoader.managerLength;
              break;
            case ComponentSite.activeMessage:
              lineAvailable[SelectionLoader.messageID] = SelectionLoader.urlCount;

              break;
            case ComponentSite.lastPropStore:
              lineAvailable[SelectionLoader.messageID] = SelectionLoader.variable;

              break;
            default:
              break;
          }
        }
      }
    }

    public SymbolHelper ReplaceComponent
    {
      get
      {
        return managerInitialized;
      }
    }


    public LineDictionary()
    {
      lineAvailable = new AspectStack();
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.childCaption;

      // Starts messageID at the same constant the setter writes for
      // ComponentSite.managerInitialized.
      lineAvailable[SelectionLoader.messageID] = SelectionLoader.managerLength;

      // Gets its own new, empty TextFileSettings rather than one passed in.
      managerInitialized = new SymbolHelper(this, new TextFileSettings());

    }

    private AddinHelper lineAvailable;
    private SymbolHelper managerInitialized;
  }
}
