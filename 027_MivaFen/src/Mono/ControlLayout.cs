/*
 * Walks a glyph buffer one cluster at a time and applies per-glyph masks. DisposeBuilder gives the
 * glyph count, and AddView(start) gives the end of the cluster that begins at start. SortActivator
 * runs a per-cluster pass first, then calls IncreaseLine and UncheckQueue. IncreaseLine ORs one
 * mask into each cluster's leading glyphs. UncheckQueue picks one of four masks for each cluster
 * from the kind stored in the low nibble of HideResource; EnableXmlFile stores that kind there.
 */
using System;
using System.Linq;

namespace MivaFen.Mono {
    internal partial class ControlLayout : StoreProvider {
        public ControlLayout() {
        }
        public bool SortActivator(StubLayout categoryList, MivaFen.Graphics.Fonts.Otf.OtfFont parentValues, ConfigOptions nodeCache) {
            DisconnectConnection(nodeCache);
            int count = nodeCache.DisposeBuilder;
            int start = 0;
            // An empty buffer leaves end at 0 and skips the loop; otherwise end is the first
            // cluster boundary.
            int end = count != 0 ? nodeCache.AddView(0) : 0;
            while (start < count) {
                nodeCache.DisconnectPartition(start, end);
                start = end;
                end = nodeCache.AddView(start);
            }
            IncreaseLine(categoryList, nodeCache);
            UncheckQueue(categoryList, nodeCache);
            return false;
        }
        /// <summary>
        /// Stamps every glyph from first's index up to, but not including, last's index with serial
        /// in the high nibble and kind in the low nibble. It then returns the next serial.
        /// </summary>
        private int EnableXmlFile(ActivatorManager[] glyphs, AssistantInfo first, AssistantInfo last, int serial, int kind) {
            int index = first.ViewPath.SortActivator;
            while (index < last.ViewPath.SortActivator) {
                glyphs[index].HideResource = (byte)(serial << 4 | kind);
                index++;
            }
            serial++;
            // The serial wraps from 15 to 1 so it fits in four bits and never becomes 0. For
            // example, serial 15 with kind 3 stores 0xF3 and returns 1.
            if (serial == 16) {
                serial = 1;
            }
            return serial;
        }
        private void IncreaseLine(StubLayout layout, ConfigOptions buffer) {
            int mask = ((IconResolver)layout.CloneGroup).categoryList;
            if (mask == 0) {
                return;
            }
            ActivatorManager[] glyphs = buffer.TestFile;
            int count = buffer.DisposeBuilder;
            int start = 0;
            int end = count != 0 ? buffer.AddView(0) : 0;
            while (start < count) {
                // A cluster whose first glyph has TestFile 18 gets the mask on that glyph only.
                // Any other cluster gets it on at most its first three glyphs, so a five-glyph
                // cluster marks three.
                for (int length = glyphs[start].TestFile == 18 ? 1 : System.Math.Min(3, end - start), index = start; index < start + length; index++) {
                    glyphs[index].ProcessDrive |= mask;
                }
                start = end;
                end = buffer.AddView(start);
            }
        }
        private void UncheckQueue(StubLayout layout, ConfigOptions buffer) {
            if (((IconResolver)layout.CloneGroup).parentValues != null) {
                return;
            }
            int[] masks = new int[4];
            int combined = 0;
            int clearMask, previousStart, state;
            ActivatorManager[] glyphs;
            int index;
            for (index = 0; index < 4; index++) {
                masks[index] = layout.CopyPartition.CheckEditor((ActionService)ContextToken.versionCount[index]);
                if (masks[index] == layout.CopyPartition.FreeTemplate) {
                    masks[index] = 0;
                }
                combined |= masks[index];
            }
            if (combined == 0) {
                return;
            }
            // Every pass clears all four mask bits before ORing in the chosen one, so each glyph
            // carries at most one of these masks.
            clearMask = ~combined;
            previousStart = 0;
            state = 4;
            glyphs = buffer.TestFile;
            int count = buffer.DisposeBuilder;
            int start = 0;
            int end = count != 0 ? buffer.AddView(0) : 0;
            while (start < count) {
                // Kinds 6 and 8 break a run. Kinds 9 to 15 leave the state and the masks as they
                // are.
                int type = glyphs[start].HideResource & 15;
                switch (type) {
                case 6:
                case 8:
                    state = 4;
                    break;
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 7:
                    bool joins = state == 3 || state == 0;
                    if (joins) {
                        // The previous cluster is rewritten because it now has a successor. Three
                        // joining clusters A, B, C end up as A=1, B=2, C=3: A gets 0, B turns A
                        // into 1 and takes 3, and C turns B into 2 and takes 3.
                        state = state == 3 ? 2 : 1;
                        for (int previous = previousStart; previous < start; previous++) {
                            glyphs[previous].ProcessDrive = glyphs[previous].ProcessDrive & clearMask | masks[state];
                        }
                    }
                    state = joins ? 3 : 0;
                    for (int current = start; current < end; current++) {
                        glyphs[current].ProcessDrive = glyphs[current].ProcessDrive & clearMask | masks[state];
                    }
                    break;
                }
                previousStart = start;
                start = end;
                end = buffer.AddView(start);
            }
        }
    }
}
