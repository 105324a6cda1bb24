/*
 * Holds per-layout state: a current AddinHelper, two lookup tables keyed by AddinHelper, a
 * VectorSettings value and a PaneSet.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector;

internal class DirectoryLayout
{
    private AddinHelper lineAvailable;

    private Dictionary<AddinHelper, RegistryDictionary> managerInitialized;

    private Dictionary<AddinHelper, AddinProvider> activeMessage;

    private VectorSettings lastPropStore;

    private PaneSet childVariable;

    /// <summary>
    /// The dictionaries and the PaneSet start empty, while ExitAssistant stays null until it is
    /// assigned.
    /// </summary>
    internal DirectoryLayout(AddinHelper lineAvailable)
    {
        this.lineAvailable = lineAvailable;
        managerInitialized = new Dictionary<AddinHelper, RegistryDictionary>();
        activeMessage = new Dictionary<AddinHelper, AddinProvider>();
        childVariable = new PaneSet();
    }

    internal AddinHelper EditConfig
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
    /// Returns the live dictionary, so callers add and remove entries directly, not through this
    /// class.
    /// </summary>
    internal Dictionary<AddinHelper, RegistryDictionary> RemoveProcess => managerInitialized;

    internal Dictionary<AddinHelper, AddinProvider> DisposeMethod => activeMessage;

    internal VectorSettings ExitAssistant
    {
        get
        {
            return lastPropStore;
        }
        set
        {
            lastPropStore = value;
        }
    }

    internal PaneSet EditSymbol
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
    /// Resets only the two tables and the current helper; ExitAssistant and EditSymbol keep their
    /// values across the reset.
    /// </summary>
    internal void AttachNetwork()
    {
        managerInitialized.Clear();
        activeMessage.Clear();
        lineAvailable = null;
    }
}
