/*
 * Wraps an AddinHelper that holds a SolutionType under propStoreList and a ToolboxDictionary under
 * addressID. Loading wraps the entries that exist and creates defaults through the setters for any
 * that do not, so after construction the backing object holds both.
 */
namespace MivaFen.Inspector
{
  public class TreeNodeContext
  {

    internal TreeNodeContext(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
      var currentDiagram = lineAvailable[SelectionLoader.propStoreList] as AddinHelper;
      if (currentDiagram != null)
      {
        // An existing entry goes straight into the field because it is already stored.
        managerInitialized = new SolutionType(currentDiagram);
      }
      else
      {
        ReplaceComponent = new SolutionType();
      }
      var s = lineAvailable[SelectionLoader.addressID] as AddinHelper;
      if (s != null)
      {
        activeMessage = new ToolboxDictionary(s);
      }
      else
      {
        AttachDrive = new ToolboxDictionary();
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
 
    public SolutionType ReplaceComponent
    {
      get
      {
        return managerInitialized;
      }
      internal set
      {
        managerInitialized = value;
        // Writes the wrapper's backing object, or writes null to remove the link when the value is
        // null.
        lineAvailable[SelectionLoader.propStoreList] = managerInitialized == null ? null : managerInitialized.SaveLine;
      }
    }

    
    public ToolboxDictionary AttachDrive
    {
      get
      {
        return activeMessage;
      }
      internal set
      {
        activeMessage = value;
        lineAvailable[SelectionLoader.addressID] = activeMessage == null ? null : activeMessage.NavigateXmlFile;
      }
    }



    public TreeNodeContext()
    {
      // The backing object is created first because both setters below write into it.
      lineAvailable = new AspectStack();
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.versionCache;
      ReplaceComponent = new SolutionType();
      AttachDrive = new ToolboxDictionary();
    }

    private AddinHelper lineAvailable;
    private SolutionType managerInitialized;
    private ToolboxDictionary activeMessage;
  }
}
