/*
 * Holds five single-byte glyph metrics: height, width, a signed bearing pair and an advance.
 * DetachImage reads them in that order from the current stream position and is the only code that
 * fills them. It is the shorter form of the record AspectSettings reads, without separate vertical
 * values.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class XmlFileContext : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private byte height;
        private byte width;
        private sbyte bearingX;
        private sbyte bearingY;
        private byte advance;
        internal XmlFileContext() {
            // Same tag value as AspectSettings.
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
        
        internal sbyte ChangeDeployment {
            get {
                return bearingX;
            }
        }
        
        internal sbyte CopyAddin {
            get {
                return bearingY;
            }
        }
        
        internal byte UnregisterStream {
            get {
                return advance;
            }
        }
        
        internal static XmlFileContext DetachImage(System.IO.Stream stream, uint length) {
            long start = stream.Position;
            XmlFileContext metrics = new XmlFileContext();
            // A length of 0 skips the check. Otherwise IsValid says whether start plus length
            // stays within the stream.
            if ((length > 0)) {
                metrics.IsValid = ((start + length) 
                            <= stream.Length);
            }
            metrics.height = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            metrics.width = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            metrics.bearingX = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.bearingY = ((sbyte)(OtfTable.ReplaceTeltanex(stream, ref metrics.isValid)));
            metrics.advance = OtfTable.ReplaceTeltanex(stream, ref metrics.isValid);
            return metrics;
        }
    }
}
