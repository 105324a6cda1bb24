/*
 * Scans a designer's entries from the newest backwards for one that passes a per-entry check, then
 * writes a measured width, height and offset into a layout taken from the designer. ProcessVector
 * drives the scan and keeps its progress on the ControlResolver: BatchBuildProject marks how far
 * earlier calls have already scanned, and ClearSolution holds the chosen index; both carry over to
 * the next call. DisposeStub decides whether an entry needs a DisposeFile lookup before it counts,
 * and the SortCommand overloads do the measuring.
 */
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
    internal class DockingPaneStack : PathList
    {
        /// <summary>
        /// Supplies the Allocate, DisposeFile and HideStream tables and the BuildContext bitmaps
        /// that ProcessVector uses.
        /// </summary>
        private EmulatorResolver handlerID;
         

        internal DockingPaneStack(EmulatorResolver handlerID) : 
            base(QueueTree.EditDockingPane(82224))
        {
            this.handlerID = handlerID;
        }

        public override bool ProcessVector(ControlResolver handlerID)
        {
            FunctionDesigner designer = handlerID.FreeDomain;
            int streamIndex = this.handlerID.Allocate.CopyMenuItem(designer.DisableCondition().RegisterComponent);
            if (streamIndex < 0)
            {
                return false;
            }
            DiskFactory factory = handlerID.SplitActivator;
            factory.OpenImage(8);

            // If the saved progress is past the designer's current count, the entries have shrunk,
            // so the scan restarts from index 0 with nothing chosen.
            if (handlerID.BatchBuildProject > designer.ListControl)
            {
                handlerID.BatchBuildProject = 0;
                handlerID.ClearSolution = -1;
            }

            int position = designer.ListControl;
            // Only entries added since the last call are checked, newest first; e.g. ListControl 5
            // with BatchBuildProject 2 checks indices 4, 3 and 2.
            while (position > handlerID.BatchBuildProject)
            {
                DiskFactory.IconDictionary state = factory.ToggleDisk(designer.BatchBuildProject[position - 1]);
                if (state == 0)
                {
                    // An entry that DisposeStub reports as continuing its predecessor counts only
                    // if DisposeFile also finds its component.
                    if (!DisposeStub(designer, position - 1))
                    {
                        if (-1 == this.handlerID.DisposeFile.CopyMenuItem(designer.BatchBuildProject[position - 1].RegisterComponent))
                        {
                            state = DiskFactory.IconDictionary.previousReason;
                        }
                    }
                }
                if (state == 0)                
                {
                    handlerID.ClearSolution = position - 1;
                    break;
                }
                position--;
            }

            // Saved before the early returns so the next call skips entries already checked;
            // ClearSolution is not reset, so a match from an earlier call is used again when no
            // newer one is found.
            handlerID.BatchBuildProject = designer.ListControl;
            if (handlerID.ClearSolution == -1)
            {
                designer.FormatPlugin(0, designer.ListControl + 1);
                return false;
            }
            int startIndex = handlerID.ClearSolution;
            int fileIndex = this.handlerID.DisposeFile.CopyMenuItem(designer.BatchBuildProject[startIndex].RegisterComponent);

            if (fileIndex == -1)
            {
                designer.FormatPlugin(startIndex, designer.ListControl + 1);
                return false;
            }

            ClientStack stack = this.handlerID.HideStream[streamIndex];

            int line = stack.FreeLine;
            BitmapStream bitmap = this.handlerID.BuildContext(fileIndex, line);

            return SortCommand(handlerID, stack, bitmap, this.handlerID.ViewDrive, startIndex);
        }
        /// <summary>
        /// Returns false only when both this entry and its predecessor pass DisableAssembly, the
        /// predecessor fails ExitOptions, their ReplaceNode values match, and this entry's nonzero
        /// CopyReference is exactly one more (e.g. 3 then 4); index 0 returns true.
        /// </summary>
        private bool DisposeStub(FunctionDesigner handlerID, int wrapperHandle)
        {
            if (handlerID.BatchBuildProject[wrapperHandle].DisableAssembly())
            {
                if (handlerID.BatchBuildProject[wrapperHandle].CopyReference() != 0)
                {
                    if (wrapperHandle != 0)
                    {
                        if (!handlerID.BatchBuildProject[wrapperHandle - 1].ExitOptions())
                        {
                            if (handlerID.BatchBuildProject[wrapperHandle - 1].DisableAssembly())
                            {
                                if (handlerID.BatchBuildProject[wrapperHandle].ReplaceNode() == handlerID.BatchBuildProject[wrapperHandle - 1].ReplaceNode())
                                {
                                    if (handlerID.BatchBuildProject[wrapperHandle].CopyReference() == handlerID.BatchBuildProject[wrapperHandle - 1].CopyReference() + 1)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves the stack from HideStream and builds the end bitmap from the file index and the
        /// stack's FreeLine, then measures as the static overload does.
        /// </summary>
        private bool SortCommand(ControlResolver handlerID, int wrapperHandle, int previousReason, int fontHeader, int pathCount)
        {
            FunctionDesigner designer = handlerID.FreeDomain;
            ClientStack stack = this.handlerID.HideStream[wrapperHandle];
            int line = stack.FreeLine;
            BitmapStream startBitmap = stack.QuoteAspect;
            BitmapStream endBitmap = this.handlerID.BuildContext(previousReason, line);

            if (endBitmap == null)
            {
                return false;
            }

            designer.JoinLine(pathCount, designer.ListControl + 1);

            double left, top, right, bottom;
            startBitmap.SplitEditor(handlerID.RemoveFunction, out left, out top);

            double width, height;
            endBitmap.SplitEditor(handlerID.RemoveFunction, out right, out bottom);

            DeviceLayout layout = designer.ViewDeployment();
            width = right - left;
            height = bottom - top;
            layout.ExtractSelection = (int)Math.Round(width);
            layout.DisposeStub = (int)Math.Round(height);
            layout.SelectCondition = 1;
            layout.SortCommand = (short)(pathCount - designer.ListControl);
            designer.dataCount |= 8;

            designer.ListControl++;

            return true;
        }

        /// <summary>
        /// Measures from the stack's QuoteAspect bitmap to the given end bitmap; a null end bitmap
        /// returns false before the designer is changed.
        /// </summary>
        internal static bool SortCommand(ControlResolver handlerID, ClientStack wrapperHandle,
                                BitmapStream previousReason, int fontHeader, int pathCount)
        {
            FunctionDesigner foreMargin = handlerID.FreeDomain;

            int line = wrapperHandle.FreeLine;
            BitmapStream startBitmap = wrapperHandle.QuoteAspect;
            BitmapStream endBitmap = previousReason;

            if (endBitmap == null)
            {
                return false;
            }

            // JoinLine and the offset below both use the count from before ListControl is
            // incremented.
            foreMargin.JoinLine(pathCount, foreMargin.ListControl + 1);

            double left, top, right, bottom;
            startBitmap.SplitEditor(handlerID.RemoveFunction, out left, out top);

            double width, height;
            endBitmap.SplitEditor(handlerID.RemoveFunction, out right, out bottom);

            DeviceLayout layout = foreMargin.ViewDeployment();
            width = right - left;
            height = bottom - top;
            // Math.Round rounds midpoints to even by default, so a width of 2.5 stores 2.
            layout.ExtractSelection = (int)Math.Round(width);
            layout.DisposeStub = (int)Math.Round(height);
            layout.SelectCondition = 1;
            // Stores the offset back from the current count: pathCount 3 with ListControl 5 stores
            // -2, and then the count becomes 6.
            layout.SortCommand = (short)(pathCount - foreMargin.ListControl);
            foreMargin.dataCount |= 8;

            foreMargin.ListControl++;

            return true;
        }
    }
}
