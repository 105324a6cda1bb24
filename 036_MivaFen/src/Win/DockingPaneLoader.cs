/*
 * Holds a sequence of shaped text as four parallel arrays of equal length, plus a shared
 * ClientSettings and a flag, and can split that sequence into pieces. The first constructor copies
 * per-entry values out of VectorInfo items, while the second copies a slice of existing arrays.
 * ViewSelection uses the second constructor to break the sequence wherever an entry's byte is
 * nonzero. DeployDirectory totals the EnableEmulator values of the entries' ViewSettings.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{

    internal class DockingPaneLoader
    {
        /// <summary>
        /// Both constructors start this as ClientSettings.nextUri; callers replace it through
        /// SearchContext.
        /// </summary>
        private ClientSettings namesList;
        /// <summary>
        /// Per-entry byte. A nonzero value marks an entry that ViewSelection isolates into its own
        /// piece.
        /// </summary>
        private byte[] nextUri;
        private int[] nameInstance;
        private int[] lineHeader;
        private ViewSettings[] outputID;
        private bool containerSet;

        /// <summary>
        /// Copies the first nameInstance entries of both arrays. Each array must hold at least that
        /// many entries, or the loop or Array.Copy throws.
        /// </summary>
        internal DockingPaneLoader(VectorInfo[] namesList, ViewSettings[] nextUri, int nameInstance)
        {
            this.namesList = ClientSettings.nextUri;
            lineHeader = new int[nameInstance];
            this.nameInstance = new int[nameInstance];
            this.nextUri = new byte[nameInstance];
            for (int index = 0; index < lineHeader.Length; index++)
            {
                this.nameInstance[index] = namesList[index].InsertStream;
                lineHeader[index] = namesList[index].ViewSelection;
                this.nextUri[index] = namesList[index].EnableWindow;
            }

            outputID = new ViewSettings[nameInstance];
            System.Array.Copy(nextUri, 0, outputID, 0, nameInstance);
        }

        /// <summary>
        /// Copies entries outputID through outputID + containerSet - 1 of each source array. For
        /// example, a start of 4 and a count of 2 keep indices 4 and 5.
        /// </summary>
        internal DockingPaneLoader(int[] namesList, int[] nextUri, byte[] nameInstance, ViewSettings[] lineHeader, int outputID, int containerSet)
        {
            this.namesList = ClientSettings.nextUri;
            this.nameInstance = new int[containerSet];
            this.lineHeader = new int[containerSet];
            this.nextUri = new byte[containerSet];
            System.Array.Copy(namesList, outputID, this.nameInstance, 0, containerSet);
            System.Array.Copy(nextUri, outputID, this.lineHeader, 0, containerSet);
            System.Array.Copy(nameInstance, outputID, this.nextUri, 0, containerSet);
            this.outputID = new ViewSettings[containerSet];
            System.Array.Copy(lineHeader, outputID, this.outputID, 0, containerSet);
        }

        internal ClientSettings SearchContext
        {
            get
            {
                return namesList;
            }
            set
            {
                namesList = value;
            }
        }

        internal byte[] Allocate
        {
            get
            {
                return nextUri;
            }
        }

        internal int[] EnableEmulator
        {
            get
            {
                return nameInstance;
            }
        }

        internal int[] CloseTextFile
        {
            get
            {
                return lineHeader;
            }
        }

        internal ViewSettings[] UncheckConnection
        {
            get
            {
                return outputID;
            }
        }

        internal double DeployDirectory
        {
            get
            {
                double total = 0;
                for (int index = 0; index < outputID.Length; index++)
                {
                    total += outputID[index].EnableEmulator;
                }

                return total;
            }
        }

        /// <summary>
        /// True only for a one-entry loader whose byte is nonzero, which is the kind of piece
        /// ViewSelection creates as a single.
        /// </summary>
        internal bool CheckSelection
        {
            get
            {
                return nextUri.Length == 1 && nextUri[0] != 0;
            }
        }

        internal bool EnableWindow
        {
            get
            {
                return containerSet;
            }
            set
            {
                containerSet = value;
            }
        }

        /// <summary>
        /// Walks the entries once. Consecutive zero-byte entries gather into one piece, and each
        /// nonzero entry becomes a piece of its own after any pending run is closed. For example,
        /// bytes 0,0,5,0 give the pieces [0..1], [2] and [3].
        /// </summary>
        internal List<DockingPaneLoader> ViewSelection()
        {
            List<DockingPaneLoader> runs = new List<DockingPaneLoader>();
            int start = 0;
            int count = 0;
            for (int index = 0; index < lineHeader.Length; index++)
            {
                if (nextUri[index] != 0)
                {
                    if (count > 0)
                    {
                        DockingPaneLoader run = new DockingPaneLoader(nameInstance, lineHeader, nextUri, outputID, start, count);
                        // Multi-entry pieces copy both the flag and the settings. Single-entry
                        // pieces copy only the settings, so their flag stays false.
                        run.EnableWindow = containerSet;
                        run.namesList = namesList;
                        runs.Add(run);
                        count = 0;
                    }

                    DockingPaneLoader single = new DockingPaneLoader(nameInstance, lineHeader, nextUri, outputID, index, 1);
                    single.namesList = namesList;
                    runs.Add(single);
                }
                else
                {
                    if (count == 0)
                    {
                        start = index;
                    }

                    count++;
                }
            }

            // Flushes the trailing run of zero-byte entries, which the loop never closes on its
            // own.
            if (count > 0)
            {
                DockingPaneLoader last = new DockingPaneLoader(nameInstance, lineHeader, nextUri, outputID, start, count);
                last.EnableWindow = containerSet;
                last.namesList = namesList;
                runs.Add(last);
                count = 0;
            }

            return runs;
        }
    }
}
