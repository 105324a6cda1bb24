/*
 * PaneResolver walks a ConfigCollection segment by segment, with OpenStore giving each segment's
 * bounds, and reorders and then retags glyphs inside each segment. RegisterClient first runs
 * QueueToken.InsertMethod, whose result alone decides the returned flag. It then calls
 * ReorderSyllable for every segment and re-reads AttachStream and the segment bounds for a marking
 * pass. ReorderSyllable rotates entries in place in the shared AttachStream array, calling
 * DeleteToolbox over each affected range first. DirectoryQueue is a plain two-field holder.
 */
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;
namespace MivaFen.Win {
    internal class PaneResolver : ConnectionSettings {
        public PaneResolver() {}
        /// <summary>
        /// Bit set built from SelectDisk values; ReorderSyllable tests FindTemplate(SortSolution)
        /// against it to find where the leading glyph's move stops.
        /// </summary>
        static long stopCategoryMask = NodeContext.SelectDisk(24) | NodeContext.SelectDisk(25) | NodeContext.SelectDisk(26) | NodeContext.SelectDisk(45) |
        NodeContext.SelectDisk(46) | NodeContext.SelectDisk(47) | NodeContext.SelectDisk(27) | NodeContext.SelectDisk(28) |
        NodeContext.SelectDisk(29) | NodeContext.SelectDisk(30) | NodeContext.SelectDisk(33) | NodeContext.SelectDisk(34) |
        NodeContext.SelectDisk(35) | NodeContext.SelectDisk(22) | NodeContext.SelectDisk(37) | NodeContext.SelectDisk(38) |
        NodeContext.SelectDisk(39) | NodeContext.SelectDisk(23);
        public bool RegisterClient(ControlType lastFont, MivaFen.Graphics.Fonts.Otf.OtfFont lastPath, ConfigCollection wrapperCount) {
            bool changed =
            false;
            int flags = 0;
            // Only this call sets the return value; the reordering and marking below never change
            // it.
            if (QueueToken.InsertMethod(lastPath,
            wrapperCount, 7, 1, 18, flags)) {
                changed = true;
            }
            int syllableCount = wrapperCount.SortControl;
            int start = 0;
            // OpenStore(start) returns the exclusive end of the segment beginning at start, so
            // each iteration covers [start, end); an empty collection skips the loop.
            int end = syllableCount != 0 ? wrapperCount.OpenStore(0) : 0
            ;
            while (start < syllableCount) {
                ReorderSyllable(wrapperCount, start, end);
                start = end;
                end = wrapperCount.OpenStore(start);
            }
            OutlineDesigner[] glyphs =
            wrapperCount.AttachStream;
            int markCount = wrapperCount.SortControl;
            start = 0;
            end = markCount != 0 ? wrapperCount.OpenStore(0) : 0
            ;
            while (start < markCount) {
                // Only the first glyph in each segment whose SelectProcess() is true gets
                // SortSolution 22; later matches in that segment are left alone.
                for (int index = start; index < end; index++) {
                    if (glyphs[index].SelectProcess()
                    ) {
                        glyphs[index].SortSolution = 22;
                        break;
                    }
                }
                start = end;
                end = wrapperCount.OpenStore(start);
            }
            return changed;
        }
        private void ReorderSyllable(ConfigCollection collection, int start, int end) {
            // A segment is left untouched when its first glyph's low four DisposeSymbol bits map
            // to none of the listed DisconnectMemory categories.
            if ((NodeContext.SelectSolution(collection.AttachStream[start]
            .DisposeSymbol & 15) & (NodeContext.DisconnectMemory(0) | NodeContext.DisconnectMemory(1) | NodeContext.DisconnectMemory(2) | NodeContext.DisconnectMemory(5) | NodeContext.DisconnectMemory(7) | 0)) == 0
            ) {
                return;
            }
            OutlineDesigner[] glyphs = collection.AttachStream;
            // A leading glyph of kind 18 moves right past the glyphs after it, up to the first
            // stop glyph or the segment's end. For example, in [A(18),B,C,S] with S a stop, target
            // reaches 3 and steps back to 2, giving [B,C,A,S].
            if (glyphs[start].SortSolution == 18 && end - start > 1)
            {
                for (int target = start + 1; target < end; target++) {
                    bool isStop = (NodeContext.FindTemplate(glyphs[target]
                    .SortSolution) & stopCategoryMask) != 0L || IsSeparator(glyphs[target]);
                    if (isStop || target == end - 1) {
                        if (isStop)
                        {
                            // The stop glyph itself stays in place and the moved glyph lands just
                            // before it; if the stop directly follows start, target becomes start
                            // and nothing moves.
                            target--;
                        }
                        collection.DeleteToolbox(start, target + 1);
                        OutlineDesigner moved = glyphs[start];
                        for (int offset = 0; offset < target - start; offset++) {
                            glyphs[start + offset] = glyphs[start +
                            offset + 1];
                        }
                        glyphs[target] = moved;
                        break;
                    }
                }
            }
            // insertAt is the slot just after the latest separator, or the segment start; glyphs
            // in categories 22 or 23 with ExtractBookmark() of zero are pulled back to it.
            int insertAt = start;
            for (int index = start; index < end; index++)
            {
                int category = NodeContext.SelectSolution(glyphs[index].SortSolution);
                if (IsSeparator(glyphs[index]))
                {
                    insertAt = index + 1;
                }
                else if ((category & (NodeContext.DisconnectMemory(22) | NodeContext.DisconnectMemory(23))) != 0)
                {
                    // insertAt is not advanced after a move, so a later qualifying glyph is placed
                    // in front of earlier moved ones.
                    if (glyphs[index].ExtractBookmark() == 0 && insertAt < index) {
                        collection.DeleteToolbox(insertAt, index + 1);
                        OutlineDesigner moved = glyphs[index];
                        // Shifts [insertAt, index) one step right, going backwards so nothing is
                        // overwritten before it is copied. For example, with insertAt 1 and index
                        // 3, [x,a,b,M] becomes [x,M,a,b].
                        for (int offset = index - insertAt - 1; offset >= 0; offset--) {
                            glyphs[insertAt + 1 + offset] = glyphs[insertAt +
                            offset];
                        }
                        glyphs[insertAt] = moved;
                    }
                }
            }
        }
        /// <summary>
        /// True only for kinds 12, 44 or 53 when ChangeMenu() is false.
        /// </summary>
        bool IsSeparator(OutlineDesigner glyph) {
            if (glyph.SortSolution == 12 || (glyph.SortSolution == 53 || glyph.SortSolution == 44)
            ) {
                return !glyph.ChangeMenu();
            }
            return false;
        }
    }
    internal class DirectoryQueue {
        internal int lastFont;
        internal StreamResolver lastPath;
        public DirectoryQueue() {
        }
    }
}
