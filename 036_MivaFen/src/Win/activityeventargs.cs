/*
 * Pushes bytes into an AssemblySettings built over the wrapped stream, either by draining another
 * stream in 16 KB chunks or by passing a caller's slice. DisconnectComponent then calls TestBitmap
 * and ExitDevice and rewinds the wrapped stream.
 */
using System.IO;
using MivaFen.Core;

#pragma warning disable 1591

namespace MivaFen.Win
{
	internal class ActivityEventArgs
	{
		private System.IO.Stream dataSet = null;
		private AssemblySettings keywordsList = null;
		private byte[] lineList = new byte[0x4000];

		internal ActivityEventArgs(Stream dataSet)
		{
			this.dataSet = dataSet;
			keywordsList = new AssemblySettings(dataSet, StubManager.dataSet, BuilderStream.captionInitialized);
		}

		internal void ReduceNetwork(Stream dataSet)
		{
			int len = dataSet.Read(lineList, 0, lineList.Length);
			while (len > 0)
			{
				keywordsList.Build(lineList, 0, len);
				len = dataSet.Read(lineList, 0, lineList.Length);
			}
		}

		internal void ReduceNetwork(byte[] dataSet, int keywordsList, int lineList)
		{
			this.keywordsList.Build(dataSet, keywordsList, lineList);
		}

		internal void DisconnectComponent()
		{
			keywordsList.TestBitmap();
			keywordsList.ExitDevice();
			// Setting Position requires a seekable stream.
			dataSet.Position = 0;
		}
	}
}
