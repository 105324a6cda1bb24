/*
 * Parses a UTF-8, line-based font metrics stream into a NodeQueue in three passes. The header pass
 * assigns key/value lines to NodeQueue properties until a start key appears. The metrics pass
 * reads one character per line, stores widths by code, and tracks the space width, the lowest and
 * highest codes and the widest width, stopping at an end key. The final pass skips lines until a
 * closing key. Reaching the end of the stream during any pass throws, as does an empty stream or a
 * first line without the expected prefix.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.Win
{
    class EmulatorContext
    {
        #region Constructors
        public EmulatorContext()
        { }
        #endregion
        internal static NodeQueue QuotePackage(Stream document)
        {
            StreamReader reader = new StreamReader(document, Encoding.UTF8);

            string line = reader.ReadLine();

            if (line == null)
            {
                throw new Exception(BitmapSet.OpenNode(74095));
            }

            // Only the first line's prefix is checked; the rest of that line is ignored.
            if (!line.StartsWith(BitmapSet.OpenNode(74144)))
            {
                throw new Exception(BitmapSet.OpenNode(74177));
            }

            NodeQueue retVal = new NodeQueue();

            bool metricsStarted = false;

            do
            {
                if ((line = reader.ReadLine()) == null)
                {
                    break;
                }

                // Lines with fewer than two tokens are ignored, so even the start key needs a
                // value after it. Unrecognised keys are skipped, and a repeated key overwrites the
                // earlier value.
                var lines = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (lines.Length > 1)
                {
                    string key = lines[0];

                    if (key == BitmapSet.OpenNode(74341))
                    {
                        retVal.HideConnection = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(74358))
                    {
                        retVal.HideBuilder = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(74392))
                    {
                        retVal.ListDisk = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(74413))
                    {
                        retVal.OrderSymbol = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(73222))
                    {
                        // Needs four numbers after the key, or IndexOutOfRangeException is thrown.
                        // Every double.Parse here uses the current culture.
                        retVal.DetachMenu = new double[] {
                            double.Parse(lines[1]),
                            double.Parse(lines[2]),
                            double.Parse(lines[3]),
                            double.Parse(lines[4]) };
                    }
                    else if (key == BitmapSet.OpenNode(74426))
                    {
                        retVal.CleanToolbox = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(74455))
                    {
                        retVal.SelectPackage = lines[1];
                    }
                    else if (key == BitmapSet.OpenNode(74569))
                    {
                        retVal.DetachAssistant = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74505))
                    {
                        retVal.SplitNode = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74543))
                    {
                        retVal.ResolveClient = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74375))
                    {
                        retVal.RemoveLine = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74558))
                    {
                        retVal.SplitActivator = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74524))
                    {
                        retVal.DeleteRegistry = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74580))
                    {
                        retVal.ToggleView = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74615))
                    {
                        retVal.QuoteLine = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74652))
                    {
                        retVal.RegisterNetwork = double.Parse(lines[1]);
                    }
                    else if (key == BitmapSet.OpenNode(74480))
                    {
                        // True only when the value equals one exact string; any other value gives
                        // false.
                        retVal.RemoveIcon = (lines[1] == BitmapSet.OpenNode(74708));
                    }
                    else if (key == BitmapSet.OpenNode(74675))
                    {
                        metricsStarted = true;
                    }
                }

            } while (!metricsStarted);

            // Reached only when the stream ends before the start key.
            if (!metricsStarted)
            {
                throw new Exception(BitmapSet.OpenNode(74717));
            }

            bool metricsEnded = false;
            double spaceWidth = 0.0;
            double maxWidth = 0.0;
            // Starting at 999 lets the first parsed code become the minimum; with no character
            // lines, first stays 999 and last stays 0.
            int firstCharCode = 999;
            int lastCharCode = 0;
            string[] items;
            int charCode, j;
            bool breakLine;

            while (true)
            {
                if ((line = reader.ReadLine()) == null)
                {
                    break;
                }

                if (line.StartsWith(BitmapSet.OpenNode(74826)))
                {
                    metricsEnded = true;
                    break;
                }

                // Tokens are split on spaces and semicolons. The token after the code key gives
                // the code, and the token after the width key gives the width and ends the scan of
                // that line, so any later tokens are ignored.
                items = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                charCode = -1;

                for (j = 0; j < items.Length; j++)
                {
                    breakLine = false;

                    if (items[j] == BitmapSet.OpenNode(32948))
                    {
                        charCode = int.Parse(items[j + 1]);
                    }
                    else if (items[j] == BitmapSet.OpenNode(74855))
                    {
                        // Stores the width under the code read earlier on the line. A width that
                        // comes before any code is stored under -1, which the summary below skips,
                        // and a repeated code overwrites the earlier width.
                        retVal.RebuildDrive[charCode] = double.Parse(items[j + 1]);
                        breakLine = true;
                    }

                    if (breakLine)
                        break;
                }

                // A line with a code but no width throws KeyNotFoundException in the lookups
                // below.
                if (charCode != -1)
                {
                    if (charCode == 32)
                    {
                        // Stays 0.0 when code 32 never appears.
                        spaceWidth = retVal.RebuildDrive[charCode];
                    }

                    if (charCode < firstCharCode)
                    {
                        firstCharCode = charCode;
                    }

                    if (charCode > lastCharCode)
                    {
                        lastCharCode = charCode;
                    }

                    if (retVal.RebuildDrive[charCode] > maxWidth)
                    {
                        maxWidth = retVal.RebuildDrive[charCode];
                    }
                }

                charCode = -1;
            }

            // These summary values are set before the end-key check, but a throw discards retVal
            // anyway.
            retVal.RebuildDomain = spaceWidth;
            retVal.DisposeSolution = firstCharCode;
            retVal.AllocateEditor = lastCharCode;
            retVal.DeleteProcess = maxWidth;

            if (!metricsEnded)
            {
                throw new Exception(BitmapSet.OpenNode(74860));
            }

            bool fontMetricsEnded = false;

            // Everything between the character lines and the closing key is skipped without
            // parsing.
            do
            {
                if ((line = reader.ReadLine()) == null)
                {
                    break;
                }

                if (line.StartsWith(BitmapSet.OpenNode(74965)))
                {
                    fontMetricsEnded = true;
                }
            } while (!fontMetricsEnded);

            if (!fontMetricsEnded)
            {
                throw new Exception(BitmapSet.OpenNode(74994));
            }

            return retVal;
        }
    }
}
