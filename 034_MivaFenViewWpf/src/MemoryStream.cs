/*
 * Reads one block from a stream by its leading type byte. Type 33 goes to XmlFile.SaveConfig, 44
 * to NetworkContext.JoinDisk, and 59 to Connection.SelectServer, which reads nothing more.
 * ReadByte's -1 at end of stream and any other value throw.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
	internal abstract class MemoryStream
	{
		internal abstract StreamStream ListBitmap { get; }

		internal static MemoryStream ReduceDirectory(Stream stream, IEnumerable<XmlFile> extensions, bool flag)
		{
			int blockType = stream.ReadByte();
			if (blockType < 0)
			{
				throw SolutionCollection.OpenAssistant();
			}
			switch (blockType)
			{
				case XmlFile.rootGenerator:
					return XmlFile.SaveConfig(stream, extensions, flag);

				case 44:
					return NetworkContext.JoinDisk(stream, extensions, flag);

				case 59:
					return Connection.SelectServer();

				default:
					throw SolutionCollection.RegisterSymbol(blockType);
			}
		}
	}
}
