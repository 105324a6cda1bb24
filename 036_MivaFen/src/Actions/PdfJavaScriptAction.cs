/*
 * Stores an action's script as a stream under JS. When an existing dictionary is wrapped, a
 * plain-string JS entry is converted into such a stream.
 */
namespace MivaFen.Actions
{
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;
	using MivaFen.Win;

	public class PdfJavaScriptAction : PdfAction
	{
		public PdfJavaScriptAction() : base(PdfActionType.JavaScript)
		{
			CosAction[PdfNames.S] = PdfNames.JavaScript;
		}

		internal PdfJavaScriptAction(PdfCosDictionary cosAction) : this(cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
		{

		}

		internal PdfJavaScriptAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.JavaScript, cosAction, processedActions)
		{
			PdfCosStream script = cosAction[PdfNames.JS] as PdfCosStream;

			if (script == null)
			{
				script = new PdfCosStream();

				string scriptText = cosAction.ClearEditor("JS", "");

				if (scriptText != "")
				{
					// Text is encoded as UTF-16BE after a U+FEFF mark, at 2 bytes per character. A
					// 12-character script gives 26 bytes and is stored as is, while a script of 32
					// or more characters exceeds 64 bytes and goes through Filter.FindComponent
					// with FlateDecode recorded.
					byte[] scriptTextBytes = Encoding.BigEndianUnicode.GetBytes("\uFEFF" + scriptText);

					if (scriptTextBytes.Length > 64)
					{
						script.InternalStream = Filter.FindComponent(new MemoryStream(scriptTextBytes));
						script[PdfNames.Filter] = PdfNames.FlateDecode;
					}
					else
					{
						script.Stream = scriptTextBytes;
					}
				}

				// An empty or missing string still leaves an empty stream under JS for Script to
				// cast and decode.
				cosAction[PdfNames.JS] = script;
			}
		}

		public string Script
		{
			get
			{
				// The decoded bytes, mark included, are passed whole to
				// RegistryCollection.SelectSolution.
				PdfBlockStream inflatedStream = (CosAction[PdfNames.JS] as PdfCosStream).DecodedStream as PdfBlockStream;

				byte[] scriptBuffer = inflatedStream.ToArray();

				return RegistryCollection.SelectSolution(scriptBuffer, 0, scriptBuffer.Length);
			}

			set
			{
				if (value == null)
				{
					// Null is treated as an empty script, which still encodes to the 2-byte mark.
					value = "";
				}

				PdfCosStream script = CosAction[PdfNames.JS] as PdfCosStream;

				if (script == null)
				{
					script = new PdfCosStream();
					CosAction[PdfNames.JS] = script;
				}

				byte[] scriptTextBytes = Encoding.BigEndianUnicode.GetBytes("\uFEFF" + value);

				if (scriptTextBytes.Length > 64)
				{
					script.InternalStream = Filter.FindComponent(new MemoryStream(scriptTextBytes));
					script[PdfNames.Filter] = PdfNames.FlateDecode;
				}
				else
				{
					script.InternalStream = new PdfBlockStream();
					script.InternalStream.Write(scriptTextBytes, 0, scriptTextBytes.Length);
				}
			}
		}
	}
}
