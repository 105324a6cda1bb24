/*
 * Turns encoded stream bytes into output bytes, optionally using a dictionary's JBIG2Globals
 * stream. The constructor prepares those globals once. Each DetachQueue call reads the whole
 * input, passes it to FunctionSerializer and PluginInfo, and writes the result inverted.
 */
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class StreamConverter
	{
		internal StreamConverter(PdfCosDictionary fileAttributes)
		{
			m_globals = null; 
			if (fileAttributes != null)
			{
				var globalsStream = fileAttributes[PdfNames.JBIG2Globals] as PdfCosStream;
				if (globalsStream != null)
				{
					byte[] globalsBytes = (globalsStream.DecodedStream as PdfBlockStream).ToArray();
					// Without a globals entry, m_globals stays null and each conversion runs
					// without one.
					m_globals = FunctionSerializer.GeneratePlugin(ActionLoader.addressInstance, null);
					FunctionSerializer.JoinPlugin(m_globals, globalsBytes);
				}
			}
		}

		internal PdfBlockStream DetachQueue(Stream inStream)
		{
			PdfBlockStream outStream = new PdfBlockStream();
			DetachQueue(inStream, outStream);
			return outStream;
		}

		internal void DetachQueue(Stream inStream, PdfStream outStream)
		{
			byte[] encodedBytes = new byte[inStream.Length];
			inStream.Read(encodedBytes, 0, encodedBytes.Length);

			var encoder = FunctionSerializer.GeneratePlugin(ActionLoader.addressInstance, m_globals);
			FunctionSerializer.JoinPlugin(encoder, encodedBytes);
			PluginInfo.PrintActivity(encoder);

			var mmr = PluginInfo.AllocateResource(encoder);
			for (int i = 0; i < mmr.urlHandle.Length; i++)
				mmr.urlHandle[i] = (byte)(mmr.urlHandle[i] ^ 0xff);

			outStream.Write(mmr.urlHandle, 0, mmr.urlHandle.Length);

			// Rewinds so the caller reads the output from its start.
			outStream.Position = 0;
		}

		private TreeNodeTable m_globals;
	}
}
