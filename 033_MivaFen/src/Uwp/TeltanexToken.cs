/*
 * Reads a format word and passes the stream to the format-1 parser or to ClientLoader. It does not
 * rewind, so each parser starts just after the format word. An unknown format returns null.
 * DeleteDeployment returns -1 here, and subclasses such as ClientLoader override it with a lookup.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// The class definition table
    /// </summary>
    internal class TeltanexToken : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        protected ushort valuesHeader;

        public TeltanexToken()
        {
            
        }

        internal ushort JoinConfig
        {
            get { return this.valuesHeader; }
            set { this.valuesHeader= value; }
        }

        internal static TeltanexToken ClearDirectory(System.IO.Stream captionPosition)
        {
            bool valid = true;

            TeltanexToken result = null;

            // The stream is left after the format word, which is where ClientLoader.ExtractPane
            // expects its count.
            int issueDatabase = OtfTable.ReplaceStream(captionPosition, ref valid);

            switch (issueDatabase)
            {
                case 1:
                    result = MemoryDesigner.ToggleCommand(captionPosition);
                    break;
                case 2:
                    result = ClientLoader.ExtractPane(captionPosition);
                    break;
                default:
                    valid = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// -1 is the no-match value that ClientLoader also returns when no range holds the input.
        /// </summary>
        internal virtual int DeleteDeployment(int captionPosition)
        {
            return -1;
        }

    }
}
