/*
 * Holds an ordered list of text blocks and treats them as one block: its text is their texts
 * joined in order, and its measure is the sum of theirs. CleanServer splits the list at a measure
 * limit into a part that fits and a remainder, delegating the one block that straddles the limit
 * to that block's own split.
 */
using System;
using MivaFen.Graphics.FormattedContent;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class ToolbarOptions : PdfFormattedBlock
    {
        /// <summary>
        /// Exposed as-is through InsertCommand, so callers and CleanServer fill new instances by
        /// adding to this list directly.
        /// </summary>
        private List<PdfFormattedTextBlock> addressInitialized;

        internal ToolbarOptions(): base()
        {
            addressInitialized = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> InsertCommand
        {
            get { return addressInitialized; }
        }

        internal string ShowContext
        {
            get
            {
                string rawProgress = "";
                if(addressInitialized.Count == 1)
                {
                    rawProgress = addressInitialized[0].Text;
                }
                else
                {
                    // An empty list yields the empty string.
                    for (int templateList = 0; templateList < addressInitialized.Count; templateList++)
                    {
                        rawProgress += addressInitialized[templateList].Text;
                    }
                }

                return rawProgress;
            }
        }

        internal override double BatchBuildDrive
        {
            get
            {
                double queue = 0;

                for (int register = 0; register < addressInitialized.Count; register++)
                {
                    queue += addressInitialized[register].BatchBuildDrive;
                }

                return queue;
            }
        }

        internal ToolbarOptions[] CleanServer(double versionID)
        {
            ToolbarOptions resourceHandler = new ToolbarOptions();
            ToolbarOptions allowEvent = new ToolbarOptions();
            int register = 0;
            double queue = 0;

            // Whole blocks are taken while the running total stays at or under the limit, so an
            // exact fit stays in the first part.
            while (register < addressInitialized.Count && queue + addressInitialized[register].BatchBuildDrive <= versionID)
            {
                resourceHandler.InsertCommand.Add(addressInitialized[register]);
                queue += addressInitialized[register].BatchBuildDrive;
                register++;
            }

            // Example: measures 3, 4, 5 with limit 8 take 3 and 4 (total 7), then split the third
            // block with the remaining 1.
            if (register < addressInitialized.Count)
            {
                double pendingStartup = versionID - queue;
                PdfFormattedTextBlock[] secure = addressInitialized[register].CleanServer(pendingStartup);

                // A null first half means no part of the straddling block fits.
                if (secure[0] != null)
                {
                    resourceHandler.InsertCommand.Add(secure[0]);
                }

                if (secure.Length > 1)
                {
                    allowEvent.InsertCommand.Add(secure[1]);
                }

                register++;
            }

            while (register < addressInitialized.Count)
            {
                allowEvent.InsertCommand.Add(addressInitialized[register]);
                register++;
            }

            // Only one element is returned when nothing spills over, including when the list is
            // empty.
            if(allowEvent.InsertCommand.Count > 0)
            {
                return new ToolbarOptions[] { resourceHandler, allowEvent };
            }

            return new ToolbarOptions[] { resourceHandler };
        }

        public override string ToString()
        {
            return ShowContext;
        }

    }
}
