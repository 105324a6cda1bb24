/*
 * Parses the same structure as ImageDesigner, plus a ToolbarLayout table that assigns a class to
 * each value. The current value must be in the lookup set, and its class then picks the group of
 * ControlList rules. A rule matches when the classes of the following values equal its sequence
 * entries. The matched span is replaced by outputs from the rule's pairs, and unmatched values are
 * copied through.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class TreeNodeStack : FileEventArgs
    {
        /// <summary>
        /// Decides only whether a value may start a match.
        /// </summary>
        private PluginResolver addressList;
        /// <summary>
        /// Gives each value its class through IncreaseAssistant; rule sequences store classes, not
        /// raw values.
        /// </summary>
        private ToolbarLayout categoryCount;
        /// <summary>
        /// Indexed by class.
        /// </summary>
        private ControlList[][] versionLength;

        internal TreeNodeStack()
        { }

        internal ToolbarLayout FindDeployment
        {
            get
            {
                return this.categoryCount;
            }
        }

        internal ControlList[][] NavigateConnection
        {
            get
            {
                return this.versionLength;
            }
        }

        internal static TreeNodeStack ToggleImage(Stream rootPath)
        {
            // The lookup set, the class table and the group offsets are all relative to this
            // start.
            long observersModule = rootPath.Position;

            TreeNodeStack rootLogLast = new TreeNodeStack();
            rootLogLast.generatorDisposed = ExtractProcess(rootPath, ref rootLogLast.isValid);
            ushort saveExecuteMessage = ExtractProcess(rootPath, ref rootLogLast.isValid);
            ushort installAssistant = ExtractProcess(rootPath, ref rootLogLast.isValid);

            ushort menuSize = ExtractProcess(rootPath, ref rootLogLast.isValid);
            ushort[] moduleModuleAccess = new ushort[((int)menuSize)];

            EnableForm(rootPath, moduleModuleAccess, ref rootLogLast.isValid);

            if (saveExecuteMessage > 0)
            {
                long serviceProps = rootPath.Seek(observersModule + saveExecuteMessage, SeekOrigin.Begin);
                rootLogLast.addressList = PluginResolver.RegisterStore(rootPath);
            }

            if (installAssistant > 0)
            {
                // A zero offset leaves the class table unread.
                long serviceCache = rootPath.Seek(observersModule + installAssistant, SeekOrigin.Begin);
                rootLogLast.categoryCount = ToolbarLayout.RegisterStore(rootPath);
            }

            rootLogLast.versionLength = new ControlList[((int)menuSize)][];

            ushort dataCollection;

            for (int saveConnectionMonitor = 0; saveConnectionMonitor < menuSize; ++saveConnectionMonitor)
            {
                if (moduleModuleAccess[saveConnectionMonitor] != 0)
                {
                    long updatePosition = rootPath.Seek(observersModule + moduleModuleAccess[saveConnectionMonitor], SeekOrigin.Begin);
                    dataCollection = ExtractProcess(rootPath, ref rootLogLast.isValid);
                    ushort[] store = new ushort[((int)dataCollection)];
                    EnableForm(rootPath, store, ref rootLogLast.isValid);

                    rootLogLast.versionLength[saveConnectionMonitor] = new ControlList[(int)dataCollection];

                    for (int moduleHeader = 0; moduleHeader < dataCollection; ++moduleHeader)
                    {
                        // Rule offsets count from their group's start, as in ImageDesigner.
                        long proxyLog = rootPath.Seek(observersModule + moduleModuleAccess[saveConnectionMonitor] + store[moduleHeader], SeekOrigin.Begin);
                        rootLogLast.versionLength[saveConnectionMonitor][moduleHeader] = ControlList.RegisterStore(rootPath);
                    }
                }
            }

            return rootLogLast;
        }

        internal override bool ChangeServer(int rootPath)
        {
            return this.addressList.ChangeServer(rootPath);
        }

        internal override ushort[] ReplaceCondition(params ushort[] rootPath)
        {
            List<ushort> componentList = new List<ushort>(rootPath.Length);


            for (int gdiData = 0; gdiData < rootPath.Length; ++gdiData)
            {
                bool matchLen = false;

                // The lookup index only gates the match; it is replaced by the value's class
                // below.
                int tickReq = this.addressList.SelectConnection(rootPath[gdiData]);

                if (tickReq != -1 && tickReq < this.versionLength.Length)
                {
                    // The class chooses the group; -1, or a class past the last group, skips
                    // matching.
                    tickReq = categoryCount.IncreaseAssistant(rootPath[gdiData]);

                    if (tickReq != -1 && tickReq < this.versionLength.Length)
                    {
                        foreach (ControlList user in this.versionLength[tickReq])
                        {
                            int headerList = 0;

                            for (int moduleHeader = gdiData + 1; moduleHeader < rootPath.Length && headerList < user.OrderReference.Length; ++moduleHeader, ++headerList)
                            {
                                // Compares classes, so the sequence [1,2] matches any two
                                // following values whose classes are 1 and then 2.
                                tickReq = categoryCount.IncreaseAssistant(rootPath[moduleHeader]);

                                if (tickReq != user.OrderReference[headerList])
                                {
                                    break;
                                }
                            }

                            if (headerList == user.OrderReference.Length)
                            {
                                int[] builder = user.ClearQueue;

                                headerList = 0;
                                // Position 0 uses the current input value and position k the k-th
                                // sequence entry, passed through the ListTeltanex entry at the
                                // pair's index; positions outside 0..sequence length are skipped.
                                for (; headerList < builder.Length; headerList += 2)
                                {
                                    int workingToolbarItem = builder[headerList];
                                    int customControl = (builder[headerList + 1]);
                                    if (workingToolbarItem < 0 || workingToolbarItem > user.OrderReference.Length)
                                    {
                                        continue;
                                    }
                                    int moduleHeader = workingToolbarItem == 0 ? rootPath[gdiData] : user.OrderReference[workingToolbarItem - 1];
                                    moduleHeader = (ushort)(BatchBuildNode.EnableTemplate.ListTeltanex[customControl] as ToolboxHelper).ShowEditor(moduleHeader);
                                    componentList.Add((ushort)moduleHeader);
                                }
                                matchLen = true;
                                // A match at 1 with a 3-entry sequence resumes at 5 once the loop
                                // increments.
                                gdiData = gdiData + user.OrderReference.Length;
                                // Only the first matching rule in the group is applied.
                                break;
                            }
                        }
                    }
                }

                if (matchLen == false)
                {
                    componentList.Add(rootPath[gdiData]);
                }
            }

            return componentList.ToArray();
        }

        public override string ToString()
        {
            return ResourceList.FindBuilder(131101);
        }
    }
}
