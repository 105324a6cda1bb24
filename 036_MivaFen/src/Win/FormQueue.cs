/*
 * Decodes a JBIG2 stream from a PDF into a page bitmap. The constructor decodes any JBIG2Globals
 * stream from the decode parameters once, into a context that each page decode then receives.
 * ConnectActivity feeds the whole input to ActionFactory, finishes the page and writes its bytes
 * to the output with every bit inverted.
 */
using System.IO;
using System.Linq;
using System.Drawing;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class FormQueue
    {
        private DeviceTree globalsDecoder;

        internal FormQueue(PdfCosDictionary decodeParms)
        {
            this.globalsDecoder = null;
            if (decodeParms != null)
            {
                var globalsStream = decodeParms[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globalsStream != null)
                {
                    byte[] globals = (globalsStream.DecodedStream as PdfBlockStream).ToArray();
                    this.globalsDecoder = ActionFactory.InsertMethod(MemorySettings.lastFont, null);
                    ActionFactory.OrderDockingPane(this.globalsDecoder, globals);
                }
            }
        }

        internal PdfBlockStream ConnectActivity(Stream input)
        {
            PdfBlockStream ret = new PdfBlockStream();
            ConnectActivity(input, ret);
            return ret;
        }

        internal void ConnectActivity(Stream input, PdfStream output)
        {
            // The input is read into one array sized by input.Length, using a single Read call.
            byte[] jb2 = new byte[input.Length];
            int res = input.Read(jb2, 0, jb2.Length);

            DeviceTree decoder = ActionFactory.InsertMethod(MemorySettings.lastFont, this.globalsDecoder);
            int decodeResult = ActionFactory.OrderDockingPane(decoder, jb2);
            int pageResult = ConditionLayout.DisconnectFile(decoder);
            IconConverter bdata = ConditionLayout.IncreaseSelection(decoder);

            // XOR with 0xff flips every bit, e.g. 0x0F becomes 0xF0.
            for (int i = 0; i < bdata.propStoreHeader.Length; i++)
                bdata.propStoreHeader[i] = (byte)(bdata.propStoreHeader[i] ^ 0xff);

            output.Write(bdata.propStoreHeader, 0, bdata.propStoreHeader.Length);

            // The output is rewound for the caller.
            output.Position = 0;
        }
    }
}
