/*
 * Writes a PDF stream object whose data comes from a caller-supplied Stream through a
 * ViewDictionary callback. The object offset is recorded, then the dictionary is written. The
 * callback writes the data, and the Length entry is set from how many bytes it wrote. The source
 * stream is disposed afterwards only when the ownership flag is set.
 */
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class RegistryFactory : PdfCosStream
	{
		protected Stream captionMap;
		private bool idAvailable;
		internal ViewDictionary managerHandle;

		internal RegistryFactory(Stream activeCategory, bool nextLine) : base()
		{
			this.captionMap = activeCategory;
			this.idAvailable = nextLine;
			// Length starts as a placeholder number inside a NodeTree, so its value can be
			// assigned once the data size is known.
			NodeTree writeStreamLengthPdfCosNumber = new NodeTree(new PdfCosNumber());
			this[PdfNames.Length] = writeStreamLengthPdfCosNumber;
		}

		internal bool EditPackage
		{
			get
			{
				return this.idAvailable;
			}
			set
			{
				this.idAvailable = value;
			}
		}

		public override string ToString()
		{
			// Shows the object header and dictionary, with "..." standing in for the stream data.
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", this.ToggleBuilder, this.SequenceNumber, base.ToString());
		}

		internal override void DeployGroup(CommandInvoker activeCategory, long nextLine)
		{
			// Writes only when ViewFunction is set or SplitTemplate is off. It skips the write
			// when this object was already written under the same context id, so one save pass
			// emits it once.
			if (this.ViewFunction || !activeCategory.SplitTemplate)
			{
				if (activeCategory.JoinToolbox != this.saveContextID)
					this.WriteNoCheck(activeCategory, nextLine);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			CommandInvoker saveContext = saveContextObj as CommandInvoker;

			// The id is stored before writing, so a repeated DeployGroup call in the same pass is
			// skipped.
			saveContextID = saveContext.JoinToolbox;
			// Records this object's starting file offset under its object number.
			saveContext.ExtractSelection[this.ToggleBuilder] = saveContext.CopyImage.Position;

			DeviceCollection.DisconnectProject(saveContext.CopyImage, new long[] {
				this.ToggleBuilder
			});

			saveContext.CopyImage.Write(nodeList, 0, logLength);
			AddStore(saveContext, this.ToggleBuilder);
			saveContext.CopyImage.Write(previousLine, 0, queryInstance);

			long positionAfterDictionaryWritten = saveContext.CopyImage.Position;
			if (this.managerHandle != null)
				this.managerHandle(this.captionMap, saveContext, this.ToggleBuilder);
			// The difference of the two positions is the number of data bytes: 1200 and 1650 give
			// a length of 450. If no callback is set, the length is 0.
			long posLenWritten = saveContext.CopyImage.Position;

			saveContext.CopyImage.Write(nameHeader, 0, propStoreEnabled);
			saveContext.CopyImage.Write(rootNames, 0, captionDisposed);
			(((this[PdfNames.Length] as NodeTree).ExtractProject) as PdfCosNumber).Value = posLenWritten - positionAfterDictionaryWritten;

			// The source stream is disposed only when the flag given at construction, or later set
			// through EditPackage, is true.
			if (this.idAvailable)
				this.captionMap.Dispose();
		}
	}
}
