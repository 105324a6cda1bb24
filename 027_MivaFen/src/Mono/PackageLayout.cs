/*
 * Parses a rule made of three ordered lists of lookup sets (before, input, after) plus
 * position/index pairs. All lists are located by offsets from the table start. ReplaceCondition
 * tries each input position in turn. The input sets must match that value and the ones after it,
 * the before sets must match the values leading up to it walking backward, and the after sets must
 * match the values following the input span. When all three agree, the span's values are changed
 * by the pairs and emitted, and the scan jumps past the span. Otherwise the value is copied
 * unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.Mono
{
    internal class PackageLayout : ReferenceDictionary
    {
        /// <summary>
        /// Tested backward: entry 0 against the value just before the match, entry 1 against the
        /// one before that, and so on.
        /// </summary>
        private PluginResolver[] currentMessage;
        /// <summary>
        /// Tested one per value from the match position; their count is the length of the span that
        /// gets replaced.
        /// </summary>
        private PluginResolver[] activeColor;
        /// <summary>
        /// Tested against the values that follow right after the input span.
        /// </summary>
        private PluginResolver[] nextTimer;

        /// <summary>
        /// Flat pairs of span position and ListTeltanex index.
        /// </summary>
        private int[] generatorToken;

        internal PackageLayout()
        { }

        internal PluginResolver[] AllocateToolbox
        {
            get
            {
                return this.currentMessage;
            }
        }

        internal PluginResolver[] DisposeMenuItem
        {
            get
            {
                return this.activeColor;
            }
        }

        internal PluginResolver[] ExitMenu
        {
            get
            {
                return this.nextTimer;
            }
        }

        internal int[] ClearQueue
        {
            get
            {
                return this.generatorToken;
            }
        }

        internal static PackageLayout RegisterCommand(Stream rootPath)
        {
            // All three offset lists count from this start.
            long observersModule = rootPath.Position;
            PackageLayout rootLogLast = new PackageLayout();
            rootLogLast.generatorDisposed = ExtractProcess(rootPath, ref rootLogLast.isValid);

            // All three offset arrays and the pair list are read in sequence first, and the sets
            // are parsed only afterwards, because each parse seeks and moves the stream.
            ushort stampSelection = ExtractProcess(rootPath, ref rootLogLast.isValid);

            ushort[] userMessage = new ushort[((int)stampSelection)];
            EnableForm(rootPath, userMessage, ref rootLogLast.isValid);

            rootLogLast.currentMessage = new PluginResolver[((int)stampSelection)];

            ushort tokenMap = ExtractProcess(rootPath, ref rootLogLast.isValid);

            ushort[] hideHeader = new ushort[((int)tokenMap)];
            EnableForm(rootPath, hideHeader, ref rootLogLast.isValid);

            rootLogLast.activeColor = new PluginResolver[((int)tokenMap)];

            ushort generatorMsg = ExtractProcess(rootPath, ref rootLogLast.isValid);

            ushort[] proxyLog = new ushort[((int)generatorMsg)];
            EnableForm(rootPath, proxyLog, ref rootLogLast.isValid);

            rootLogLast.nextTimer = new PluginResolver[((int)generatorMsg)];

            ushort tokenData = ExtractProcess(rootPath, ref rootLogLast.isValid);
            // A count of 3 pairs reads 6 ints.
            rootLogLast.generatorToken = new int[tokenData * 2];

            FreeDeployment(rootPath, rootLogLast.generatorToken, ref rootLogLast.isValid);

            for (int currentWritingProcess = 0; currentWritingProcess < stampSelection; ++currentWritingProcess)
            {
                // A zero offset leaves a null entry at that index.
                if (userMessage[currentWritingProcess] > 0)
                {
                    long serviceProps = rootPath.Seek(observersModule + userMessage[currentWritingProcess], SeekOrigin.Begin);
                    rootLogLast.currentMessage[currentWritingProcess] = PluginResolver.RegisterStore(rootPath);
                }
            }

            for (int currentWritingProcess = 0; currentWritingProcess < tokenMap; ++currentWritingProcess)
            {
                if (hideHeader[currentWritingProcess] > 0)
                {
                    long updatePosition = rootPath.Seek(observersModule + hideHeader[currentWritingProcess], SeekOrigin.Begin);
                    rootLogLast.activeColor[currentWritingProcess] = PluginResolver.RegisterStore(rootPath);
                }
            }

            for (int currentWritingProcess = 0; currentWritingProcess < generatorMsg; ++currentWritingProcess)
            {
                if (proxyLog[currentWritingProcess] > 0)
                {
                    rootPath.Seek(observersModule + proxyLog[currentWritingProcess], SeekOrigin.Begin);
                    rootLogLast.nextTimer[currentWritingProcess] = PluginResolver.RegisterStore(rootPath);
                }
            }

            return rootLogLast;
        }

        internal override ushort[] ReplaceCondition(params ushort[] rootPath)
        {
            List<ushort> componentList = new List<ushort>(rootPath.Length);


            for (int gdiData = 0; gdiData < rootPath.Length; ++gdiData)
            {
                bool matchLen = false;

                int headerList;
                int contextIndex;

                // Stops at the first failing set or at the end of the input.
                for (headerList = 0, contextIndex = gdiData;
                     (headerList < this.activeColor.Length) && (contextIndex < rootPath.Length);
                     ++contextIndex, ++headerList)
                {
                    if (this.activeColor[headerList].SelectConnection(rootPath[contextIndex]) == -1)
                    {
                        break;
                    }
                }

                // The headerList > 0 test means an empty input-set list never matches, so every
                // value is passed through.
                if (headerList == this.activeColor.Length && headerList > 0)
                {
                    // Walks left from the value before the match; if there are fewer preceding
                    // values than sets, the loop stops short and the match fails, e.g. at position
                    // 0 with one before set nothing is tested and headerList stays 0.
                    for (headerList = 0, contextIndex = gdiData - 1;
                         (headerList < this.currentMessage.Length) && (contextIndex >= 0);
                         --contextIndex, ++headerList)
                    {
                        if (this.currentMessage[headerList].SelectConnection(rootPath[contextIndex]) == -1)
                        {
                            break;
                        }
                    }

                    if (headerList == this.currentMessage.Length)
                    {
                        // Starts right after the input span, e.g. position 3 with 2 input sets
                        // begins at 5.
                        for (headerList = 0, contextIndex = gdiData + this.activeColor.Length;
                             (headerList < this.nextTimer.Length) && (contextIndex >= 0) && (contextIndex < rootPath.Length);
                             ++contextIndex, ++headerList)
                        {
                            if (this.nextTimer[headerList].SelectConnection(rootPath[contextIndex]) == -1)
                            {
                                break;
                            }
                        }

                        if (headerList == this.nextTimer.Length)
                        {
                            headerList = 0;
                            // Copies the span so the pairs can change it by position without
                            // touching rootPath.
                            ushort[] inputGlyphs = rootPath.Skip(gdiData).Take(this.activeColor.Length).ToArray();

                            while (headerList < this.generatorToken.Length)
                            {
                                // Only the low 16 bits of each pair member are used.
                                int toggleConnection = this.generatorToken[headerList] & 0xffff;
                                int ignoreContext = (this.generatorToken[headerList + 1] & 0xffff);
                                // Positions past the span are skipped; pairs run in order, so a
                                // later pair on the same position sees the value an earlier one
                                // produced.
                                if (toggleConnection >= inputGlyphs.Length)
                                {
                                    headerList += 2;
                                    continue;
                                }
                                int showHeader = inputGlyphs[toggleConnection];
                                showHeader = (ushort)(BatchBuildNode.EnableTemplate.ListTeltanex[ignoreContext] as ToolboxHelper).ShowEditor(showHeader);
                                inputGlyphs[toggleConnection] = (ushort)showHeader;
                                headerList += 2;
                            }
                            componentList.AddRange(inputGlyphs);
                            matchLen = true;
                            // Subtracts one because the loop's increment adds it back; for
                            // example, position 3 with 2 input sets resumes at 5.
                            gdiData = gdiData + this.activeColor.Length - 1;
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

        /// <summary>
        /// Only the first input set is consulted.
        /// </summary>
        internal override bool ChangeServer(int rootPath)
        {
            return this.activeColor[0].ChangeServer(rootPath);
        }

        public override string ToString()
        {
            return ResourceList.FindBuilder(130952);
        }
    }
}
