/*
 * Parses a line-based text description into a NetworkQueue in three passes over one UTF-8 reader.
 * First it checks that the first line starts with a required marker. Next it reads header lines of
 * the form key and values until a terminating key. It then reads per-entry lines into
 * OrderRegistry until a section marker, and finally skips lines until an end marker. Each pass
 * continues from the reader position where the previous one stopped, so the sections must appear
 * in that order, and a missing marker at any stage throws.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Globalization;

namespace MivaFen.Mono
{
    internal class BuilderResolver
    {
        public BuilderResolver()
        {
        }

        internal static NetworkQueue CloseConnection(Stream rootPath)
        {
            StreamReader bodySource = new StreamReader(rootPath, Encoding.UTF8);

            // An empty stream gives null here and is rejected before any parsing.
            string nextTag = bodySource.ReadLine();
            if (nextTag == null)
            {
                throw new Exception(ResourceList.FindBuilder(68909));
            }

            // Debug.Assert only fires in debug builds; the check below enforces the same rule in
            // all builds.
            Debug.Assert(nextTag.StartsWith(ResourceList.FindBuilder(68958)) == true);

            if (nextTag.StartsWith(ResourceList.FindBuilder(68958)) == false)
            {
                throw new Exception(ResourceList.FindBuilder(68991));
            }

            NetworkQueue rootNetwork = new NetworkQueue();

            bool formatBuilder = false;
            while (true)
            {
                nextTag = bodySource.ReadLine();
                if (nextTag == null)
                {
                    break;
                }
                // Tokens are separated by one or more spaces; empty entries are dropped, so
                // repeated spaces do not create blank values.
                string[] ideals = nextTag.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Only lines with at least a key and one value reach the key tests below,
                // including the line that ends this section.
                if (ideals.Length <= 1)
                {
                    continue;
                }

                string key = ideals[0];
                // Keys are compared exactly; an unknown key is ignored and the loop moves on.
                if (key == ResourceList.FindBuilder(69155))
                {
                    rootNetwork.DisposeNetwork = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69172))
                {
                    // double.Parse uses the invariant culture here, so decimal separators do not
                    // depend on the thread culture.
                    rootNetwork.AllocateTreeNode = new double[] { double.Parse(ideals[1], CultureInfo.InvariantCulture), double.Parse(ideals[2], CultureInfo.InvariantCulture), double.Parse(ideals[3], CultureInfo.InvariantCulture), double.Parse(ideals[4], CultureInfo.InvariantCulture) };
                }
                else if (key == ResourceList.FindBuilder(69189))
                {
                    rootNetwork.CleanIcon = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69206))
                {
                    rootNetwork.EditBitmap = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69223))
                {
                    rootNetwork.PrintQueue = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69244))
                {
                    rootNetwork.IncreaseToolbox = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69257))
                {
                    rootNetwork.IncreaseDevice = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69286))
                {
                    rootNetwork.UpdateDirectory = ideals[1];
                }
                else if (key == ResourceList.FindBuilder(69311))
                {
                    // True only when the value equals one specific literal; any other value gives
                    // false.
                    rootNetwork.DisconnectPartition = ideals[1] == ResourceList.FindBuilder(69539);
                }
                else if (key == ResourceList.FindBuilder(69336))
                {
                    rootNetwork.PrintWindow = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69355))
                {
                    rootNetwork.ClearMethod = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69374))
                {
                    rootNetwork.OpenQueue = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69389))
                {
                    rootNetwork.DisableMenuItem = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69400))
                {
                    rootNetwork.CopySymbol = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69411))
                {
                    rootNetwork.SplitProcess = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69446))
                {
                    rootNetwork.SortFile = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69483))
                {
                    rootNetwork.ProcessSymbol = double.Parse(ideals[1], CultureInfo.InvariantCulture);
                }
                else if (key == ResourceList.FindBuilder(69506))
                {
                    // Ends the header pass; the next loop continues reading from the line after
                    // this one.
                    formatBuilder = true;
                }

                if (formatBuilder == true)
                {
                    break;
                }
            }

            // Reaching end of input without the terminating key throws.
            if (formatBuilder == false)
            {
                throw new Exception(ResourceList.FindBuilder(69548));
            }

            bool specHtml = false;
            double disposeControl = 0d;
            double updateNetwork = 0d;
            // Starts above any expected index so the first valid code lowers it; findToolbar and
            // updateNetwork start at 0, so they only grow.
            int resolvePane = 999;
            int findToolbar = 0;

            while (true)
            {
                nextTag = bodySource.ReadLine();
                if (nextTag == null)
                {
                    break;
                }

                // A line starting with this marker ends the entry section.
                if (nextTag.StartsWith(ResourceList.FindBuilder(69657)))
                {
                    specHtml = true;
                    break;
                }

                // Semicolons count as separators here as well as spaces.
                string[] parts = nextTag.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                // Reset to 0 on every line, so a line without the code token is treated as entry
                // 0.
                int keyCode = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    bool breakParser = false;

                    if (parts[i] == ResourceList.FindBuilder(29865))
                    {
                        // Reads the value token that follows; if the code token is the last one on
                        // the line, parts[i + 1] throws.
                        keyCode = int.Parse(parts[i + 1]);
                    }
                    else if (parts[i] == ResourceList.FindBuilder(69686))
                    {
                        // Indexes outside OrderRegistry are not stored but still end the scan of
                        // the line.
                        if (keyCode >= 0 && keyCode < rootNetwork.OrderRegistry.Length)
                        {
                            rootNetwork.OrderRegistry[keyCode] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);
                        }

                        breakParser = true;
                    }

                    if (breakParser == true)
                    {
                        break;
                    }
                }

                // Statistics use only in-range codes; for codes 32, 33 and 126, ResolvePane
                // becomes 32 and FindToolbar 126.
                if (keyCode >= 0 && keyCode < rootNetwork.OrderRegistry.Length)
                {

                    if (keyCode == 32)
                    {
                        disposeControl = rootNetwork.OrderRegistry[keyCode];
                    }

                    if (keyCode < resolvePane)
                    {
                        resolvePane = keyCode;
                    }

                    if (keyCode > findToolbar)
                    {
                        findToolbar = keyCode;
                    }

                    // Tracks the largest stored value across all entries; because it starts at 0,
                    // negative values never change it.
                    if (rootNetwork.OrderRegistry[keyCode] > updateNetwork)
                    {
                        updateNetwork = rootNetwork.OrderRegistry[keyCode];
                    }
                }
            }


            rootNetwork.DisposeControl = disposeControl;
            rootNetwork.ResolvePane = resolvePane;
            rootNetwork.FindToolbar = findToolbar;
            rootNetwork.AddTreeNode = updateNetwork;

            // Input without the section marker throws here, after the collected values have been
            // assigned.
            if (specHtml == false)
            {
                throw new Exception(ResourceList.FindBuilder(69691));
            }

            bool completeCount = false;
            // Lines between the section marker and the end marker are read and discarded.
            while (true)
            {
                nextTag = bodySource.ReadLine();
                if (nextTag == null)
                {
                    break;
                }

                if (nextTag.StartsWith(ResourceList.FindBuilder(69796)) == true)
                {
                    completeCount = true;
                    break;
                }
            }

            // A missing end marker throws even when the earlier sections parsed successfully.
            if (completeCount == false)
            {
                throw new Exception(ResourceList.FindBuilder(69825));
            }


            return rootNetwork;
        }
    }
}
