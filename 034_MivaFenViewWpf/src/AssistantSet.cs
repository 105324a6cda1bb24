/*
 * Parses a stream into a header, an optional global color table, a list of frames and a list of
 * extensions, then derives a repeat count. Read follows stream order: the header first, then the
 * color table only when the header's descriptor flags one, then the block loop in ReadFrames.
 * ReadFrames hands ResourceService.ClearXmlFile the pending control extensions, so each StubList
 * captures the ones seen since the previous frame.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class AssistantSet
	{
		private PageTable header;

		private EmulatorCollection[] globalColorTable;

		private IList<StubList> frames;

		private IList<LineType> extensions;

		private ushort repeatCount;

		public PageTable Header
		{
			get
			{
				return header;
			}
			private set
			{
				header = value;
			}
		}

		public EmulatorCollection[] GlobalColorTable
		{
			get
			{
				return globalColorTable;
			}
			set
			{
				globalColorTable = value;
			}
		}

		public IList<StubList> Frames
		{
			get
			{
				return frames;
			}
			set
			{
				frames = value;
			}
		}

		public IList<LineType> Extensions
		{
			get
			{
				return extensions;
			}
			set
			{
				extensions = value;
			}
		}

		public ushort RepeatCount
		{
			get
			{
				return repeatCount;
			}
			set
			{
				repeatCount = value;
			}
		}

		private AssistantSet()
		{
		}

		internal static AssistantSet OrderAssistant(Stream stream, bool metadataOnly)
		{
			AssistantSet assistantSet = new AssistantSet();
			assistantSet.Read(stream, metadataOnly);
			return assistantSet;
		}

		private void Read(Stream stream, bool metadataOnly)
		{
			Header = PageTable.CopyMenu(stream);
			if (Header.LogicalScreenDescriptor.HasGlobalColorTable)
			{
				GlobalColorTable = ServerService.DeployPartition(stream, Header.LogicalScreenDescriptor.GlobalColorTableSize);
			}
			ReadFrames(stream, metadataOnly);
			// The repeat count comes from the first ConditionInfo that passes DeleteBookmark; if
			// there is none, it defaults to 1.
			ConditionInfo conditionInfo = Extensions.OfType<ConditionInfo>().FirstOrDefault(ServerService.DeleteBookmark);
			if (conditionInfo != null)
			{
				RepeatCount = ServerService.DeleteConnection(conditionInfo);
			}
			else
			{
				RepeatCount = 1;
			}
		}

		private void ReadFrames(Stream stream, bool metadataOnly)
		{
			List<StubList> frameList = new List<StubList>();
			List<LineType> controlExtensions = new List<LineType>();
			List<LineType> specialExtensions = new List<LineType>();
			// Ends only on a ToolbarList; ClearXmlFile throws on end of stream or on an unknown
			// block id, so a truncated stream ends in an exception.
			while (true)
			{
				ResourceService resourceService = ResourceService.ClearXmlFile(stream, controlExtensions, metadataOnly);
				// A frame reports optionsHandle, so after each frame the pending list restarts
				// empty and later control extensions go to the next frame only.
				if (resourceService.QuoteIcon == DeviceHelper.optionsHandle)
				{
					controlExtensions = new List<LineType>();
				}
				if (resourceService is StubList)
				{
					frameList.Add((StubList)resourceService);
					continue;
				}
				if (resourceService is LineType)
				{
					LineType lineType = (LineType)resourceService;
					// Extensions of any other kind are dropped.
					switch (lineType.QuoteIcon)
					{
					case DeviceHelper.handlerToken:
						specialExtensions.Add(lineType);
						break;
					case DeviceHelper.activeCancel:
						controlExtensions.Add(lineType);
						break;
					}
					continue;
				}
				if (resourceService is ToolbarList)
				{
					break;
				}
			}
			Frames = frameList.AsReadOnly();
			Extensions = specialExtensions.AsReadOnly();
		}
	}
}
