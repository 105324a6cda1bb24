/*
 * Parses a GIF stream into its header, optional global color table, image blocks and application
 * extensions, plus a loop count. ListBitmap builds an instance and runs SearchAspect. SearchAspect
 * reads the header, then the color table when the logical screen descriptor flags one, then every
 * block up to the trailer through DisconnectPage. Display extensions seen before a block are
 * handed to the next block read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.View.Wpf
{
	class LineContext
	{
		#region Fields

		private ConditionInfo _header;
		private DialogSet[] _globalColorTable;
		private IList<DockingPaneAttribute> _frames;
		private IList<DialogConverter> _extensions;
		/// <summary>
		/// Set to 1 when no extension passes Method.ConnectOptions; otherwise set to the value
		/// Method.SortBookmark derives from the first one that does.
		/// </summary>
		private ushort _repeatCount;

		#endregion

		#region Constructor

		private LineContext()
		{
		}

		#endregion

		#region Properties

		public ConditionInfo Header
		{
			get { return this._header; }
			private set { this._header = value; }
		}

		public DialogSet[] GlobalColorTable
		{
			get { return this._globalColorTable; }
			set { this._globalColorTable = value; }
		}

		public IList<DockingPaneAttribute> Frames
		{
			get { return this._frames; }
			set { this._frames = value; }
		}

		public IList<DialogConverter> Extensions
		{
			get { return this._extensions; }
			set { this._extensions = value; }
		}

		public ushort RepeatCount
		{
			get { return this._repeatCount; }
			set { this._repeatCount = value; }
		}

		#endregion

		#region Internal members

		internal static LineContext ListBitmap(Stream stream, bool isGraphicBlockExtension)
		{
			var gif = new LineContext();
			gif.SearchAspect(stream, isGraphicBlockExtension);
			return gif;
		}

		#endregion

		#region Private methods

		private void SearchAspect(Stream stream, bool isGraphicBlockExtension)
		{
			Header = ConditionInfo.EnableFunction(stream);
			if (Header.LogicalScreenDescriptor.HasGlobalColorTable)
			{
				GlobalColorTable = Method.NavigateForm(stream, Header.LogicalScreenDescriptor.GlobalColorTableSize);
			}

			DisconnectPage(stream, isGraphicBlockExtension);
			// Must follow DisconnectPage, which fills Extensions.
			var extension = Extensions.OfType<GroupFactory>().FirstOrDefault(Method.ConnectOptions);
			if (extension == null)
			{
				RepeatCount = 1;
			}
			else
			{
				RepeatCount = Method.SortBookmark(extension);
			}
		}
		private void DisconnectPage(Stream stream, bool isGraphicBlockExtension)
		{
			var graphicBlocks = new List<DockingPaneAttribute>();
			var displayExtensions = new List<DialogConverter>();
			var attachExtensions = new List<DialogConverter>();

			while (true)
			{
				// The current displayExtensions list goes to each block read; a block of kind
				// Graph causes a fresh list to be started for the blocks after it.
				TeltanexScope gifBlock = TeltanexScope.IncreasePlugin(stream, displayExtensions, isGraphicBlockExtension);
				if (gifBlock.FreeAssistant == QueueProvider.Graph)
				{
					displayExtensions = new List<DialogConverter>();
				}

				if (gifBlock is DockingPaneAttribute)
				{
					graphicBlocks.Add((DockingPaneAttribute)gifBlock);
				}
				else if (gifBlock is DialogConverter)
				{
					var displayExtension = (DialogConverter)gifBlock;
					// Face extensions are kept for later blocks and BitmapToPath ones become
					// Extensions; other kinds are dropped.
					switch (displayExtension.FreeAssistant)
					{
						case QueueProvider.Face:
							displayExtensions.Add(displayExtension);
							break;
						case QueueProvider.BitmapToPath:
							attachExtensions.Add(displayExtension);
							break;
					}
				}
				else if (gifBlock is ActivityEventArgs)
				{
					// The trailer ends the loop; a stream that ends earlier makes IncreasePlugin
					// throw.
					break;
				}
			}

			Frames = graphicBlocks.AsReadOnly();
			Extensions = attachExtensions.AsReadOnly();
		}

		#endregion
	}
}
