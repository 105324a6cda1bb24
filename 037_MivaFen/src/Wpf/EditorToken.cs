/*
 * Reads a font lookup subtable from a stream and applies it to sequences of ushort values.
 * BuildOptions loads timerID, which maps a value to an index or -1, userDataDisposed, which maps a
 * value to a class, and nextUrl, arrays of rules indexed by class. SortAssistant walks an input
 * sequence: where a value found in timerID starts a run whose following classes match a rule, it
 * outputs values mapped through lookups named by that rule. Values that match no rule are copied
 * through unchanged.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
    internal class EditorToken : PageCollection
    {
        private FileLayout timerID;
        private MenuList userDataDisposed;
        private AspectInvoker[][] nextUrl;

        internal EditorToken()
        {
        }

        internal MenuList ExtractSymbol => userDataDisposed;

        internal AspectInvoker[][] DisconnectTreeNode => nextUrl;

        /// <summary>
        /// Every offset is relative to the position recorded here, so the stream must sit at the
        /// table start on entry.
        /// </summary>
        internal static EditorToken BuildOptions(Stream activeColor)
        {
            long num = activeColor.Position;
            EditorToken gsubTable = new EditorToken();
            gsubTable.syncObjectSet = OtfTable.UncheckCommand(activeColor, ref gsubTable.isValid);
            ushort firstOffset = OtfTable.UncheckCommand(activeColor, ref gsubTable.isValid);
            ushort secondOffset = OtfTable.UncheckCommand(activeColor, ref gsubTable.isValid);
            ushort num2 = OtfTable.UncheckCommand(activeColor, ref gsubTable.isValid);
            ushort[] array = new ushort[num2];

            OtfTable.LoadForm(activeColor, array, ref gsubTable.isValid);

            // A zero offset leaves the part null.
            if (firstOffset > 0)
            {
                activeColor.Seek(num + firstOffset, SeekOrigin.Begin);
                gsubTable.timerID = FileLayout.ProcessLine(activeColor);
            }

            if (secondOffset > 0)
            {
                long position = activeColor.Seek(num + secondOffset, SeekOrigin.Begin);
                gsubTable.userDataDisposed = MenuList.ProcessLine(activeColor);
            }

            gsubTable.nextUrl = new AspectInvoker[num2][];

            for (int i = 0; i < num2; i++)
            {
                if (array[i] == 0)
                {
                    continue;
                }

                // Set offsets are relative to the table and rule offsets are relative to their
                // set. Example: table at 100, set offset 40, rule offset 6 seeks to 146.
                activeColor.Seek(num + array[i], SeekOrigin.Begin);
                ushort num3 = OtfTable.UncheckCommand(activeColor, ref gsubTable.isValid);
                ushort[] array2 = new ushort[num3];

                OtfTable.LoadForm(activeColor, array2, ref gsubTable.isValid);
                gsubTable.nextUrl[i] = new AspectInvoker[num3];
                for (int j = 0; j < num3; j++)
                {
                    activeColor.Seek(num + array[i] + array2[j], SeekOrigin.Begin);
                    gsubTable.nextUrl[i][j] = AspectInvoker.ProcessLine(activeColor);
                }
            }

            return gsubTable;
        }

        /// <summary>
        /// False when timerID is absent.
        /// </summary>
        internal override bool LoadBookmark(int firstCancel)
        {
            return timerID != null && timerID.LoadBookmark(firstCancel);
        }

        /// <summary>
        /// Builds a new list, so the output length can differ from the input's.
        /// </summary>
        internal override ushort[] SortAssistant(params ushort[] userData)
        {
            List<ushort> list = new List<ushort>(userData.Length);
            for (int i = 0; i < userData.Length; i++)
            {
                bool flag = false;
                int num = timerID != null ? timerID.DeleteOutline(userData[i]) : -1;
                if (num != -1 && num < nextUrl.Length && userDataDisposed != null)
                {
                    int num2 = userDataDisposed.IncreaseQueue(userData[i]);
                    // The rule set is chosen by the class of the current value.
                    if (num2 >= 0 && num2 < nextUrl.Length && nextUrl[num2] != null)
                    {
                        AspectInvoker[] array = nextUrl[num2];
                        foreach (AspectInvoker gsubLookupTableLigatureSet in array)
                        {
                            int num3 = 0;
                            int num4 = i + 1;
                            // Each following value's class must equal the next component, and the
                            // loop stops at the first mismatch or at the end of input. Example:
                            // components [2,5] at i=3 need values 4 and 5 to have classes 2 and 5.
                            while (num4 < userData.Length && num3 < gsubLookupTableLigatureSet.BatchBuildPartition.Length)
                            {
                                num2 = userDataDisposed.IncreaseQueue(userData[num4]);
                                if (num2 != gsubLookupTableLigatureSet.BatchBuildPartition[num3])
                                {
                                    break;
                                }
                                num4++;
                                num3++;
                            }

                            if (num3 != gsubLookupTableLigatureSet.BatchBuildPartition.Length)
                            {
                                continue;
                            }

                            int[] changeConfig = gsubLookupTableLigatureSet.ChangeConfig;
                            num3 = 0;
                            // Read as pairs of position and lookup index. A pair with an
                            // out-of-range position or a negative index is skipped, and an odd
                            // trailing entry is ignored.
                            while (num3 + 1 < changeConfig.Length)
                            {
                                int num5 = changeConfig[num3];
                                int num6 = changeConfig[num3 + 1];
                                if (num5 < 0 || num5 > gsubLookupTableLigatureSet.BatchBuildPartition.Length || num6 < 0)
                                {
                                    num3 += 2;
                                    continue;
                                }
                                // Only values named by a pair are output, each mapped by the
                                // referenced FileManager.
                                int num7 = userData[i + num5];
                                num7 = (ushort)(SelectBookmark.EditEditor.ReplaceXmlFile[num6] as FileManager).SortTeltanex(num7);
                                list.Add((ushort)num7);
                                num3 += 2;
                            }

                            // The first matching rule wins, and together with the loop increment
                            // this skips the whole matched run.
                            flag = true;
                            i += gsubLookupTableLigatureSet.BatchBuildPartition.Length;
                            break;
                        }
                    }
                }

                if (!flag)
                {
                    list.Add(userData[i]);
                }
            }

            return list.ToArray();
        }

        public override string ToString()
        {
            return VectorSite.RemoveMethod(131329);
        }
    }
}
