/*
 * Parses a rule table from a font stream and applies it to a sequence of glyphs. DisposeTeltanex
 * reads the header at the current stream position and follows its offsets to a ContextSet, a
 * MethodFactory and nested arrays of DeviceService rules, storing them in fields. CloseReference
 * then uses those three parts to find runs of glyphs that match a rule and to rewrite positions in
 * each run through ToolboxDictionary lookups. Parsing must come first, because the matching
 * methods read these fields and never build them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class AspectSerializer : BuilderLoader
    {
        /// <summary>
        /// ContextSet read from the first header offset; each input glyph is checked against it
        /// before any rule set is tried.
        /// </summary>
        ContextSet childDefinition;
        /// <summary>
        /// MethodFactory read from the second header offset. It maps a glyph to the index of its
        /// rule set in lineID, and gives the values that are compared with each rule's
        /// FreeBookmark.
        /// </summary>
        MethodFactory propStoreEnabled;
        /// <summary>
        /// Rule sets indexed by the MethodFactory value; an entry stays null when its header offset
        /// was zero.
        /// </summary>
        DeviceService[][] lineID;

        internal AspectSerializer()
        {
        }

        internal MethodFactory UpdateView
        {
            get { return propStoreEnabled; }
        }

        internal DeviceService[][] DeleteClient
        {
            get { return lineID; }
        }

        internal static AspectSerializer DisposeTeltanex(Stream activeMessage)
        {
            // Every offset in the header and in the rule sets is measured from this start
            // position, so the stream must be positioned at the table start on entry.
            long menuInstall = activeMessage.Position;
            AspectSerializer strGroup = new AspectSerializer();
            // The header is read in this order: a value stored in the inherited categoryEnabled,
            // the ContextSet offset, the MethodFactory offset, then a count and that many rule-set
            // offsets. Every read shares isValid by reference.
            strGroup.categoryEnabled = OtfTable.SearchNetwork(activeMessage, ref strGroup.isValid);
            ushort cancelAssistant = OtfTable.SearchNetwork(activeMessage, ref strGroup.isValid);
            ushort converted = OtfTable.SearchNetwork(activeMessage, ref strGroup.isValid);
            ushort structureTree = OtfTable.SearchNetwork(activeMessage, ref strGroup.isValid);
            ushort[] prnHandle = new ushort[structureTree];
            OtfTable.NavigateProject(activeMessage, prnHandle, ref strGroup.isValid);

            // A zero offset means the part is absent, and the stream is not moved.
            if (cancelAssistant > 0)
            {
                long eventSet = activeMessage.Seek(menuInstall + cancelAssistant, SeekOrigin.Begin);
                strGroup.childDefinition = ContextSet.PrintComponent(activeMessage);
            }

            if (converted > 0)
            {
                activeMessage.Seek(menuInstall + converted, SeekOrigin.Begin);
                strGroup.propStoreEnabled = MethodFactory.PrintComponent(activeMessage);
            }

            strGroup.lineID = new DeviceService[structureTree][];
            for (int index = 0; index < structureTree; index++)
            {
                // A rule set whose offset is zero is left null; CloseReference skips null sets.
                if (prnHandle[index] != 0)
                {
                    long visiblePartition = activeMessage.Seek(menuInstall + prnHandle[index], SeekOrigin.Begin);
                    // A rule set starts with its own count and offsets, and its rule offsets are
                    // relative to the rule set's start, not the table's. For example, a rule set
                    // at offset 40 with a rule offset of 6 is read from start + 46.
                    ushort shiftButton = OtfTable.SearchNetwork(activeMessage, ref strGroup.isValid);
                    ushort[] libraryList = new ushort[shiftButton];
                    OtfTable.NavigateProject(activeMessage, libraryList, ref strGroup.isValid);
                    strGroup.lineID[index] = new DeviceService[shiftButton];
                    for (int index1 = 0; index1 < shiftButton; index1++)
                    {
                        long lockCount = activeMessage.Seek(menuInstall + prnHandle[index] + libraryList[index1], SeekOrigin.Begin);
                        strGroup.lineID[index][index1] = DeviceService.PrintComponent(activeMessage);
                    }
                }
            }

            return strGroup;
        }

        /// <summary>
        /// Delegates to the ContextSet read from the first header offset.
        /// </summary>
        internal override bool ConnectPlugin(int activeMessage)
        {
            return childDefinition.ConnectPlugin(activeMessage);
        }

        /// <summary>
        /// Walks the glyph array once. It copies unmatched glyphs and replaces each matched run
        /// with its rewritten form, one output glyph per input glyph, so the result has the same
        /// order and length as the input.
        /// </summary>
        internal override ushort[] CloseReference(params ushort[] activeMessage)
        {
            List<ushort> nextReason = new List<ushort>(activeMessage.Length);

            for (int index = 0; index < activeMessage.Length; index++)
            {
                bool activeLock = false;

                // A glyph is tried only when ContextSet returns an index other than -1 that is
                // below the rule-set count.
                int caption = childDefinition.OrderMethod(activeMessage[index]);
                if (caption != -1 && caption < lineID.Length)
                {
                    // The MethodFactory value of the first glyph selects the rule set, which must
                    // be in range and not null.
                    int generatePane = propStoreEnabled.BuildMenuItem(activeMessage[index]);
                    if (generatePane >= 0 && generatePane < lineID.Length && lineID[generatePane] != null)
                    {
                        // Rules are tried in stored order, and the first full match wins because
                        // of the break at its end.
                        foreach (DeviceService removeFunction in lineID[generatePane])
                        {
                            int childCancel = 0;
                            int findFunction = index + 1;
                            // Compares the MethodFactory value of each following glyph with the
                            // rule's FreeBookmark entries, stopping at the first mismatch or at
                            // the end of the input. Example: FreeBookmark {4, 7} at index 2
                            // requires glyphs 3 and 4 to have values 4 and 7.
                            while (findFunction < activeMessage.Length && childCancel < removeFunction.FreeBookmark.Length)
                            {
                                generatePane = propStoreEnabled.BuildMenuItem(activeMessage[findFunction]);
                                if (generatePane != removeFunction.FreeBookmark[childCancel])
                                {
                                    break;
                                }

                                findFunction++;
                                childCancel++;
                            }

                            // A match is full only when every FreeBookmark entry was compared.
                            // That also guarantees index + FreeBookmark.Length lies inside the
                            // input, so the copy below stays in range.
                            if (childCancel == removeFunction.FreeBookmark.Length)
                            {
                                int[] extractOutline = removeFunction.ViewComponent;
                                ushort[] matchedGlyphs = new ushort[removeFunction.FreeBookmark.Length + 1];
                                Array.Copy(activeMessage, index, matchedGlyphs, 0, matchedGlyphs.Length);
                                childCancel = 0;
                                // ViewComponent holds pairs: a position within the match (0 is the
                                // first glyph) and an index into
                                // DisposeMenuItem.EditStore.RemoveOptions. A pair is skipped,
                                // leaving that glyph unchanged, when its position or index is out
                                // of range or when its entry is not a ToolboxDictionary.
                                for (; childCancel < extractOutline.Length; childCancel += 2)
                                {
                                    int line = extractOutline[childCancel];
                                    int registryContext = extractOutline[childCancel + 1];
                                    if (line < 0 || line > removeFunction.FreeBookmark.Length
                                        || registryContext < 0 || registryContext >= DisposeMenuItem.EditStore.RemoveOptions.Length)
                                    {
                                        continue;
                                    }
                                    ToolboxDictionary lookupTable = DisposeMenuItem.EditStore.RemoveOptions[registryContext] as ToolboxDictionary;
                                    if (lookupTable == null)
                                    {
                                        continue;
                                    }
                                    // Each pair starts from the input glyph at that position, not
                                    // from matchedGlyphs. When two pairs name the same position,
                                    // the later result therefore replaces the earlier one. The
                                    // result is truncated to ushort.
                                    int control = activeMessage[index + line];
                                    control = (ushort)lookupTable.DisableClient(control);
                                    matchedGlyphs[line] = (ushort)control;
                                }
                                nextReason.AddRange(matchedGlyphs);
                                activeLock = true;
                                // Skips the rest of the matched run; the loop's increment then
                                // moves past its last glyph. Example: a three-glyph match at index
                                // 5 continues at index 8.
                                index += removeFunction.FreeBookmark.Length;
                                break;
                            }
                        }
                    }
                }

                // A glyph that starts no match passes through unchanged.
                if (!activeLock)
                {
                    nextReason.Add(activeMessage[index]);
                }
            }

            return nextReason.ToArray();
        }

        public override String ToString()
        {
            return ImageEditor.HideConnection(164632);
        }
    }
}
