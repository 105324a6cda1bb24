using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF JavaScript action.
	/// </summary>
	public class PdfJavaScriptAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of PdfJavaScript class.
		/// </summary>
		public PdfJavaScriptAction() :
			base(PdfActionType.JavaScript)
		{
			CosAction[PdfNames.S] = PdfNames.JavaScript;
		}

		internal PdfJavaScriptAction(PdfCosDictionary cosAction) :
			this(cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
		{

		}

		/// <summary>
		/// Initializes a new instance of PdfJavaScriptAction class.
		/// </summary>
		/// <param name="cosAction">A COS object.</param>
		/// <param name="processedActions">A list of already processed actions.</param>
		internal PdfJavaScriptAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) :
			base(PdfActionType.JavaScript, cosAction, processedActions)
		{
			// A string script is converted once into a stream and written back, so Script can
			// always read JS as a stream.
			PdfCosStream scriptStream = cosAction[PdfNames.JS] as PdfCosStream;

			if (scriptStream == null)
			{
				scriptStream = new PdfCosStream();

				string scriptAsString = cosAction.GetValueAsString(PdfNames.JS, "");

				if (scriptAsString != "")
				{
					// A byte order mark is added before UTF-16BE encoding so the bytes decode as
					// Unicode text; "ab" gives 2 + 4 = 6 bytes.
					byte[] scriptBytes = Encoding.BigEndianUnicode.GetBytes("\xFEFF" + scriptAsString);

					// Scripts over 64 bytes are flate-compressed and tagged FlateDecode; shorter
					// ones are stored raw.
					if (scriptBytes.Length > 64)
					{
						scriptStream.InternalStream = Filter.FlateEncode(new MemoryStream(scriptBytes));
						scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
					}
					else
					{
						scriptStream.Stream = scriptBytes;
					}
				}

				cosAction[PdfNames.JS] = scriptStream;
			}
		}

		/// <summary>
		/// Gets or sets JavaScript.
		/// </summary>
		public string Script
		{
			get
			{
				// Assumes JS is a stream whose decoded form is a block stream, which the
				// constructors make true.
				byte[] scriptBytes = ((CosAction[PdfNames.JS] as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();

				return PdfTextDecoder.DecodeString(scriptBytes, 0, scriptBytes.Length);
			}

			set
			{
				// Null is stored as an empty script, which is just the 2-byte byte order mark.
				if (value == null)
				{
					value = "";
				}

				PdfCosStream scriptStream = CosAction[PdfNames.JS] as PdfCosStream;

				if (scriptStream == null)
				{
					scriptStream = new PdfCosStream();
					CosAction[PdfNames.JS] = scriptStream;
				}

				byte[] scriptBytes = Encoding.BigEndianUnicode.GetBytes("\xFEFF" + value);

				if (scriptBytes.Length > 64)
				{
					scriptStream.InternalStream = Filter.FlateEncode(new MemoryStream(scriptBytes));
					scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
				}
				else
				{
					// The FlateDecode filter left by an earlier long script is removed.
					scriptStream[PdfNames.Filter] = null;
					scriptStream.InternalStream = new PdfBlockStream();
					scriptStream.InternalStream.Write(scriptBytes, 0, scriptBytes.Length);
				}
			}
		}
	}
}
