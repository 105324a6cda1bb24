/*
 * Holds fixed lookup tables in GroupFactory and, in DriveType, reads a line-based text stream into
 * a PaneResolver. The tables are static arrays filled from FileSerializer.ExtractTreeNode strings
 * and literal numbers, and the eight-entry tables share their length so one index works across
 * them. DriveType.UpdateView reads the stream in four ordered stages: a required first line, a
 * key/value header that runs until a section-start key, a per-entry section that fills
 * ToggleComponent and ends at a marker line, and a skip to a final marker. Reaching end of stream
 * before any stage completes throws, so a truncated stream never yields a result.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Holds static tables only; there are no methods, so each value is set by the field
    /// initializers before the class is first used.
    /// </summary>
    internal class GroupFactory
    {
        /// <summary>
        /// Thirty-two strings in one flat list, so its length does not match the eight-entry tables
        /// below.
        /// </summary>
        internal static string[] variableID = new string[] { FileSerializer.ExtractTreeNode(66312), FileSerializer.ExtractTreeNode(66345), FileSerializer.ExtractTreeNode(66388), FileSerializer.ExtractTreeNode(66435), FileSerializer.ExtractTreeNode(66490), FileSerializer.ExtractTreeNode(66517), FileSerializer.ExtractTreeNode(66554), FileSerializer.ExtractTreeNode(66595), FileSerializer.ExtractTreeNode(66644), FileSerializer.ExtractTreeNode(66683), FileSerializer.ExtractTreeNode(66732), FileSerializer.ExtractTreeNode(66785), FileSerializer.ExtractTreeNode(66846), FileSerializer.ExtractTreeNode(66879), FileSerializer.ExtractTreeNode(66922), FileSerializer.ExtractTreeNode(66969), FileSerializer.ExtractTreeNode(67024), FileSerializer.ExtractTreeNode(67063), FileSerializer.ExtractTreeNode(67112), FileSerializer.ExtractTreeNode(67165), FileSerializer.ExtractTreeNode(67226), FileSerializer.ExtractTreeNode(67251), FileSerializer.ExtractTreeNode(67286), FileSerializer.ExtractTreeNode(67325), FileSerializer.ExtractTreeNode(67372), FileSerializer.ExtractTreeNode(67397), FileSerializer.ExtractTreeNode(67432), FileSerializer.ExtractTreeNode(67471), FileSerializer.ExtractTreeNode(67518), FileSerializer.ExtractTreeNode(67545), FileSerializer.ExtractTreeNode(67582), FileSerializer.ExtractTreeNode(67623) };

        /// <summary>
        /// Eight rows of four strings, and every row starts with the same string; it shares its
        /// length of eight with urlID, parentKeywords, activeUrl, childColor and firstAddress, so
        /// an index from 0 to 7 is valid in each.
        /// </summary>
        internal static string[][] categoryHeader = new string[][]{ new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67683), FileSerializer.ExtractTreeNode(15437), FileSerializer.ExtractTreeNode(67696) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67683), FileSerializer.ExtractTreeNode(15437), FileSerializer.ExtractTreeNode(67721) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67683), FileSerializer.ExtractTreeNode(67746), FileSerializer.ExtractTreeNode(67696) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67749), FileSerializer.ExtractTreeNode(12249), FileSerializer.ExtractTreeNode(67696) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67749), FileSerializer.ExtractTreeNode(12249), FileSerializer.ExtractTreeNode(67721) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67762), FileSerializer.ExtractTreeNode(29913), FileSerializer.ExtractTreeNode(67696) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67762), FileSerializer.ExtractTreeNode(29913), FileSerializer.ExtractTreeNode(67721) }, new string[]{ FileSerializer.ExtractTreeNode(67672), FileSerializer.ExtractTreeNode(67771), FileSerializer.ExtractTreeNode(15437), FileSerializer.ExtractTreeNode(67721) } };
        /// <summary>
        /// Neighbouring entries repeat (indexes 0 and 1, 3 and 4, and 5 and 6 hold the same
        /// string), so different indexes can resolve to one value.
        /// </summary>
        internal static string[] urlID = new string[]{ FileSerializer.ExtractTreeNode(67778), FileSerializer.ExtractTreeNode(67778), FileSerializer.ExtractTreeNode(67807), FileSerializer.ExtractTreeNode(67838), FileSerializer.ExtractTreeNode(67838), FileSerializer.ExtractTreeNode(67865), FileSerializer.ExtractTreeNode(67865), FileSerializer.ExtractTreeNode(67894) };
        /// <summary>
        /// Indexes 0 to 2 share one string, 3 and 4 another, 5 and 6 a third, and 7 stands alone.
        /// </summary>
        internal static string[] parentKeywords = new string[]{ FileSerializer.ExtractTreeNode(67921), FileSerializer.ExtractTreeNode(67921), FileSerializer.ExtractTreeNode(67921), FileSerializer.ExtractTreeNode(67970), FileSerializer.ExtractTreeNode(67970), FileSerializer.ExtractTreeNode(68023), FileSerializer.ExtractTreeNode(68023), FileSerializer.ExtractTreeNode(68080) };
        /// <summary>
        /// One integer per index; only index 2 holds 34, and the rest hold 4 or 6.
        /// </summary>
        internal static int[] activeUrl = new int[]{ 4, 6, 34, 4, 6, 4, 6, 6 };
        internal static string[] childColor = new string[]{ FileSerializer.ExtractTreeNode(68181), FileSerializer.ExtractTreeNode(68220), FileSerializer.ExtractTreeNode(68261), FileSerializer.ExtractTreeNode(68304), FileSerializer.ExtractTreeNode(68341), FileSerializer.ExtractTreeNode(68376), FileSerializer.ExtractTreeNode(68415), FileSerializer.ExtractTreeNode(68456) };
        /// <summary>
        /// Eight rows of eleven numbers; rows 3 through 7 are identical, so only indexes 0 to 2
        /// give different values here.
        /// </summary>
        internal static double[][] firstAddress = new double[][]{ new double[]{ 0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500 }, new double[]{ 0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500 }, new double[]{ 0, 1317, -340, 250, 742, 501, 80, 0, 500, 1000, 500 }, new double[]{ 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 }, new double[]{ 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 }, new double[]{ 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 }, new double[]{ 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 }, new double[]{ 0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500 } };
    }

    /// <summary>
    /// Holds only the stream parser below and keeps no state between calls.
    /// </summary>
    internal class DriveType
    {
        /// <summary>
        /// Returns the PaneResolver only after every stage has found its closing marker; a missing
        /// marker throws instead of handing back partial data.
        /// </summary>
        internal static PaneResolver UpdateView(System.IO.Stream stream)
        {
            // The reader decodes UTF-8 and is not disposed here, so the stream is not closed by
            // this method and stays with the caller.
            System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
            string line = reader.ReadLine();
            // An empty stream has no first line, so ReadLine returns null and the method throws
            // before any result is created.
            if(line == null)
            {
                throw new Exception(FileSerializer.ExtractTreeNode(68724));
            }
            // The first line is matched by prefix only, so extra text after the expected marker is
            // accepted.
            if(!line.StartsWith(FileSerializer.ExtractTreeNode(68773)))
            {
                throw new Exception(FileSerializer.ExtractTreeNode(68806));
            }
            PaneResolver metrics = new PaneResolver();
            // Stays false until the section-start key is read; it is both the exit test of the
            // header loop and the check that this stage finished.
            bool charMetricsFound = false;
            do
            {
                line = reader.ReadLine();
                if(line == null)
                {
                    break;
                }
                // Empty entries are removed, so runs of spaces collapse and "key  value" splits
                // the same way as "key value".
                string[] tokens = line.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than two tokens, blank ones included, are skipped; so the
                // section-start key is recognised only when something follows it on its line.
                if(tokens.Length > 1)
                {
                    string key = tokens[0];
                    if(key == FileSerializer.ExtractTreeNode(68970))
                    {
                        // String-valued keys keep only the second token, so a value that contains
                        // spaces is cut at its first space.
                        metrics.SortStream = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(68987))
                    {
                        metrics.ReplaceRegistry = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69004))
                    {
                        metrics.BuildControl = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69025))
                    {
                        metrics.InsertLine = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69038))
                    {
                        // Needs four numbers after the key; tokens 1 to 4 are read in order into a
                        // four-element array.
                        metrics.PrintView = new double[]{ double.Parse(tokens[1]), double.Parse(tokens[2]), double.Parse(tokens[3]), double.Parse(tokens[4]) };
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69055))
                    {
                        metrics.TestAspect = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69084))
                    {
                        metrics.ClearMenuItem = tokens[1];
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69109))
                    {
                        // double.Parse uses the current culture, so the decimal separator it
                        // accepts follows the thread's culture settings.
                        metrics.BatchBuildTemplate = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69128))
                    {
                        metrics.ReduceStream = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69143))
                    {
                        metrics.ReplaceDatabase = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69160))
                    {
                        metrics.ListSymbol = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69179))
                    {
                        metrics.ProcessAddin = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69190))
                    {
                        metrics.RebuildImage = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69201))
                    {
                        metrics.InsertBookmark = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69236))
                    {
                        metrics.TestServer = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69273))
                    {
                        metrics.ExitStream = double.Parse(tokens[1]);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69296))
                    {
                        // True only when the second token equals the given string exactly; the
                        // comparison is ordinal, so any other value, even one differing only in
                        // letter case, gives false.
                        metrics.AttachFunction = tokens[1] == FileSerializer.ExtractTreeNode(69354);
                    }
                    else if(key == FileSerializer.ExtractTreeNode(69321))
                    {
                        // Ends the header loop once this line is handled; any header keys that
                        // come after it fall to the next stage instead.
                        charMetricsFound = true;
                    }
                }
            }
            while(!charMetricsFound);
            // Reached as false only when ReadLine returned null first, so an end of stream inside
            // the header throws here.
            if(!charMetricsFound)
            {
                throw new Exception(FileSerializer.ExtractTreeNode(69363));
            }
            bool charMetricsEnded = false;
            double spaceWidth = 0;
            double maxWidth = 0;
            // Start values are chosen so the first code seen replaces both bounds; codes 32, 65
            // and 126 leave firstChar 32 and lastChar 126.
            int firstChar = 999;
            int lastChar = 0;
            while(true)
            {
                line = reader.ReadLine();
                if(line == null)
                {
                    break;
                }
                // The end marker is checked by prefix before the line is split, so the marker line
                // itself never stores a width.
                if(line.StartsWith(FileSerializer.ExtractTreeNode(69472)))
                {
                    charMetricsEnded = true;
                    break;
                }
                // Splits on spaces and semicolons, so ';'-separated fields become alternating key
                // and value parts.
                string[] parts = line.Split(new char[]{ ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                int code = 0;
                for(int n = 0; n < parts.Length; n++)
                {
                    string part = parts[n];
                    if(part == FileSerializer.ExtractTreeNode(29680))
                    {
                        // The part after the code key becomes the index; it has to come before the
                        // width key on the line, because the width is stored under whatever code
                        // is current when it is read.
                        code = int.Parse(parts[n + 1]);
                    }
                    else if(part == FileSerializer.ExtractTreeNode(69501))
                    {
                        metrics.ToggleComponent[code] = double.Parse(parts[n + 1]);
                        // Stops scanning the line once the width is stored, so any parts after it
                        // are ignored.
                        break;
                    }
                }
                if(code != -1)
                {
                    // Code 32 supplies the space width; if no line uses code 32, spaceWidth stays
                    // 0.
                    if(code == 32) spaceWidth = metrics.ToggleComponent[code];
                    if(code < firstChar) firstChar = code;
                    if(code > lastChar) lastChar = code;
                    // Keeps the widest entry seen so far; widths 250, 600 and 500 leave maxWidth
                    // at 600.
                    if(metrics.ToggleComponent[code] > maxWidth) maxWidth = metrics.ToggleComponent[code];
                }
            }
            // The summary values are written before the end-marker check, but a missing marker
            // still throws, so callers never see them in that case.
            metrics.SelectOutline = spaceWidth;
            metrics.HideControl = firstChar;
            metrics.ProcessTreeNode = lastChar;
            metrics.RebuildControl = maxWidth;
            if(!charMetricsEnded)
            {
                throw new Exception(FileSerializer.ExtractTreeNode(69506));
            }
            bool fileEnded = false;
            // Lines between the end of the entry section and the final marker are read and
            // discarded.
            while(true)
            {
                line = reader.ReadLine();
                if(line == null)
                {
                    break;
                }
                if(line.StartsWith(FileSerializer.ExtractTreeNode(69611)))
                {
                    fileEnded = true;
                    break;
                }
            }
            // A stream that ends without the final marker throws even though all the parsed data
            // is already in metrics.
            if(!fileEnded)
            {
                throw new Exception(FileSerializer.ExtractTreeNode(69640));
            }
            return metrics;
        }
    }
}
