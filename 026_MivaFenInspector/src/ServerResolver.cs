/*
 * Wraps an AddinHelper that holds a ComponentSite value under messageID, a PluginScope under
 * parentPropStore and a StreamAttribute reference under nextCancel. The internal constructor
 * rebuilds these from the stored entries and looks the StreamAttribute up in the supplied
 * TextFileSettings. The property setters write each change back to the backing object.
 */
namespace MivaFen.Inspector
{
  public class ServerResolver
  {

    public ServerResolver()
    {
      lineAvailable = new AspectStack();
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.queryLength;
      lineAvailable[SelectionLoader.messageID] = SelectionLoader.managerLength;
      // Goes through the setter so that parentPropStore is written. ToggleDatabase starts as null
      // and nextCancel is left unset.
      AttachDrive = new PluginScope();
    }

    internal ServerResolver(AddinHelper lineAvailable, TextFileSettings managerInitialized)
    {
      this.lineAvailable = lineAvailable;
      var currentDiagram = lineAvailable[SelectionLoader.parentPropStore] as AddinHelper;
      if (currentDiagram != null)
      {

        // Fields are filled directly in this constructor, so nothing is written back to the stored
        // entries.
        this.managerInitialized = new PluginScope(currentDiagram);
      }
      var newDiagram = lineAvailable[SelectionLoader.nextCancel] as AddinHelper;
      // In this loop, managerInitialized is the TextFileSettings parameter, which hides the field
      // of the same name.
      for (int i = 0; i < managerInitialized.Count; i++)
      {
        // Compares each item's stored object with the nextCancel entry using ==. The loop does not
        // stop at a match, so the last match wins.
        if (managerInitialized[i].NavigateXmlFile.SaveLine == newDiagram)
        {
          activeMessage = managerInitialized[i];
        }
      }
      // When nothing matches but an entry exists, a new StreamAttribute named by
      // SelectionLoader.localThread.AddMethod wraps the entry; with no entry, the field stays
      // null.
      if (activeMessage == null && newDiagram != null)
      {
        activeMessage = new StreamAttribute(SelectionLoader.localThread.AddMethod, newDiagram);
      }
    }

    internal AddinHelper RebuildAddin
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
    public ComponentSite ReplaceComponent
    {
      get
      {
        ComponentSite value = ComponentSite.childVariable;

        // Uses the same mapping as LineDictionary.RebuildAddin: connector2, decision, merge and
        // split select four values, and any other text or a missing DriveLoader gives
        // childVariable.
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
    public PluginScope AttachDrive
    {
      get
      {
        return managerInitialized;
      }
      set
      {
        managerInitialized = value;

        if (managerInitialized != null)
        {
          lineAvailable[SelectionLoader.parentPropStore] = managerInitialized.NavigateXmlFile;
        }
        else
        {
          lineAvailable[SelectionLoader.parentPropStore] = null;
        }
      }
    }

    public StreamAttribute ToggleDatabase
    {
      get
      {
        return activeMessage;
      }
      set
      {
        activeMessage = value;

        if (activeMessage != null)
        {

          // Stores the StreamAttribute's inner object, which is the same object the constructor
          // compares against when rebuilding, so it can be matched again in the settings.
          lineAvailable[SelectionLoader.nextCancel] = activeMessage.NavigateXmlFile.SaveLine;
        }
        else
        {
          lineAvailable[SelectionLoader.nextCancel] = null;
        }
      }
    }
    private AddinHelper lineAvailable;
    private PluginScope managerInitialized;
    private StreamAttribute activeMessage;
  }
}
