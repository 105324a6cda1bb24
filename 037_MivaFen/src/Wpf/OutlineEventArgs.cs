#if WPF_RENDERING || NET45

using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal class OutlineEventArgs
	{
		private MemorySet globals;

		internal OutlineEventArgs(MivaFen.Core.Cos.PdfCosDictionary decodeParameters)
		{
			globals = null;
			if (decodeParameters != null)
			{
				MivaFen.Core.Cos.PdfCosStream globalsStream = decodeParameters[MivaFen.Core.PdfNames.JBIG2Globals] as
				                                                  MivaFen.Core.Cos.PdfCosStream;
				if (globalsStream != null)
				{
					byte[] globalsData = (globalsStream.DecodedStream as MivaFen.Core.PdfBlockStream).ToArray();
					globals = ProjectService.ConnectTemplate(TeltanexDesigner.handlerHeader, null);
					int result = ProjectService.AttachEmulator(globals, globalsData);
				}
			}
		}

		internal PdfBlockStream BatchBuildMethod(Stream input)
		{
			PdfBlockStream output = new PdfBlockStream();
			BatchBuildMethod(input, output);
			return output;
		}

		internal void BatchBuildMethod(Stream input, PdfStream output)
		{
			byte[] data = new byte[input.Length];
			int bytesRead = input.Read(data, 0, data.Length);
			MemorySet decoder = ProjectService.ConnectTemplate(TeltanexDesigner.handlerHeader, globals);
			int loadResult = ProjectService.AttachEmulator(decoder, data);
			int decodeResult = DialogSet.EditToolbar(decoder);
			PaneLoader image = DialogSet.OpenToolbar(decoder);
			for (int index = 0; index < image.reasonHeader.Length; index++)
			{
				image.reasonHeader[index] = (byte)(image.reasonHeader[index] ^ 255);
			}
			output.Write(image.reasonHeader, 0, image.reasonHeader.Length);
			output.Position = 0;
		}
	}
}
#endif
