/*
 * Looks up per-code numeric records and remaps integer codes through optional tables held in the
 * fields. ViewActivity and NavigateTreeNode both pass a code to ListDomain, which binary-searches
 * a flat int table of fixed-width records and copies the matching record, or a default record,
 * into the caller's metrics array. ExtractDatabase runs a code through deployAddin and then
 * increaseTreeNode.AddFunction, and finally through the checkProject table. The properties only
 * expose the fields, so callers fill the tables before any lookup.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen;

    class MemoryConverter
    {
        int deleteQueue;
        double showAddin;
        double disableCommand;
        double rebuildClient;
        double detachBuilder;
        double selectOptions;
        double batchBuildAssembly;
        DeploymentLayout increaseTreeNode;
        bool disposeStream;
        bool cloneRegistry;
        PageOptions sortStore;
        PageOptions batchBuildFunction;
        PageOptions deployAddin;
        /// <summary>
        /// Indexed by the already-mapped code in ExtractDatabase; a negative or too-large code
        /// skips the table and is returned as is.
        /// </summary>
        ushort[] checkProject;
        ushort[] allocateBookmark;
        int[] clearSelection;
        /// <summary>
        /// Flat table of three-int records, searched with clearSelection as the fallback; while it
        /// is null every lookup yields the defaults.
        /// </summary>
        int[] findAction;
        int[] buildIcon;
        /// <summary>
        /// Flat table of five-int records, searched with buildIcon as the fallback.
        /// </summary>
        int[] exitCondition;

        internal MemoryConverter()
        {
            // The default widths (3 and 5) set how many ints ListDomain treats as one record, so
            // each lookup table must be built in the same width as its default array.
            clearSelection = new int[3] { 0, 65535, 1000 };
            buildIcon = new int[5] { 0, 65535, -1000, 500, 880 };
            allocateBookmark = new ushort[0];
            cloneRegistry = true;
        }

        #region GlyphMap
                
        internal int DeleteQueue
        {
            get { return deleteQueue; }
            set { deleteQueue = value; }
        }

        internal double ShowAddin
        {
            get { return showAddin; }
            set { showAddin = value; }
        }

        internal double DisableCommand
        {
            get { return disableCommand; }
            set { disableCommand = value; }
        }

        internal double RebuildClient
        {
            get { return rebuildClient; }
            set { rebuildClient = value; }
        }

        internal double DetachBuilder
        {
            get { return detachBuilder; }
            set { detachBuilder = value; }
        }
                
        internal double SelectOptions
        {
            get { return selectOptions; }
            set { selectOptions = value; }
        }
        
        internal double BatchBuildAssembly
        {
            get { return batchBuildAssembly; }
            set { batchBuildAssembly = value; }
        }


        internal DeploymentLayout IncreaseTreeNode
        {
            get { return increaseTreeNode; }
            set { increaseTreeNode = value; }
        }

        internal bool DisposeStream
        {
            get { return disposeStream; }
            set { disposeStream = value; }
        }

        internal bool CloneRegistry
        {
            get { return cloneRegistry; }
            set { cloneRegistry = value; }
        }


        internal PageOptions SortStore
        {
            get { return sortStore; }
            set { sortStore = value; }
        }

        internal PageOptions BatchBuildFunction
        {
            get { return batchBuildFunction; }
            set { batchBuildFunction = value; }
        }

        internal PageOptions DeployAddin
        {
            get { return deployAddin; }
            set { deployAddin = value; }
        }


        internal ushort[] CheckProject
        {
            get { return checkProject; }
            set { checkProject = value; }
        }

        internal ushort[] AllocateBookmark
        {
            get { return allocateBookmark; }
            set { allocateBookmark = value; }
        }


        internal int[] ClearSelection
        {
            get { return clearSelection; }
            set { clearSelection = value; }
        }
        
        internal int[] FindAction
        {
            get { return findAction; }
            set { findAction = value; }
        }
                
        internal int[] BuildIcon
        {
            get { return buildIcon; }
            set { buildIcon = value; }
        }
 
        internal int[] ExitCondition
        {
            get { return exitCondition; }
            set { exitCondition = value; }
        }

        #endregion

        /// <summary>
        /// Lookup utility.
        /// </summary>
        internal bool ViewActivity(int code, double[] metrics)
        {
            // True only when findAction has a record covering code; metrics receives three values
            // either way and must hold at least three.
            return ListDomain(code, metrics, findAction, clearSelection);
        }

        internal void NavigateTreeNode(int code, double[] metrics)
        {
            // metrics must hold at least five values; on a miss it already holds the buildIcon
            // defaults before the fallback below runs.
            if (!ListDomain(code, metrics, exitCondition, buildIcon))
            {
                double[] i = new double[3];
                ListDomain(code, i, findAction, clearSelection);
                // Replaces slot 3 with half the third value of the findAction record, for example
                // 1000 from the default triple gives 500.
                metrics[3] = i[2] / 2;
            }
            
        }

        /// <summary>
        /// Each record starts with an inclusive low and high code. The search assumes records
        /// sorted by low and not overlapping; otherwise a covering record can be missed.
        /// </summary>
        internal bool ListDomain(int code, double[] metrics, int[] ranges, int[] defaults)
        {
            int numKeyFrames = defaults.Length;
            bool found = false;

            if (ranges == null)
            {
                System.Array.Copy(defaults, metrics, numKeyFrames);
            }
            else
            {
                int low = 0;
                // Counts records, not ints: a six-int table with width 3 gives high = 1.
                int high = (ranges.Length / numKeyFrames) - 1;

                while (low <= high) 
                {
                    int mid = (low + high) >> 1;
                    // For code 40 in {0,31,500, 32,127,600}: mid 0 has 40 > 31, so low becomes 1;
                    // mid 1 covers 40 and {32,127,600} is copied.
                    if (code < ranges[numKeyFrames * mid])
                    {
                        high = mid - 1;
                    }
                    else if (code > ranges[numKeyFrames * mid + 1])
                    {
                        low = mid + 1;
                    }
                    else
                    {
                        System.Array.Copy(ranges, numKeyFrames * mid, metrics, 0, numKeyFrames);
                        found = true;
                        break;
                    }
                }

                // A miss still overwrites metrics, so callers never see stale values from an
                // earlier lookup.
                if (!found)
                {
                    System.Array.Copy(defaults, metrics, numKeyFrames);
                }
            }

            return found;
        }

        internal int ExtractDatabase(int code)
        {
            // Without AddFunction the code comes back unchanged and neither deployAddin nor
            // checkProject is used.
            if (increaseTreeNode.AddFunction != null)
            {
                if (deployAddin != null)
                {
                    code = deployAddin.ExitDirectory(code);
                    code = increaseTreeNode.AddFunction.ProcessAssistant(code);
                }

                // Applies after the two mapping steps, or alone when deployAddin is null; the
                // ushort entry is returned widened to int.
                if (checkProject != null)
                {
                    if ((code < checkProject.Length) && (code >= 0))
                        return checkProject[code];
                }
                return code;
            }

            return code;
        }
    }
}
