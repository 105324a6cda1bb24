/*
 * Reads three marked segments from a stream and concatenates their bodies into one PdfBlockStream,
 * returning each segment's declared length through segmentLengths. Every segment header is the
 * byte 128, a type byte (1, 2, then 1) and a four-byte length; any mismatch throws.
 */
namespace MivaFen.Win {
    using MivaFen.Core;

    // internal class
    internal class ContextProvider {
        public ContextProvider() {
        }
        internal static PdfBlockStream AttachEditor(System.IO.Stream stream, out int[] segmentLengths) {
            int totalLength = (int)stream.Length;
            int length = 0;
            PdfBlockStream output = new PdfBlockStream();
            segmentLengths = new int[3];
            byte[] segmentTypes = new byte[] {
                1, 2, 1
            };
            for (int segment = 0; segment < 3; segment++) {
                if (stream.ReadByte() != 128) {
                    throw new System.Exception(ProcessAttribute.JoinLine(75415) + segment.ToString() + ProcessAttribute.JoinLine(75432));
                }
                if (stream.ReadByte() != segmentTypes[segment]) {
                    throw new System.Exception(ProcessAttribute.JoinLine(75415) + segment.ToString() + ProcessAttribute.JoinLine(75505));
                }
                // The length is assembled low byte first, so bytes 0x10 0x02 0x00 0x00 give 0x0210
                // = 528.
                length = stream.ReadByte();
                length += stream.ReadByte() << 8;
                length += stream.ReadByte() << 16;
                length += stream.ReadByte() << 24;
                segmentLengths[segment] = length;
                int count = length;
                // The last body runs to the end of the stream, where 18 is the three 6-byte
                // headers. With a total of 1000 and lengths 400 and 500, it copies 82 bytes, while
                // segmentLengths[2] keeps the declared value.
                if (segment == 2) {
                    count = totalLength - 18 - segmentLengths[0] - segmentLengths[1];
                }
                if (count < 0 || count > totalLength - stream.Position) {
                    throw new System.Exception("Invalid length of segment " + segment.ToString() + ".");
                }
                byte[] buffer = new byte[count];
                stream.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, count);
            }
            return output;
        }
    }
}
