/*
 * Reads a positioned point record in the OpenType anchor layout from a stream and returns its
 * coordinates. CopyPage reads a format number, then signed x and y values, then a tail whose size
 * depends on the format, threading one validity flag through every read. RebuildMethod later turns
 * the stored x and y into doubles.
 */
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    class DockingPaneLayout : OtfTable
    {
        private ushort format;
        private short x;
        private short y;
        private ushort anchorPoint;

        internal short DeployBuilder
        {
            get { return this.x; }
        }

        internal short RemoveContext
        {
            get { return this.y; }
        }

        internal static DockingPaneLayout CopyPage(Stream stream)
        {
            DockingPaneLayout anchor = new DockingPaneLayout();

            // The format must be read first because it decides how many fields follow: format 2
            // has one extra ushort, and format 3 has two.
            anchor.format = SplitComponent(stream, ref anchor.isValid);
            anchor.x = TestXmlFile(stream, ref anchor.isValid);
            anchor.y = TestXmlFile(stream, ref anchor.isValid);

            if (anchor.format == 2)
            {
                anchor.anchorPoint = SplitComponent(stream, ref anchor.isValid);
            }
            else if (anchor.format == 3)
            {
                // Format 3's two trailing values are read and discarded only so that the stream
                // ends up just past the record.
                SplitComponent(stream, ref anchor.isValid);
                SplitComponent(stream, ref anchor.isValid);
            }

            return anchor;
        }

        /// <summary>
        /// Formats 1, 2 and 3 all give the stored x and y unchanged, so a stored x of -120 comes
        /// out as -120.0. Any other format, such as 0 or 4, is accepted by CopyPage but throws
        /// NotSupportedException here.
        /// </summary>
        internal void RebuildMethod(OtfFont font, out double x, out double y)
        {
            switch (this.format)
            {
                case 1:
                    x = (double)this.x;
                    y = (double)this.y;
                    break;
                case 2:
                    x = (double)this.x;
                    y = (double)this.y;
                    break;
                case 3:
                    x = (double)this.x;
                    y = (double)this.y;
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }
}
