/*
 * Parses a DomainLoader subtable into a two-level table of VectorDictionary entries and answers
 * row/column lookups. The header holds six 16-bit values: rootLog, two VectorSettings offsets, a
 * column count, a ControlFactory-array offset and an offset to the entry table. Every offset is
 * relative to the subtable start. Nonzero ones are followed by absolute seeks after the header, so
 * load order does not matter. EnableActivator reads the resulting table, and FormatConnection
 * forwards to the first VectorSettings.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class DomainLoader : BuilderScope
    {
        protected ushort rootLog;
        private VectorSettings fontCache;
        private VectorSettings categoryLength;
        /// <summary>
        /// Column count. Every row of currentReason has this length, and it is the stride of the
        /// flat offset list.
        /// </summary>
        private int fontPosition;
        private ControlFactory[] pathMap;
        /// <summary>
        /// Indexed [row][column]. A null cell means its stored offset was zero.
        /// </summary>
        private VectorDictionary[][] currentReason;

        public DomainLoader()
        {
        }

        internal ushort SelectConfig
        {
            get { return this.rootLog; }
            set { this.rootLog = value; }
        }

        internal VectorSettings SortResource
        {
            get { return this.fontCache; }
        }

        internal VectorSettings InsertServer
        {
            get { return this.categoryLength; }
        }

        internal int InsertSolution
        {
            get { return this.fontPosition; }
        }

        internal ControlFactory[] ResolveBitmap
        {
            get { return this.pathMap; }
        }

        internal VectorDictionary[][] ProcessGroup
        {
            get { return this.currentReason; }
        }

        internal static DomainLoader LoadGroup(Stream activeUserData)
        {
            long startPosition = activeUserData.Position;
            DomainLoader hStyle = new DomainLoader();

            hStyle.rootLog = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort scriptOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort languageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            hStyle.fontPosition = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort classDef1Offset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort coverageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);

            if (scriptOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + scriptOffset, SeekOrigin.Begin);
                hStyle.fontCache = VectorSettings.LoadGroup(activeUserData);
            }
            if (languageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + languageOffset, SeekOrigin.Begin);
                hStyle.categoryLength = VectorSettings.LoadGroup(activeUserData);
            }
            if (classDef1Offset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + classDef1Offset, SeekOrigin.Begin);
                hStyle.pathMap = AspectStack.LoadGroup(activeUserData);
            }
            if (coverageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                // The entry table holds a 16-bit row count followed directly by rows × columns
                // 16-bit offsets, with no per-row header.
                ushort completeSelection = ExitBitmap(activeUserData, ref hStyle.isValid);
                // Checks that the offset block fits in the remaining stream before allocating,
                // using long arithmetic. For example, 50 rows × 6 columns needs 600 bytes; if it
                // does not fit, the table is marked invalid and no rows are built.
                if ((long)completeSelection * hStyle.fontPosition * 2 > activeUserData.Length - activeUserData.Position)
                {
                    hStyle.isValid = false;
                    completeSelection = 0;
                }
                // Row-major flat list: row r, column c is at r × fontPosition + c.
                ushort[] searchCounter = new ushort[completeSelection * hStyle.fontPosition];

                UncheckNode(activeUserData, searchCounter, ref hStyle.isValid);
                hStyle.currentReason =new VectorDictionary[completeSelection][];

                for (int sectionToken = 0; sectionToken < completeSelection; ++sectionToken)
                {
                    hStyle.currentReason[sectionToken] = new VectorDictionary[hStyle.fontPosition];
                    for (int classCacheAvailable = 0; classCacheAvailable < hStyle.fontPosition; ++classCacheAvailable)
                    {
                        // A zero offset leaves the cell null. Other offsets are relative to the
                        // entry table at startPosition + coverageOffset.
                        if (searchCounter[sectionToken * hStyle.fontPosition + classCacheAvailable] != 0)
                        {
                            long scopeStamp = activeUserData.Seek(startPosition + coverageOffset + searchCounter[sectionToken * hStyle.fontPosition + classCacheAvailable], SeekOrigin.Begin);
                            hStyle.currentReason[sectionToken][classCacheAvailable] = VectorDictionary.LoadGroup(activeUserData);
                        }
                    }
                }

            }

            return hStyle;
        }

        /// <summary>
        /// Returns null for a row or column past the end. Callers must pass non-negative indices,
        /// and coverageOffset must have been nonzero, since otherwise currentReason is never
        /// created.
        /// </summary>
        internal VectorDictionary EnableActivator(int activeUserData, int generatorHandle)
        {
            VectorDictionary hStyle = null;
            if (activeUserData < this.currentReason.Length)
            {
                if (this.currentReason[activeUserData] != null && generatorHandle < this.currentReason[activeUserData].Length)
                {
                    hStyle = this.currentReason[activeUserData][generatorHandle];
                }
            }
            return hStyle;
        }

        /// <summary>
        /// Forwards to fontCache, which exists only if scriptOffset was nonzero.
        /// </summary>
        internal override bool FormatConnection(int activeUserData)
        {
            return this.fontCache.FormatConnection(activeUserData);
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131732);
        }
    }
}
