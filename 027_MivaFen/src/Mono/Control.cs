/*
 * Parses a Control subtable and answers three-index lookups into it. LoadGroup reads six 16-bit
 * header values at the stream's position. It then seeks to each nonzero offset, relative to that
 * start, and loads two VectorSettings, a ControlFactory array and a three-level table of
 * VectorDictionary entries. FindAssembly indexes that table and returns null for cells that are
 * out of range or were never loaded. FormatConnection forwards to the first VectorSettings, so it
 * needs scriptOffset to have been nonzero.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class Control : BuilderScope
    {
        protected ushort rootLog;
        /// <summary>
        /// Column count read from the header. It sizes every innermost array of outputList and the
        /// stride of the row-major offset block.
        /// </summary>
        protected int fontPosition;

        private VectorSettings fontCache;
        private VectorSettings managerList;
        private ControlFactory[] pathMap;
        /// <summary>
        /// Indexed [section][row][column]. A null cell means its stored offset was zero.
        /// </summary>
        private VectorDictionary[][][] outputList;

        public Control()
        {
        }

        internal ushort SelectConfig
        {
            get { return this.rootLog; }
            set { this.rootLog = value; }
        }

        internal int InsertSolution
        {
            get { return this.fontPosition; }
            set { this.fontPosition = value; }
        }

        internal VectorSettings SortResource
        {
            get { return this.fontCache; }
        }
        internal VectorSettings FreeWindow
        {
            get { return this.managerList; }
        }

        internal ControlFactory[] ResolveBitmap
        {
            get { return this.pathMap; }
        }

        internal VectorDictionary [][][] FindForm
        {
            get { return this.outputList; }
        }

        internal static Control LoadGroup(Stream activeUserData)
        {
            long startPosition = activeUserData.Position;
            Control hStyle = new Control();

            // Header values are read strictly in sequence, so reordering these reads would shift
            // every later field.
            hStyle.rootLog = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort scriptOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort languageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            hStyle.fontPosition = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort classDef1Offset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort coverageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);

            // Each block seeks absolutely from startPosition, so the order in which the optional
            // tables are loaded does not change what they contain.
            if (scriptOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + scriptOffset, SeekOrigin.Begin);
                hStyle.fontCache = VectorSettings.LoadGroup(activeUserData);
            }
            if (languageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + languageOffset, SeekOrigin.Begin);
                hStyle.managerList = VectorSettings.LoadGroup(activeUserData);
            }
            if (classDef1Offset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + classDef1Offset, SeekOrigin.Begin);
                hStyle.pathMap = AspectStack.LoadGroup(activeUserData);
            }
            if (coverageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + coverageOffset, SeekOrigin.Begin);

                // At coverageOffset there is a 16-bit section count, followed by one 16-bit offset
                // per section, each relative to coverageOffset's table.
                ushort completeSelection = ExitBitmap(activeUserData, ref hStyle.isValid);
                ushort[] searchCounter = new ushort[completeSelection];

                UncheckNode(activeUserData, searchCounter, ref hStyle.isValid);
                hStyle.outputList = new VectorDictionary[completeSelection][][];

                for (int sectionToken = 0; sectionToken < completeSelection; ++sectionToken)
                {
                    // Each section starts with a 16-bit row count, followed by rows × fontPosition
                    // 16-bit offsets.
                    long repositoryCount = activeUserData.Seek(startPosition + coverageOffset + searchCounter[sectionToken], SeekOrigin.Begin);
                    ushort cacheCounter = ExitBitmap(activeUserData, ref hStyle.isValid);
                    // Guards the allocation. The offsets need rows × columns × 2 bytes, computed
                    // in long so the product cannot overflow. For example, 100 rows × 4 columns
                    // needs 800 bytes; if fewer remain, the table is flagged invalid and the
                    // section gets zero rows.
                    if ((long)cacheCounter * hStyle.fontPosition * 2 > activeUserData.Length - activeUserData.Position)
                    {
                        hStyle.isValid = false;
                        cacheCounter = 0;
                    }
                    hStyle.outputList[sectionToken] = new VectorDictionary[cacheCounter][];

                    // Offsets are row-major, so row r, column c sits at r × fontPosition + c. With
                    // fontPosition 3, row 2 column 1 is index 7.
                    ushort[] pathCounter = new ushort[cacheCounter * hStyle.fontPosition];
                    UncheckNode(activeUserData, pathCounter, ref hStyle.isValid);

                    for (int scriptToken = 0; scriptToken < cacheCounter; ++scriptToken)
                    {
                        hStyle.outputList[sectionToken][scriptToken] = new VectorDictionary[hStyle.fontPosition];

                        for (int serverCounter = 0; serverCounter < hStyle.fontPosition; ++serverCounter)
                        {
                            // A zero offset leaves the cell null. Nonzero offsets are added to the
                            // section's own start, which is startPosition + coverageOffset +
                            // section offset.
                            if (pathCounter[scriptToken * hStyle.fontPosition + serverCounter] != 0)
                            {
                                long entryToken = activeUserData.Seek(startPosition + coverageOffset + searchCounter[sectionToken] + pathCounter[scriptToken * hStyle.fontPosition + serverCounter], SeekOrigin.Begin);
                                hStyle.outputList[sectionToken][scriptToken][serverCounter] = VectorDictionary.LoadGroup(activeUserData);
                            }
                        }
                    }
                }
            }

            return hStyle;
        }

        /// <summary>
        /// Indices must be non-negative, and outputList must exist, which happens only when
        /// coverageOffset was nonzero. Any index past its array's length yields null rather than an
        /// exception, and so does a cell whose offset was zero.
        /// </summary>
        internal VectorDictionary  FindAssembly(int activeUserData, int generatorHandle, int filterList)
        {
            VectorDictionary hStyle = null;
            if (activeUserData < this.outputList.Length)
            {
                if (generatorHandle < this.outputList[activeUserData].Length)
                {
                    if (this.outputList[activeUserData][generatorHandle] != null && filterList < this.outputList[activeUserData][generatorHandle].Length)
                    {
                        hStyle = this.outputList[activeUserData][generatorHandle][filterList];
                    }
                }
            }
            return hStyle;
        }

        /// <summary>
        /// Uses fontCache, the VectorSettings loaded from scriptOffset. It is null when that offset
        /// was zero.
        /// </summary>
        internal override bool FormatConnection(int activeUserData)
        {
            return this.fontCache.FormatConnection(activeUserData);
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131815);
        }
    }
}
