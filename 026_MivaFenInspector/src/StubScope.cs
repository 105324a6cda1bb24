/*
 * Gathers per-method settings from a MethodHelper in its constructor and exposes them through
 * read-only properties. The constructor picks a PluginInvoker entry, derives two flags, builds
 * five LineManager objects that share one flag, and fills an int array with one value per
 * EmulatorHelper.keywordsLength entry. PublishReference computes a further int on first need and
 * stores it for later calls.
 */
namespace MivaFen.Inspector
{
    internal class StubScope
    {
        private PluginInvoker lineAvailable;

        private bool managerInitialized;

        private int activeMessage;

        private LineManager lastPropStore;
        private LineManager childVariable;
        private LineManager messageCollection;
        private LineManager activeManager;
        private LineManager addressAvailable;

        private int[] lockMap;

        internal StubScope(MethodHelper lineAvailable)
        {
            // Sized to match EmulatorHelper.keywordsLength so the fill loop at the end of the
            // constructor covers every entry.
            this.lockMap = new int[EmulatorHelper.keywordsLength.Length];

            // A fixed entry is the default, kept when the loop below finds no match.
            this.lineAvailable = PluginInvoker.activeManager[PaneManagerContextEditor.SaveLine(1485122)];

            int i = PaneManagerContextEditor.SaveLine(1485126);
            for (; i < PluginInvoker.activeManager.Length; i += PaneManagerContextEditor.SaveLine(1485130))
            {
                // The first entry whose EditConfig equals the method's ReplaceComponent wins;
                // later matches are ignored.
                if (lineAvailable.OrderComponent.ReplaceComponent == PluginInvoker.activeManager[i].EditConfig)
                {
                    this.lineAvailable = PluginInvoker.activeManager[i];
                    break;
                }
            }

            // An entry without RemoveProcess gives a constant; otherwise the flag comes from
            // masking one element of SaveAspect.activeMessage and comparing the result with
            // constants.
            managerInitialized = (!this.lineAvailable.RemoveProcess ?
                PaneManagerContextEditor.SaveLine(1485150) :
                ((((int)lineAvailable.SaveAspect.activeMessage[PaneManagerContextEditor.SaveLine(1485134)] & PaneManagerContextEditor.SaveLine(1485138)) == PaneManagerContextEditor.SaveLine(1485142) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1485146) ? 1 : 0))
                != 0;

            // Starting value that PublishReference compares against before doing its lookup.
            activeMessage = PaneManagerContextEditor.SaveLine(1485154);

            // When managerInitialized is set this flag is a constant; otherwise it depends only on
            // whether ReplaceComponent equals a given value.
            bool configParam = (managerInitialized ?
                PaneManagerContextEditor.SaveLine(1485166) :
                (((int)lineAvailable.OrderComponent.ReplaceComponent == PaneManagerContextEditor.SaveLine(1485158) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1485162) ? 1 : 0))
                != 0;

            // All five managers get the same SaveAspect and configParam and differ only in the
            // four values passed to StubLayout.ToggleDatabase; each gets SaveLine here because its
            // RebuildAddin reads the list SaveLine stores.
            lastPropStore = new LineManager();
            lastPropStore.SaveLine(lineAvailable.SaveAspect, StubLayout.ToggleDatabase((uint)PaneManagerContextEditor.SaveLine(1485170), (uint)PaneManagerContextEditor.SaveLine(1485174), (uint)PaneManagerContextEditor.SaveLine(1485178), (uint)PaneManagerContextEditor.SaveLine(1485182)), configParam);

            childVariable = new LineManager();
            childVariable.SaveLine(lineAvailable.SaveAspect, StubLayout.ToggleDatabase((uint)PaneManagerContextEditor.SaveLine(1485186), (uint)PaneManagerContextEditor.SaveLine(1485190), (uint)PaneManagerContextEditor.SaveLine(1485194), (uint)PaneManagerContextEditor.SaveLine(1485198)), configParam);

            messageCollection = new LineManager();
            messageCollection.SaveLine(lineAvailable.SaveAspect, StubLayout.ToggleDatabase((uint)PaneManagerContextEditor.SaveLine(1485202), (uint)PaneManagerContextEditor.SaveLine(1485206), (uint)PaneManagerContextEditor.SaveLine(1485210), (uint)PaneManagerContextEditor.SaveLine(1485214)), configParam);

            activeManager = new LineManager();
            activeManager.SaveLine(lineAvailable.SaveAspect, StubLayout.ToggleDatabase((uint)PaneManagerContextEditor.SaveLine(1485218), (uint)PaneManagerContextEditor.SaveLine(1485222), (uint)PaneManagerContextEditor.SaveLine(1485226), (uint)PaneManagerContextEditor.SaveLine(1485230)), configParam);

            addressAvailable = new LineManager();
            addressAvailable.SaveLine(lineAvailable.SaveAspect, StubLayout.ToggleDatabase((uint)PaneManagerContextEditor.SaveLine(1485234), (uint)PaneManagerContextEditor.SaveLine(1485238), (uint)PaneManagerContextEditor.SaveLine(1485242), (uint)PaneManagerContextEditor.SaveLine(1485246)), configParam);

            for (int index = PaneManagerContextEditor.SaveLine(1485250); index < this.lockMap.Length; index += PaneManagerContextEditor.SaveLine(1485262))
            {
                // Entries whose RebuildAddin bits meet the mask get a constant and skip the
                // lookup; the rest take SaveAspect.ReduceDialog of their SaveLine value cast to
                // TeltanexSite.
                this.lockMap[index] = (((int)EmulatorHelper.keywordsLength[index].RebuildAddin & PaneManagerContextEditor.SaveLine(1485254)) != 0) ?
                    PaneManagerContextEditor.SaveLine(1485258) :
                    lineAvailable.SaveAspect.ReduceDialog((TeltanexSite)EmulatorHelper.keywordsLength[index].SaveLine);
            }
        }

