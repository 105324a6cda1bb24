/*
 * Extends MemoryLoader with the state an operator handler keeps: a list of AddinResolver objects,
 * a list of strings, an operator code and two integers, one of which callers can replace through
 * the constructor or SaveResource. Its protected UnregisterWindow is an empty hook for subclasses.
 * InsertReference builds a new entry from neighbouring entries of a StoreInvoker and hands it to
 * OrderPartition. SaveActivity filters a StoreInvoker from last entry to first against a
 * ResourceTree and returns the value pairs of the entries it keeps, shifted by a reference value.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector;

internal class MemoryList : MemoryLoader
{
    /// <summary>
    /// This list and the string list below are exposed through RemoveIcon and ChangeDeployment
    /// without copying, so callers and subclasses share them.
    /// </summary>
    protected List<AddinResolver> activeLog;

    protected List<string> variableCache;

    private string variableHandle = null;

    private PdfContentStreamOperatorType rootQuery;

    /// <summary>
    /// The internal constructor sets this from its argument, and SaveResource can replace it later;
    /// the public constructor uses a fixed value instead.
    /// </summary>
    private int valuesEnabled;

    private int syncObjectCache;

    /// <summary>
    /// Calls the two-argument base constructor with null as its first argument; SaveToolbox can
    /// later set the inherited lastQuery field.
    /// </summary>
    public MemoryList(byte[] lineAvailable)
        : base(null, lineAvailable)
    {
        activeLog = new List<AddinResolver>();
        variableCache = new List<string>();
        rootQuery = (PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(2635933);
        valuesEnabled = PaneManagerContextEditor.SaveLine(2635937);
        syncObjectCache = PaneManagerContextEditor.SaveLine(2635941);
    }

    internal MemoryList(TextFileStack lineAvailable, DatabaseProvider managerInitialized, int activeMessage, byte[] lastPropStore)
        : base(lineAvailable, managerInitialized, lastPropStore)
    {
        activeLog = new List<AddinResolver>();
        variableCache = new List<string>();
        rootQuery = (PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(2635945);
        valuesEnabled = activeMessage;
        syncObjectCache = PaneManagerContextEditor.SaveLine(2635949);
    }

    internal List<AddinResolver> RemoveIcon => activeLog;

    internal List<string> ChangeDeployment => variableCache;

    internal void SaveResource(int lineAvailable)
    {
        valuesEnabled = lineAvailable;
    }

    /// <summary>
    /// Replaces the inherited lastQuery after construction.
    /// </summary>
    internal void SaveToolbox(TextFileStack lineAvailable)
    {
        lastQuery = lineAvailable;
    }

    /// <summary>
    /// Does nothing by default; ActivatorFactory overrides it to assign EditBuilder and
    /// ExitToolbar.
    /// </summary>
    protected virtual void UnregisterWindow(AddinResolver lineAvailable, DatabaseProvider managerInitialized)
    {
    }

    /// <summary>
    /// Creates a new entry whose ExitAssistant and EditSymbol slots copy SaveLine and RebuildAddin
    /// values from entries of lineAvailable, then passes it with the same index to OrderPartition.
    /// </summary>
    private void InsertReference(StoreInvoker lineAvailable, int managerInitialized)
    {
        ProjectFactory cmdParameters = new ProjectFactory
        {
            EditConfig = PaneManagerContextEditor.SaveLine(2635461) != 0,
            DisposeMethod = IconConverterContextEditor.NavigateXmlFile(1317),
            ToggleDatabase = PaneManagerContextEditor.SaveLine(2635465),
            RemoveProcess = PaneManagerContextEditor.SaveLine(2635469),
            ExitAssistant = new ActionList[PaneManagerContextEditor.SaveLine(2635473)]
        };
        // The four ActionList objects are created before any slot is written, because each
        // assignment below dereferences a slot of ExitAssistant.
        cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635477)] = new ActionList();
        cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635481)] = new ActionList();
        cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635485)] = new ActionList();
        cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635489)] = new ActionList();
        // One index value is handled apart: it copies from fixed entries and fills some slots from
        // AttachDrive. Every other index copies from the entry at managerInitialized and from
        // entries a fixed distance before it, so managerInitialized must be far enough from the
        // start for those subtractions to stay valid indices.
        if (managerInitialized == PaneManagerContextEditor.SaveLine(2635493))
        {
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635497)].SaveLine = PaneManagerContextEditor.AttachDrive(2635501);
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635509)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635513)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635517)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635521)].SaveLine = lineAvailable[PaneManagerContextEditor.SaveLine(2635525)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635529)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635533)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635537)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635541)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635545)].SaveLine = lineAvailable[PaneManagerContextEditor.SaveLine(2635549)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635553)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635557)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635561)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635565)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635569)].SaveLine = PaneManagerContextEditor.AttachDrive(2635573);
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635581)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635585)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635589)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635593)].SaveLine = PaneManagerContextEditor.AttachDrive(2635597);
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635605)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635609)].EditSymbol[PaneManagerContextEditor.SaveLine(2635613)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635617)].SaveLine = lineAvailable[PaneManagerContextEditor.SaveLine(2635621)].EditSymbol[PaneManagerContextEditor.SaveLine(2635625)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635629)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635633)].EditSymbol[PaneManagerContextEditor.SaveLine(2635637)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635641)].SaveLine = lineAvailable[PaneManagerContextEditor.SaveLine(2635645)].EditSymbol[PaneManagerContextEditor.SaveLine(2635649)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635653)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635657)].EditSymbol[PaneManagerContextEditor.SaveLine(2635661)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635665)].SaveLine = PaneManagerContextEditor.AttachDrive(2635669);
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635677)].RebuildAddin = lineAvailable[PaneManagerContextEditor.SaveLine(2635681)].EditSymbol[PaneManagerContextEditor.SaveLine(2635685)].RebuildAddin;
        }
        else
        {
            // Each slot takes SaveLine or RebuildAddin from the matching slot of a neighbouring
            // entry, and EditSymbol is filled in the same pattern as ExitAssistant.
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635689)].SaveLine = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635693)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635697)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635701)].RebuildAddin = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635705)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635709)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635713)].SaveLine = lineAvailable[managerInitialized].ExitAssistant[PaneManagerContextEditor.SaveLine(2635717)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635721)].RebuildAddin = lineAvailable[managerInitialized].ExitAssistant[PaneManagerContextEditor.SaveLine(2635725)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635729)].SaveLine = lineAvailable[managerInitialized].ExitAssistant[PaneManagerContextEditor.SaveLine(2635733)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635737)].RebuildAddin = lineAvailable[managerInitialized].ExitAssistant[PaneManagerContextEditor.SaveLine(2635741)].RebuildAddin;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635745)].SaveLine = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635749)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635753)].SaveLine;
            cmdParameters.ExitAssistant[PaneManagerContextEditor.SaveLine(2635757)].RebuildAddin = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635761)].ExitAssistant[PaneManagerContextEditor.SaveLine(2635765)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635769)].SaveLine = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635773)].EditSymbol[PaneManagerContextEditor.SaveLine(2635777)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635781)].RebuildAddin = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635785)].EditSymbol[PaneManagerContextEditor.SaveLine(2635789)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635793)].SaveLine = lineAvailable[managerInitialized].EditSymbol[PaneManagerContextEditor.SaveLine(2635797)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635801)].RebuildAddin = lineAvailable[managerInitialized].EditSymbol[PaneManagerContextEditor.SaveLine(2635805)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635809)].SaveLine = lineAvailable[managerInitialized].EditSymbol[PaneManagerContextEditor.SaveLine(2635813)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635817)].RebuildAddin = lineAvailable[managerInitialized].EditSymbol[PaneManagerContextEditor.SaveLine(2635821)].RebuildAddin;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635825)].SaveLine = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635829)].EditSymbol[PaneManagerContextEditor.SaveLine(2635833)].SaveLine;
            cmdParameters.EditSymbol[PaneManagerContextEditor.SaveLine(2635837)].RebuildAddin = lineAvailable[managerInitialized - PaneManagerContextEditor.SaveLine(2635841)].EditSymbol[PaneManagerContextEditor.SaveLine(2635845)].RebuildAddin;
        }
        lineAvailable.OrderPartition(managerInitialized, cmdParameters);
    }

    /// <summary>
    /// Walks lineAvailable backwards and counts, for each entry, how many of its ExitAssistant
    /// elements the ResourceTree's ExitAssistant accepts; when activeMessage is true the count
    /// stops at the first match. Entries that pass the count test add two values from
    /// lastPropStore, read at indices derived from the entry's position, and the others go to
    /// NavigateXmlFile.
    /// </summary>
    private double[] SaveActivity(StoreInvoker lineAvailable, ResourceTree managerInitialized, bool activeMessage, double[] lastPropStore)
    {
        int knownPath = PaneManagerContextEditor.SaveLine(2635849);
        // The capacity matches the input length, which bounds how many values can be kept.
        List<double> values = new List<double>(lastPropStore.Length);
        for (int i = lineAvailable.Count - PaneManagerContextEditor.SaveLine(2635853); i >= PaneManagerContextEditor.SaveLine(2635857); i -= PaneManagerContextEditor.SaveLine(2635861))
        {
            // Reset for each entry so counts do not carry over from the previous one.
            knownPath = PaneManagerContextEditor.SaveLine(2635865);
            for (int j = PaneManagerContextEditor.SaveLine(2635869); j < lineAvailable[i].ExitAssistant.Length; j += PaneManagerContextEditor.SaveLine(2635873))
            {
                if (managerInitialized.ExitAssistant(lineAvailable[i].ExitAssistant[j]))
                {
                    knownPath += PaneManagerContextEditor.SaveLine(2635877);
                    // Example: an entry with three accepted elements counts three increments when
                    // activeMessage is false, but only one when it is true, because the loop
                    // breaks after the first match.
                    if (activeMessage)
                    {
                        break;
                    }
                }
            }
            // The second part accepts a count above a threshold only when activeMessage is true;
            // otherwise the count must equal the exact required value.
            if (knownPath == PaneManagerContextEditor.SaveLine(2635881) || (knownPath > PaneManagerContextEditor.SaveLine(2635885) && activeMessage))
            {
                // lastPropStore is read at an index scaled by the entry's position i, so the input
                // must hold enough values for the highest i that is kept.
                values.Insert(PaneManagerContextEditor.SaveLine(2635889), lastPropStore[PaneManagerContextEditor.SaveLine(2635893) * i]);
                values.Insert(PaneManagerContextEditor.SaveLine(2635897), lastPropStore[PaneManagerContextEditor.SaveLine(2635901) * i + PaneManagerContextEditor.SaveLine(2635905)]);
            }
            else
            {
                // An entry that fails the test is passed to NavigateXmlFile by index instead of
                // adding values.
                lineAvailable.NavigateXmlFile(i);
            }
        }
        // The parameter is reassigned to a new array built from the list, so the caller's array is
        // not changed by the subtraction below.
        lastPropStore = values.ToArray();
        // Only when the result is longer than a threshold, one element is taken as a reference and
        // subtracted from the elements the loop visits, starting at a fixed index with a fixed
        // stride. The reference is read before the loop, so it keeps its value even if the loop
        // reaches its own position.
        if (lastPropStore.Length > PaneManagerContextEditor.SaveLine(2635909))
        {
            double num = lastPropStore[PaneManagerContextEditor.SaveLine(2635913)];
            for (int i = PaneManagerContextEditor.SaveLine(2635917); i < lastPropStore.Length; i += PaneManagerContextEditor.SaveLine(2635921))
            {
                lastPropStore[i] -= num;
            }
        }
        return lastPropStore;
    }
}
