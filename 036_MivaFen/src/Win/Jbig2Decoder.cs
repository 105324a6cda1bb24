/*
 * Decodes JBIG2 data for PDF. The constructor loads the optional JBIG2Globals stream once. Each
 * Decode call then builds a new state linked to those globals, passes it through DomainAttribute,
 * and writes the page bytes inverted.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	class Jbig2Decoder
	{
		XmlFileList globalData;

		internal Jbig2Decoder(PdfCosDictionary decodeParameters)
		{
			this.globalData = null;
			if (decodeParameters != null)
			{
				PdfCosStream globalsStream = decodeParameters[PdfNames.JBIG2Globals] as PdfCosStream;
				if (globalsStream != null)
				{
					// A JBIG2Globals entry that is missing or not a stream leaves globalData null.
					byte[] globalsBytes = (globalsStream.DecodedStream as PdfBlockStream).ToArray();
					this.globalData = ComponentFactory.AttachEditor(IconQueue.reasonSet, null);
					ComponentFactory.CloneStore(this.globalData, globalsBytes);
				}
			}
		}

		internal PdfBlockStream Decode(Stream input)
		{
			PdfBlockStream output = new PdfBlockStream();
			Decode(input, output);
			return output;
		}

		internal void Decode(Stream input, PdfStream output)
		{
			byte[] data = new byte[input.Length];
			input.Read(data, 0, data.Length);

			// Each call gets its own state. The shared globalData, which may be null, is passed in
			// for every call.
			XmlFileList decoderState = ComponentFactory.AttachEditor(IconQueue.reasonSet, this.globalData);
			ComponentFactory.CloneStore(decoderState, data);
			DomainAttribute.ShowStore(decoderState);
			MenuItemTable page = DomainAttribute.ExtractConfig(decoderState);
			for (int i = 0; i < page.containerHeader.Length; i++)
			{
				// Inverts each byte in place, e.g. 0x0F becomes 0xF0.
				page.containerHeader[i] = (byte)(page.containerHeader[i] ^ 0xFF);
			}
			output.Write(page.containerHeader, 0, page.containerHeader.Length);
			// Rewinds the output so callers read from the start.
			output.Position = 0;
		}
	}
}
