/*
 * Holds an ordered list of clip rectangles and trims it as entries are added. Each trim compares
 * neighbouring entries with ControlEventArgs.NavigateDialog. DisconnectOutline appends, HideAddin
 * replaces the newest entry, and PublishStub collapses the tail of the list.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    // Path for resulting draw operations. This class matains minimal number of operations to fill clip region
    internal class StreamScope
    {
        // clipping regions
        internal List<ControlEventArgs> clipRectangles;

        internal StreamScope()
        {
            clipRectangles = new List<ControlEventArgs>();
        }

        /// <summary>
        /// Before appending dd, drops the current last entry if the entry before it returns false
        /// from NavigateDialog for it. This keeps only one pair of entries under check per call.
        /// </summary>
        internal void DisconnectOutline(ControlEventArgs dd)
        {
            int idx = clipRectangles.Count;

            if (idx > 1)
            {
                if ((clipRectangles[idx - 2].NavigateDialog(clipRectangles[idx - 1])) == false)
                {
                    clipRectangles.RemoveAt(idx - 1);
                }
            }

            clipRectangles.Add(dd);
        }

        /// <summary>
        /// Overwrites the newest entry with dd, or adds dd when the list is empty.
        /// </summary>
        internal void HideAddin(ControlEventArgs dd)
        {
            if (clipRectangles.Count > 0)
            {
                clipRectangles[clipRectangles.Count - 1] = dd;

                return;
            }

            clipRectangles.Add(dd);
        }

        internal void PublishStub(bool full)
        {
            int idx = clipRectangles.Count;

            // While the second-to-last entry returns false for the last one, the last entry
            // replaces its predecessor. The list shrinks by one each pass until the check succeeds
            // or only one entry remains.
            while (idx > 1)
            {
                if (clipRectangles[idx - 2].NavigateDialog(clipRectangles[idx - 1]))
                {
                    break;
                }

                ControlEventArgs drawRectangle = clipRectangles[idx - 1];
                
                clipRectangles.RemoveAt(idx - 1);
                
                idx = clipRectangles.Count;

                clipRectangles[idx - 1] = drawRectangle;
            }

            if (full)
            {
                // With full set, also removes trailing entries that return false when checked
                // against the first entry.
                while (idx > 1)
                {
                    if (clipRectangles[idx - 1].NavigateDialog(clipRectangles[0]))
                    {
                        break;
                    }

                    clipRectangles.RemoveAt(idx - 1);

                    idx = clipRectangles.Count;
                }
            }
        }
    }	
}
