using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Mono
{
    internal class FunctionDictionary
    {
		// use this class to decode JBIG2 streams
		// decoder context holding the global segments
        DialogSerializer mDataCoder;

		// load global segments
		internal FunctionDictionary(PdfCosDictionary streamParms)
		{
			// Stays null when there are no parameters or no global segments, and decoding then
			// runs without shared global data.
			mDataCoder = null;

			if ( streamParms != null )
			{
				// check if we have globals in streamParms
				PdfCosStream jbig2Globals = streamParms [ PdfNames.JBIG2Globals ] as PdfCosStream;

				if ( jbig2Globals != null )
				{
					// read all globals in a buffer
					byte[] globalBuffer = ((jbig2Globals.DecodedStream) as PdfBlockStream).ToArray ();
					// create coder
					mDataCoder = PageContext.BatchBuildTeltanex ( NetworkService.syncObjectHandle, null );
					// decode globals
                    int ignore = PageContext.DeployDatabase(mDataCoder, globalBuffer);
				}
			}
		}


		// decode stream
		internal PdfBlockStream CloneDirectory(Stream arithmeticStream)
		{
			// Convenience overload that allocates the target stream, fills it and returns it
			// rewound.
			PdfBlockStream jb2Stream = new PdfBlockStream();
			CloneDirectory(arithmeticStream, jb2Stream);
			return jb2Stream;
		}

		// decode stream
		internal void CloneDirectory(Stream arithmeticStream, PdfStream jb2Stream)
		{
			// The whole source is buffered at once, so the stream must support Length and fit in
			// memory; reads repeat until the remaining bytes are in the buffer.
			byte[] iSrcData = new byte[arithmeticStream.Length - arithmeticStream.Position];
			int iSrcBytesRead = 0;
			int iRead;
			while (iSrcBytesRead < iSrcData.Length && (iRead = arithmeticStream.Read(iSrcData, iSrcBytesRead, iSrcData.Length - iSrcBytesRead)) > 0)
				iSrcBytesRead += iRead;
			if (iSrcBytesRead < iSrcData.Length)
				System.Array.Resize(ref iSrcData, iSrcBytesRead);

			// create coder
			DialogSerializer coder = PageContext.BatchBuildTeltanex(NetworkService.syncObjectHandle, mDataCoder);
			// decode stream
			PageContext.DeployDatabase(coder, iSrcData);
			int lResult = PluginTree.ReplaceGroup(coder);
			StubScope inputStream = PluginTree.FindPlugin(coder);

			// Each output byte is inverted bit by bit, so 0x00 becomes 0xFF and 0x0F becomes 0xF0.
			for(int i = 0; i < inputStream.handlerID.Length; i++)
				inputStream.handlerID[i] = (byte)(inputStream.handlerID[i] ^ 0xFF);

			jb2Stream.Write(inputStream.handlerID, 0, inputStream.handlerID.Length);
			// Rewinds the target so callers can read the decoded bytes from the start.
			jb2Stream.Position = 0;
		}
    }
}
