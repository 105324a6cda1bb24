/*
 * Reads a list of three-value entries stored after the common header and answers lookups on it.
 * The constructor reads an entry count, then that many 6-byte entries, and keys each int[3] by its
 * first value, so a repeated first value keeps only the last entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal sealed class RegistryService : AssistantProvider
    {
        private int activePath;

        static RegistryService()
        {
            managerList = 1667523942;
        }

        private readonly Dictionary<object, object> sessionCount = new Dictionary<object, object>();

        internal RegistryService(TreeNodeAttribute sessionCount, int activePath) : base(sessionCount, activePath)
        {
            ExitEditor();
        }

        internal int BuildSymbol
        {
            get { return activePath; }
            private set { activePath = value; }
        }

        internal int RebuildSelection(int sessionCount)
        {
            // Reverse lookup by linear scan: returns the first value of an entry whose third value
            // matches, or the argument itself if none does. With several matches, dictionary
            // enumeration order decides.
            IEnumerator keys = (IEnumerator) this.sessionCount.Keys.GetEnumerator();
            while (keys.MoveNext())
            {
                int[] entry = (int[]) this.sessionCount[keys.Current];
                if (sessionCount == ExtractDockingPane(entry))
                {
                    return RebuildSelection(entry);
                }
            }

            return sessionCount;
        }

        internal int DisableTreeNode(int sessionCount)
        {
            // Looks up by first value; a key that was never read makes the dictionary indexer
            // throw KeyNotFoundException.
            return DisableTreeNode((int[]) this.sessionCount[sessionCount]);
        }

        internal int ExtractDockingPane(int sessionCount)
        {
            return ExtractDockingPane((int[]) this.sessionCount[sessionCount]);
        }

        private void ExitEditor()
        {
            byte[] buffer = new byte[8];
            outputList.OrderToolbox(idPosition);
            outputList.JoinDirectory(buffer, 0, 2);
            BuildSymbol = QueueEventArgs.ProcessBitmap(buffer, 0) & 65535;
            // The entries start two bytes after the body start, right after the count.
            Int32 position = idPosition + 2;
            outputList.OrderToolbox(position);
            for (int i = 0; i < BuildSymbol; i++)
            {
                // Each entry is six bytes, with values parsed at offsets 0, 2 and 4.
                outputList.JoinDirectory(buffer, 0, 6);
                int[] entry = new int[3];
                entry[0] = RebuildSelection(buffer);
                entry[1] = DisableTreeNode(buffer);
                entry[2] = ExtractDockingPane(buffer);
                sessionCount[entry[0]] = entry;
            }
        }

        private static int RebuildSelection(byte[] sessionCount)
        {
            return QueueEventArgs.ProcessBitmap(sessionCount, 0);
        }

        private static int DisableTreeNode(byte[] sessionCount)
        {
            return QueueEventArgs.ProcessBitmap(sessionCount, 2);
        }

        private static int ExtractDockingPane(byte[] sessionCount)
        {
            return QueueEventArgs.ProcessBitmap(sessionCount, 4);
        }

        /// <summary>
        /// These overloads on int[] read back the stored values at indexes 0, 1 and 2.
        /// </summary>
        private static int RebuildSelection(int[] sessionCount)
        {
            return sessionCount[0];
        }

        private static int DisableTreeNode(int[] sessionCount)
        {
            return sessionCount[1];
        }

        private static int ExtractDockingPane(int[] sessionCount)
        {
            return sessionCount[2];
        }
    }
}
