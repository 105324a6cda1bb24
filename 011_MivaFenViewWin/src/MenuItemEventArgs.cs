/*
 * Collects log entries in a ConcurrentQueue so several threads can enqueue them, then writes them
 * as one XML document. Every method carries Conditional("LOGGER"), so calls to them are compiled
 * away unless the calling code defines LOGGER. The queue made by the constructor exists either
 * way.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using MivaFen.View;

namespace MivaFen.View.Win
{
    internal class MenuItemEventArgs
    {
        private ConcurrentQueue<DeploymentHelper> entries;

        internal MenuItemEventArgs()
        {
            this.entries = new ConcurrentQueue<DeploymentHelper>();
        }

        [System.Diagnostics.Conditional("LOGGER")]
        internal void DeployAspect()
        {
            // Clears the log by swapping in a new queue; a write that is already enumerating keeps
            // the old entries.
            this.entries = new ConcurrentQueue<DeploymentHelper>();
        }

        [System.Diagnostics.Conditional("LOGGER")]
        internal void SplitDockingPane(DeploymentHelper entry)
        {
            this.entries.Enqueue(entry);
        }

        [System.Diagnostics.Conditional("LOGGER")]
        internal void IncreaseXmlFile(int objectId, ConnectionSet entryType, string message)
        {
            AssemblyInfo scopeInfo = new AssemblyInfo(objectId, entryType, message);
            this.entries.Enqueue(scopeInfo);
        }

        [System.Diagnostics.Conditional("LOGGER")]
        internal void NavigateSelection(StreamWriter writer)
        {
            writer.WriteLine("<?xml version=\"1.0\"?>");
            bool firstMessage = true;
            // Enumerating a ConcurrentQueue walks a snapshot, so entries added during the write
            // are left out. A separator line goes before every entry except the first.
            foreach (DeploymentHelper item in this.entries)
            {
                if (!firstMessage)
                {
                    writer.WriteLine("</DebugScope>");
                }
                item.ListProject(writer);
                firstMessage = false;
            }
            writer.WriteLine("</DebugScope>");
        }

        [System.Diagnostics.Conditional("LOGGER")]
        internal void NavigateSelection(String fileName)
        {
            // Opening a StreamWriter on a path creates the file or empties an existing one.
            using (StreamWriter fileWriter = new StreamWriter(fileName))
            {
                fileWriter.Flush();
            }
        }
    }
}
