/*
 * Splits each input's sequence of integer codes into runs that share one category, and returns one
 * ConditionType per run. StreamStack.BatchBuildTeltanex walks the handlerID array of every
 * ClientSerializer and classifies each value with CloneDirectory, using fixed numeric ranges and
 * the element's PdfTextDirection. It starts a new run whenever a classified value differs from the
 * current run's category. Each run is paired with a MenuItemResolver, which stores the category, a
 * LineInfo picked from the direction, and a MenuScope looked up from the category. Runs never
 * continue from one ClientSerializer into the next.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    class StreamStack
    {
        /// <summary>
        /// Returns the runs in input order. For example, with a non-right-to-left direction and
        /// values [0x41, 0x5D0, 0x2000], 0x41 opens a nodeInstance run. 0x5D0 is
        /// variableCollection, so it closes [0x41] and starts a new run. 0x2000 matches no range,
        /// so it joins that run. The result is two entries: [0x41] as nodeInstance and [0x5D0,
        /// 0x2000] as variableCollection.
        /// </summary>
        internal static List<ConditionType> BatchBuildTeltanex(List<ClientSerializer> syncObjectHandle)
        {
            MenuItemResolver BatchMenu;
            ConditionType ChangeWindow;
            List<ConditionType> StopSlider = new List<ConditionType>();
            // Category of the run being collected; firstNode means no classified value has been
            // seen yet in the current run.
            DialogService InvokeMenu = DialogService.firstNode;
            // Values collected so far for the current run.
            List<int> SyncMenu = new List<int>();
            for (int ContextMenu = 0; ContextMenu < syncObjectHandle.Count; ContextMenu++)
            {
                int[] fontList = syncObjectHandle[ContextMenu].handlerID;
                for (int arguments = 0; arguments < fontList.Length; arguments++)
                {
                    DialogService IconList = CloneDirectory(fontList[arguments], syncObjectHandle[ContextMenu].nodeInstance);
                    // Appends the value to the current run when any of these holds: the value has
                    // no category (firstNode), the run has no category yet, or both share one.
                    // Unclassified values therefore stick to whichever run is open.
                    if (IconList == DialogService.firstNode || InvokeMenu == DialogService.firstNode || IconList == InvokeMenu)
                    {
                        SyncMenu.Add(fontList[arguments]);
                    }
                    else
                    {
                        // Closes the finished run under its category, then starts a new run
                        // holding only this value.
                        BatchMenu = new MenuItemResolver(syncObjectHandle[ContextMenu].nodeInstance == PdfTextDirection.RightToLeft ? LineInfo.firstNode : LineInfo.nodeInstance, InvokeMenu, "");
                        ChangeWindow = new ConditionType(SyncMenu.ToArray(), BatchMenu);
                        StopSlider.Add(ChangeWindow);
                        SyncMenu.Clear();
                        SyncMenu.Add(fontList[arguments]);
                    }
                    // Only a classified value sets the run's category, so a run of leading
                    // unclassified values takes the category of the first classified value that
                    // follows.
                    if (IconList != DialogService.firstNode)
                    {
                        InvokeMenu = IconList;
                    }
                }
                // Flushes the last run of this element. If handlerID was empty, this adds an entry
                // with an empty array and the firstNode category.
                BatchMenu = new MenuItemResolver(syncObjectHandle[ContextMenu].nodeInstance == PdfTextDirection.RightToLeft ? LineInfo.firstNode : LineInfo.nodeInstance, InvokeMenu, "");
                ChangeWindow = new ConditionType(SyncMenu.ToArray(), BatchMenu);
                StopSlider.Add(ChangeWindow);
                SyncMenu.Clear();
                // Resets the category so the next element's values start a fresh run rather than
                // continuing this one.
                InvokeMenu = DialogService.firstNode;
            }
            return StopSlider;
        }

        /// <summary>
        /// Maps one value to a category by range membership; any value outside every listed range
        /// falls through to firstNode. The ranges do not overlap, so the order of the branches does
        /// not change the result.
        /// </summary>
        internal static DialogService CloneDirectory(int syncObjectHandle, PdfTextDirection firstNode)
        {
            DialogService nodeInstance = DialogService.firstNode;

            if (syncObjectHandle >= 0x0000 && syncObjectHandle <= 0x024f)
            {
                // For a right-to-left direction, values in this lowest range are treated as
                // unclassified, so they merge into neighbouring runs instead of splitting them.
                if (firstNode == PdfTextDirection.RightToLeft)
                {
                    nodeInstance = DialogService.firstNode;
                }
                else
                {
                    nodeInstance = DialogService.nodeInstance;
                }
            }
            else if ((syncObjectHandle >= 0x0590 && syncObjectHandle <= 0x05ff)
                || (syncObjectHandle >= 0xfb00 && syncObjectHandle <= 0xfb4f)
                )
            {
                nodeInstance = DialogService.variableCollection;
            }
            else if ((syncObjectHandle >= 0x0600 && syncObjectHandle <= 0x06ff)
                || (syncObjectHandle >= 0x0870 && syncObjectHandle <= 0x089f)
                || (syncObjectHandle >= 0x08a0 && syncObjectHandle <= 0x08ff)
                || (syncObjectHandle >= 0xfb50 && syncObjectHandle <= 0xfdff)
                || (syncObjectHandle >= 0xfe70 && syncObjectHandle <= 0xfeff)
                || (syncObjectHandle >= 0x10ec0 && syncObjectHandle <= 0x10eff)
                )
            {
                nodeInstance = DialogService.rootTimer;
            }
            else if ((syncObjectHandle >= 0x0900 && syncObjectHandle <= 0x097f)
                || (syncObjectHandle >= 0xa8e0 && syncObjectHandle <= 0xa8ff)
                || (syncObjectHandle >= 0x11b00 && syncObjectHandle <= 0x11b5f)
                )
            {
                nodeInstance = DialogService.nodeID;
            }
            else if ((syncObjectHandle >= 0x0980 && syncObjectHandle <= 0x09ff))
            {
                nodeInstance = DialogService.lastCaption;
            }
            else if ((syncObjectHandle >= 0x0a00 && syncObjectHandle <= 0x0a7f))
            {
                nodeInstance = DialogService.optionsLength;
            }
            else if ((syncObjectHandle >= 0x0a80 && syncObjectHandle <= 0x0aff))
            {
                nodeInstance = DialogService.outputList;
            }
            else if ((syncObjectHandle >= 0x0b00 && syncObjectHandle <= 0x0b7f))
            {
                nodeInstance = DialogService.nodePosition;
            }
            else if ((syncObjectHandle >= 0x0B80 && syncObjectHandle <= 0x0BFF))
            {
                nodeInstance = DialogService.handlerID;
            }
            else if ((syncObjectHandle >= 0x0C00 && syncObjectHandle <= 0x0C7F))
            {
                nodeInstance = DialogService.nodeAvailable;
            }
            else if ((syncObjectHandle >= 0x0c80 && syncObjectHandle <= 0x0cff))
            {
                nodeInstance = DialogService.colorCount;
            }
            else if ((syncObjectHandle >= 0x0d00 && syncObjectHandle <= 0x0d7f))
            {
                nodeInstance = DialogService.filterHeader;
            }
            else if ((syncObjectHandle >= 0x0e00 && syncObjectHandle <= 0x0e7f))
            {
                nodeInstance = DialogService.activeColor;
            }
            else if ((syncObjectHandle >= 0x0e80 && syncObjectHandle <= 0x0eff))
            {
                nodeInstance = DialogService.urlInstance;
            }
            else if ((syncObjectHandle >= 0x1000 && syncObjectHandle <= 0x109f)
                || (syncObjectHandle >= 0xaa60 && syncObjectHandle <= 0xaa7f)
                || (syncObjectHandle >= 0xa9e0 && syncObjectHandle <= 0xa9ff)
                )
            {
                nodeInstance = DialogService.firstLine;
            }
            else if ((syncObjectHandle >= 0x1780 && syncObjectHandle <= 0x17ff)
                || (syncObjectHandle >= 0x19e0 && syncObjectHandle <= 0x19ff)
                )
            {
                nodeInstance = DialogService.childWrapper;
            }

            return nodeInstance;
        }


    }

    /// <summary>
    /// Holds the description of one run: the LineInfo given by the caller, the category it was
    /// built for, and a MenuScope derived from that category once in the constructor.
    /// </summary>
    class MenuItemResolver
    {

        private DialogService syncObjectHandle;
        internal LineInfo firstNode;
        private MenuScope nodeInstance;
        internal string handlerID;

        internal MenuItemResolver(LineInfo syncObjectHandle, DialogService firstNode, string nodeInstance)
        {

            this.firstNode = syncObjectHandle;
            this.syncObjectHandle = firstNode;
            // Every category CloneDirectory can return except firstNode has its own case. A run
            // that contains only unclassified values therefore reaches the default branch.
            switch (firstNode)
            {
                case DialogService.nodeInstance:
                    this.nodeInstance = MenuScope.queryCache;
                    break;

                case DialogService.lastCaption:
                    this.nodeInstance = MenuScope.filterHeader;
                    break;

                case DialogService.nodeID:
                    this.nodeInstance = MenuScope.managerHandle;
                    break;

                case DialogService.outputList:
                    this.nodeInstance = MenuScope.cancelInitialized;
                    break;

                case DialogService.optionsLength:
                    this.nodeInstance = MenuScope.namesCache;
                    break;

                case DialogService.rootTimer:
                    this.nodeInstance = MenuScope.nodeID;
                    break;
                case DialogService.variableCollection:
                    this.nodeInstance = MenuScope.rootGenerator;
                    break;

                case DialogService.childWrapper:
                    this.nodeInstance = MenuScope.firstColor;
                    break;

                case DialogService.colorCount:
                    this.nodeInstance = MenuScope.optionsInstance;
                    break;
                case DialogService.handlerID:
                    this.nodeInstance = MenuScope.handlerInitialized;
                    break;

                case DialogService.nodeAvailable:
                    this.nodeInstance = MenuScope.cancelHandle;
                    break;
                case DialogService.nodePosition:
                    this.nodeInstance = MenuScope.variableID;
                    break;
                case DialogService.filterHeader:
                    this.nodeInstance = MenuScope.addressMap;
                    break;

                case DialogService.activeColor:
                    this.nodeInstance = MenuScope.queryMap;
                    break;

                case DialogService.urlInstance:
                    this.nodeInstance = MenuScope.lastCancel;
                    break;
                case DialogService.firstLine:
                    this.nodeInstance = MenuScope.pathHeader;
                    break;
                // Covers firstNode and any other category without an explicit case.
                default:
                    this.nodeInstance = MenuScope.childFont;
                    break;
            }

            // Copies the third constructor argument unchanged; BatchBuildTeltanex always passes an
            // empty string here.
            handlerID = nodeInstance;
        }

        /// <summary>
        /// Returns the category passed to the constructor.
        /// </summary>
        internal DialogService AddOutline
        {
            get
            {
                return syncObjectHandle;
            }
        }

        /// <summary>
        /// Returns the MenuScope chosen by the constructor's switch; it cannot change afterwards
        /// because nothing else assigns it.
        /// </summary>
        internal MenuScope ListPage
        {
            get
            {
                return nodeInstance;
            }
        }
    }
}
