/*
 * Reads one frame block: a descriptor, an optional local color table, the image data, and a
 * snapshot of the control extensions read before it. The fields are read in that order because the
 * stream is consumed sequentially.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class StubList : ResourceService
	{
		/// <summary>
		/// Same value as the id that ResourceService.ClearXmlFile maps to a StubList.
		/// </summary>
		internal const int uriInstance = 44;
		private FunctionOptions descriptor;

		private EmulatorCollection[] localColorTable;

		private IList<LineType> extensions;

		private CommandDictionary imageData;

		public FunctionOptions Descriptor
		{
			get
			{
				return descriptor;
			}
			private set
			{
				descriptor = value;
			}
		}

		public EmulatorCollection[] LocalColorTable
		{
			get
			{
				return localColorTable;
			}
			private set
			{
				localColorTable = value;
			}
		}

		public IList<LineType> Extensions
		{
			get
			{
				return extensions;
			}
			private set
			{
				extensions = value;
			}
		}

		public CommandDictionary ImageData
		{
			get
			{
				return imageData;
			}
			private set
			{
				imageData = value;
			}
		}

		/// <summary>
		/// AssistantSet checks for this kind to start a fresh control-extension list after each
		/// frame.
		/// </summary>
		internal override DeviceHelper QuoteIcon => DeviceHelper.optionsHandle;

		private StubList()
		{
		}

		internal static StubList QuoteDialog(Stream stream, IEnumerable<LineType> controlExtensions, bool metadataOnly)
		{
			StubList stubList = new StubList();
			stubList.Read(stream, controlExtensions, metadataOnly);
			return stubList;
		}

		private void Read(Stream stream, IEnumerable<LineType> controlExtensions, bool metadataOnly)
		{
			Descriptor = FunctionOptions.LoadView(stream);
			if (Descriptor.HasLocalColorTable)
			{
				LocalColorTable = ServerService.DeployPartition(stream, Descriptor.LocalColorTableSize);
			}
			ImageData = CommandDictionary.DeployPartition(stream, metadataOnly);
			// ToList copies the list, so later changes to the caller's list do not reach this
			// frame.
			Extensions = controlExtensions.ToList().AsReadOnly();
		}
	}
}
