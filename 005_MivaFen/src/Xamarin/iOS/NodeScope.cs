/*
 * Static helpers for laying out and drawing strings, with no shared state. They classify a
 * string's characters by code-point range and pick a PDF text rendering mode from a pen and a
 * brush. They shift a drawing point by alignment offsets before handing it to ViewQueue. They
 * split text into lines that fit a width, keep the lines that fit a height along with a vertical
 * position for the first kept line, and count characters.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class NodeScope
    {
        /// <summary>
        /// Returns 0 when every char is at most 255. It returns 1 when some char is above 255 but
        /// no range below matches, and 2 for U+1100–U+11FF, U+3130–U+318F or U+AC00–U+D7A3. It
        /// returns 3 for U+3400–U+9FFF and 4 for 12352–12543 (U+3040–U+30FF). Codes 2 and 4 end the
        /// scan at once, but 3 does not, so U+6F22 followed by U+304B gives 3, then 4.
        /// </summary>
        internal static int ResolveVector(string previousMessage)
        {
            var signalBlock = 0;

            for (var shareBlock = 0; shareBlock < previousMessage.Length; shareBlock++)
            {
                if (previousMessage[shareBlock] > 255 && signalBlock == 0)
                {
                    signalBlock = 1;
                }

                if ((previousMessage[shareBlock] >= 4352 && previousMessage[shareBlock] <= 4607) || (previousMessage[shareBlock] >= 0x3130 && previousMessage[shareBlock] <= 0x318f) || (previousMessage[shareBlock] >= 0xac00 && previousMessage[shareBlock] <= 0xd7a3))
                {
                    signalBlock = 2;
                    break;
                }

                if (previousMessage[shareBlock] >= 0x3400 && previousMessage[shareBlock] <= 0x9FFF)
                {
                    signalBlock = 3;
                }

                if (previousMessage[shareBlock] >= 12352)
                {
                    if (previousMessage[shareBlock] <= 12543)
                    {
                        signalBlock = 4;
                        break;
                    }
                }
            }

            return signalBlock;
        }

        /// <summary>
        /// Both modes apply when pen and brush each have a color, stroke or fill alone when only
        /// one does, and the invisible mode when neither does.
        /// </summary>
        internal static PdfTextRenderingMode ShowVector(PdfPen previousMessage, PdfBrush firstColor)
        {
            var instanceBinding = PdfTextRenderingMode.NoFillNoStrokeText;

            if (previousMessage != null && previousMessage.Color != null && firstColor != null && firstColor.Color != null)
            {
                instanceBinding = PdfTextRenderingMode.FillAndStrokeText;
            }
            else if (previousMessage != null && previousMessage.Color != null)
            {
                instanceBinding = PdfTextRenderingMode.StrokeText;
            }
            else if (firstColor != null && firstColor.Color != null)
            {
                instanceBinding = PdfTextRenderingMode.FillText;
            }

            return instanceBinding;
        }

        /// <summary>
        /// The horizontal offset is 0, half or all of the width in previousMessage for Left, Center
        /// or Right. The vertical offset is the font's RebuildSymbol, half of it, or 0 for Top,
        /// Middle or Bottom. An unmatched alignment leaves its offset at 0. For example, width 100
        /// centered with x 50 passes a shifted x of 0.
        /// </summary>
        internal static void AttachNode(double previousMessage, PdfFont firstColor, PdfStringHorizontalAlign generatorList, PdfStringVerticalAlign queryInstance, ref double nextCategory, ref double managerCollection, double cancelHandle)
        {
            var installController = 0d;
            var metadataDirectory = 0d;

            if (queryInstance == PdfStringVerticalAlign.Top)
            {
                metadataDirectory = firstColor.RebuildSymbol;
            }

            if (queryInstance == PdfStringVerticalAlign.Middle)
            {
                metadataDirectory = firstColor.RebuildSymbol / 2;
            }

            if (queryInstance == PdfStringVerticalAlign.Bottom)
            {
                metadataDirectory = 0d;
            }

            if (generatorList == PdfStringHorizontalAlign.Left)
            {
                installController = 0d;
            }

            if (generatorList == PdfStringHorizontalAlign.Center)
            {
                installController = previousMessage / 2;
            }

            if (generatorList == PdfStringHorizontalAlign.Right)
            {
                installController = previousMessage;
            }

            ProcessAction(ref nextCategory, ref managerCollection, installController, metadataDirectory, cancelHandle);
        }

        internal static void ProcessAction(ref double previousMessage, ref double firstColor, double generatorList, double queryInstance, double nextCategory)
        {
            // x moves left by the horizontal offset and y grows by the vertical one.
            // ViewQueue.ResolveVector gets both the original and shifted points, and its outputs
            // replace the two ref values.
            var connectionProfile = previousMessage - generatorList;
            var sharedDelegate = firstColor + queryInstance;

            ViewQueue.ResolveVector(previousMessage, firstColor, connectionProfile, sharedDelegate, nextCategory, out previousMessage, out firstColor);
        }

        internal static List<string> SearchClient(string previousMessage, PdfFont firstColor, PdfStringLayoutOptions generatorList)
        {
            // Bold and Italic are switched off while fitting and restored before returning.
            var nestedTask = firstColor.Bold;
            var upstreamFill = firstColor.Italic;

            firstColor.Bold = false;
            firstColor.Italic = false;

            var newContext = new List<string>();
            var localDepth = 0;
            var uriClient = new StringBuilder(previousMessage);
            // The replacement runs once over the whole text, so the lengths below count the
            // replaced text.
            uriClient = uriClient.Replace(DiskService.ShowVector(25676), DiskService.ShowVector(18973));
            double internalList;
            var symbolQueue = uriClient.ToString();

            while (true)
            {
                internalList = generatorList.Width;
                // Each pass fits leading chars into the width plus 0.01. A result of 0 ends the
                // loop and drops any text left, and a negative result is used as its absolute
                // length.
                localDepth = firstColor.GetFittedTextLength(symbolQueue, internalList + 0.01d, generatorList);

                if (localDepth == 0)
                {
                    break;
                }

                if (localDepth < 0)
                {
                    localDepth = -localDepth;
                }

                // For example, if "abcdef" fits 4 chars it yields "abcd", then "ef" fits 2, which
                // equals its length, so two lines result.
                var string1 = symbolQueue.Substring(0, localDepth);

                newContext.Add(string1);

                if (localDepth == symbolQueue.Length)
                {
                    break;
                }

                symbolQueue = symbolQueue.Substring(localDepth);
            }

            firstColor.Bold = nestedTask;
            firstColor.Italic = upstreamFill;
            return newContext;
        }
        internal static PdfTextLineCollection SortQueue(PdfTextLineCollection previousMessage, PdfStringAppearanceOptions firstColor, PdfStringLayoutOptions generatorList, out double queryInstance)
        {
            // queryInstance stays NaN only if no branch assigns it, such as Middle with no lines.
            // A height of 0 or less means no limit, so every line is kept.
            queryInstance = double.NaN;
            var installController = firstColor.Font.DisconnectDialog;
            var metadataDirectory = generatorList.Height <= 0;
            var nestedTask = new List<PdfTextLine>();

            if (generatorList.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                queryInstance = firstColor.Font.RebuildSymbol;
                double requestStore = 0;

                for (var cacheHandler = 0; cacheHandler < previousMessage.Count; cacheHandler++)
                {
                    if (metadataDirectory)
                    {
                        nestedTask.Add(previousMessage[cacheHandler]);
                    }
                    else
                    {
                        if (requestStore + installController - generatorList.Height > 0.001)
                        {
                            cacheHandler = previousMessage.Count;
                        }
                        else
                        {
                            nestedTask.Add(previousMessage[cacheHandler]);
                            requestStore += installController;
                            if (cacheHandler > 0)
                            {
                                installController = firstColor.Font.DisconnectDialog + generatorList.LineSpacingAdjustment;
                            }
                        }
                    }
                }
            }

            if (generatorList.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // The block is RebuildSymbol plus one step per further line, and sharedDelegate
                // starts at half the unused height. With RebuildSymbol 8, DisconnectDialog 10,
                // spacing 0, three lines and height 40, the block is 28, the offset 6 and
                // queryInstance 14.
                var upstreamFill = firstColor.Font.RebuildSymbol + ((previousMessage.Count - 1) * (installController + generatorList.LineSpacingAdjustment));
                var sharedDelegate = (generatorList.Height - upstreamFill) / 2;
                var informationalBox = installController;

                for (var cacheHandler = 0; cacheHandler < previousMessage.Count; cacheHandler++)
                {
                    informationalBox = cacheHandler == 0 ? firstColor.Font.RebuildSymbol : installController;

                    if (metadataDirectory)
                    {
                        if (double.IsNaN(queryInstance))
                        {
                            queryInstance = sharedDelegate + firstColor.Font.RebuildSymbol;
                        }

                        nestedTask.Add(previousMessage[cacheHandler]);
                    }
                    else
                    {
                        // Lines still within RebuildSymbol of the top are skipped, but the offset
                        // still advances. A line whose end would pass the height stops the loop.
                        if (sharedDelegate + installController > firstColor.Font.RebuildSymbol)
                        {
                            if (double.IsNaN(queryInstance))
                            {
                                queryInstance = sharedDelegate + firstColor.Font.RebuildSymbol;
                            }

                            if (sharedDelegate + informationalBox > generatorList.Height)
                            {
                                cacheHandler = previousMessage.Count;
                            }
                            else
                            {
                                nestedTask.Add(previousMessage[cacheHandler]);
                            }
                        }

                        sharedDelegate += informationalBox;

                        if (cacheHandler > 0)
                        {
                            installController = firstColor.Font.DisconnectDialog + generatorList.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (generatorList.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                var localUiStack = generatorList.Height;

                // Works upward from the last line, inserting at the front so kept lines stay in
                // their original order.
                for (var cacheHandler = previousMessage.Count - 1; cacheHandler >= 0; cacheHandler--)
                {
                    if (metadataDirectory)
                    {
                        if (cacheHandler == 0)
                        {
                            queryInstance = localUiStack;
                        }

                        nestedTask.Insert(0, previousMessage[cacheHandler]);
                        localUiStack -= installController;
                    }
                    else
                    {
                        if (localUiStack - firstColor.Font.RebuildSymbol > 0)
                        {
                            nestedTask.Insert(0, previousMessage[cacheHandler]);
                            localUiStack -= installController;
                            if (cacheHandler == 0)
                            {
                                queryInstance = localUiStack + installController;
                            }
                        }
                        else
                        {
                            queryInstance = localUiStack + installController;
                            cacheHandler = -1;
                            continue;
                        }

                        if (cacheHandler > 0)
                        {
                            installController = firstColor.Font.DisconnectDialog + generatorList.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(nestedTask);
        }

        /// <summary>
        /// A null string counts 0.
        /// </summary>
        internal static int AddConnection(string previousMessage, char firstColor)
        {
            var newContext = 0;

            if (previousMessage != null)
            {
                for (var localDepth = 0; localDepth < previousMessage.Length; localDepth++)
                {
                    if (previousMessage[localDepth] == firstColor)
                    {
                        newContext++;
                    }
                }
            }

            return newContext;
        }
    }
}
