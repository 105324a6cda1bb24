/*
 * A PdfFont whose character widths and metrics come from the first DescendantFonts entry of a font
 * dictionary. The constructor stores the dictionary and sets the default width to 1000. BuildPage
 * then reads that entry's DW default, its W array into a per-code width map, and its
 * FontDescriptor into fontMetrics. GetCharWidth answers from the map or the default. AttachQueue
 * scales a descriptor value by the font size, and NavigateIcon builds a byte form of a string.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class QueueSerializer : PdfFont
    {
        /// <summary>
        /// Character code to width, filled from the W array. Codes outside 0..char.MaxValue are
        /// never stored.
        /// </summary>
        Dictionary<int, int> handlerMap;

        /// <summary>
        /// Width for codes missing from handlerMap. It is 1000 unless BuildPage reads a DW value.
        /// </summary>
        int lastSession;

        internal QueueSerializer(PdfCosDictionary queryToken)
        {
            cosFont = queryToken;
            handlerMap = new Dictionary<int, int>();
            lastSession = 1000;
            BuildPage();
        }

        internal override double AttachQueue
        {
            get
            {
                // Result is Size × value / 1000. The first key is tried, then the second when
                // CloseLine returns its -1 default, then 750. Example: Size 12 with a value of 800
                // gives 9.6, and with no descriptor 12 × 750 / 1000 = 9.
                var rootOptions = 750d;
                PdfCosDictionary descendantFont = null;
                // Each step uses as and ?., so a missing or mistyped entry gives null here.
                descendantFont = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)?[0] as PdfCosDictionary)?[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (descendantFont == null)
                {
                    return (Size * rootOptions) / 1000d;
                }
                rootOptions = descendantFont.CloseLine(ActivityToken.DeleteMenu(68882), -1d);
                if (rootOptions < 0)
                {
                    rootOptions = descendantFont.CloseLine(ActivityToken.DeleteMenu(68833), -1d);
                    if (rootOptions < 0)
                    {
                        rootOptions = 750d;
                    }
                }

                return (Size * rootOptions) / 1000d;
            }
        }

        internal override double EditAssistant
        {
            get { return Size; }
        }

        internal override bool RegisterPackage
        {
            get { return false; }
        }

        void BuildPage()
        {
            PdfCosDictionary firstTimer = null;
            if (CosFont[PdfNames.DescendantFonts] is PdfCosArray readMenuItem1)
            {
                if (readMenuItem1[0] is PdfCosDictionary cosFont)
                {
                    lastSession = cosFont.SelectRegistry(PdfNames.DW, 1000);
                    if (cosFont[PdfNames.W] is PdfCosArray w)
                    {
                        PdfCosArray array = null;
                        int wLength = w.Length;
                        int i = 0;
                        // Each group is a start code followed either by an array of widths (two
                        // elements consumed) or by an end code and one width (three elements).
                        // Example: [10 [500 600] 20 22 300] gives 10→500, 11→600 and 20, 21,
                        // 22→300. An incomplete trailing group ends parsing. Later groups
                        // overwrite earlier widths for the same code.
                        while (i < wLength)
                        {
                            int ch1 = (int)w.GetElementAsNumber(i);
                            if (i + 1 >= wLength)
                            {
                                break;
                            }
                            array = w[i + 1] as PdfCosArray;
                            if (array != null)
                            { // array format
                                int imax = array.Length;
                                for (int j = 0; j < imax; j++)
                                {
                                    // Computed as long so the start code plus j cannot wrap before
                                    // the range check.
                                    long code = (long)ch1 + j;
                                    if (code < 0 || code > char.MaxValue)
                                    {
                                        continue;
                                    }
                                    int width = (int)array.GetElementAsNumber(j);
                                    handlerMap[(int)code] = width;
                                }
                                i += 2;
                            }
                            else
                            { // trio format
                                if (i + 2 >= wLength)
                                {
                                    break;
                                }
                                int ch2 = (int)w.GetElementAsNumber(i + 1);
                                int width = (int)w.GetElementAsNumber(i + 2);
                                // Clamped to 0..char.MaxValue. If the clamped start passes the
                                // end, nothing is stored.
                                int first = Math.Max(ch1, 0);
                                int last = Math.Min(ch2, (int)char.MaxValue);
                                for (int j = first; j <= last; j++)
                                {
                                    handlerMap[j] = width;
                                }
                                i += 3;
                            }
                        }
                    }

                    firstTimer = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (firstTimer != null)
            {
                // The first character of the string read here is dropped before
                // EditorList.ListVector parses it.
                var enableMenuItems = EditorList.ListVector(firstTimer.FreeOutline(ActivityToken.DeleteMenu(68814), ActivityToken.DeleteMenu(202)).Substring(1));
                var rootOutput = firstTimer[PdfNames.FontBBox] as PdfCosArray;
                // A missing FontBBox becomes four zeros, and the nine numeric values below default
                // to 0.
                if (rootOutput == null)
                {
                    rootOutput = new PdfCosArray(new double[4]);
                }

                var firstTimer1 = firstTimer.CloseLine(ActivityToken.DeleteMenu(68833), 0d);
                var reasonSet = firstTimer.CloseLine(ActivityToken.DeleteMenu(68848), 0d);
                var generatorList = firstTimer.CloseLine(ActivityToken.DeleteMenu(68865), 0d);
                var windowCount = firstTimer.CloseLine(ActivityToken.DeleteMenu(68882), 0d);
                var managerEnabled = firstTimer.CloseLine(ActivityToken.DeleteMenu(68903), 0d);
                var filterLength = firstTimer.CloseLine(ActivityToken.DeleteMenu(68920), 0d);
                var metricValue = firstTimer.CloseLine(ActivityToken.DeleteMenu(68933), 0d);
                var rootOptions = firstTimer.CloseLine(ActivityToken.DeleteMenu(68946), 0d);
                var lastMetric = firstTimer.CloseLine(ActivityToken.DeleteMenu(68965), 0d);
                fontMetrics = new PdfFontMetrics(enableMenuItems, firstTimer1, reasonSet, generatorList, windowCount, managerEnabled, filterLength, metricValue, rootOptions, lastMetric, rootOutput.CloseXmlFile());
            }
        }

        internal override byte[] NavigateIcon(PdfEncoding queryToken, string dataInitialized, double[] currentNames, bool nextTimer)
        {
            // Sized at two bytes per character of RegisterMenuItem's result plus two, so three
            // characters give 8 bytes. Encoding starts at offset 1, and the first and last bytes
            // are then set to 40 and 41.
            var menuPath = new byte[RegisterMenuItem(dataInitialized).Length * 2 + 2];
            var generateView = LineScope.NavigateIcon.InsertMenuItem(dataInitialized, menuPath, 1);

            menuPath[0] = 40;
            menuPath[menuPath.Length - 1] = 41;
            return menuPath;
        }

        public override double GetCharWidth(char charCode)
        {
            var menuPath = lastSession;
            // TryGetValue sets the out value to 0 on a miss, so the default width has to be
            // assigned again.
            if (!handlerMap.TryGetValue(charCode, out menuPath))
            {
                menuPath = lastSession;
            }

            return menuPath;
        }
    }
}
