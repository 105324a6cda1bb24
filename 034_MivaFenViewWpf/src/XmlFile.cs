/*
 * Reads the label byte that follows block type 33 and hands the rest of the stream to the reader
 * for label 249, 254, 1 or 255. End of stream and any other label each throw a SolutionCollection
 * exception.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
	internal abstract class XmlFile : MemoryStream
	{
		internal const int rootGenerator = 33;

		internal static XmlFile SaveConfig(Stream stream, IEnumerable<XmlFile> extensions, bool flag)
		{
			int label = stream.ReadByte();
			if (label < 0)
			{
				throw SolutionCollection.OpenAssistant();
			}
			switch (label)
			{
				case 249:
					return VectorService.SearchToolbox(stream);

				case 254:
					return PluginDesigner.DisableGroup(stream);

				case 1:
					return ProjectStream.AttachBuilder(stream, extensions, flag);

				case StoreStack.generator:
					return StoreStack.UnregisterStore(stream);

				default:
					throw SolutionCollection.RemoveStream(label);
			}
		}
	}
}
