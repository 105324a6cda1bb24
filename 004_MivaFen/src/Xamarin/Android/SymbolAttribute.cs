/*
 * Decodes image data through SymbolStack and LineProvider and returns the result as a
 * PdfBlockStream with every byte inverted. The constructor optionally prepares a globals decoder
 * from a JBIG2Globals stream, and each ReduceServer call seeds a fresh decoder with it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents a JBIG2 decode filter.
    /// </summary>
    class SymbolAttribute
    {
        WindowService globalsDecoder;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolAttribute"/> class.
        /// </summary>
        /// <param name="parameters"></param>
        internal SymbolAttribute(PdfCosDictionary parameters)
        {
            // Stays null when parameters is null or has no JBIG2Globals stream, and ReduceServer
            // then seeds with null.
            globalsDecoder = null;
            if (parameters != null)
            {
                PdfCosStream globals = parameters[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globals != null)
                {
                    var helper1 = (globals.DecodedStream as PdfBlockStream);
                    var input = helper1.DeleteFile();

                    this.globalsDecoder = SymbolStack.HideTeltanex(ToolbarEventArgs.fontDisposed, null);
                    int num = SymbolStack.SelectAssembly(this.globalsDecoder, input);
                }
            }
        }

        internal PdfBlockStream ReduceServer(Stream input)
        {
            // Sized from input.Length, so the stream must report its length.
            byte[] filter = new byte[input.Length];
            int res = input.Read(filter, 0, filter.Length);

            var decoder = SymbolStack.HideTeltanex(ToolbarEventArgs.fontDisposed, globalsDecoder);
            int num = SymbolStack.SelectAssembly(decoder, filter);

            int code = LineProvider.FindMethod(decoder);
            var func = LineProvider.ReduceSelection(decoder);

            // XOR with 0xFF flips every bit, e.g. 0x0F becomes 0xF0 and 0x00 becomes 0xFF.
            for (int i = 0; i < func.propStoreCache.Length; i++)
            {
                func.propStoreCache[i] = (byte)(func.propStoreCache[i] ^ 0xFF);
            }

            PdfBlockStream result = new PdfBlockStream();
            result.Write(func.propStoreCache, 0, func.propStoreCache.Length);

            return result;
        }
    }
}
