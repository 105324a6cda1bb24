/*
 * Reads a subtable's format word, rewinds two bytes, and passes the stream to the format-1 or
 * format-2 parser. Any other format, or a failed read, returns null. The fields are filled by
 * those subclass parsers. DisconnectTemplate and SplitQueue both delegate to rootAddress.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// lookup structure
    /// </summary>
    internal class DriveTable : MivaFen.Uwp.AspectDictionary
    {
        /// <summary>
        /// Format number, filled by the subclass parsers. Unlike BitmapContext, ClearDirectory here
        /// does not set it.
        /// </summary>
        protected ushort valuesHeader;

        /// <summary>
        /// Two signed values that WindowInvoker reads from its header and passes to each record it
        /// parses.
        /// </summary>
        protected short namesInitialized;
        protected short urlInstance;
        
        /// <summary>
        /// Set by a subclass parser only when its offset is non-zero. Both delegating methods
        /// dereference it.
        /// </summary>
        protected MivaFen.Uwp.ActivatorScope rootAddress;

        public DriveTable()
            : base()
        {
        }

        internal ushort JoinConfig
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader= value; }
        }

        new internal static DriveTable ClearDirectory(System.IO.Stream captionPosition)
        {
            long issueMap = captionPosition.Position;

            DriveTable result = null;

            bool valid = true;

            ushort positionCount = OtfTable.ReplaceStream(captionPosition, ref valid);

            if (valid)
            {
                // move back
                long connectionCount = captionPosition.Seek(-2, System.IO.SeekOrigin.Current);

                switch (positionCount)
                {
                    case 1:
                        result = MivaFen.Uwp.DirectoryToken.ToggleCommand(captionPosition);
                        break;
                    case 2:
                        result = MivaFen.Uwp.WindowInvoker.ExtractPane(captionPosition);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns whatever rootAddress reports for the value, with no check of its own.
        /// </summary>
        internal override bool DisconnectTemplate(int captionPosition)
        {
            return this.rootAddress.DisconnectTemplate(captionPosition);
        }

        internal int SplitQueue(int captionPosition)
        {
            return this.rootAddress.InsertTemplate(captionPosition);
        }
    }
}
