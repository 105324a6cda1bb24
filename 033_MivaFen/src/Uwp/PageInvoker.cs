/*
 * Parses a subtable's format word and five header words, then follows each non-zero offset from
 * the subtable's start. Two offsets lead to ActivatorScope tables and one to a NodeManager array.
 * The last leads to a matrix of TeltanexInfo records with localInstance columns. A zero offset
 * leaves its field null. CleanQueue reads the matrix with range checks, and DisconnectTemplate
 * delegates to the first ActivatorScope.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// mark-to-mark lookup
    /// </summary>
    internal class PageInvoker : AspectDictionary
    {
        protected ushort valuesHeader;
        private ActivatorScope versionAvailable;
        private ActivatorScope activeNode;
        private ConfigSerializer[] previousOutput;
        /// <summary>
        /// Rows come from the count at linkManager and columns from localInstance. A slot stays
        /// null where its offset was 0.
        /// </summary>
        private TeltanexInfo[][] firstSession;

        public PageInvoker()
        {
        }

        internal ushort JoinConfig
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader= value; }
        }

        internal ActivatorScope DisableFunction
        {
            get { return this.versionAvailable; }
        }

        internal ActivatorScope EnableBitmap
        {
            get { return this.activeNode; }
        }

        internal ConfigSerializer[] ListResource
        {
            get { return this.previousOutput; }
        }

        internal TeltanexInfo[][] CloneDomain
        {
            get { return this.firstSession; }
        }

        new internal static PageInvoker ClearDirectory(System.IO.Stream captionPosition)
        {
            // The subtable's start, to which the four header offsets are added.
            long lookupMap = captionPosition.Position;

            PageInvoker result = new PageInvoker();

            result.valuesHeader = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

            ushort selectionInstance = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort pageManager = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            // This word is not an offset but the column count of the matrix read at linkManager.
            ushort localInstance = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort activatorLength = OtfTable.ReplaceStream(captionPosition, ref result.isValid);
            ushort linkManager = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

            if (selectionInstance > 0)
            {
                long connectionCount = captionPosition.Seek(lookupMap + selectionInstance, System.IO.SeekOrigin.Begin);

                result.versionAvailable = MivaFen.Uwp.ActivatorScope.ClearDirectory(captionPosition);
            }

            if (pageManager > 0)
            {
                long connectionCount = captionPosition.Seek(lookupMap + pageManager, System.IO.SeekOrigin.Begin);

                result.activeNode = MivaFen.Uwp.ActivatorScope.ClearDirectory(captionPosition);
            }

            if (activatorLength > 0)
            {
                long connectionCount = captionPosition.Seek(lookupMap + activatorLength, System.IO.SeekOrigin.Begin);

                result.previousOutput = MivaFen.Uwp.NodeManager.ClearDirectory(captionPosition);
            }

            if (linkManager > 0)
            {
                long connectionCount = captionPosition.Seek(lookupMap + linkManager, System.IO.SeekOrigin.Begin);

                ushort commandCount = OtfTable.ReplaceStream(captionPosition, ref result.isValid);

                // The matrix offsets need 2 bytes each, so 3 rows of 2 columns need 12 bytes. The
                // long cast keeps 65535 * 65535 * 2 from overflowing int. When too few bytes
                // remain, the subtable is marked invalid and no rows are read.
                if ((long)commandCount * localInstance * 2 > captionPosition.Length - captionPosition.Position)
                {
                    result.isValid = false;
                    commandCount = 0;
                }

                ushort[] referenceInstance = new ushort[commandCount * localInstance];

                // The offsets are read row by row, straight after the row count.
                QuoteAssistant(captionPosition, referenceInstance, ref result.isValid);

                result.firstSession = new MivaFen.Uwp.TeltanexInfo[commandCount][];

                for (int i = 0; i < commandCount; i++)
                {
                    result.firstSession[i] = new MivaFen.Uwp.TeltanexInfo[localInstance];

                    for (int j = 0; j < localInstance; j++)
                    {
                        // Entry offsets are relative to the matrix table, not the subtable. With
                        // lookupMap 500, linkManager 40 and an entry of 10, the seek goes to 550.
                        if (referenceInstance[i * localInstance + j] != 0)
                        {
                            long elementLength = captionPosition.Seek(lookupMap + linkManager + referenceInstance[i * localInstance + j], System.IO.SeekOrigin.Begin);

                            result.firstSession[i][j] = MivaFen.Uwp.TeltanexInfo.ClearDirectory(captionPosition);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the row is past the end, the row is null, or the column is past the
        /// row's end.
        /// </summary>
        internal TeltanexInfo CleanQueue(int captionPosition, int syncObject)
        {
            TeltanexInfo result = null;

            if (captionPosition < this.firstSession.Length)
            {
                if (this.firstSession[captionPosition] != null && syncObject < this.firstSession[captionPosition].Length)
                {
                    result = this.firstSession[captionPosition][syncObject];
                }
            }

            return result;
        }

        /// <summary>
        /// Delegates to the first ActivatorScope, which is null when its offset was zero.
        /// </summary>
        internal override bool DisconnectTemplate(int captionPosition)
        {
            return this.versionAvailable.DisconnectTemplate(captionPosition);
        }

        public override string ToString()
        {
            return "Mark-to-Mark attachment lookup - format 1";
        }       
    }
}
