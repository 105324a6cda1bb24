/*
 * Holds PDF and image-directory helpers. JoinStream gives an image stream a constant-alpha soft
 * mask, either creating one or rewriting the one it has. EmulatorService walks a chain of
 * directory offsets in a binary stream, builds a TeltanexLayout per directory from its entries,
 * and then runs ordered passes over all layouts. AssistantContext collects line items, sums their
 * widths and writes them with spare width spread over flagged items. ConditionConverter and
 * OutlineDesigner are small mapping and wrapping classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS
{
	internal class SolutionStream
	{
		public SolutionStream()
		{
		}

		internal static void JoinStream(PdfCosStream image, double alpha)
		{
			// Width and height default to 0 when their keys are absent, which yields an empty new
			// mask.
			int width = image.ShowView(GroupType.DisableDevice(25270), 0);
			int height = image.ShowView(GroupType.DisableDevice(25283), 0);
			PdfCosStream mask = image[PdfNames.SMask] as PdfCosStream;
			PdfBlockStream data;
			int index;

			if (mask == null)
			{
				data = new PdfBlockStream();

				for (index = 0; index < (width * height); index++)
				{
					// Alpha is scaled and rounded half up: 0.5 gives 127.5 + 0.5 = 128, and 1
					// gives 255.
					data.WriteByte((byte) ((255 * alpha) + 0.5));
				}

				mask = new PdfCosStream();
				mask[PdfNames.Width] = new PdfCosNumber(width);
				mask[PdfNames.Height] = new PdfCosNumber(height);
				mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				mask[PdfNames.Filter] = PdfNames.FlateDecode;
				mask[PdfNames.Subtype] = PdfNames.Image;
				mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				// Length is set after InternalStream because it reads the size of the newly
				// filtered stream.
				mask.InternalStream = Filter.SplitComponent(data);
				mask[PdfNames.Length] = new PdfCosNumber(mask.Stream.Length);
				image[PdfNames.SMask] = mask;
			}
			else
			{
				PdfStream decoded = mask.DecodedStream;
				byte value = (byte) ((255 * alpha) + 0.5);

				// An existing mask keeps its shape. Each nonzero byte takes the new alpha value
				// and each zero byte is written back as zero, so fully masked pixels stay masked.
				for (int i = 0; i < decoded.Length; i++)
				{
					if (decoded.Peek() != 0)
					{
						decoded.WriteByte(value);
					}
					else
					{
						decoded.WriteByte(0);
					}
				}

				mask.InternalStream = Filter.SplitComponent(decoded);
				mask[PdfNames.Filter] = PdfNames.FlateDecode;
				mask[PdfNames.Length] = new PdfCosNumber(mask.Stream.Length);
			}
		}
	}

	internal class EmulatorService
	{
		private List<TeltanexLayout> layouts;

		internal EmulatorService()
		{
			layouts = new List<TeltanexLayout>();
		}

		internal List<TeltanexLayout> DisableDevice
		{
			get
			{
				return layouts;
			}
		}

		internal void SaveLine(Stream stream)
		{
			SaveLine(stream, 0, true, true);
		}

		/// <summary>
		/// offset is added to every directory position before seeking. firstOption is passed
		/// negated to each layout and also gates the DisposeAction pass; secondOption gates the
		/// SortRegistry pass.
		/// </summary>
		internal void SaveLine(Stream stream, long offset, bool firstOption, bool secondOption)
		{
			PluginFactory reader = null;
			int first = stream.ReadByte();
			int second = stream.ReadByte();

			// The first two bytes must be one of two matching pairs, each choosing a reader; any
			// other pair throws.
			if ((first == 0x49) && (second == 0x49))
			{
				reader = new DriveDictionary(stream);
			}
			else if ((first == 0x4D) && (second == 0x4D))
			{
				reader = new CommandConverter(stream);
			}
			else
			{
				throw new TiffDecodeException(GroupType.DisableDevice(26699));
			}

			second = reader.SaveLine();

			// Any value other than 42 read after the pair is rejected, and the value is put in the
			// message.
			if (second != 42)
			{
				throw new TiffDecodeException(string.Format(GroupType.DisableDevice(26778), second));
			}

			// Recording each directory position ends the walk if the chain points back to a
			// directory already read.
			HashSet<uint> visited = new HashSet<uint>();

			while (true)
			{
				uint position = reader.QuoteTextFile();

				if (position <= 0)
				{
					break;
				}

				if (!visited.Add(position))
				{
					break;
				}

				// A position at or past the stream end ends the walk instead of seeking outside
				// the data.
				if ((offset + position) >= stream.Length)
				{
					break;
				}

				long seekResult = stream.Seek(offset + position, SeekOrigin.Begin);
				short count = reader.SaveLine();

				if (count < 0)
				{
					break;
				}

				TeltanexLayout layout = new TeltanexLayout(reader, !firstOption);
				this.layouts.Add(layout);

				// Entries are keyed by tag, so a repeated tag in one directory overwrites the
				// earlier entry. A null entry ends this directory early.
				for (; count > 0; count--)
				{
					VectorOptions entry = ReadEntry(reader);

					if (entry == null)
					{
						break;
					}

					layout.ChangeDomain[entry.QuoteTextFile] = entry;
				}
			}

			// Each pass runs over every layout before the next pass starts.
			int h;

			for (h = 0; h < this.layouts.Count; h++)
			{
				this.layouts[h].AllocateReference();
			}

			for (int i = 0; i < this.layouts.Count; i++)
			{
				this.layouts[i].UpdateView();
			}

			if (firstOption == true)
			{
				for (int j = 0; j < this.layouts.Count; j++)
				{
					this.layouts[j].DisposeAction();
				}
			}

			if (secondOption == true)
			{
				for (int k = 0; k < this.layouts.Count; k++)
				{
					this.layouts[k].SortRegistry();
				}
			}
		}

		/// <summary>
		/// Returns null for a zero tag, which the caller uses to stop reading the current
		/// directory.
		/// </summary>
		private VectorOptions ReadEntry(PluginFactory reader)
		{
			ushort tag = reader.PrintServer();

			if (tag <= 0)
			{
				return null;
			}

			EmulatorQueue type = (EmulatorQueue) reader.SaveLine();
			int count = reader.ProcessDeployment();
			uint value = 0;

			// For this type with a single value, the value is read as a ushort followed by a short
			// that is read and discarded.
			if (type == EmulatorQueue.rootLog && count == 1)
			{
				value = reader.PrintServer();
				short padding = reader.SaveLine();
			}
			else
			{
				value = reader.QuoteTextFile();
			}

			VectorOptions entry = new VectorOptions();
			entry.QuoteTextFile = (MenuItemFactory) tag;
			entry.ShowMenu = type;
			entry.SelectStore = value;
			entry.SplitComponent = count;

			// For this type, the value is an absolute stream position holding two uints, and the
			// position is restored afterwards for the next entry. For example, 300 and 2 give
			// 150.0, while a zero denominator leaves CheckXmlFile unset.
			if (type == EmulatorQueue.windowPosition)
			{
				long position = reader.SelectStore.Position;
				long seekResult = reader.SelectStore.Seek(value, SeekOrigin.Begin);
				uint numerator = reader.QuoteTextFile();
				uint denominator = reader.QuoteTextFile();
				reader.SelectStore.Position = position;

				if (denominator != 0)
				{
					entry.CheckXmlFile = (double) numerator / denominator;
				}
			}

			return entry;
		}
	}

	internal class AssistantContext : PdfTextLine
	{
		protected List<MenuItemProvider> rootLog;
		protected MenuItemProvider nextPath;
		protected int windowPosition;

		internal AssistantContext() : base(null)
		{
			rootLog = new List<MenuItemProvider>();
			nextPath = null;
			windowPosition = -1;
		}

		internal override double QuoteTextFile
		{
			get
			{
				double total = 0;
				int i = 0;

				while (i < rootLog.Count)
				{
					total += rootLog[i].ExitTreeNode();
					i++;
				}

				return total;
			}
		}

		internal virtual int GeneratePage
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Skips trailing items whose AttachControl is true and returns the index before them. It
		/// returns -1 when the list is empty or every item is flagged. For example, widths 5, 3, 4,
		/// 2 with the second and fourth flagged give index 2.
		/// </summary>
		internal virtual int SearchControl
		{
			get
			{
				int index = rootLog.Count - 1;

				while (index >= 0 && rootLog[index].AttachControl == true)
				{
					index--;
				}

				return index;
			}
		}

		/// <summary>
		/// Sums widths only up to SearchControl. For the example above this gives 5 + 3 + 4 = 12,
		/// while QuoteTextFile gives 14.
		/// </summary>
		internal override double ShowMenu
		{
			get
			{
				int last = SearchControl;

				while (last >= 0 && rootLog[last].AttachControl == true)
				{
					last--;
				}

				double total = 0;

				for (int i = 0; i <= last; i++)
				{
					total += rootLog[i].ExitTreeNode();
				}

				return total;
			}
		}

		internal virtual AssistantContext SplitComponent()
		{
			return null;
		}

		internal virtual void ExitTreeNode(MenuItemProvider item)
		{
			rootLog.Add(item);
		}

		/// <summary>
		/// With a positive targetWidth and at least one flagged item in range, the leftover width
		/// is split evenly among flagged items, and items are then passed 0. For example, a target
		/// of 20 with 14 used and two flagged items gives spacing 3. Items whose ChangeDomain
		/// equals ConfigStack.rootLog are neither measured nor written.
		/// </summary>
		internal override void CheckXmlFile(Stream output, byte[] first, byte[] second, double targetWidth)
		{
			double spacing = 0;
			int start = GeneratePage;
			int end = SearchControl;

			if (targetWidth > 0)
			{
				int count = 0;
				double usedWidth = 0;

				for (int i = start; i <= end; i++)
				{
					if (this.rootLog[i].ChangeDomain != ConfigStack.rootLog)
					{
						if (this.rootLog[i].AttachControl == true)
						{
							count++;
						}

						usedWidth += this.rootLog[i].ExitTreeNode();
					}
				}

				if (count > 0)
				{
					spacing = (targetWidth - usedWidth) / count;
					targetWidth = 0;
				}
			}

			double offset = 0;

			for (int i = start; i <= end; i++)
			{
				if (this.rootLog[i].ChangeDomain != ConfigStack.rootLog)
				{
					this.rootLog[i].SearchControl(output, first, second, targetWidth);
					offset += this.rootLog[i].ExitTreeNode();
	
					// Spacing is added after a flagged item only when positive, so a line already
					// wider than the target gets no gaps.
					if (this.rootLog[i].AttachControl == true && spacing > 0)
					{
						PartitionService.JoinStore(output, spacing, 0);
						offset += spacing;
					}
				}
			}

			// Passes the negated sum of the item widths and gaps written above.
			PartitionService.JoinStore(output, -offset, 0);
		}
	}

	internal class ConditionConverter
	{
		private Disk disk;
		internal StreamAttribute rootLog;
		private ContextDesigner designer;
		internal string windowPosition;

		internal ConditionConverter(StreamAttribute attribute, Disk disk, string text)
		{
			this.rootLog = attribute;
			this.disk = disk;

			// Each listed Disk value picks one ContextDesigner, and any other value gets
			// versionCount.
			switch (disk)
			{
				case Disk.nextPath:
					this.designer = ContextDesigner.keywordsSet;
					break;
				case Disk.nextCaption:
					this.designer = ContextDesigner.timerList;
					break;
				case Disk.managerPosition:
					this.designer = ContextDesigner.nextContainer;
					break;
				case Disk.previousTimer:
					this.designer = ContextDesigner.nameEnabled;
					break;
				case Disk.containerToken:
					this.designer = ContextDesigner.containerPosition;
					break;
				case Disk.userDataSet:
					this.designer = ContextDesigner.managerPosition;
					break;
				case Disk.captionPosition:
					this.designer = ContextDesigner.urlCollection;
					break;
				case Disk.userDataAvailable:
					this.designer = ContextDesigner.valuesHandle;
					break;
				case Disk.previousName:
					this.designer = ContextDesigner.windowMap;
					break;
				case Disk.windowPosition:
					this.designer = ContextDesigner.containerCache;
					break;
				case Disk.activeKeywords:
					this.designer = ContextDesigner.keywordsInitialized;
					break;
				case Disk.rootName:
					this.designer = ContextDesigner.childCancel;
					break;
				case Disk.timerList:
					this.designer = ContextDesigner.nextColor;
					break;
				case Disk.versionInstance:
					this.designer = ContextDesigner.variableList;
					break;
				case Disk.generatorCollection:
					this.designer = ContextDesigner.queryToken;
					break;
				case Disk.cancelHandle:
					this.designer = ContextDesigner.namesID;
					break;
				default:
					this.designer = ContextDesigner.versionCount;
					break;
			}

			windowPosition = text;
		}

		internal Disk ProcessDeployment
		{
			get
			{
				return disk;
			}
		}

		internal ContextDesigner QuoteTextFile
		{
			get
			{
				return designer;
			}
		}
	}

	internal class OutlineDesigner : SelectionScope
	{
		private PageService pageService;

		internal OutlineDesigner(PageService service)
		{
			windowPosition = 0;
			pageService = service;
			nextPath = false;
		}

		/// <summary>
		/// Casts the page-service entry through object to BuilderTree, so an entry of another type
		/// throws InvalidCastException. Each call wraps the entry in a new ComponentEditor.
		/// </summary>
		internal override FunctionToken ProcessDeployment(int index)
		{
			return ProcessDeployment((BuilderTree) (object) pageService.ChangeStore.FormatProcess[index]);
		}

		internal FunctionToken ProcessDeployment(BuilderTree tree)
		{
			return new ComponentEditor(tree);
		}
	}
}
