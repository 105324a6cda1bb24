/*
 * OutlineService adds no logic of its own. Its constructors only choose the arguments for
 * ViewScope, taking the source from a string, Stream, Font or another OutlineService. Its two
 * properties expose base-class fields. Every public string, Stream or Font overload turns a
 * PaneManagerContextEditor.SaveLine result into a flag by comparing it with zero. The overloads
 * without an AssemblyService pass null in its place.
 */
namespace MivaFen.Inspector
{
  public class OutlineService : ViewScope
  {
    internal OutlineService(AddinHelper lineAvailable, bool managerInitialized)
      : base(lineAvailable, managerInitialized)
    {
    }

    /// <summary>
    /// The double overloads take the base's second argument from SaveLine, so the caller's double
    /// and bool shift one position later in the base call.
    /// </summary>
    public OutlineService(string lineAvailable, double managerInitialized, bool activeMessage)
      : base(lineAvailable, PaneManagerContextEditor.SaveLine(1348426), managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1348430) != 0, null)
    {
    }

    public OutlineService(string lineAvailable, double managerInitialized, bool activeMessage, AssemblyService lastPropStore)
      : base(lineAvailable, PaneManagerContextEditor.SaveLine(1348434), managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1348438) != 0, lastPropStore)
    {
    }

    /// <summary>
    /// The int overloads pass the caller's int straight through and call SaveLine only for the
    /// flag.
    /// </summary>
    public OutlineService(string lineAvailable, int managerInitialized, double activeMessage, bool lastPropStore)
      : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1348442) != 0, null)
    {
    }

    public OutlineService(string lineAvailable, int managerInitialized, double activeMessage, bool lastPropStore, AssemblyService childVariable)
      : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1348446) != 0, childVariable)
    {
    }

    /// <summary>
    /// The Stream overloads repeat the string overloads' argument layout, with a Stream as the
    /// source.
    /// </summary>
    public OutlineService(System.IO.Stream lineAvailable, double managerInitialized, bool activeMessage)
      : base(lineAvailable, PaneManagerContextEditor.SaveLine(1348450), managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1348454) != 0, null)
    {
    }

    public OutlineService(System.IO.Stream lineAvailable, double managerInitialized, bool activeMessage, AssemblyService lastPropStore)
      : base(lineAvailable, PaneManagerContextEditor.SaveLine(1348458), managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1348462) != 0, lastPropStore)
    {
    }

    public OutlineService(System.IO.Stream lineAvailable, int managerInitialized, double activeMessage, bool lastPropStore)
      : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1348466) != 0, null)
    {
    }

    public OutlineService(System.IO.Stream lineAvailable, int managerInitialized, double activeMessage, bool lastPropStore, AssemblyService childVariable)
      : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, PaneManagerContextEditor.SaveLine(1348470) != 0, childVariable)
    {
    }

    public OutlineService(OutlineService lineAvailable)
      : base(lineAvailable)
    {
    }

    /// <summary>
    /// this(lineAvailable) runs the base copy first, so the given value replaces whatever
    /// SaveEmulator was copied from the source.
    /// </summary>
    public OutlineService(OutlineService lineAvailable, double managerInitialized)
      : this(lineAvailable)
    {
      SaveEmulator = managerInitialized;
    }

    /// <summary>
    /// The Font overloads pass no numeric arguments, only the Font, the caller's bool, the SaveLine
    /// flag and the service.
    /// </summary>
    public OutlineService(System.Drawing.Font lineAvailable, bool managerInitialized)
      : base(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1348474) != 0, null)
    {
    }

    public OutlineService(System.Drawing.Font lineAvailable, bool managerInitialized, AssemblyService activeMessage)
      : base(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1348478) != 0, activeMessage)
    {
    }

    /// <summary>
    /// Reads and writes childVariable directly with no checks.
    /// </summary>
    public bool DeployNode
    {
      get
      {
        return childVariable;
      }

      set
      {
        childVariable = value;
      }
    }

    /// <summary>
    /// Has no setter, so activeMessage can change only through base-class code.
    /// </summary>
    public AssemblyService TestSelection
    {
      get
      {
        return activeMessage;
      }
    }
  }
}
