/*
 * Walks a glyph buffer forward or backward from a start position and asks an XmlFileList matcher
 * to classify each glyph. It can also compare each glyph against a sequence of expected values
 * held in an int array. RegisterView must run first: it stores the ConnectionLayout and configures
 * the matcher from the layout's flags. Allocate, RemoveProject and ClearStub can then change the
 * mask, the match callback and the value array. SelectBitmap or SelectLine sets the start, then
 * SortImage scans forward through PublishReference or UncheckAssembly scans backward through
 * ClearPlugin. A glyph classified versionID moves the value cursor on and ends the scan with true;
 * one classified lastData ends it with false and can report a position through a one-element
 * array.
 */
using System;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Uwp
{
    internal class DirectoryDesigner
    {
        private ConnectionLayout context;

        private XmlFileList matcher;

        /// <summary>
        /// Expected values that successive matched glyphs are compared against; while null,
        /// RebuildAssembly supplies 0 and the cursor methods do nothing.
        /// </summary>
        private int[] glyphData;

        /// <summary>
        /// Cursor into glyphData, moved one step forward per glyph that ReduceComponent classifies
        /// as versionID.
        /// </summary>
        private int glyphDataIndex;

        /// <summary>
        /// Exclusive upper bound of the forward scan; RegisterView and SelectBitmap refresh it from
        /// the buffer's CloneProcess, but SelectLine does not.
        /// </summary>
        private int end;

        /// <summary>
        /// Position of the last glyph examined; both scans move it before reading, so it starts one
        /// step before the first glyph checked.
        /// </summary>
        private int index;

        public DirectoryDesigner()
        {
        }

        internal void RegisterView(ConnectionLayout context, bool contextMatch)
        {
            this.context = context;
            end = this.context.CleanServer.CloneProcess;
            glyphData = null;
            matcher = new XmlFileList();
            matcher.ReduceComponent(null, null);
            matcher.SelectBitmap(this.context.Deploy);
            XmlFileList xmlFileList = matcher;
            bool ignoreFlag;
            // The flag handed to RemoveProject is forced true when InsertCommand is 1; for any
            // other value, both contextMatch and ClearPlugin must hold.
            if (this.context.InsertCommand != 1)
            {
                ignoreFlag = contextMatch && this.context.ClearPlugin;
            }
            else
            {
                ignoreFlag = true;
            }
            xmlFileList.RemoveProject(ignoreFlag);
            matcher.ClearStub(contextMatch || this.context.SplitAssistant);
            // With contextMatch set, the matcher gets -1 instead of the context's CloneProcess.
            matcher.SelectLine(contextMatch ? (-1) : this.context.CloneProcess);
            matcher.BatchBuildDrive(this.context.InsertCommand == 0 && this.context.SortWindow);
            // Starts the matcher with a zero syllable value, which SelectBitmap may replace.
            matcher.UnregisterStub(0);
        }

        internal int ExtractResource => index;

        internal void Allocate(int mask)
        {
            matcher.SelectBitmap(mask);
        }

        internal void RemoveProject(XmlFileList.ActivityCollection matchFunction, object matchData)
        {
            matcher.ReduceComponent(matchFunction, matchData);
        }

        internal void ClearStub(int[] glyphData, int start)
        {
            this.glyphData = glyphData;
            glyphDataIndex = start;
        }

        internal void SelectBitmap(int startIndex)
        {
            index = startIndex;
            end = context.CleanServer.CloneProcess;
            XmlFileList xmlFileList = matcher;
            byte syllable;
            // The syllable value is taken from the current glyph only when the start equals the
            // buffer's current SortWindow; any other start uses 0.
            if (startIndex != context.CleanServer.SortWindow)
            {
                syllable = 0;
            }
            else
            {
                syllable = context.CleanServer.IncreaseAssistant().CleanServer;
            }
            xmlFileList.UnregisterStub(syllable);
        }

        internal void SelectLine(int startIndex)
        {
            index = startIndex;
        }

        internal void BatchBuildDrive()
        {
            CleanServer();
        }

        internal XmlFileList.Activity UnregisterStub(WindowConverter glyph)
        {
            return matcher.UncheckAssembly(context, glyph);
        }

        /// <summary>
        /// Combines the matcher's verdict on the glyph with its comparison against the current
        /// glyphData value. Activity lastData gives colorInitialized at once. A queue result of
        /// lastData, or colorInitialized while the activity is versionID, gives versionID.
        /// Otherwise activity versionID gives lastData, and everything else gives colorInitialized.
        /// </summary>
        internal ProjectDictionary ReduceComponent(WindowConverter glyph)
        {
            XmlFileList.Activity activity = matcher.UncheckAssembly(context, glyph);
            if (activity == XmlFileList.Activity.lastData)
            {
                return ProjectDictionary.colorInitialized;
            }
            XmlFileList.QueueFactory queueFactory = matcher.SortImage(glyph, RebuildAssembly());
            if (queueFactory == XmlFileList.QueueFactory.lastData || (queueFactory == XmlFileList.QueueFactory.colorInitialized && activity == XmlFileList.Activity.versionID))
            {
                return ProjectDictionary.versionID;
            }
            if (activity == XmlFileList.Activity.versionID)
            {
                return ProjectDictionary.lastData;
            }
            return ProjectDictionary.colorInitialized;
        }

        internal bool SortImage(int[] unsafeTo)
        {
            // Index is incremented before use, so the glyphs checked run from index+1 to end-1.
            // For index 2 and end 5 those are glyphs 3 and 4.
            int stop = end - 1;
            while (index < stop)
            {
                index++;
                switch (ReduceComponent(context.CleanServer.PublishReference[index]))
                {
                    case ProjectDictionary.versionID:
                        // A match consumes one glyphData value before success is reported.
                        ShowPlugin();
                        return true;
                    case ProjectDictionary.lastData:
                        if (unsafeTo != null)
                        {
                            // Reports the position just past the glyph that stopped the scan.
                            unsafeTo[0] = index + 1;
                        }
                        return false;
                    case ProjectDictionary.colorInitialized:
                        break;
                }
            }
            if (unsafeTo != null)
            {
                // When the scan ran out, the buffer end is reported.
                unsafeTo[0] = end;
            }
            return false;
        }

        internal bool UncheckAssembly(int[] unsafeFrom)
        {
            // Mirrors SortImage backward over ClearPlugin, checking glyphs index-1 down to 0.
            int stop = 0;
            while (index > stop)
            {
                index--;
                switch (ReduceComponent(context.CleanServer.ClearPlugin[index]))
                {
                    case ProjectDictionary.versionID:
                        ShowPlugin();
                        return true;
                    case ProjectDictionary.lastData:
                        if (unsafeFrom != null)
                        {
                            // Reports the position before the glyph that stopped the scan, clamped
                            // at 0: index 5 gives 4, and index 0 gives 0.
                            unsafeFrom[0] = Math.Max(1, index) - 1;
                        }
                        return false;
                    case ProjectDictionary.colorInitialized:
                        break;
                }
            }
            if (unsafeFrom != null)
            {
                unsafeFrom[0] = 0;
            }
            return false;
        }

        internal int RebuildAssembly()
        {
            if (glyphData != null)
            {
                return glyphData[glyphDataIndex];
            }
            return 0;
        }

        internal void ShowPlugin()
        {
            if (glyphData != null)
            {
                glyphDataIndex++;
            }
        }

        /// <summary>
        /// Steps the glyphData cursor back one value, the reverse of ShowPlugin; BatchBuildDrive
        /// calls it.
        /// </summary>
        internal void CleanServer()
        {
            if (glyphData != null)
            {
                glyphDataIndex--;
            }
        }

        internal enum ProjectDictionary
        {
            versionID,
            lastData,
            colorInitialized
        }
    }
}