        internal PluginInvoker DisposeMethod
        {
            get
            {
                return this.lineAvailable;
            }
        }

        internal bool ExitAssistant
        {
            get
            {
                return this.managerInitialized;
            }
        }

        internal bool EditSymbol
        {
            get
            {
                // Returns a constant, not stored state.
                return PaneManagerContextEditor.SaveLine(1485102) != 0;
            }
        }

        internal int AttachNetwork
        {
            get
            {
                return activeMessage;
            }
        }

        internal LineManager ReduceDialog
        {
            get
            {
                return this.lastPropStore;
            }
        }

        internal LineManager JoinEmulator
        {
            get
            {
                return this.childVariable;
            }
        }

        internal LineManager CopyLine
        {
            get
            {
                return this.messageCollection;
            }
        }

        internal LineManager ReplaceTextFile
        {
            get
            {
                return this.activeManager;
            }
        }

        internal LineManager HidePartition
        {
            get
            {
                return this.addressAvailable;
            }
        }

        internal int[] DetachStore
        {
            get
            {
                // Returns the array itself, so callers that write to it change this object's
                // values.
                return this.lockMap;
            }
        }

        internal int PublishReference(NetworkDictionary lineAvailable)
        {
            // Work is done only while the stored value equals the compared constant; any other
            // stored value is returned as is.
            int state = activeMessage;
            if (state == PaneManagerContextEditor.SaveLine(1485106))
            {
                // With a zero DisposeMethod the outcome is a constant and AddStub is not called;
                // otherwise AddStub's result becomes state, and a result equal to the compared
                // constant is replaced by another constant.
                if ((this.lineAvailable.DisposeMethod == 0 ?
                    PaneManagerContextEditor.SaveLine(1485114) :
                    ((state = lineAvailable.AddStub(this.lineAvailable.DisposeMethod, null)) == PaneManagerContextEditor.SaveLine(1485110) ? 1 : 0)) != 0)
                {
                    state = PaneManagerContextEditor.SaveLine(1485118);
                }

                // Storing the result lets later calls skip the lookup once it no longer matches
                // the starting value.
                this.activeMessage = state;
            }

            return state;
        }
    }
}
