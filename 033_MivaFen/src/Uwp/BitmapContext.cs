/*
 * Reads a subtable's format word, rewinds two bytes, and passes the stream to one of three
 * format-specific parsers for formats 1, 2 and 3. The caller's StubManager and the format number
 * are then copied onto the returned object. The result is null when the read fails or the format
 * is not 1–3.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// lookup table
    /// </summary>
    internal class BitmapContext : AspectDictionary
    {
        /// <summary>
        /// Holds the format number read by ClearDirectory. It is written only after a parser has
        /// returned an object.
        /// </summary>
        protected ushort valuesHeader;
        private MivaFen.Uwp.StubManager keywordsID;
        public BitmapContext()
        {
        }

        internal ushort JoinConfig
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader= value; }
        }

        protected MivaFen.Uwp.StubManager SearchCondition
        {
            get { return this.keywordsID; }
            set { this.keywordsID = value; }
        }

        new internal static BitmapContext ClearDirectory(System.IO.Stream captionPosition, MivaFen.Uwp.StubManager syncObject)
        {
            long password = captionPosition.Position;

            BitmapContext result = null;

            bool valid = true;

            // Failure of the read is reported through valid, which decides whether any parser
            // runs.
            ushort issueInstance = OtfTable.ReplaceStream(captionPosition, ref valid);

            if (valid)
            {
                // move back
                long connectionCount = captionPosition.Seek(-2, System.IO.SeekOrigin.Current);

                switch (issueInstance)
                {
                    case 1: // Single
                        result = MivaFen.Uwp.EditorLoader.ToggleCommand(captionPosition);
                        break;
                    case 2: // Multiple
                        result = MivaFen.Uwp.XmlFileResolver.ExtractPane(captionPosition);
                        break;
                    case 3:
                        result = MivaFen.Uwp.AssistantStack.EditBookmark(captionPosition);
                        break;
                    default:
                        break;
                }
            }

            // Null results from unknown formats or failed reads pass through with nothing
            // assigned.
            if (result != null)
            {
                result.keywordsID = syncObject;
                result.valuesHeader = issueInstance;
            }

            return result;
        }

        /// <summary>
        /// Returns null for every input, so a caller chaining arrays through this object gets null.
        /// </summary>
        internal override ushort[] InsertQueue(params ushort[] captionPosition)
        {
            return null;
        }

        public override string ToString()
        {
            return "Chaining context lookup";
        }       
    }
}
