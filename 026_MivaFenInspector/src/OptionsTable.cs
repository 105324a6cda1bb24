/*
 * Serializes a settings object to a stream as a header followed by its content. OrderComponent
 * writes the header first: an optional leading signature, an entry count, a run of 12-byte entries
 * (two shorts, then two ints), four trailing ints, an optional reordered byte block and a
 * zero-filled reserved table. It works out where the content will start before any content exists.
 * HidePartition (or ReplaceTextFile) then writes the content deflated with a running checksum,
 * LZW-encoded or raw, and seeks back to overwrite the entries whose lengths were not known in
 * advance. Content comes either row by row from childVariable or from the buffered lastPropStore.
 * CopyLine, JoinEmulator and EditBuilder supply the sizes the layout depends on.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.IO.Compression;

	/// <summary>
	/// Settings that write their content and its header table to a stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OptionsTable : EditorSettings
	{
		/// <summary>
		/// Content length that CopyLine reports when rows come from childVariable; only the second
		/// constructor sets it, so the first leaves it at zero.
		/// </summary>
		long messageCollection;
		/// <summary>
		/// Written as the first of the four trailing ints after the entries; exposed as
		/// DisableAssistant.
		/// </summary>
		int activeManager;
		/// <summary>
		/// Written as the third trailing int, after activeManager and a fixed value; exposed as
		/// AddAssembly.
		/// </summary>
		int addressAvailable;
		/// <summary>
		/// Optional block. When it is non-null it changes the entry count, adds its own entry and
		/// enlarges valuesStartPosition, and its bytes are written reordered before the reserved
		/// table.
		/// </summary>
		byte[] lockMap;
		/// <summary>
		/// When true, adds one to the entry count, writes one extra entry and can enlarge the
		/// per-row size computed by EditBuilder.
		/// </summary>
		bool rootUri;
		/// <summary>
		/// Chooses which entry OrderComponent writes after activeMessage and which row size
		/// EditBuilder returns; it is also written as an entry of its own.
		/// </summary>
		short currentName;

		/// <summary>
		/// Initialize class with specified default values.
		/// </summary>
		/// <param name="linkToken">Default leading value.</param>
		/// <param name="pivotPoint">Default count value.</param>
		/// <param name="status">Default value kind.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OptionsTable(int linkToken, int pivotPoint, TeltanexManager status)
			: base(linkToken, pivotPoint, status)
		{
			// Defaults come from the shared lookup; messageCollection is not set here.
			this.activeManager = PaneManagerContextEditor.SaveLine(1231574);
			this.addressAvailable = PaneManagerContextEditor.SaveLine(1231578);
			this.currentName = (short)PaneManagerContextEditor.SaveLine(1231582);
		}

		/// <summary>
		/// Initialize class with specified default values.
		/// </summary>
		/// <param name="linkToken">Default leading value.</param>
		/// <param name="pivotPoint">Default count value.</param>
		/// <param name="status">Default value kind.</param>
		/// <param name="observer">Length of the content.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OptionsTable(int linkToken, int pivotPoint, XmlFileCollection status, long observer)
			: base(linkToken, pivotPoint, status)
		{
			// Same defaults as the other constructor, but this one also records the content length
			// that CopyLine returns for row-source content.
			this.activeManager = PaneManagerContextEditor.SaveLine(1231586);
			this.addressAvailable = PaneManagerContextEditor.SaveLine(1231590);
			this.currentName = (short)PaneManagerContextEditor.SaveLine(1231594);
			this.messageCollection = observer;
		}

		/// <summary>
		/// Specifies disable assistant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DisableAssistant
		{
			get
			{
				return this.activeManager;
			}
			set
			{
				this.activeManager = value;
			}
		}

		/// <summary>
		/// Specifies add assembly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int AddAssembly
		{
			get
			{
				return this.addressAvailable;
			}
			set
			{
				this.addressAvailable = value;
			}
		}

		/// <summary>
		/// Specifies copy method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] CopyMethod
		{
			get
			{
				return this.lockMap;
			}
			// Setting this between null and non-null changes the header layout: the entry count,
			// the size of the reordered block and every offset derived from valuesStartPosition.
			set
			{
				this.lockMap = value;
			}
		}

		/// <summary>
		/// Specifies dispose group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DisposeGroup
		{
			get
			{
				return this.rootUri;
			}
			// Toggling this adds or removes an entry, so sizeProperties and the entries actually
			// written stay in step only through OrderComponent's own checks.
			set
			{
				this.rootUri = value;
			}
		}

		/// <summary>
		/// Specifies save aspect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short SaveAspect
		{
			get
			{
				return this.currentName;
			}
			// EditBuilder and the branch in OrderComponent read this value; a value neither of
			// them recognizes keeps EditBuilder's default size.
			set
			{
				this.currentName = value;
			}
		}

		/// <summary>
		/// Saving the contents to stream.
		/// </summary>
		/// <param name="outStream">The stream to write to.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReduceDialog(Stream outStream)
		{
			// Delegates with fixed flags and options; the last argument is only used in the
			// MenuScope exception thrown when an offset does not fit.
			this.OrderComponent(outStream, PaneManagerContextEditor.SaveLine(1230750), PaneManagerContextEditor.SaveLine(1230754), PaneManagerContextEditor.SaveLine(1230758));
		}

		/// <summary>
		/// Writes data to output stream using specified options.
		/// </summary>
		/// <param name="outStream">Stream for writing.</param>
		/// <param name="compressionMethod">Header flags.</param>
		/// <param name="saveOptions">Data options.</param>
		/// <param name="bufferSize">Value reported when the output is too large.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OrderComponent(Stream outStream, int compressionMethod, int saveOptions, int bufferSize)
		{
			// saveOptions maps to one of three data kinds: zero gives one kind, a value equal to a
			// preset constant gives a second, and anything else gives the third. The kind later
			// decides between deflate, LZW/other compression and raw output.
			LineInfo filter = (LineInfo)((saveOptions == 0) ? PaneManagerContextEditor.SaveLine(1230774) : ((saveOptions == PaneManagerContextEditor.SaveLine(1230762)) ? PaneManagerContextEditor.SaveLine(1230770) : PaneManagerContextEditor.SaveLine(1230766)));

			// The writer is not disposed on the normal path. Only the error paths close it, and
			// BinaryWriter.Close also closes outStream.
			BinaryWriter writer = new BinaryWriter(outStream);

			// The two shorts and one int of the signature are written only when the masked bits of
			// compressionMethod match; the position taken next is after them.
			if ((compressionMethod & PaneManagerContextEditor.SaveLine(1230778)) == PaneManagerContextEditor.SaveLine(1230782))
			{
				writer.Write((short)PaneManagerContextEditor.SaveLine(1230786));
				writer.Write((short)PaneManagerContextEditor.SaveLine(1230790));
				writer.Write(PaneManagerContextEditor.SaveLine(1230794));
			}

			// Absolute stream position where the entry block starts. Every offset written below is
			// derived from it, so the offsets are positions in outStream rather than relative to
			// the header.
			long position = outStream.Position;

			// Entry count written before the entries. The offsets below assume exactly
			// sizeProperties entries of 12 bytes. The code writes fifteen unconditional entries,
			// plus one for rootUri and one for lockMap, so adding or removing an entry means
			// changing these constants too.
			short sizeProperties = (short)((this.lockMap != null) ? PaneManagerContextEditor.SaveLine(1230802) : PaneManagerContextEditor.SaveLine(1230798));

			if (this.rootUri == true)
			{
				sizeProperties = (short)(sizeProperties + PaneManagerContextEditor.SaveLine(1230806));
			}

			// Rows per group. The base JoinEmulator returns managerInitialized, so an override
			// returning zero would make the next division fail.
			int padding = this.JoinEmulator();

			// managerInitialized plus padding minus a constant, integer-divided by padding. This
			// count drives the reserved table size and decides whether the length entry holds a
			// single length or a table offset.
			int valuesCount = (this.managerInitialized + padding - PaneManagerContextEditor.SaveLine(1230810)) / padding;

			writer.Write(sizeProperties);

			// Each ExitToolbar call writes one 12-byte entry: kind, type, then the value in the
			// last slot.
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230814), (short)PaneManagerContextEditor.SaveLine(1230818), this.lineAvailable);
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230822), (short)PaneManagerContextEditor.SaveLine(1230826), this.managerInitialized);
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230830), (short)PaneManagerContextEditor.SaveLine(1230834), this.activeMessage);

			// When currentName is zero the outcome is a fixed constant's truth; otherwise it is
			// true only when currentName equals a second constant. A true result then checks
			// activeMessage.
			if ((this.currentName == 0 ? PaneManagerContextEditor.SaveLine(1230842) : (this.currentName == PaneManagerContextEditor.SaveLine(1230838) ? 1 : 0)) != 0)
			{
				if (this.activeMessage == PaneManagerContextEditor.SaveLine(1230846))
				{
					this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230850), (short)PaneManagerContextEditor.SaveLine(1230854), PaneManagerContextEditor.SaveLine(1230858));
				}
				else
				{
					// The data kind chosen at the top is written as an int so a reader can tell
					// how the content is encoded.
					this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230862), (short)PaneManagerContextEditor.SaveLine(1230866), (int)filter);
				}
			}
			else
			{
				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230870), (short)PaneManagerContextEditor.SaveLine(1230874), (int)filter);
			}

			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230878), (short)PaneManagerContextEditor.SaveLine(1230882), (int)this.currentName);
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230886), (short)PaneManagerContextEditor.SaveLine(1230890), PaneManagerContextEditor.SaveLine(1230894));

			// Byte size of the reordered lockMap block, lockMap.Length times a constant, or a
			// fixed size when there is none. The same number sizes the buffer filled later.
			int compressingMethodSignedSystemPropertySize = (this.lockMap != null) ? (this.lockMap.Length * PaneManagerContextEditor.SaveLine(1230902)) : PaneManagerContextEditor.SaveLine(1230898);
			// The content start is the entry block start plus the count field, all entries, three
			// fixed parts and the reordered block. This must match the bytes actually written
			// before the content, or every offset in the header points to the wrong place.
			long valuesStartPosition = position + PaneManagerContextEditor.SaveLine(1230906) + (sizeProperties * PaneManagerContextEditor.SaveLine(1230910)) + PaneManagerContextEditor.SaveLine(1230914) + PaneManagerContextEditor.SaveLine(1230918) + PaneManagerContextEditor.SaveLine(1230922) + compressingMethodSignedSystemPropertySize;
			// The uint overload writes valuesCount in the third slot and the start offset in the
			// fourth.
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230926), (short)PaneManagerContextEditor.SaveLine(1230930), (uint)valuesStartPosition, valuesCount);

			// Per-row byte size from EditBuilder, written so a reader knows the row width.
			int countSystemPropertySize = this.EditBuilder();

			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230934), (short)PaneManagerContextEditor.SaveLine(1230938), countSystemPropertySize);

			if (this.rootUri == true)
			{
				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230942), (short)PaneManagerContextEditor.SaveLine(1230946), PaneManagerContextEditor.SaveLine(1230950));
			}

			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230954), (short)PaneManagerContextEditor.SaveLine(1230958), padding);

			// Flushed so BaseStream.Position below covers every byte written through the writer.
			writer.Flush();

			// Stream position of the next entry. HidePartition seeks back here and overwrites it
			// with the real content length once that is known.
			long rootTableEntryPosition = writer.BaseStream.Position;

			// With the preset single-value count the entry carries the whole content length from
			// CopyLine. Otherwise it points past the reserved table, valuesStartPosition plus
			// valuesCount times a constant, and carries valuesCount.
			if (valuesCount == PaneManagerContextEditor.SaveLine(1230962))
			{
				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230966), (short)PaneManagerContextEditor.SaveLine(1230970), this.CopyLine(), PaneManagerContextEditor.SaveLine(1230974));
			}
			else
			{
				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230978), (short)PaneManagerContextEditor.SaveLine(1230982), (int)(valuesStartPosition + (valuesCount * PaneManagerContextEditor.SaveLine(1230986))), valuesCount);
			}

			// These two offsets sit a fixed distance before the reordered block, both computed
			// back from valuesStartPosition.
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1230990), (short)PaneManagerContextEditor.SaveLine(1230994), (int)valuesStartPosition - compressingMethodSignedSystemPropertySize - PaneManagerContextEditor.SaveLine(1230998));
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231002), (short)PaneManagerContextEditor.SaveLine(1231006), (int)valuesStartPosition - compressingMethodSignedSystemPropertySize - PaneManagerContextEditor.SaveLine(1231010));

			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231014), (short)PaneManagerContextEditor.SaveLine(1231018), PaneManagerContextEditor.SaveLine(1231022));
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231026), (short)PaneManagerContextEditor.SaveLine(1231030), PaneManagerContextEditor.SaveLine(1231034));
			this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231038), (short)PaneManagerContextEditor.SaveLine(1231042), PaneManagerContextEditor.SaveLine(1231046));

			if (this.lockMap != null)
			{
				// Points at the start of the reordered block, the content start minus its size,
				// with lockMap.Length as the count.
				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231050), (short)PaneManagerContextEditor.SaveLine(1231054), (int)valuesStartPosition - compressingMethodSignedSystemPropertySize, this.lockMap.Length);
			}

			writer.Flush();

			// rootTableSize ends up as the stream position of the end-offset slot only in the else
			// branch below. Otherwise it keeps this preset value, which HidePartition compares
			// against a threshold before seeking back to patch it.
			long rootTableSize = PaneManagerContextEditor.SaveLine(1231058);

			bool restartTotal = PaneManagerContextEditor.SaveLine(1231062) != 0;

			// The masked flag bits decide whether a fixed int is written or a slot holding the
			// projected end of the content.
			if ((compressionMethod & PaneManagerContextEditor.SaveLine(1231066)) == PaneManagerContextEditor.SaveLine(1231070))
			{
				writer.Write(PaneManagerContextEditor.SaveLine(1231074));
			}
			else
			{
				rootTableSize = writer.BaseStream.Position;
				long rootTableEntryTerminalPosition = valuesStartPosition + this.CopyLine();

				// If the projected end is below a 32-bit bound, the outcome is a fixed constant's
				// truth; otherwise it depends on the data kind. A true result writes a placeholder
				// and sets restartTotal, which makes the method throw after the content is
				// written.
				if ((rootTableEntryTerminalPosition < (long)(uint)PaneManagerContextEditor.SaveLine(1231078) ? PaneManagerContextEditor.SaveLine(1231086) : ((int)filter == PaneManagerContextEditor.SaveLine(1231082) ? 1 : 0)) != 0)
				{
					writer.Write(PaneManagerContextEditor.SaveLine(1231090));

					restartTotal = PaneManagerContextEditor.SaveLine(1231094) != 0;
				}
				else
				{
					// Projected end of the content, the start plus CopyLine, truncated to 32 bits.
					// HidePartition later rewrites this slot with the actual compressed end.
					writer.Write((uint)valuesStartPosition + this.CopyLine());
				}
			}

			// Four trailing ints follow the entries; two come from the properties and two are
			// fixed.
			writer.Write(this.activeManager);
			writer.Write(PaneManagerContextEditor.SaveLine(1231098));
			writer.Write(this.addressAvailable);
			writer.Write(PaneManagerContextEditor.SaveLine(1231102));

			// Flushed before writing to outStream directly, so the reordered block cannot land
			// ahead of bytes still held by the writer.
			writer.Flush();

			// The loop reorders lockMap. Bytes that sit together for one group in lockMap are
			// scattered into separate runs whose starts depend on komierPuropateyCount, so bytes
			// at the same place in every group end up next to each other.
			if (this.lockMap != null)
			{
				byte[] komierPuropateyData = new byte[compressingMethodSignedSystemPropertySize];

				int komierPuropateyCount = this.lockMap.Length / PaneManagerContextEditor.SaveLine(1231106);

				for (int element = PaneManagerContextEditor.SaveLine(1231110); element < komierPuropateyCount; element += PaneManagerContextEditor.SaveLine(1231198))
				{
					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231114) * element] = this.lockMap[PaneManagerContextEditor.SaveLine(1231118) * element];
					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231122) * element + PaneManagerContextEditor.SaveLine(1231126)] = this.lockMap[PaneManagerContextEditor.SaveLine(1231130) * element];

					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231134) * (element + komierPuropateyCount)] = this.lockMap[PaneManagerContextEditor.SaveLine(1231138) * element + PaneManagerContextEditor.SaveLine(1231142)];
					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231146) * (element + komierPuropateyCount) + PaneManagerContextEditor.SaveLine(1231150)] = this.lockMap[PaneManagerContextEditor.SaveLine(1231154) * element + PaneManagerContextEditor.SaveLine(1231158)];
					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231162) * (element + PaneManagerContextEditor.SaveLine(1231166) * komierPuropateyCount)] = this.lockMap[PaneManagerContextEditor.SaveLine(1231170) * element + PaneManagerContextEditor.SaveLine(1231174)];
					komierPuropateyData[PaneManagerContextEditor.SaveLine(1231178) * (element + PaneManagerContextEditor.SaveLine(1231182) * komierPuropateyCount) + PaneManagerContextEditor.SaveLine(1231186)] = this.lockMap[PaneManagerContextEditor.SaveLine(1231190) * element + PaneManagerContextEditor.SaveLine(1231194)];
				}

				// Written straight to outStream. Its length must equal
				// compressingMethodSignedSystemPropertySize, because valuesStartPosition already
				// counts it.
				outStream.Write(komierPuropateyData, PaneManagerContextEditor.SaveLine(1231202), compressingMethodSignedSystemPropertySize);
			}

			/* Write property values */

			byte[] rootTables = new byte[valuesCount * PaneManagerContextEditor.SaveLine(1231206) * PaneManagerContextEditor.SaveLine(1231210)];

			// The zero-filled table is written only above a threshold count, matching the offset
			// entry written for multi-value content; it reserves room at valuesStartPosition.
			if (valuesCount > PaneManagerContextEditor.SaveLine(1231214))
			{
				writer.Write(rootTables);
			}

			// HidePartition writes through BaseStream as well as the writer, so pending writer
			// bytes must be out first.
			writer.Flush();

			/* Compress values and calculate checksum */

			this.HidePartition(writer, filter, (uint)valuesStartPosition, (uint)rootTableEntryPosition, (uint)rootTableSize, valuesCount, bufferSize);

			// Reached only after all content is written. The writer and outStream are closed, and
			// the exception carries bufferSize plus a constant.
			if (restartTotal == true)
			{
				writer.Close();

				throw new MenuScope(IconConverterContextEditor.NavigateXmlFile(50847), bufferSize + PaneManagerContextEditor.SaveLine(1231218));
			}
		}

		/// <summary>
		/// Saving one property to stream.
		/// </summary>
		/// <param name="propVar">The writer for the bytes.</param>
		/// <param name="propKind">The kind of property.</param>
		/// <param name="propCount">The type of property.</param>
		/// <param name="valueLength">The property value.</param>
		protected void ExitToolbar(BinaryWriter propVar, short propKind, short propCount, int valueLength)
		{
			// Fills the third slot with a fixed default when the caller has no count to give.
			ExitToolbar(propVar, propKind, propCount, valueLength, PaneManagerContextEditor.SaveLine(1231222));
		}

		/// <summary>
		/// Saving one property to stream.
		/// </summary>
		/// <param name="propVar">The writer for the bytes.</param>
		/// <param name="propKind">The kind of property.</param>
		/// <param name="propCount">The type of property.</param>
		/// <param name="valueLength">The property value.</param>
		/// <param name="valueKind">The count of values.</param>
		protected void ExitToolbar(BinaryWriter propVar, short propKind, short propCount, int valueLength, int valueKind)
		{
			// Entry layout on the stream: short kind, short type, int count, int value, 12 bytes
			// in all. The count is written before the value, in the reverse order of the parameter
			// list.
			propVar.Write(propKind);
			propVar.Write(propCount);
			propVar.Write(valueKind);
			propVar.Write(valueLength);
		}

		/// <summary>
		/// Picked by the compiler when the value is a uint, as for the content-start entry. It
		/// writes the int count before the unsigned value, so entries keep the same 12-byte layout.
		/// </summary>
		protected void ExitToolbar(BinaryWriter propVar, short propKind, short propCount, uint valueLength, int valueOffset)
		{
			propVar.Write(propKind);
			propVar.Write(propCount);
			propVar.Write(valueOffset);
			propVar.Write(valueLength);
		}

		/// <summary>
		/// Gets the number of rows per block.
		/// </summary>
		protected virtual int JoinEmulator()
		{
			// The default group size is the whole row count; subclasses can override it to change
			// valuesCount.
			return this.managerInitialized;
		}

		/// <summary>
		/// Gets the length of the content.
		/// </summary>
		protected virtual uint CopyLine()
		{
			// With a row source there is no buffer to measure, so the length given to the second
			// constructor is used. Otherwise it is the buffer's length, truncated to 32 bits.
			if (this.childVariable != null)
			{
				return (uint)this.messageCollection;
			}
			else
			{
				return (uint)this.lastPropStore.Length;
			}
		}

		/// <summary>
		/// Gets the property size for the current save aspect.
		/// </summary>
		private int EditBuilder()
		{
			// The default size applies whenever currentName matches none of the constants below.
			int size = PaneManagerContextEditor.SaveLine(1231226);

			// One group of currentName values shares one size; if currentName is neither zero nor
			// the first constant, the result depends on whether it equals a third constant.
			if (((this.currentName == 0 || this.currentName == PaneManagerContextEditor.SaveLine(1231230)) ? PaneManagerContextEditor.SaveLine(1231238) : (this.currentName == PaneManagerContextEditor.SaveLine(1231234) ? 1 : 0)) != 0)
			{
				size = PaneManagerContextEditor.SaveLine(1231242);
			}
			else
			{
				if (this.currentName == PaneManagerContextEditor.SaveLine(1231246))
				{
					size = PaneManagerContextEditor.SaveLine(1231250);

					// rootUri only enlarges the size for this one currentName value.
					if (this.rootUri == true)
					{
						size += PaneManagerContextEditor.SaveLine(1231254);
					}
				}
				else
				{
					if (this.currentName == PaneManagerContextEditor.SaveLine(1231258))
					{
						size = PaneManagerContextEditor.SaveLine(1231262);
					}
				}
			}

			return size;
		}

		/// <summary>
		/// Writes property values by reservation.
		/// </summary>
		/// <param name="writer">Writer for writing property values.</param>
		/// <param name="filter">The data kind.</param>
		/// <param name="valuesStartPosition">The begin offset of property values.</param>
		/// <param name="rootTableEntryPosition">The stream position of the reserved length entry.</param>
		/// <param name="rootTablePosition">The stream position of the reserved table offset.</param>
		/// <param name="valuesCount">The values count.</param>
		/// <param name="startPosition">The start position in stream.</param>
		protected virtual void ReplaceTextFile(BinaryWriter writer, LineInfo filter, int valuesStartPosition, int rootTableEntryPosition, int rootTablePosition, int valuesCount, int startPosition)
		{
			// The comparison result, converted to one or zero, is checked against a constant to
			// choose between compressing the buffer and copying it unchanged.
			if (((int)filter == PaneManagerContextEditor.SaveLine(1231266) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1231270))
			{
				// Where the content begins, kept so the cursor can be put back after the header is
				// patched.
				long rootTablePositionActual = writer.BaseStream.Position;

				long valuesStreamLength = PaneManagerContextEditor.SaveLine(1231274);

				if ((int)filter == PaneManagerContextEditor.SaveLine(1231278))
				{
					// This path takes the length from the call's return value instead of measuring
					// the stream.
					valuesStreamLength = StubService.DisposeMethod(this.lastPropStore, writer.BaseStream);
				}
				else
				{
					EditorStack zip = new EditorStack(new AddinHelper());

					zip.ReduceDialog(this.lastPropStore, writer.BaseStream);

					// Length measured as how far the stream position advanced while the compressor
					// wrote.
					valuesStreamLength = writer.BaseStream.Position - rootTablePositionActual;
				}

				writer.Flush();

				rootTablePositionActual += valuesStreamLength;

				// Seeks to the reserved length entry; writing one entry here overwrites exactly
				// that 12-byte slot.
				writer.Seek(rootTableEntryPosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231282));

				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231286), (short)PaneManagerContextEditor.SaveLine(1231290), (int)valuesStreamLength);

				// The end-offset slot is patched only above a threshold, which leaves a preset
				// slot value untouched.
				if (rootTablePosition > PaneManagerContextEditor.SaveLine(1231294))
				{
					writer.Seek(rootTablePosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231298));
					writer.Write(valuesStartPosition + (int)valuesStreamLength);
				}

				// Returns to the end of the content so any later writes append instead of
				// overwriting.
				writer.BaseStream.Seek((int)rootTablePositionActual, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231302));
			}
			else
			{
				// Raw path: the buffered content is copied as it is and no header slot is
				// revisited.
				this.lastPropStore.WriteTo(writer.BaseStream);
			}
		}

		/// <summary>
		/// Writes the property values and completes the reserved entries.
		/// </summary>
		/// <param name="writer">Writer for writing property values.</param>
		/// <param name="filter">The data kind.</param>
		/// <param name="valuesStartPosition">The begin offset of property values.</param>
		/// <param name="rootTableEntryPosition">The stream position of the reserved length entry.</param>
		/// <param name="rootTableSize">The stream position of the reserved table offset.</param>
		/// <param name="valuesCount">The values count.</param>
		/// <param name="compressionMethod">Value reported when the output is too large.</param>
		protected virtual void HidePartition(BinaryWriter writer, LineInfo filter, uint valuesStartPosition, uint rootTableEntryPosition, uint rootTableSize, int valuesCount, int compressionMethod)
		{
			// Same choice as in ReplaceTextFile. The compressed paths must patch the header
			// afterwards, while the raw path leaves it as OrderComponent wrote it.
			if (((int)filter == PaneManagerContextEditor.SaveLine(1231306) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1231310))
			{
				long componentsValuesStartPosition = writer.BaseStream.Position;

				// Byte size of one row buffer: lineAvailable times the row size times
				// activeMessage, plus a constant, integer-divided by a constant.
				int buffersize = (this.lineAvailable * this.EditBuilder() * this.activeMessage + PaneManagerContextEditor.SaveLine(1231314)) / PaneManagerContextEditor.SaveLine(1231318);

				byte[] valuesBuffer = new byte[buffersize];

				long valueSize = PaneManagerContextEditor.SaveLine(1231322);

				// Deflate path. A two-byte header goes first, then the deflated rows, then the
				// bytes flushed when the deflater closed, then the two checksum halves. valueSize
				// adds up all four parts.
				if ((int)filter == PaneManagerContextEditor.SaveLine(1231326))
				{
					byte[] valueBytes = new byte[PaneManagerContextEditor.SaveLine(1231330)];

					// Scratch space for deflate output. valueStream wraps this fixed array, so it
					// cannot grow past it.
					byte[] valueStreamBytes = new byte[valueBytes.Length * PaneManagerContextEditor.SaveLine(1231334)];

					MemoryStream valueStream = new MemoryStream(valueStreamBytes);

					Stream outStream = writer.BaseStream;

					byte[] compressionMethodSignedHeader = new byte[PaneManagerContextEditor.SaveLine(1231338)];

					compressionMethodSignedHeader[PaneManagerContextEditor.SaveLine(1231342)] = (byte)PaneManagerContextEditor.SaveLine(1231346);
					compressionMethodSignedHeader[PaneManagerContextEditor.SaveLine(1231350)] = (byte)PaneManagerContextEditor.SaveLine(1231354);

					outStream.Write(compressionMethodSignedHeader, PaneManagerContextEditor.SaveLine(1231358), PaneManagerContextEditor.SaveLine(1231362));

					// Starting values of the two running checksum sums, updated in place by the
					// row loops.
					uint a = (uint)PaneManagerContextEditor.SaveLine(1231366);
					uint b = (uint)PaneManagerContextEditor.SaveLine(1231370);

					// Rows come from the row source when present, otherwise they are read from the
					// buffered content.
					if (this.childVariable != null)
					{
						valueSize = this.RemoveGroup(writer.BaseStream, valuesBuffer, valueStreamBytes, valueStream, ref a, ref b);
					}
					else
					{
						valueSize = this.FreeView(writer.BaseStream, valuesBuffer, valueStreamBytes, valueStream, ref a, ref b);
					}

					// Counts the two-byte header written before the rows.
					valueSize += PaneManagerContextEditor.SaveLine(1231374);

					// Bytes the deflater emitted when it was closed at the end of the row loop and
					// that the loop had not yet copied out.
					writer.BaseStream.Write(valueStreamBytes, PaneManagerContextEditor.SaveLine(1231378), (int)valueStream.Position);

					valueSize += valueStream.Position;

					// b goes before a, each as a shifted byte followed by its low byte.
					writer.BaseStream.WriteByte((byte)(b >> PaneManagerContextEditor.SaveLine(1231382)));
					writer.BaseStream.WriteByte((byte)b);
					writer.BaseStream.WriteByte((byte)(a >> PaneManagerContextEditor.SaveLine(1231386)));
					writer.BaseStream.WriteByte((byte)a);

					valueSize += PaneManagerContextEditor.SaveLine(1231390);
				}
				else
				{
					if (this.childVariable != null)
					{
						// LZW path for row-source content: each row is fetched into valuesBuffer
						// and encoded whole.
						LzwDataBuffer fields = new LzwDataBuffer(writer.BaseStream);

						LzwCodec image = new LzwCodec(fields, String.Empty);

						image.SetupEncode();

						image.PreEncode();

						for (int element = PaneManagerContextEditor.SaveLine(1231394); element < this.managerInitialized; element += PaneManagerContextEditor.SaveLine(1231406))
						{
							this.childVariable.QuoteComponent(element, valuesBuffer, PaneManagerContextEditor.SaveLine(1231398), valuesBuffer.Length);

							image.Encode(valuesBuffer, PaneManagerContextEditor.SaveLine(1231402), valuesBuffer.Length);
						}

						// Finishes the LZW encoding so its last codes reach the stream before the
						// length is measured.
						image.PostEncode();
					}
					else
					{
						// Without a row source the buffered content is compressed in one call.
						EditorStack zip = new EditorStack(new AddinHelper());

						zip.ReduceDialog(this.lastPropStore, writer.BaseStream);
					}

					// For these paths the length is how far the stream advanced, since the
					// encoders report none.
					valueSize = writer.BaseStream.Position - componentsValuesStartPosition;
				}

				writer.Flush();

				// End of the content, kept so the cursor can return there after patching.
				componentsValuesStartPosition += valueSize;

				// Back to the entry reserved by OrderComponent, which now gets the real compressed
				// length.
				writer.BaseStream.Seek((long)rootTableEntryPosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231410));

				this.ExitToolbar(writer, (short)PaneManagerContextEditor.SaveLine(1231414), (short)PaneManagerContextEditor.SaveLine(1231418), (int)valueSize);

				// The end-offset slot is patched only when OrderComponent recorded its position,
				// which is the value above the threshold.
				if (rootTableSize > (uint)PaneManagerContextEditor.SaveLine(1231422))
				{
					writer.Flush();
					writer.BaseStream.Seek((long)rootTableSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231426));

					long totalPosition = valuesStartPosition + valueSize;

					// If the real end does not fit under the 32-bit bound, a placeholder is
					// written and the writer is closed before throwing; the exception carries
					// OrderComponent's bufferSize plus a constant.
					if ((totalPosition < (long)(uint)PaneManagerContextEditor.SaveLine(1231430) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1231434))
					{
						writer.Write(PaneManagerContextEditor.SaveLine(1231438));

						writer.Flush();
						writer.Close();

						throw new MenuScope(IconConverterContextEditor.NavigateXmlFile(50847), compressionMethod + PaneManagerContextEditor.SaveLine(1231442));
					}

					// Real end offset, the content start plus the compressed length, overwriting
					// the projection written by OrderComponent.
					writer.Write(valuesStartPosition + (uint)valueSize);
				}

				// Leaves the stream positioned after the content.
				writer.BaseStream.Seek(componentsValuesStartPosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1231446));
			}
			else
			{
				// Raw path: each row is lineAvailable times the row size bytes and is written
				// unchanged, so no header slot needs patching.
				if (this.childVariable != null)
				{
					int propertySize = this.EditBuilder();

					byte[] propertyBytes = new byte[this.lineAvailable * propertySize];

					for (int element = PaneManagerContextEditor.SaveLine(1231450); element < this.managerInitialized; element += PaneManagerContextEditor.SaveLine(1231462))
					{
						this.childVariable.QuoteComponent(element, propertyBytes, PaneManagerContextEditor.SaveLine(1231454), propertyBytes.Length);

						writer.BaseStream.Write(propertyBytes, PaneManagerContextEditor.SaveLine(1231458), propertyBytes.Length);
					}
				}
				else
				{
					this.lastPropStore.WriteTo(writer.BaseStream);
				}
			}
		}

		/// <summary>
		/// Compresses the rows read from the content stream and updates the checksum.
		/// </summary>
		private long FreeView(Stream outStream, byte[] propertyBuffer, byte[] valuesBuffer, MemoryStream valuesStream, ref uint a, ref uint b)
		{
			// Returns the number of compressed bytes written to outStream during the loop. Bytes
			// emitted when the deflater closes are not counted here and are handled by
			// HidePartition.
			long size = PaneManagerContextEditor.SaveLine(1231466);

			using (DeflateStream deflateStream = new DeflateStream(valuesStream, (CompressionMode)PaneManagerContextEditor.SaveLine(1231470), PaneManagerContextEditor.SaveLine(1231474) != 0))
			{
				/* Write property values */
				for (int element = PaneManagerContextEditor.SaveLine(1231478); element < this.managerInitialized; element += PaneManagerContextEditor.SaveLine(1231518))
				{
					// Reading repeats until the whole row is filled, and data that ends early
					// raises an error.
					int length = this.lastPropStore.Read(propertyBuffer, PaneManagerContextEditor.SaveLine(1231482), propertyBuffer.Length - PaneManagerContextEditor.SaveLine(1231486));
					// Only the part of the buffer after the leading offset is filled from the
					// content; the deflater and the checksum still use the whole buffer.
					while (length < propertyBuffer.Length - PaneManagerContextEditor.SaveLine(1231486))
					{
						int read = this.lastPropStore.Read(propertyBuffer, PaneManagerContextEditor.SaveLine(1231482) + length, propertyBuffer.Length - PaneManagerContextEditor.SaveLine(1231486) - length);
						if (read <= 0)
							throw new EndOfStreamException();
						length += read;
					}

					// The deflater writes into valuesStream; whatever it produced for this row is
					// then moved to outStream.
					deflateStream.Write(propertyBuffer, PaneManagerContextEditor.SaveLine(1231490), propertyBuffer.Length);

					outStream.Write(valuesBuffer, PaneManagerContextEditor.SaveLine(1231494), (int)valuesStream.Position);

					size += valuesStream.Position;

					// Rewinding reuses the fixed scratch array for the next row, so it only has to
					// hold one row's output.
					valuesStream.Position = PaneManagerContextEditor.SaveLine(1231498);

					/* Calculate checksum */
					for (int index = PaneManagerContextEditor.SaveLine(1231502); index < propertyBuffer.Length; index += PaneManagerContextEditor.SaveLine(1231514))
					{
						// Running sums: a adds each byte and b adds each new a, both taken modulo
						// a constant. For bytes 1 and 2 starting from a = 1 and b = 0, a becomes 2
						// then 4, and b becomes 2 then 6, as long as the modulus is above these
						// values.
						a = (a + propertyBuffer[index]) % (uint)PaneManagerContextEditor.SaveLine(1231506);
						b = (b + a) % (uint)PaneManagerContextEditor.SaveLine(1231510);
					}
				}
			}

			return size;
		}

		/// <summary>
		/// Compresses the rows taken from the row source and updates the checksum.
		/// </summary>
		private long RemoveGroup(Stream outStream, byte[] propertyBuffer, byte[] valuesBuffer, MemoryStream valuesStream, ref uint a, ref uint b)
		{
			// Same flow as FreeView, but each row is filled by childVariable, so no short-read
			// loop is needed.
			long size = PaneManagerContextEditor.SaveLine(1231522);

			using (DeflateStream deflateStream = new DeflateStream(valuesStream, (CompressionMode)PaneManagerContextEditor.SaveLine(1231526), PaneManagerContextEditor.SaveLine(1231530) != 0))
			{
				/* Write property values */
				for (int element = PaneManagerContextEditor.SaveLine(1231534); element < this.managerInitialized; element += PaneManagerContextEditor.SaveLine(1231570))
				{
					// The row source fills the entire buffer for row number element.
					this.childVariable.QuoteComponent(element, propertyBuffer, PaneManagerContextEditor.SaveLine(1231538), propertyBuffer.Length);

					deflateStream.Write(propertyBuffer, PaneManagerContextEditor.SaveLine(1231542), propertyBuffer.Length);

					outStream.Write(valuesBuffer, PaneManagerContextEditor.SaveLine(1231546), (int)valuesStream.Position);

					// Only bytes the deflater has already emitted are counted; the rest arrive
					// when it is closed.
					size += valuesStream.Position;

					valuesStream.Position = PaneManagerContextEditor.SaveLine(1231550);

					/* Calculate checksum */
					for (int index = PaneManagerContextEditor.SaveLine(1231554); index < propertyBuffer.Length; index += PaneManagerContextEditor.SaveLine(1231566))
					{
						// Same running sums as FreeView, continued across all rows through the ref
						// parameters.
						a = (a + propertyBuffer[index]) % (uint)PaneManagerContextEditor.SaveLine(1231558);
						b = (b + a) % (uint)PaneManagerContextEditor.SaveLine(1231562);
					}
				}
			}

			// HidePartition adds the header, the closing bytes and the checksum to this count.
			return size;
		}
	}
}
