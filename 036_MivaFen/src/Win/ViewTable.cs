/*
 * Holds parallel arrays of x values, y values, status bytes and MethodCollection items for a run
 * of components, plus a mode and a mark flag. One constructor reads the values from
 * OutlineDesigner rows, while the other copies a slice of existing arrays. AllocatePartition uses
 * the slice constructor to split a table into runs, with each nonzero-status component given its
 * own table.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class ViewTable
    {
        private ProcessFactory processMode;
        private byte[] statuses;
        private int[] valuesX;
        private int[] valuesY;
        private MethodCollection[] items;
        private bool marked;

        /// <summary>
        /// rows and attributes must each hold at least numberOfComponents entries, or the indexing
        /// or Array.Copy throws.
        /// </summary>
        internal ViewTable(OutlineDesigner[] rows, MethodCollection[] attributes, int numberOfComponents)
        {
            processMode = ProcessFactory.lastPath;
            valuesY = new int[numberOfComponents];
            valuesX = new int[numberOfComponents];
            statuses = new byte[numberOfComponents];
            for (int i = 0; i < valuesY.Length; i++)
            {
                valuesX[i] = rows[i].OrderEditor;
                valuesY[i] = rows[i].AllocatePartition;
                statuses[i] = rows[i].DisconnectFile;
            }
            items = new MethodCollection[numberOfComponents];
            Array.Copy(attributes, 0, items, 0, numberOfComponents);
        }

        /// <summary>
        /// Copies length elements starting at index into fresh arrays. The MethodCollection
        /// references are still shared with the source, while the value arrays are not.
        /// </summary>
        internal ViewTable(int[] scaleX, int[] scaleY, byte[] status, MethodCollection[] coordinates, int index, int length)
        {
            processMode = ProcessFactory.lastPath;
            valuesX = new int[length];
            valuesY = new int[length];
            statuses = new byte[length];
            Array.Copy(scaleX, index, valuesX, 0, length);
            Array.Copy(scaleY, index, valuesY, 0, length);
            Array.Copy(status, index, statuses, 0, length);
            items = new MethodCollection[length];
            Array.Copy(coordinates, index, items, 0, length);
        }

        internal ProcessFactory GenerateToolbar
        {
            get { return processMode; }
            set { processMode = value; }
        }

        internal byte[] FindTemplate
        {
            get { return statuses; }
        }

        internal int[] SelectDisk
        {
            get { return valuesX; }
        }

        internal int[] FindComponent
        {
            get { return valuesY; }
        }

        internal MethodCollection[] ReduceGroup
        {
            get { return items; }
        }

        /// <summary>
        /// Adds up the SelectDisk value of every item; an empty table gives 0.0.
        /// </summary>
        internal double BatchBuildDatabase
        {
            get
            {
                double minScaleFactor = 0.0;

                for (int i = 0; i < items.Length; i++)
                {
                    minScaleFactor += items[i].SelectDisk;
                }

                return minScaleFactor;
            }
        }

        internal bool OpenRegistry
        {
            // True only for a one-component table with a nonzero status, which is the shape
            // AllocatePartition gives each nonzero-status component.
            get { return statuses.Length == 1 && statuses[0] != 0; }
        }

        internal bool DisconnectFile
        {
            get { return marked; }
            set { marked = value; }
        }

        /// <summary>
        /// Zero-status components gather into runs, and each nonzero one closes the pending run and
        /// becomes a one-element table. For example, statuses 0,0,3,0 give tables covering [0,1],
        /// [2] and [3]. Runs inherit both processMode and the mark, while single tables inherit
        /// only processMode, so their mark stays false.
        /// </summary>
        internal List<ViewTable> AllocatePartition()
        {
            List<ViewTable> splitColorSpaces = new List<ViewTable>();
            int index = 0;
            int length = 0;

            for (int i = 0; i < valuesY.Length; i++)
            {
                if (statuses[i] != 0)
                {
                    if (length > 0)
                    {
                        ViewTable pcs = new ViewTable(valuesX, valuesY, statuses, items, index, length);
                        pcs.DisconnectFile = marked;
                        pcs.processMode = processMode;
                        splitColorSpaces.Add(pcs);

                        length = 0;
                    }

                    ViewTable icc = new ViewTable(valuesX, valuesY, statuses, items, i, 1);
                    icc.processMode = processMode;
                    splitColorSpaces.Add(icc);
                }
                else
                {
                    if (length == 0)
                        index = i;

                    length++;
                }
            }

            // Emits the run still open at the end of the walk.
            if (length > 0)
            {
                ViewTable pcs = new ViewTable(valuesX, valuesY, statuses, items, index, length);
                pcs.DisconnectFile = marked;
                pcs.processMode = processMode;
                splitColorSpaces.Add(pcs);

                length = 0;
            }

            return splitColorSpaces;
        }
    }
}
