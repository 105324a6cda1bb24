/*
 * Mixes three component buffers through a fixed 3×3 table of static coefficients to produce three
 * new buffers. A factory builds the layout, and its constructor checks that the component count
 * (lastPath) is 1 or 3. On each call, UnregisterMenu passes the incoming ResourceSet to HideAspect
 * for every per-component entry and has childReason fill them. It then either passes a single
 * component through or mixes all three, using the int or double overload of QuoteDockingPane as
 * SelectCondition chooses. The chosen result buffer and sessionDisposed are written back to the
 * ResourceSet, and its offset fields are reset.
 */
using System;
namespace MivaFen.Xamarin.Android
{
    internal class SolutionLayout : ToolbarLoader
    {
        /// <summary>
        /// The coefficient grid is read row by row. Output 0 uses lineAvailable, keywordsHandle and
        /// nameCount; output 1 uses propStoreHandle, currentSyncObject and addressToken; output 2
        /// uses idEnabled, rootData and parentData. keywordsHandle and parentData start at 0, and
        /// every constructor sets them to 0 again. Because these fields are static, all instances
        /// share the grid.
        /// </summary>
        internal static double lineAvailable = 1, keywordsHandle, nameCount = 1.4019999504089355,
          propStoreHandle = 1, currentSyncObject = -0.3441300094127655, addressToken = -0.714139997959137,
          idEnabled = 1, rootData = 1.7719999551773071, parentData;

        protected internal SolutionLayout(IconAttribute handlerID, Plugin wrapperHandle) : base(handlerID, wrapperHandle)
        {
            // Validation runs at construction, so an unsupported component count fails before any
            // mixing call.
            SelectProcess();
        }

        internal static IconAttribute DeployForm(IconAttribute handlerID, Plugin wrapperHandle)
        { var pathCount = new SolutionLayout(handlerID, wrapperHandle); return pathCount; }

        private static DeviceService[] QuoteDockingPane(DeviceService[] pathCount)
        {
            // Exactly three inputs are required, one for each column of the grid; any other count
            // throws.
            if (pathCount.Length != 3)
                throw new ArgumentException(QueueTree.EditDockingPane(519689));
            int j, k;
            // The element count comes from the first input only, so the other two must each hold
            // at least activeOptions + length values or indexing throws.
            int length = pathCount[0].pathCount * pathCount[0].idPosition;
            var handlerID = new DeviceService[3];
            var handlerAvailable = new double[3][];
            var ProcessorList = new double[3][];
            for (j = 0; j < 3; j++)
            {
                ProcessorList[j] = pathCount[j].ToggleDisk;
                handlerID[j] = new DeviceService();
                // Each output gets its own new buffer of length values, indexed from 0, while
                // activeOptions is copied from the matching input.
                ToolbarLoader.HideAspect(handlerID[j], pathCount[j]);
                handlerID[j].activeOptions = pathCount[j].activeOptions;
                handlerAvailable[j] = new double[length];
                handlerID[j].RegisterComponent = handlerAvailable[j];
            }
            for (k = 0; k < length; k++)
            {
                // Worked example: take inputs 100, 10 and 20 at position k, with keywordsHandle
                // and parentData at 0. Output 0 = 100 + 1.402·20 = 128.04. Output 1 = 100 − 3.4413
                // − 14.2828 = 82.2759. Output 2 = 100 + 17.72 = 117.72.
                handlerAvailable[0][k] = lineAvailable * ProcessorList[0][pathCount[0].activeOptions + k] +
                                          keywordsHandle * ProcessorList[1][pathCount[1].activeOptions + k] +
                                          nameCount * ProcessorList[2][pathCount[2].activeOptions + k];
                handlerAvailable[1][k] = propStoreHandle * ProcessorList[0][pathCount[0].activeOptions + k] +
                                          currentSyncObject * ProcessorList[1][pathCount[1].activeOptions + k] +
                                          addressToken * ProcessorList[2][pathCount[2].activeOptions + k];
                handlerAvailable[2][k] = idEnabled * ProcessorList[0][pathCount[0].activeOptions + k] +
                                          rootData * ProcessorList[1][pathCount[1].activeOptions + k] +
                                          parentData * ProcessorList[2][pathCount[2].activeOptions + k];
            }
            return handlerID;
        }

