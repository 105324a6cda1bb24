/*
 * Base type for the glyph-to-offset subtables. ReplaceProcess reads a shared header and then picks
 * a concrete subclass by the header's DeleteIcon value. The header is attached to the result
 * afterwards, so every subclass can reach it through ViewTeltanex. Subclasses override
 * OpenEmulator to map a glyph to its offset; the base version always returns 0.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class DriveDesigner
        : OtfTable
    {
        protected XmlFileAttribute sessionDisposed;

        internal DriveDesigner()
        { }

        internal XmlFileAttribute ViewTeltanex
        {
            get { return this.sessionDisposed; }
        }

        /// <summary>
        /// glyphCount is passed only to the two layouts whose arrays are sized by it. An unknown
        /// kind returns null, and the header bytes have still been consumed.
        /// </summary>
        internal static DriveDesigner ReplaceProcess(Stream stream, uint glyphCount)
        {
            DriveDesigner ltsub = null;
            XmlFileAttribute head = XmlFileAttribute.ReplaceProcess(stream, 0);

            switch (head.DeleteIcon)
            {
                case 1:
                    ltsub = ReferenceOptions.ReplaceProcess(stream, glyphCount);
                    break;
                case 2:
                    ltsub = AssistantFactory.ReplaceProcess(stream);
                    break;
                case 3:
                    ltsub = EditorAttribute.ReplaceProcess(stream, glyphCount);
                    break;
                case 4:
                    ltsub = OptionsContext.ReplaceProcess(stream);
                    break;
                case 5:
                    ltsub = MenuItemEventArgs.ReplaceProcess(stream);
                    break;
                default:
                    break;
            }
            if (ltsub != null)
                ltsub.sessionDisposed = head;
            return ltsub;
        }

        /// <summary>
        /// firstGlyphId lets range-based subclasses turn a glyph id into an array index.
        /// </summary>
        internal virtual uint OpenEmulator(ushort glyphId, ushort firstGlyphId)
        {
            return 0;
        }
    }
}
