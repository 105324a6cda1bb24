/*
 * Public wrapper around an ActivatorOptionsAspectDesigner. Its read-only properties pass through
 * to members of the wrapped object. The static Join overloads build instances from a string or a
 * Stream. ToggleResource and ReplaceConnection forward to instance methods of the wrapped object.
 * Overloads without a settings argument pass a newly constructed default MethodInfoAspectDesigner
 * or ConditionTypeAspectDesigner, so callers supply settings only to change them.
 */
using System.IO;

namespace MivaFen.Inspector
{
  public class AssistantSettingsAspectDesigner
  {
    /// <summary>
    /// The argument is stored without a null check, so a null only fails later, when a member reads
    /// through aqg.
    /// </summary>
    internal AssistantSettingsAspectDesigner(ActivatorOptionsAspectDesigner firstContainer) => options = firstContainer;

    public int BuildDomain
    {
      get => aqg.au_;
    }

    public int HideSolution
    {
      get => aqg.av_;
    }

    public int OrderPackage
    {
      get => aqg.aw_;
    }

    public int Publish
    {
      get => aqg.ax_;
    }

    public EmulatorStreamAspectDesigner ReduceAspect
    {
      get => aqg.ay_;
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<NetworkInfoAspectDesigner> SplitBookmark
    {
      get => aqg.ToggleResource;
    }

    /// <summary>
    /// Every instance member goes through this accessor rather than the field.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ActivatorOptionsAspectDesigner aqg
    {
      get => options;
    }

    /// <summary>
    /// Forwards to the two-argument form with a fresh MethodInfoAspectDesigner, whose subsampling
    /// defaults come from its field initializers.
    /// </summary>
    public static AssistantSettingsAspectDesigner Join(string firstContainer) => Join(firstContainer, new MethodInfoAspectDesigner());

    public static AssistantSettingsAspectDesigner Join(string firstContainer, MethodInfoAspectDesigner activeAddress) => ActivatorOptionsAspectDesigner.firstContainer(firstContainer, activeAddress);

    public static AssistantSettingsAspectDesigner Join(Stream firstContainer) => Join(firstContainer, new MethodInfoAspectDesigner());

    public static AssistantSettingsAspectDesigner Join(Stream firstContainer, MethodInfoAspectDesigner activeAddress) => ActivatorOptionsAspectDesigner.activeAddress(firstContainer, activeAddress);

    public void ToggleResource(string firstContainer) => ToggleResource(firstContainer, new ConditionTypeAspectDesigner());

    /// <summary>
    /// String and Stream inputs reach different methods on the wrapped object, userDataDisposed
    /// here and OrderPackage below.
    /// </summary>
    public void ToggleResource(string firstContainer, ConditionTypeAspectDesigner activeAddress) => aqg.userDataDisposed(firstContainer, activeAddress);

    public void ToggleResource(Stream firstContainer) => ToggleResource(firstContainer, new ConditionTypeAspectDesigner());

    public void ToggleResource(Stream firstContainer, ConditionTypeAspectDesigner activeAddress) => aqg.OrderPackage(firstContainer, activeAddress);

    /// <summary>
    /// There is no default-settings overload, so the caller must supply the
    /// LineHelperAspectDesigner.
    /// </summary>
    public void ReplaceConnection(string firstContainer, LineHelperAspectDesigner activeAddress) => aqg.Publish(firstContainer, activeAddress);

    public void ReplaceConnection(Stream firstContainer, LineHelperAspectDesigner activeAddress) => aqg.ReduceAspect(firstContainer, activeAddress);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ActivatorOptionsAspectDesigner options;
  }
}
