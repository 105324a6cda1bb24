/*
 * Base for GIF extension blocks; it reads the label byte after the extension introducer and hands
 * the rest of the stream to the matching block reader.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
	abstract class ProcessManager : TextFileList
	{
		internal const int Introducer = 33;

		protected ProcessManager()
		{ }

        /// <summary>
        /// End of stream before the label throws the truncation exception, and a label with no case
        /// throws one that carries its value.
        /// </summary>
        internal static ProcessManager RebuildMemory(Stream stream, IEnumerable<ProcessManager> extensions, bool skipData)
		{
			int label = stream.ReadByte();
			if (label < 0)
			{
				throw IconDesigner.ProcessReference();
			}
			switch (label)
			{
				case 249:
					return SelectionEditor.CheckFunction(stream);
				case OutlineTree.Introducer:
					return OutlineTree.DisconnectProject(stream);
				case 1:
					// Only this reader receives the preceding extensions and the skipData flag.
					return ServerConverter.Increase(stream, extensions, skipData);
				case ToolboxStream.Introducer:
					return ToolboxStream.AttachPartition(stream);
				default:
					throw IconDesigner.ExtractReference(label);
			}
		}
	}
}
