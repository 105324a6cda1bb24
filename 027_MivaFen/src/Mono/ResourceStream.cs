/*
 * Parses a ResourceStream subtable into a two-level table of VectorDictionary entries and answers
 * row/column lookups. Six 16-bit header values are read in order; the third, classDef2Offset,
 * serves as the column count for the entry table. Two VectorSettings, a ControlFactory array and
 * the entry table are then loaded by absolute seeks from the subtable start, each only when its
 * offset is nonzero. SearchOutline indexes the table, and FormatConnection forwards to the first
 * VectorSettings.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ResourceStream : BuilderScope
    {
        protected ushort rootLog;
        private VectorSettings propStoreDisposed;
        private VectorSettings lineDisposed;
        private ControlFactory[] uriPosition;
        /// <summary>
        /// Indexed [row][column] with classDef2Offset columns per row. A null cell marks a zero
        /// stored offset.
        /// </summary>
        private VectorDictionary[][] childSession;

        public ResourceStream()
        {
        }

        internal ushort SelectConfig
        {
            get { return this.rootLog; }
            set { this.rootLog = value; }
        }

        internal VectorSettings PublishCommand
        {
            get { return this.propStoreDisposed; }
        }

        internal VectorSettings OpenActivity
        {
            get { return this.lineDisposed; }
        }

        internal ControlFactory[] SaveWindow
        {
            get { return this.uriPosition; }
        }

        internal VectorDictionary [][] RebuildReference
        {
            get { return this.childSession; }
        }

        internal static ResourceStream LoadGroup(Stream activeUserData)
        {
            long startPosition = activeUserData.Position;
            ResourceStream hStyle = new ResourceStream();

            hStyle.rootLog = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort scriptOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort languageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort classDef2Offset = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort classDef1Offset = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort coverageOffset = ExitBitmap(activeUserData, ref hStyle.isValid);

            if (scriptOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + scriptOffset, SeekOrigin.Begin);
                hStyle.propStoreDisposed = VectorSettings.LoadGroup(activeUserData);
            }
            if (languageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + languageOffset, SeekOrigin.Begin);
                hStyle.lineDisposed = VectorSettings.LoadGroup(activeUserData);
            }
            if (classDef1Offset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + classDef1Offset, SeekOrigin.Begin);
                hStyle.uriPosition = AspectStack.LoadGroup(activeUserData);
            }
            if (coverageOffset > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                // The entry table holds a 16-bit row count followed directly by rows ×
                // classDef2Offset 16-bit offsets.
                ushort completeSelection = ExitBitmap(activeUserData, ref hStyle.isValid);
                // Checks that the offset block fits in what remains of the stream, using long
                // arithmetic. For example, 20 rows × 5 columns needs 200 bytes; if it does not
                // fit, the table is marked invalid and built with no rows.
                if ((long)completeSelection * classDef2Offset * 2 > activeUserData.Length - activeUserData.Position)
                {
                    hStyle.isValid = false;
                    completeSelection = 0;
                }
                // Row-major: row r, column c is at r × classDef2Offset + c. With 5 columns, row 1
                // column 2 is index 7.
                ushort[] searchCounter = new ushort[completeSelection * classDef2Offset];

                UncheckNode(activeUserData, searchCounter, ref hStyle.isValid);
                hStyle.childSession = new VectorDictionary[completeSelection][];

                for (int sectionToken = 0; sectionToken < completeSelection; ++sectionToken)
                {
                    hStyle.childSession[sectionToken] = new VectorDictionary[classDef2Offset];
                    for (int classCacheAvailable = 0; classCacheAvailable < classDef2Offset; ++classCacheAvailable)
                    {
                        // A zero offset leaves the cell null. Other offsets are added to the entry
                        // table's start, startPosition + coverageOffset.
                        if (searchCounter[sectionToken * classDef2Offset + classCacheAvailable] != 0)
                        {
                            long scopeStamp = activeUserData.Seek(startPosition + coverageOffset + searchCounter[sectionToken * classDef2Offset + classCacheAvailable], SeekOrigin.Begin);
                            hStyle.childSession[sectionToken][classCacheAvailable] = VectorDictionary.LoadGroup(activeUserData);
                       }
                    }
                }
            }

            return hStyle;
        }

        /// <summary>
        /// Returns null when the row or column is past the end. Indices must be non-negative, and
        /// childSession exists only if coverageOffset was nonzero.
        /// </summary>
        internal VectorDictionary SearchOutline (int activeUserData, int generatorHandle)
        {
            VectorDictionary hStyle = null;
            if (activeUserData < this.childSession.Length)
            {
                if (this.childSession[activeUserData]!=null)
                {
                    if (generatorHandle < this.childSession[activeUserData].Length)
                    {
                        hStyle = this.childSession[activeUserData][generatorHandle];
                    }
                }
            }
            return hStyle;
        }

        /// <summary>
        /// Uses propStoreDisposed, the VectorSettings loaded from scriptOffset. It is null when
        /// that offset was zero.
        /// </summary>
        internal override bool FormatConnection(int activeUserData)
        {
            return this.propStoreDisposed.FormatConnection(activeUserData);
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131906);
        }
    }
}
