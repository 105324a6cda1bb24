/*
 * Parses line-based text into a QueueOptions in stages over one StreamReader. The first line must
 * begin with a fixed marker, and keyword lines then set single fields until an end keyword
 * appears. Indexed lines then fill ViewMemory until an end-of-table line, and from them the code
 * derives the lowest and highest index, the largest value and the value at index 32. Lines are
 * then skipped until a closing marker. Each stage throws if the stream ends before its marker, so
 * the sections must appear in this order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class ProcessOptions
    {
        internal static QueueOptions OrderNetwork(Stream activeOptions)
        {
            StreamReader sr = new StreamReader(activeOptions, Encoding.UTF8);
            string line = sr.ReadLine();
            // An empty stream fails here before any parsing.
            if (line == null)
            {
                throw new Exception(TreeNodeService.ClearVector(69040));
            }
            if (!line.StartsWith(TreeNodeService.ClearVector(69089)))
            {
                throw new Exception(TreeNodeService.ClearVector(69122));
            }
            QueueOptions queueConfiguration = new QueueOptions();
            bool keywordsFound = false;
            do
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                // Only lines with at least two space-separated tokens are considered, so a bare
                // keyword is ignored, even the end keyword.
                string[] tokens = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length > 1)
                {
                    string keyword = tokens[0];
                    if (keyword == TreeNodeService.ClearVector(69286))
                    {
                        queueConfiguration.ReduceSymbol = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69303))
                    {
                        queueConfiguration.UnregisterAddin = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69320))
                    {
                        queueConfiguration.DeleteQueue = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69341))
                    {
                        queueConfiguration.UnregisterOptions = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69354))
                    {
                        // This keyword needs four numbers after it, and a shorter line makes the
                        // token indexing throw. Values are parsed with the invariant culture, so a
                        // period is always the decimal separator.
                        queueConfiguration.PublishCommand = new double[] { double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture) };
                    }
                    else if (keyword == TreeNodeService.ClearVector(69371))
                    {
                        queueConfiguration.RemoveView = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69400))
                    {
                        queueConfiguration.SavePane = tokens[1];
                    }
                    else if (keyword == TreeNodeService.ClearVector(69425))
                    {
                        queueConfiguration.CloseDialog = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69444))
                    {
                        queueConfiguration.Exit = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69459))
                    {
                        queueConfiguration.DisconnectClient = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69476))
                    {
                        queueConfiguration.AllocateClient = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69495))
                    {
                        queueConfiguration.IncreaseStore = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69506))
                    {
                        queueConfiguration.PublishStore = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69517))
                    {
                        queueConfiguration.OpenPane = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69552))
                    {
                        queueConfiguration.SearchDatabase = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69589))
                    {
                        queueConfiguration.OpenTreeNode = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69612))
                    {
                        // True only when the value token equals one fixed string; any other value
                        // stores false.
                        queueConfiguration.ReplaceBitmap = tokens[1] == TreeNodeService.ClearVector(69670);
                    }
                    else if (keyword == TreeNodeService.ClearVector(69637))
                    {
                        // The loop condition reads this flag, so the header stage stops right
                        // after this line.
                        keywordsFound = true;
                    }
                }
            } while (!keywordsFound);

            // Still false only when the stream ran out before the end keyword.
            if (!keywordsFound)
            {
                throw new Exception(TreeNodeService.ClearVector(69679));
            }

            bool endOfScaleFound = false;
            double maxViewScale = 0;
            double maxScaleInViewer = 0;
            // Starting low at 999 and high at 0 lets the first index seen replace both. If no
            // table line is read, they stay 999 and 0.
            int low = 999;
            int high = 0;
            while (true)
            {
                string line1 = sr.ReadLine();
                if (line1 == null)
                {
                    break;
                }
                if (line1.StartsWith(TreeNodeService.ClearVector(69788)))
                {
                    endOfScaleFound = true;
                    break;
                }
                // Table lines are split on both spaces and semicolons.
                string[] tokens = line1.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                // Resets on every line, so a line with no index token is counted as index 0.
                int gindex = 0;
                for (int i = 0; i < tokens.Length; i++)
                {
                    bool forLoopBreakNeeded = false;
                    string token = tokens[i];
                    if (token == TreeNodeService.ClearVector(29996))
                    {
                        // Unlike the values, the index is parsed with the current culture. An
                        // index token that ends the line throws when its value is read.
                        gindex = int.Parse(tokens[i + 1]);
                    }
                    else if (token == TreeNodeService.ClearVector(69817))
                    {
                        queueConfiguration.ViewMemory[gindex] = double.Parse(tokens[i + 1], CultureInfo.InvariantCulture);
                        // Scanning stops after the first value, so the index token must come
                        // before it on the line to take effect.
                        forLoopBreakNeeded = true;
                    }
                    if (forLoopBreakNeeded)
                    {
                        break;
                    }
                }

                // An index of -1 leaves the four statistics untouched. Lines without a value token
                // still enter this block and read ViewMemory at the current index.
                if (gindex != -1)
                {
                    // For example, lines with indexes 10, 32 and 40 and values 1.5, 2.0 and 0.5
                    // give low 10, high 40, FindRegistry 2.0 and ConnectDomain 2.0.
                    if (gindex == 32)
                    {
                        maxViewScale = queueConfiguration.ViewMemory[gindex];
                    }
                    if (gindex < low)
                    {
                        low = gindex;
                    }
                    if (gindex > high)
                    {
                        high = gindex;
                    }
                    // The maximum starts at 0, so ConnectDomain stays 0 if every value is zero or
                    // negative.
                    if (queueConfiguration.ViewMemory[gindex] > maxScaleInViewer)
                    {
                        maxScaleInViewer = queueConfiguration.ViewMemory[gindex];
                    }
                }
            }
            // These are assigned before the end-of-table check, but when the marker is missing the
            // exception below keeps the object from reaching the caller.
            queueConfiguration.FindRegistry = maxViewScale;
            queueConfiguration.UnregisterDatabase = low;
            queueConfiguration.UncheckStore = high;
            queueConfiguration.ConnectDomain = maxScaleInViewer;

            if (!endOfScaleFound)
            {
                throw new Exception(TreeNodeService.ClearVector(69822));
            }

            bool goaFound = false;
            while (true)
            {
                // Lines before the closing marker are skipped without being parsed. A null line
                // ends the loop with goaFound still false.
                string line2 = sr.ReadLine();
                if (line2 != null)
                {
                    if (!line2.StartsWith(TreeNodeService.ClearVector(69927)))
                    {
                        continue;
                    }
                    goaFound = true;
                }
                break;
            }

            if (!goaFound)
            {
                throw new Exception(TreeNodeService.ClearVector(69956));
            }

            return queueConfiguration;
        }
    }
}