        private static ProcessSettings[] QuoteDockingPane(ProcessSettings[] pathCount)
        {
            if (pathCount.Length != 3)
                throw new ArgumentException(QueueTree.EditDockingPane(519689));
            int j, k;
            int length = pathCount[0].pathCount * pathCount[0].idPosition;
            var handlerID = new ProcessSettings[3];
            var handlerAvailable = new int[3][];
            var ProcessorList = new int[3][];
            for (j = 0; j < 3; j++)
            {
                ProcessorList[j] = pathCount[j].BatchBuildPane;
                handlerID[j] = new ProcessSettings();
                ToolbarLoader.HideAspect(handlerID[j], pathCount[j]);
                handlerID[j].activeOptions = pathCount[j].activeOptions;
                handlerAvailable[j] = new int[length];
                handlerID[j].RegisterComponent = handlerAvailable[j];
            }
            for (k = 0; k < length; k++)
            {
                // The same mixing is computed in double and cast back to int, which truncates
                // toward zero. The example values 128.04, 82.2759 and 117.72 become 128, 82 and
                // 117, and −3.7 would become −3. No clamping is applied.
                handlerAvailable[0][k] =
                    (int)
                    (lineAvailable * ProcessorList[0][pathCount[0].activeOptions + k] +
                     keywordsHandle * ProcessorList[1][pathCount[1].activeOptions + k] +
                     nameCount * ProcessorList[2][pathCount[2].activeOptions + k]);
                handlerAvailable[1][k] =
                    (int)
                    (propStoreHandle * ProcessorList[0][pathCount[0].activeOptions + k] +
                     currentSyncObject * ProcessorList[1][pathCount[1].activeOptions + k] +
                     addressToken * ProcessorList[2][pathCount[2].activeOptions + k]);
                handlerAvailable[2][k] =
                    (int)
                    (idEnabled * ProcessorList[0][pathCount[0].activeOptions + k] +
                     rootData * ProcessorList[1][pathCount[1].activeOptions + k] +
                     parentData * ProcessorList[2][pathCount[2].activeOptions + k]);
            }
            return handlerID;
        }

        internal override ResourceSet UnregisterMenu(ResourceSet handlerID, int wrapperHandle)
        {
            int i;
            var pathCount = handlerID.SelectCondition;
            // Every component entry is handed to HideAspect with the incoming ResourceSet. The
            // ProcessSettings and DeviceService entries are then replaced by what
            // childReason.AttachMemory returns for that component index.
            for (i = 0; i < lastPath; i++)
            {
                ToolbarLoader.HideAspect(previousOptions[i], handlerID);
                ToolbarLoader.HideAspect(firstSyncObject[i], handlerID);
                ToolbarLoader.HideAspect(previousKeywords[i], handlerID);
                ToolbarLoader.HideAspect(firstNode[i], handlerID);
                previousKeywords[i] =
                    (ProcessSettings)childReason.AttachMemory(previousKeywords[i], i);
                firstNode[i] =
                    (DeviceService)childReason.AttachMemory(firstNode[i], i);
            }

            // SelectCondition 3 selects the int ProcessSettings path and 4 the double
            // DeviceService path. Any other value leaves RegisterComponent and sessionDisposed
            // untouched.
            if (pathCount == 3)
            {
                // With one component there is nothing to mix, so the entry is passed through.
                // Otherwise the whole output array is replaced with three freshly mixed entries.
                if (lastPath == 1)
                    previousOptions[wrapperHandle] = previousKeywords[wrapperHandle];
                else
                    previousOptions = QuoteDockingPane(previousKeywords);
                // wrapperHandle picks which component's result is returned, so it must be a valid
                // index into these arrays.
                handlerID.sessionDisposed = previousKeywords[wrapperHandle].sessionDisposed;
                handlerID.RegisterComponent = previousOptions[wrapperHandle].RegisterComponent;
            }
            if (pathCount == 4)
            {
                if (lastPath == 1)
                    firstSyncObject[wrapperHandle] = firstNode[wrapperHandle];
                else
                    firstSyncObject = QuoteDockingPane(firstNode);
                handlerID.sessionDisposed = firstNode[wrapperHandle].sessionDisposed;
                handlerID.RegisterComponent = firstSyncObject[wrapperHandle].RegisterComponent;
            }

            // The returned buffer starts at index 0, so the offset is reset and keywordsSet takes
            // the idPosition value.
            handlerID.activeOptions = 0;
            handlerID.keywordsSet = handlerID.idPosition;
            return handlerID;
        }

        /// <summary>
        /// Both overrides share one implementation.
        /// </summary>
        internal override ResourceSet AttachMemory(ResourceSet handlerID, int wrapperHandle)
        { return UnregisterMenu(handlerID, wrapperHandle); }

        private void SelectProcess()
        {
            // This forces keywordsHandle and parentData to zero, so the middle input never feeds
            // output 0 and the last input never feeds output 2.
            keywordsHandle = parentData = 0.0;

            if (lastPath == 1)
                return;
            // Only one or three components are supported; any other count throws a plain
            // Exception.
            if (lastPath != 3)
                throw new Exception();
        }
    }
}
