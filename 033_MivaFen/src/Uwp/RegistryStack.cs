/*
 * Holds four parallel arrays of equal length: codes, indices, flags and layouts. They are filled
 * either from ImageService items or as a slice of another instance's arrays. EnableOptions cuts
 * the sequence at every entry whose flag is nonzero. It makes single-entry instances for flagged
 * entries and run instances for the unflagged stretches between them. The array properties return
 * the fields themselves, so writes through them change this instance.
 */
using System;

namespace MivaFen.Uwp
{
    internal class RegistryStack
    {
        private DomainCollection kind;

        private byte[] flags;

        private int[] codes;

        private int[] indices;

        private ComponentLayout[] layouts;

        private bool isContinued;

        /// <summary>
        /// Both items and itemLayouts must hold at least count entries; indexing or Array.Copy
        /// throws otherwise.
        /// </summary>
        internal RegistryStack(ImageService[] items, ComponentLayout[] itemLayouts,
            int count)
        {
            kind = DomainCollection.childUrl;
            indices = new int[count];
            codes = new int[count];
            flags = new byte[count];

            for (var i = 0; i < indices.Length; i++)
            {
                codes[i] = items[i].OpenFunction;
                indices[i] = items[i].EnableOptions;
                flags[i] = items[i].DeleteFile;
            }
            layouts = new ComponentLayout[count];
            System.Array.Copy(itemLayouts, layouts,
                count);
        }

        /// <summary>
        /// Copies count entries from startIndex out of each source array. EnableOptions uses this
        /// to carve sub-runs, so the slice must lie inside every source array.
        /// </summary>
        internal RegistryStack(int[] sourceCodes, int[] sourceIndices,
            byte[] sourceFlags, ComponentLayout[] sourceLayouts, int startIndex, int count)
        {
            kind = DomainCollection.childUrl;
            codes = new int[count];
            indices = new int[count];
            flags = new byte[count];
            System.Array.Copy(sourceCodes, startIndex, codes, 0, count);
            System.Array.Copy(sourceIndices, startIndex, indices, 0, count);
            System.Array.Copy(sourceFlags, startIndex, flags, 0, count);
            layouts = new ComponentLayout[count];
            System.Array.Copy(sourceLayouts, startIndex, layouts, 0, count);
        }

        internal DomainCollection RegisterStub
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// These getters return the stored arrays without copying them.
        /// </summary>
        internal byte[] AddIcon
        {
            get { return flags; }
        }

        internal int[] BatchBuildEmulator
        {
            get { return codes; }
        }

        internal int[] EditFunction
        {
            get { return indices; }
        }

        internal ComponentLayout[] HideDeployment
        {
            get { return layouts; }
        }

        /// <summary>
        /// Sums BatchBuildEmulator over all layouts; an empty instance gives 0.
        /// </summary>
        internal double ViewPartition
        {
            get
            {
                double returnValue = 0;

                for (var i = 0; i < layouts.Length; i++)
                    returnValue += layouts[i].BatchBuildEmulator;

                return returnValue;
            }
        }

        /// <summary>
        /// True only for exactly one entry with a nonzero flag, which is the shape EnableOptions
        /// gives each flagged entry.
        /// </summary>
        internal bool DeleteMemory
        {
            get { return flags.Length == 1 && flags[0] != 0; }
        }

        internal bool DeleteFile
        {
            get { return isContinued; }
            set { isContinued = value; }
        }

        internal System.Collections.Generic.List<RegistryStack> EnableOptions()
        {
            var returnValue = new System.Collections.Generic.List<RegistryStack>();

            RegistryStack columnStyle;
            var lineIndex = 0;
            var cellCount = 0;
            // Trace for flags [0,0,1,0]: entries 0 and 1 open a run (lineIndex 0, cellCount 2);
            // entry 2 emits that run and then itself alone; entry 3 starts a new run that is
            // flushed after the loop, giving three instances.
            for (var childIndex = 0; childIndex < indices.Length; childIndex++)
            {
                if (flags[childIndex] != 0)
                {
                    if (cellCount > 0)
                    {
                        columnStyle = new RegistryStack(codes, indices, flags,
                            layouts, lineIndex, cellCount);
                        // Runs inherit both isContinued and kind from the parent.
                        columnStyle.isContinued = isContinued;
                        columnStyle.kind = kind;
                        returnValue.Add(columnStyle);
                        cellCount = 0;
                    }
                    // Flagged entries copy only kind, so their DeleteFile stays false whatever the
                    // parent holds.
                    columnStyle = new RegistryStack(codes, indices, flags,
                        layouts, childIndex, 1);
                    columnStyle.kind = kind;
                    returnValue.Add(columnStyle);
                    continue;
                }
                if (cellCount == 0)
                    lineIndex = childIndex;
                cellCount++;
            }

            // Flushes a run still open at the end; empty arrays skip this and give an empty list.
            if (cellCount > 0)
            {
                columnStyle = new RegistryStack(codes, indices, flags,
                    layouts, lineIndex, cellCount);
                columnStyle.isContinued = isContinued;
                columnStyle.kind = kind;
                returnValue.Add(columnStyle);
            }

            return returnValue;
        }
    }
}
