/*
 * Keeps a JavaScript action's script as a stream under JS, encoded as UTF-16 big-endian with a
 * leading byte order mark. Encodings longer than 64 bytes go through Filter.RemoveStream with
 * Filter set to FlateDecode; shorter ones are stored as raw bytes. The reading constructor
 * converts a non-stream JS entry into such a stream and stores it back, the Script setter
 * re-encodes into the stream, and the getter reads it back through DecodedStream and
 * QuoteSolution.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Actions
{
    public class PdfJavaScriptAction : PdfAction
    {
        /// <summary>
        /// Creates instance of JavaScript action.
        /// </summary>
        public PdfJavaScriptAction() : base(PdfActionType.JavaScript)
        {
            CosAction[PdfNames.S] = PdfNames.JavaScript;
        }

        /// <summary>
        /// Starts its own map, so wrappers built from this action's Next chain are not shared with
        /// any other parse.
        /// </summary>
        internal PdfJavaScriptAction(PdfCosDictionary cosAction) : this(cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {
        }

        internal PdfJavaScriptAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.JavaScript, cosAction, processedActions)
        {
            // A JS entry that is already a stream is left untouched; only other values are
            // converted.
            PdfCosStream cosStream = cosAction[PdfNames.JS] as PdfCosStream;

            if (cosStream == null)
            {
                cosStream = new PdfCosStream();

                string script = cosAction.NavigateControl(PdfNames.JS, "");

                // When the script comes back empty, the new stream stays empty but is still stored
                // under JS, so JS is a stream from then on.
                if (script != "")
                {
                    byte[] contentBuffer = Encoding.BigEndianUnicode.GetBytes("\uFEFF" + script);

                    // The prefix adds 2 bytes and each script character adds 2. A 31-character
                    // script gives exactly 64 bytes and is stored uncompressed, while 32
                    // characters give 66 bytes and take the FlateDecode branch.
                    if (contentBuffer.Length > 64)
                    {
                        cosStream.InternalStream = Filter.RemoveStream(new System.IO.MemoryStream(contentBuffer));
                        // The Filter entry is written together with the RemoveStream output so
                        // that the stream's data and its filter name stay paired.
                        cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        // The reading constructor fills short content through Stream, whereas the
                        // setter writes into a fresh InternalStream.
                        cosStream.Stream = contentBuffer;
                    }
                }

                cosAction[PdfNames.JS] = cosStream;
            }
        }

        /// <summary>
        /// Gets or sets JavaScript code.
        /// </summary>
        public string Script
        {
            get
            {
                PdfCosStream cosStream = CosAction[PdfNames.JS] as PdfCosStream;

                if (cosStream == null)
                {
                    // A JS entry that is not a stream reads as an empty script.
                    return "";
                }

                // The whole buffer, including the two byte-order-mark bytes, is passed on to
                // QuoteSolution.
                byte[] buffer = (cosStream.DecodedStream as PdfBlockStream).ToArray();

                return MivaFen.Xamarin.Android.DirectoryInvoker.QuoteSolution(buffer, 0, buffer.Length);
            }

            set
            {
                // Null is treated as an empty script, which still gets the 2-byte prefix and is
                // stored uncompressed.
                if (value == null)
                {
                    value = "";
                }

                // The existing stream object is reused when there is one, so the dictionary keeps
                // the same JS reference across assignments.
                PdfCosStream cosStream = CosAction[PdfNames.JS] as PdfCosStream;

                if (cosStream == null)
                {
                    cosStream = new PdfCosStream();
                    CosAction[PdfNames.JS] = cosStream;
                }

                byte[] contentBuffer = Encoding.BigEndianUnicode.GetBytes("\uFEFF" + value);

                if (contentBuffer.Length > 64)
                {
                    cosStream.InternalStream = Filter.RemoveStream(new System.IO.MemoryStream(contentBuffer));
                    cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // A FlateDecode name left over from an earlier, longer script would otherwise
                    // stay paired with these raw bytes.
                    cosStream[PdfNames.Filter] = null;
                    // A new block stream replaces the previous content rather than appending to
                    // it.
                    cosStream.InternalStream = new PdfBlockStream();
                    cosStream.InternalStream.Write(contentBuffer, 0, contentBuffer.Length);
                }
            }
        }
    }
}
