/*
 * Decodes JBIG2 image data from PDF streams. The constructor loads any JBIG2Globals stream from
 * the given dictionary into a context, and DeleteControl decodes page data against that context,
 * then inverts every output byte before writing it.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class TemplateTable
	{
		private DatabaseConverter namesList;

		internal TemplateTable(PdfCosDictionary namesList)
		{
			// This stays null when the dictionary or its JBIG2Globals stream is absent, and
			// DeleteControl then passes null as the globals.
			this.namesList = null;
			if (namesList != null)
			{
				PdfCosStream pdfCosStream = namesList[PdfNames.JBIG2Globals] as PdfCosStream;
				if (pdfCosStream != null)
				{
					byte[] globalsData = (pdfCosStream.DecodedStream as PdfBlockStream).ToArray();
					this.namesList = ConnectionQueue.ReduceConnection(ToolbarDesigner.namesList, null);
					int num = ConnectionQueue.JoinIcon(this.namesList, globalsData);
				}
			}
		}

		internal PdfBlockStream DeleteControl(Stream namesList)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			this.DeleteControl(namesList, pdfBlockStream);
			return pdfBlockStream;
		}

		internal void DeleteControl(Stream namesList, PdfStream nextUri)
		{
			// The buffer is sized from Length, so the input stream must report its length.
			byte[] numArray = new byte[namesList.Length];
			int num = namesList.Read(numArray, 0, (int)numArray.Length);
			DatabaseConverter databaseConverter = ConnectionQueue.ReduceConnection(ToolbarDesigner.namesList, this.namesList);
			int num1 = ConnectionQueue.JoinIcon(databaseConverter, numArray);
			int num2 = ControlResolver.EnableWindow(databaseConverter);
			DomainResolver domainResolver = ControlResolver.SaveNode(databaseConverter);
			for (int i = 0; i < (int)domainResolver.lineHeader.Length; i++)
			{
				byte[] numArray1 = domainResolver.lineHeader;
				int num3 = i;
				// XOR with 255 flips every bit, so 0x0F becomes 0xF0.
				numArray1[num3] = (byte)(numArray1[num3] ^ 255);
			}
			nextUri.Write(domainResolver.lineHeader, 0, (int)domainResolver.lineHeader.Length);
			// The output is rewound so the caller can read it from the start.
			nextUri.Position = (long)0;
		}
	}
}
