/*
 * Base type for GIF blocks; IncreasePlugin reads one introducer byte and builds an extension
 * (0x21), an image block (0x2C) or a trailer (0x3B).
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
	internal abstract class TeltanexScope
	{
		internal abstract QueueProvider FreeAssistant { get; }

		internal static TeltanexScope IncreasePlugin(Stream stream, IEnumerable<DialogConverter> displayExtensions,
			bool isGraphicBlockExtension)
		{
			int code = stream.ReadByte();
			// End of stream throws the exception from Method.ListBitmap; any other unknown byte
			// throws the one from Method.SearchAspect.
			if (code < 0)
			{
				throw Method.ListBitmap();
			}

			switch (code)
			{
				case 0x21:
					return DialogConverter.CloneDisk(stream, displayExtensions, isGraphicBlockExtension);

				case 0x2C:
					return DockingPaneAttribute.RemoveActivity(stream, displayExtensions, isGraphicBlockExtension);

				case 0x3B:
					return ActivityEventArgs.ChangeBuilder();
				default:
					throw Method.SearchAspect(code);
			}
		}
	}

}
