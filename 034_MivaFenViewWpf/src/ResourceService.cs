/*
 * Reads one block-id byte and builds the matching block: 33 gives a LineType, 44 a StubList and 59
 * a ToolbarList.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal abstract class ResourceService
	{
		internal abstract DeviceHelper QuoteIcon { get; }

		internal static ResourceService ClearXmlFile(Stream stream, IEnumerable<LineType> controlExtensions, bool metadataOnly)
		{
			int blockId = stream.ReadByte();
			// End of stream and unknown ids both throw instead of returning null.
			if (blockId < 0)
			{
				throw ServerService.OrderAssistant();
			}
			switch (blockId)
			{
			default:
				throw ServerService.PrintResource(blockId);
			case 33:
				return LineType.TestCommand(stream, controlExtensions, metadataOnly);
			case 44:
				return StubList.QuoteDialog(stream, controlExtensions, metadataOnly);
			case 59:
				return ToolbarList.ReduceContext();
			}
		}
	}
}
