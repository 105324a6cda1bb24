/*
 * Stores an action's script as a stream under the JS key of the action dictionary, encoding the
 * text as big-endian UTF-16 prefixed with ClientSettings.UnicodeMark. When JS holds no stream, the
 * dictionary-based constructor builds that stream from a UString entry, so Script afterwards reads
 * only JS. Encoded payloads longer than 64 bytes go through Filter.UncheckNode and are tagged
 * FlateDecode, and shorter ones are kept as raw bytes.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.IO;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Mono;
using MivaFen.Security;
namespace MivaFen.Actions
{
    public class PdfJavaScriptAction : PdfAction
    {
        public PdfJavaScriptAction() : base(PdfActionType.JavaScript)
        {
            CosAction[PdfNames.S] = PdfNames.JavaScript;
        }
        /// <summary>
        /// Passes a fresh, empty Dictionary as the second argument to the base constructor.
        /// </summary>
        internal PdfJavaScriptAction(PdfCosDictionary syncObjectHandle) : this(syncObjectHandle, new Dictionary<PdfCosDictionary, PdfAction>()) { }
        internal PdfJavaScriptAction(PdfCosDictionary syncObjectHandle, Dictionary<PdfCosDictionary, PdfAction> firstNode) : base(PdfActionType.JavaScript, syncObjectHandle, firstNode)
        {
            PdfCosStream aObject = syncObjectHandle[PdfNames.JS] as PdfCosStream;

            // Runs when JS is missing or is not a stream. JS is then overwritten with a new
            // stream, which stays empty if UString is absent or empty.
            if (aObject == null)
            {      
                aObject = new PdfCosStream();
                string utext = syncObjectHandle.ViewCommand(PdfNames.UString, "");
                if (utext != "")
                {
                    byte[] byteArray = Encoding.BigEndianUnicode.GetBytes(ClientSettings.UnicodeMark + utext);
                    // For example, a 40-character script already encodes to 80 bytes, so it takes
                    // the filtered branch.
                    if (byteArray.Length > 64)
                    {
                        aObject.InternalStream = Filter.UncheckNode(new MemoryStream(byteArray));
                        aObject[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        aObject.Stream = byteArray;
                    }   
                }
                syncObjectHandle[PdfNames.JS] = aObject;
            }            
        }
        public string Script
        {
            get
            {
                PdfCosStream aObject = CosAction[PdfNames.JS] as PdfCosStream;
                if (aObject == null)
                {
                    return "";
                }
                // The decoded bytes include the mark added on encoding, and the whole array is
                // handed to ControlContext.AddOutline.
                byte[] byteArray = (aObject.DecodedStream as PdfBlockStream).ToArray();
                return ControlContext.AddOutline(byteArray, 0, byteArray.Length);
            }
            set
            {
                // A null value is stored as an empty script, which still encodes the mark.
                if (value == null)
                {
                    value = "";
                }
                PdfCosStream aObject = CosAction[PdfNames.JS] as PdfCosStream;
                if (aObject == null)
                {
                    aObject = new PdfCosStream();
                    CosAction[PdfNames.JS] = aObject;
                }
                byte[] byteArray = Encoding.BigEndianUnicode.GetBytes(ClientSettings.UnicodeMark + value);
                if (byteArray.Length > 64)
                {
                    aObject.InternalStream = Filter.UncheckNode(new MemoryStream(byteArray));
                    aObject[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // Clears Filter so that a FlateDecode left by an earlier long script is not
                    // applied to these raw bytes.
                    aObject[PdfNames.Filter] = null;
                    aObject.InternalStream = new PdfBlockStream();
                    aObject.InternalStream.Write(byteArray, 0, byteArray.Length);
                }                              
            }
        }
    }
}
