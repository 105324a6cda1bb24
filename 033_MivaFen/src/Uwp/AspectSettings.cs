/*
 * Holds one glyph's metrics read as eight single bytes: height and width, then a signed bearing
 * pair and an unsigned advance for horizontal layout, then the same three for vertical layout. The
 * constructor only sets the tag, and DetachImage is the only code that fills the fields. The eight
 * read-only properties return the bytes unchanged. Reads run strictly in sequence from the current
 * position, so the caller must seek to the record first, and the stream is left after the last
 * byte read.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class AspectSettings : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private byte height;
        private byte width;
        private sbyte horizontalBearingX;
        private sbyte horizontalBearingY;
        private byte horizontalAdvance;
        private sbyte verticalBearingX;
        private sbyte verticalBearingY;
        private byte verticalAdvance;
        internal AspectSettings() {
            // Same tag value that XmlFileContext sets. DetachImage leaves it unchanged.
            tag = 1128418371;
        }
        
        internal byte BuildPage {
            get {
                return height;
            }
        }
        
        internal byte RemoveEmulator {
            get {
                return width;
            }
        }
        
        internal sbyte FindPage {
            get {
                return horizontalBearingX;
            }
        }
        
        internal sbyte RegisterView {
            get {
                return horizontalBearingY;
            }
        }
        
        internal byte ConnectDatabase {
            get {
                return horizontalAdvance;
            }
        }
        
        internal sbyte DetachClient {
            get {
                return verticalBearingX;
            }
        }
        
        internal sbyte CloneStore {
            get {
                return verticalBearingY;
            }
        }
        
        internal byte ViewMenuItem {
            get {
                return verticalAdvance;
            }
        }
        
        internal static AspectSettings DetachImage(System.IO.Stream stream, uint length) {
            long start = stream.Position;
            AspectSettings metrics = new AspectSettings();
            // A length of 0 skips the bounds check. Otherwise IsValid records whether start plus
            // length fits in the stream; for example, start 100, length 8 and a stream of 105
            // bytes give false.
            if ((length > 0)) {
                metrics.IsValid = ((start + length) 
                            <= stream.Length);
            }
            // Each helper gets isValid by reference so it can change the flag. The field order
            // here is the byte order in the stream, so it must not be rearranged.
            metrics.height = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            metrics.width = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            // The cast reinterprets the raw byte as signed, so 246 becomes -10 while 10 stays 10.
            metrics.horizontalBearingX = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.horizontalBearingY = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.horizontalAdvance = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            metrics.verticalBearingX = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.verticalBearingY = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.verticalAdvance = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            return metrics;
        }
    }
}
