/*
 * Wraps a PDF action dictionary whose /S is JavaScript and keeps its script in the /JS entry as a
 * stream. The loading constructor turns a /JS string into a stream, so Script only ever has to
 * read a PdfCosStream. Script's setter encodes text as UTF-16BE with a byte order mark and
 * Flate-compresses it when the bytes exceed 64. Reading takes the decoded bytes and turns them
 * back into text.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfJavaScriptAction : PdfAction
        {
        #region Constructors
        public PdfJavaScriptAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.JavaScript;
            }


        internal PdfJavaScriptAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            // A /JS that is already a stream is kept as is; only a string or missing value is
            // moved into a new stream.
            PdfCosStream js = (cosAction[PdfNames.JS] as PdfCosStream);
            if (js == null)
                {
                js = new PdfCosStream();
                string str = cosAction.GetKeyValueAsString("/JS", "");
                if (str != "")
                    {
                    // Prepending (char)0xFEFF puts a byte order mark first, so the bytes start FE
                    // FF; a 10-character script gives 2 + 20 = 22 bytes.
                    byte[] bytes = System.Text.Encoding.BigEndianUnicode.GetBytes((char)0xFEFF + str);
                    // The limit counts the mark too: 31 characters give 64 bytes and stay raw,
                    // while 32 give 66 and are compressed.
                    if (bytes.Length > 64)
                        {
                        js.InternalStream = MivaFen.NetCore.StreamFilters.FlateEncode(new System.IO.MemoryStream(bytes));
                        js[PdfNames.Filter] = PdfNames.FlateDecode;
                        }
                    else
                        js.Stream = bytes;
                    }
                // An empty or missing /JS string still leaves an empty stream under /JS.
                cosAction[PdfNames.JS] = js;
                }
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets script of PdfJavaScriptAction.
        /// </summary>
        public string Script
            {
            get
                {
                PdfCosStream js = (CosAction[PdfNames.JS] as PdfCosStream);
                if (js == null)
                    {
                    return "";
                    }
                // DecodedStream yields bytes with any filter undone, so compressed and raw scripts
                // are read the same way.
                byte[] b = (js.DecodedStream as PdfBlockStream).ToArray();
                return MivaFen.NetCore.PdfStreamLiteralValue.DecodeString(b, 0, b.Length);
                }
            set
                {
                if (value == null)
                    {
                    value = "";
                    }

                PdfCosStream js = (CosAction[PdfNames.JS] as PdfCosStream);
                if (js == null)
                    {
                    js = new PdfCosStream();
                    CosAction[PdfNames.JS] = js;
                    }
                // The setter uses the same encoding and the same 64-byte limit as the loading
                // constructor.
                byte[] bytes = System.Text.Encoding.BigEndianUnicode.GetBytes((char)0xFEFF + value);
                if (bytes.Length > 64)
                    {
                    js.InternalStream = MivaFen.NetCore.StreamFilters.FlateEncode(new System.IO.MemoryStream(bytes));
                    js[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                else
                    {
                    // Short scripts get a fresh raw buffer; the FlateDecode filter set by an
                    // earlier long value is removed here.
                    js[PdfNames.Filter] = null;
                    js.InternalStream = new PdfBlockStream();
                    js.InternalStream.Write(bytes, 0, bytes.Length);
                    }
                }
            }

        #endregion


        }
    }
