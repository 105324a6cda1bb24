/*
 * Wraps the root AddinHelper, which holds a TextFileSettings whose backing object is stored under
 * SelectionLoader.filterCache, and builds a GroupDesigner over the same root.
 */
namespace MivaFen.Inspector
{
  public class MethodContext
  {
    public MethodContext()
    {
      lineAvailable = new AspectStack();
      lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.managerCollection;

      // Set through the setter so that filterCache is written. It also comes before the
      // GroupDesigner, so the GroupDesigner receives these settings rather than null.
      AttachDrive = new TextFileSettings();

      managerInitialized = new GroupDesigner(this, activeMessage);
    }

    internal MethodContext(AddinHelper lineAvailable)
    {
      this.lineAvailable = lineAvailable;
      var s = lineAvailable[SelectionLoader.filterCache] as AddinHelper;
      // An existing settings entry is wrapped straight into the field because it is already
      // stored; only a missing one goes through the setter to be written back.
      if (s != null)
      {
        activeMessage = new TextFileSettings(s);
      }
      else
      {
        AttachDrive = new TextFileSettings();
      }
      managerInitialized = new GroupDesigner(this, activeMessage);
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
    public GroupDesigner ReplaceComponent
    {
      get
      {
        return managerInitialized;
      }
    }

    public TextFileSettings AttachDrive
    {
      get
      {
        return activeMessage;
      }
      internal set
      {
        activeMessage = value;

        if (activeMessage != null)
        {

          lineAvailable[SelectionLoader.filterCache] = activeMessage.NavigateXmlFile;
        }
        else
        {
          lineAvailable[SelectionLoader.filterCache] = null;
        }
      }
    }
    private AddinHelper lineAvailable;
    private GroupDesigner managerInitialized;
    private TextFileSettings activeMessage;
  }
}
