using System.Collections.Generic;
using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Uwp;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a script in the ECMAScript language that is to be performed when the action is performed. 
    /// </summary>
    public class PdfJavaScriptAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJavaScriptAction" /> class.
        /// </summary>
        public PdfJavaScriptAction()
            : base(PdfActionType.JavaScript)
        {
            CosAction[PdfNames.S] = PdfNames.JavaScript;
        }

        internal PdfJavaScriptAction(PdfCosDictionary cosAction)
            : this(cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {

        }

        internal PdfJavaScriptAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.JavaScript, cosAction, processedActions)
        {
            PdfCosStream cosScriptStream = cosAction[PdfNames.JS] as PdfCosStream;

            // A script held as a plain string is converted to a stream and written back, so the
            // Script getter can always read JS as a stream.
            if (cosScriptStream == null)
            {
                cosScriptStream = new PdfCosStream();
                string script = cosAction.GetStringValueOrDefault("/JS", "");

                if (script != "")
                {
                    Encoding encoding = Encoding.BigEndianUnicode;
                    // A byte order mark is prefixed and the text is encoded as UTF-16BE, which
                    // gives 2 bytes per character plus 2 for the mark.
                    byte[] rawScript = encoding.GetBytes('\uFEFF' + script);

                    // Only encodings longer than 64 bytes are compressed; for example a
                    // 31-character script is 64 bytes and stays uncompressed.
                    if (rawScript.Length > 64)
                    {
                        cosScriptStream.InternalStream = Filter.Compress(new MemoryStream(rawScript));
                        cosScriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        cosScriptStream.Stream = rawScript;
                    }
                }

                // An empty script still gets an empty stream stored under JS.
                cosAction[PdfNames.JS] = cosScriptStream;
            }
        }

        /// <summary>
        /// Gets or sets a script in the ECMAScript language that is to be performed when the action is performed. 
        /// </summary>
        public string Script
        {
            get
            {
                // This assumes JS is a stream whose decoded form is a PdfBlockStream.
                byte[] content = ((CosAction[PdfNames.JS] as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
                return PdfTextDecoder.Decode(content, 0, content.Length);
            }
            set
            {
                // Null is stored as an empty script, which still encodes to the 2-byte mark.
                if (value == null)
                {
                    value = "";
                }

                PdfCosStream cosStream = CosAction[PdfNames.JS] as PdfCosStream;

                if (cosStream == null)
                {
                    cosStream = new PdfCosStream();
                    CosAction[PdfNames.JS] = cosStream;
                }

                byte[] rawValue = Encoding.BigEndianUnicode.GetBytes('\uFEFF' + value);

                if (rawValue.Length > 64)
                {
                    cosStream.InternalStream = Filter.Compress(new MemoryStream(rawValue));
                    cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // Short values replace the stream contents, and the filter a long value set
                    // is removed.
                    cosStream[PdfNames.Filter] = null;
                    cosStream.InternalStream = new PdfBlockStream();
                    cosStream.InternalStream.Write(rawValue, 0, rawValue.Length);
                }
            }
        }
    }
}
