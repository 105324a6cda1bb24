/*
 * Extends the base operator handling with a set of content stream operator codes, each routed to
 * its own handler against the current database provider, and decides which builder and toolbar
 * objects an AddinResolver receives. FindPartition first lets HidePath consume the operator, then
 * reads the layout held in currentPropStore and the provider on top of syncObjectID; codes it does
 * not recognise go to the base FindPartition. UnregisterWindow overrides an empty hook of the base
 * class and fills EditBuilder and ExitToolbar from the provider's fields, depending on its package
 * kind.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector;

internal class ActivatorFactory : MemoryList
{
    public ActivatorFactory(byte[] lineAvailable)
        : base(lineAvailable)
    {
    }

    /// <summary>
    /// Passes every argument through unchanged; the int becomes the base class's valuesEnabled.
    /// </summary>
    internal ActivatorFactory(TextFileStack lineAvailable, DatabaseProvider managerInitialized, int activeMessage, byte[] lastPropStore)
        : base(lineAvailable, managerInitialized, activeMessage, lastPropStore)
    {

    }

    public override void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
    {
        // HidePath's boolean is turned into 0 or 1 and compared with a fixed code. On a match the
        // operator counts as handled and nothing else runs, not even the base handler.
        if ((HidePath(lineAvailable, managerInitialized, activeMessage) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2635953))
        {
            return;
        }
        // The layout comes from the shared currentPropStore field, and the provider is only
        // peeked, not popped, so the syncObjectID stack is left as it is for later operators.
        DirectoryLayout lastGraphicsState = currentPropStore as DirectoryLayout;
        DatabaseProvider trackedValue = syncObjectID.Peek();
        // Casting the enum to int lets every branch compare against codes returned by SaveLine;
        // the first branch that matches wins.
        int operatorType = (int)lineAvailable;
        if (operatorType == PaneManagerContextEditor.SaveLine(2635957))
        {
            // This branch and the next read their operand from the activeMessage list rather than
            // the numeric array, and pass the layout's current AddinHelper; if that list element
            // is not a DriveLoader the handler receives null.
            DetachForm(trackedValue, lastGraphicsState.EditConfig, activeMessage[PaneManagerContextEditor.SaveLine(2635961)] as DriveLoader);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2635965))
        {
            ResolveXmlFile(trackedValue, lastGraphicsState.EditConfig, activeMessage[PaneManagerContextEditor.SaveLine(2635969)] as DriveLoader);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2635973) ? PaneManagerContextEditor.SaveLine(2635981) != 0 : operatorType == PaneManagerContextEditor.SaveLine(2635977))
        {
            // In the condition just above, when the operator equals the first code the outcome is
            // set by a SaveLine value instead of a comparison; any other code falls to the second
            // equality test. The next branch is built the same way.
            ChangeNetwork(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2635985) ? PaneManagerContextEditor.SaveLine(2635993) != 0 : operatorType == PaneManagerContextEditor.SaveLine(2635989))
        {
            CloseAssistant(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2635997))
        {
            ReplaceMenu(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636001))
        {
            FreeMenu(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636005))
        {
            RegisterMemory(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636009))
        {
            JoinAction(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636013))
        {
            ViewProject(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636017))
        {
            ToggleMethod(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636021))
        {
            ResolveDialog(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636025))
        {
            EditProcess(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636029))
        {
            ConnectConfig(trackedValue, managerInitialized);
        }
        else if (operatorType == PaneManagerContextEditor.SaveLine(2636033))
        {
            LoadBitmap(trackedValue, managerInitialized);
        }
        else
        {
            // Any code not listed above falls through to MemoryList's handling, so codes handled
            // here take precedence over the base.
            base.FindPartition(lineAvailable, managerInitialized, activeMessage);
        }
    }

    protected override void UnregisterWindow(AddinResolver lineAvailable, DatabaseProvider managerInitialized)
    {
        // CleanPackage is read once as an int and used by both checks below. The checks are
        // separate ifs, so a kind accepted by both gets both a builder and a toolbar.
        int packageKind = (int)managerInitialized.CleanPackage;
        if ((packageKind == 0 || packageKind == PaneManagerContextEditor.SaveLine(2636037) || packageKind == PaneManagerContextEditor.SaveLine(2636041)) ? PaneManagerContextEditor.SaveLine(2636049) != 0 : packageKind == PaneManagerContextEditor.SaveLine(2636045))
        {
            // When DetachClient is present, a builder is made only if LoadCommand is also
            // non-null.
            if (managerInitialized.DetachClient == null ? PaneManagerContextEditor.SaveLine(2636053) != 0 : managerInitialized.LoadCommand != null)
            {
                // The ResolveNetwork kind picks the wrapper: BuilderFactory takes the group as a
                // ToolboxLoader, which is null if it is not one, while FormFactory takes it as
                // returned.
                if ((int)managerInitialized.DetachClient.ResolveNetwork == PaneManagerContextEditor.SaveLine(2636057))
                {
                    lineAvailable.EditBuilder = new BuilderFactory(managerInitialized.DetachClient.DisposeGroup(managerInitialized.LoadCommand) as ToolboxLoader);
                }
                else
                {
                    lineAvailable.EditBuilder = new FormFactory(managerInitialized.DetachClient.DisposeGroup(managerInitialized.LoadCommand));
                }
            }
        }
        if ((packageKind == PaneManagerContextEditor.SaveLine(2636061) || packageKind == PaneManagerContextEditor.SaveLine(2636065) || packageKind == PaneManagerContextEditor.SaveLine(2636069)) ? PaneManagerContextEditor.SaveLine(2636077) != 0 : packageKind == PaneManagerContextEditor.SaveLine(2636073))
        {
            // The null test here is on PublishPane, and the branch below also reads PublishPane.
            // Both toolbar types are built from PublishPane and FormatTeltanex.
            if (managerInitialized.PublishPane == null ? PaneManagerContextEditor.SaveLine(2636081) != 0 : managerInitialized.FormatTeltanex != null)
            {
                if ((int)managerInitialized.PublishPane.ResolveNetwork == PaneManagerContextEditor.SaveLine(2636085))
                {
                    lineAvailable.ExitToolbar = new RegistryAttribute(managerInitialized.PublishPane.DisposeGroup(managerInitialized.FormatTeltanex) as ToolboxLoader, managerInitialized.ExtractSelection);
                }
                else
                {
                    lineAvailable.ExitToolbar = new DockingPaneStack(managerInitialized.PublishPane.DisposeGroup(managerInitialized.FormatTeltanex), managerInitialized.ExtractSelection);
                }
                // These two values are set after construction, so the toolbar gets the same symbol
                // and assistant values whichever type was built.
                lineAvailable.ExitToolbar.EditSymbol = managerInitialized.AddMethod;
                lineAvailable.ExitToolbar.ExitAssistant = managerInitialized.SaveEmulator;
            }
        }
    }
}
