/*
 * Reads a chunked binary stream into per-instance state and then turns that state into WindowType
 * and AddinHelper dictionaries; numeric settings throughout come from
 * PaneManagerContextEditor.SaveLine. EditConfig must run first. It checks the stream's leading
 * bytes and walks length-and-type records. It stores header numbers in the int fields, appends one
 * record kind's payload to activeManager and keeps two other kinds in childVariable and
 * messageCollection. It then decodes activeManager through StubService. RemoveProcess then reads
 * those fields to build the result, optionally splitting an extra per-pixel byte into a side
 * stream through the private DisposeMethod.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.IO;

	internal class WindowInvoker
	{
		/// <summary>
		/// Filled by EditConfig's header branch: RemoveProcess loops over lineAvailable per row and
		/// managerInitialized rows, while activeMessage and lastPropStore choose byte layout and
		/// output shape.
		/// </summary>
		private int lineAvailable;
		private int managerInitialized;
		private int activeMessage;
		private int lastPropStore;
		/// <summary>
		/// childVariable and messageCollection hold at most one read buffer of their records'
		/// bytes; activeManager accumulates the main payload and is later replaced by its split
		/// form in RemoveProcess.
		/// </summary>
		private DirectoryContext childVariable;
		private DirectoryContext messageCollection;
		private DirectoryContext activeManager;

		/// <summary>
		/// activeManager must exist before EditConfig, because every main-payload record is
		/// appended to it.
		/// </summary>
		internal WindowInvoker() {
			activeManager = new DirectoryContext();
		}

		/// <summary>
		/// The Stream parameter shadows the lineAvailable field and the bool shadows
		/// managerInitialized, which is why header values are stored through this; the bool is read
		/// only in the predictor test after the loop.
		/// </summary>
		internal void EditConfig(Stream lineAvailable, bool managerInitialized) {
			byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1233806)];
			// ExitAssistant consumes the leading bytes, so the record loop starts right after
			// them; depending on its result, MethodFactory is thrown before any field changes.
			if ((ExitAssistant(lineAvailable) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1233810))
				throw new MethodFactory(IconConverterContextEditor.NavigateXmlFile(51094));
			// color stays in a local after being stored in editor so the header branch can later
			// set its AddMethod.
			AddinHelper editor = new AddinHelper();
			editor[SelectionLoader.nameSet] = new Component(PaneManagerContextEditor.AttachDrive(1233814));
			Component color = new Component(PaneManagerContextEditor.AttachDrive(1233822));
			editor[SelectionLoader.colorID] = color;
			ClientToken reader = new ClientToken(lineAvailable);
			// size, read and interlace get starting values here; interlace keeps its initial
			// SaveLine value if no header record appears.
			int size = buffer.Length;
			int read = PaneManagerContextEditor.SaveLine(1233830);
			int interlace = PaneManagerContextEditor.SaveLine(1233834);
			bool reading = PaneManagerContextEditor.SaveLine(1233838) != 0;
			while (reading) {
				// reader wraps the same stream that payload reads use, so length and type reads
				// and the Read/Seek calls below must stay in step.
				int len = reader.ReplaceComponent();
				int type = reader.ReplaceComponent();
				// One type aborts with MethodFactory and another ends the loop; other types either
				// enter the handled branch or are skipped by the final else.
				if (type == PaneManagerContextEditor.SaveLine(1233842))
					throw new MethodFactory(IconConverterContextEditor.NavigateXmlFile(51177));
				if (type == PaneManagerContextEditor.SaveLine(1233846))
					reading = PaneManagerContextEditor.SaveLine(1233850) != 0;
				else if ((type == PaneManagerContextEditor.SaveLine(1233854) || type == PaneManagerContextEditor.SaveLine(1233858) || type == PaneManagerContextEditor.SaveLine(1233862)) ? PaneManagerContextEditor.SaveLine(1233870) != 0 : type == PaneManagerContextEditor.SaveLine(1233866)) {
					// low splits handled types by a threshold, and each branch pairs it with an
					// exact type match.
					bool low = type <= PaneManagerContextEditor.SaveLine(1233874);
					if (low && type == PaneManagerContextEditor.SaveLine(1233878)) {
						// Payload is copied in slices of at most buffer.Length bytes, so with a
						// 100-byte buffer a 250-byte record is read as 100, 100 and 50. Each
						// Read's count is compared with size and can throw. The whole record is
						// then appended to activeManager, so repeated records of this type
						// concatenate.
						DirectoryContext data = new DirectoryContext();
						while (len > PaneManagerContextEditor.SaveLine(1233946)) {
							size = Math.Min(len, buffer.Length);
							read = lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1233934), size);
							if ((read == size ? 1 : 0) == PaneManagerContextEditor.SaveLine(1233938))
								throw new MethodFactory(IconConverterContextEditor.NavigateXmlFile(51254));
							data.Write(buffer, PaneManagerContextEditor.SaveLine(1233942), size);
							len -= size;
						}
						data.WriteTo(activeManager);
					}
					else if (low && type == PaneManagerContextEditor.SaveLine(1233882)) {
						// The read order fixes which value lands in which field, so these four
						// reads and the later three must not be reordered; the first and third
						// values are also copied into editor.
						this.lineAvailable = reader.ReplaceComponent();
						editor[SelectionLoader.urlEnabled] = new Component((double)this.lineAvailable);
						this.managerInitialized = reader.ReplaceComponent();
						activeMessage = reader.ToggleDatabase();
						editor[SelectionLoader.pathInstance] = new Component((double)activeMessage);
						lastPropStore = reader.ToggleDatabase();
						// Values 0 and 3 share one AddMethod result, and any value outside 0, 2,
						// 3, 4 and 6 leaves color's AddMethod unchanged.
						switch (lastPropStore) {
							case 0:
							case 3:
								color.AddMethod = PaneManagerContextEditor.AttachDrive(1233894);
								break;
							case 2:
								color.AddMethod = PaneManagerContextEditor.AttachDrive(1233902);
								break;
							case 4:
								color.AddMethod = PaneManagerContextEditor.AttachDrive(1233910);
								break;
							case 6:
								color.AddMethod = PaneManagerContextEditor.AttachDrive(1233918);
								break;
						}
						// Two values are read and discarded to reach the one stored in interlace.
						reader.ToggleDatabase();
						reader.ToggleDatabase();
						interlace = reader.ToggleDatabase();
					}
					else if (!low && type == PaneManagerContextEditor.SaveLine(1233886)) {
						// Only the first buffer.Length bytes are kept; Math.Max makes a negative
						// length read nothing, and any remainder is skipped by seeking so the next
						// record header is read from the right place.
						childVariable = new DirectoryContext();
						read = lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1233926), Math.Max(0, Math.Min(len, buffer.Length)));
						childVariable.Write(buffer, PaneManagerContextEditor.SaveLine(1233930), read);
						if (len > read)
							lineAvailable.Seek(len - read, SeekOrigin.Current);
					}
					else if (!low && type == PaneManagerContextEditor.SaveLine(1233890)) {
						// Same capped copy, kept in messageCollection, which RemoveProcess uses as
						// a lookup table for index bytes.
						messageCollection = new DirectoryContext();
						read = lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1233950), Math.Max(0, Math.Min(len, buffer.Length)));
						messageCollection.Write(buffer, PaneManagerContextEditor.SaveLine(1233954), read);
						if (len > read)
							lineAvailable.Seek(len - read, SeekOrigin.Current);
					}
					// After any handled record, a seek with SaveLine offset and origin runs before
					// the next length is read.
					lineAvailable.Seek(PaneManagerContextEditor.SaveLine(1233958), (SeekOrigin)PaneManagerContextEditor.SaveLine(1233962));
				}
				else {
					// Unhandled types are skipped by seeking past len plus a SaveLine extra
					// amount.
					lineAvailable.Seek(len + PaneManagerContextEditor.SaveLine(1233966), (SeekOrigin)PaneManagerContextEditor.SaveLine(1233970));
				}
			}
			// Rewinding lets the decode read every appended record from the start.
			activeManager.Position = PaneManagerContextEditor.SaveLine(1233974);
			// When interlace matches, decoding and ApplyPredictor run only if the lastPropStore
			// and bool test passes, and otherwise activeManager stays as read; any other interlace
			// value always decodes and calls ReduceDialog.
			if (interlace == PaneManagerContextEditor.SaveLine(1233978)) {
				if (lastPropStore != PaneManagerContextEditor.SaveLine(1233982) ? PaneManagerContextEditor.SaveLine(1233990) != 0 : (managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1233986)) {
					DirectoryContext decoded = StubService.FlateDecode(activeManager);
					// decoded is taken from activeManager before LoadReference is called on it,
					// and activeManager is then passed to the next call alongside decoded.
					activeManager.LoadReference(PaneManagerContextEditor.SaveLine(1233994), PaneManagerContextEditor.SaveLine(1233998) != 0);
					StubService.ApplyPredictor(decoded, editor, activeManager);
				}
			}
			else {
				DirectoryContext decoded = StubService.FlateDecode(activeManager);
				activeManager.LoadReference(PaneManagerContextEditor.SaveLine(1234002), PaneManagerContextEditor.SaveLine(1234006) != 0);
				// align is activeMessage times color's AddMethod, offset and divided by SaveLine
				// values, so it grows with both factors.
				int align = (activeMessage * (int)color.AddMethod + PaneManagerContextEditor.SaveLine(1234010)) / PaneManagerContextEditor.SaveLine(1234014);
				StubService.ReduceDialog(decoded, this.lineAvailable, this.managerInitialized, activeMessage, align, activeManager);
			}
		}

		/// <summary>
		/// Uses the state EditConfig left, so it must be called afterwards. The parameter shadows
		/// the lineAvailable field and matters only when lastPropStore matches the test near the
		/// end.
		/// </summary>
		internal WindowType RemoveProcess(bool lineAvailable) {
			WindowType type = new WindowType();
			type[SelectionLoader.messageID] = SelectionLoader.fontMap;
			type[SelectionLoader.lockList] = new Component((double)this.lineAvailable);
			type[SelectionLoader.handlerDisposed] = new Component((double)managerInitialized);
			type[SelectionLoader.pathInstance] = new Component((double)activeMessage);
			// Rewinding lets the index expansion and DisposeMethod below start at the first byte.
			activeManager.Position = PaneManagerContextEditor.SaveLine(1234018);
			DirectoryContext stream = null;
			// Only cases 3, 4 and 6 can create stream; other lastPropStore values leave it null.
			switch (lastPropStore) {
				case 0:
					type[SelectionLoader.firstMessage] = SelectionLoader.childFont;
					break;
				case 2:
					type[SelectionLoader.firstMessage] = SelectionLoader.categoryPosition;
					break;
				case 3:
					// list holds nodeMap, categoryPosition, an entry count derived from
					// childVariable.Length, and palette, in that order.
					WindowType palette = new WindowType();
					palette.RemoveImage = StubService.DisposeMethod(childVariable);
					palette[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
					SolutionList list = new SolutionList();
					list.ExtractOutline(SelectionLoader.nodeMap);
					list.ExtractOutline(SelectionLoader.categoryPosition);
					list.ExtractOutline(new Component((double)(childVariable.Length / PaneManagerContextEditor.SaveLine(1234022) - PaneManagerContextEditor.SaveLine(1234026))));
					list.ExtractOutline(palette);
					type[SelectionLoader.firstMessage] = list;
					// Without messageCollection this case ends with stream still null.
					if (messageCollection != null) {
						stream = new DirectoryContext();
						// Each index read from activeManager selects one byte of buffer, and an
						// index at or past its end writes a SaveLine fill byte instead of
						// throwing.
						byte[] buffer = messageCollection.DetachVector();
						if (activeMessage == PaneManagerContextEditor.SaveLine(1234030)) {
							// For this activeMessage value each packed byte carries two indices,
							// one shifted and masked and one masked. pairs counts whole packed
							// bytes per row, and isextra adds one more byte at row end whose
							// shifted part alone is used.
							int pairs = this.lineAvailable / PaneManagerContextEditor.SaveLine(1234058);
							bool isextra = this.lineAvailable % PaneManagerContextEditor.SaveLine(1234062) == PaneManagerContextEditor.SaveLine(1234066);
							for (int row = PaneManagerContextEditor.SaveLine(1234070); row < managerInitialized; row += PaneManagerContextEditor.SaveLine(1234138)) {
								for (int i = PaneManagerContextEditor.SaveLine(1234074); i < pairs; i += PaneManagerContextEditor.SaveLine(1234114)) {
									int packed = activeManager.ReadByte();
									int index = packed >> PaneManagerContextEditor.SaveLine(1234078) & PaneManagerContextEditor.SaveLine(1234082);
									if (index < PaneManagerContextEditor.SaveLine(1234086) ? PaneManagerContextEditor.SaveLine(1234090) != 0 : index < buffer.Length)
										stream.WriteByte(buffer[index]);
									else
										stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1234094));
									index = packed & PaneManagerContextEditor.SaveLine(1234098);
									if (index < PaneManagerContextEditor.SaveLine(1234102) ? PaneManagerContextEditor.SaveLine(1234106) != 0 : index < buffer.Length)
										stream.WriteByte(buffer[index]);
									else
										stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1234110));
								}
								if (isextra) {
									int packed = activeManager.ReadByte();
									int index = packed >> PaneManagerContextEditor.SaveLine(1234118) & PaneManagerContextEditor.SaveLine(1234122);
									if (index < PaneManagerContextEditor.SaveLine(1234126) ? PaneManagerContextEditor.SaveLine(1234130) != 0 : index < buffer.Length)
										stream.WriteByte(buffer[index]);
									else
										stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1234134));
								}
							}
						}
						else if (activeMessage == PaneManagerContextEditor.SaveLine(1234034)) {
							// For this activeMessage value each byte is a single index, read once
							// for each of lineAvailable × managerInitialized positions.
							for (int pixel = PaneManagerContextEditor.SaveLine(1234038); pixel < this.lineAvailable * managerInitialized; pixel += PaneManagerContextEditor.SaveLine(1234054)) {
								int index = activeManager.ReadByte();
								if (index < PaneManagerContextEditor.SaveLine(1234042) ? PaneManagerContextEditor.SaveLine(1234046) != 0 : index < buffer.Length)
									stream.WriteByte(buffer[index]);
								else
									stream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1234050));
							}
						}
						// stream is rewound for the mask below and activeManager for the image
						// data attached next.
						stream.Position = PaneManagerContextEditor.SaveLine(1234142);
						activeManager.Position = PaneManagerContextEditor.SaveLine(1234146);
					}
					break;
				case 4:
					stream = new DirectoryContext();
					// DisposeMethod's kept channel bytes replace activeManager, and the split-off
					// per-pixel bytes go into stream.
					activeManager = DisposeMethod(activeManager, stream);
					type[SelectionLoader.firstMessage] = SelectionLoader.childFont;
					break;
				case 6:
					stream = new DirectoryContext();
					activeManager = DisposeMethod(activeManager, stream);
					type[SelectionLoader.firstMessage] = SelectionLoader.categoryPosition;
					break;
			}
			type[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			// With a matching lastPropStore and a true argument, activeManager is attached as-is
			// together with a decode dictionary describing it; otherwise StubService.DisposeMethod
			// wraps it.
			if (lastPropStore == PaneManagerContextEditor.SaveLine(1234150) && lineAvailable) {
				AddinHelper decode = new AddinHelper();
				decode[SelectionLoader.nameSet] = new Component(PaneManagerContextEditor.AttachDrive(1234154));
				decode[SelectionLoader.colorID] = new Component(PaneManagerContextEditor.AttachDrive(1234162));
				decode[SelectionLoader.urlEnabled] = new Component((double)this.lineAvailable);
				decode[SelectionLoader.pathInstance] = new Component((double)activeMessage);
				type[SelectionLoader.windowToken] = decode;
				type.RemoveImage = activeManager;
			}
			else {
				type.RemoveImage = StubService.DisposeMethod(activeManager);
			}
			// A mask sharing the main dimensions goes under childOptions when stream holds more
			// bytes than a SaveLine threshold; a null stream yields a fixed SaveLine outcome.
			if (stream == null ? PaneManagerContextEditor.SaveLine(1234174) != 0 : stream.Length > PaneManagerContextEditor.SaveLine(1234170)) {
				WindowType mask = new WindowType();
				mask[SelectionLoader.lockList] = new Component((double)this.lineAvailable);
				mask[SelectionLoader.handlerDisposed] = new Component((double)managerInitialized);
				mask[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(1234178));
				mask[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				mask[SelectionLoader.messageID] = SelectionLoader.fontMap;
				mask[SelectionLoader.firstMessage] = SelectionLoader.childFont;
				mask.RemoveImage = StubService.DisposeMethod(stream);
				type[SelectionLoader.childOptions] = mask;
			}
			return type;
		}

		/// <summary>
		/// Splits row data: each pass reads one row of this.lineAvailable pixels, each pixel being
		/// channels components plus an extra one, scaled by activeMessage. The first channels
		/// components go to the returned stream. When the second stream is non-null, one byte per
		/// pixel derived from the extra component is written to it.
		/// </summary>
		private DirectoryContext DisposeMethod(Stream lineAvailable, Stream managerInitialized) {
			DirectoryContext stream = new DirectoryContext();
			// ImageContent starts at a SaveLine value and changes when a written byte meets the
			// check in the pixel loop; its final value decides whether the side stream is cut with
			// SetLength.
			bool ImageContent = PaneManagerContextEditor.SaveLine(1234186) != 0;
			// sourceLength and targetLength differ only by the added component, so each row
			// written is shorter than the row read by that component for every pixel.
			int channels = lastPropStore == PaneManagerContextEditor.SaveLine(1234190) ? PaneManagerContextEditor.SaveLine(1234198) : PaneManagerContextEditor.SaveLine(1234194);
			int sourceLength = (channels + PaneManagerContextEditor.SaveLine(1234202)) * this.lineAvailable * activeMessage / PaneManagerContextEditor.SaveLine(1234206);
			int targetLength = channels * this.lineAvailable * activeMessage / PaneManagerContextEditor.SaveLine(1234210);
			byte[] buffer = new byte[sourceLength];
			byte[] buffer2 = new byte[targetLength];
			byte b = (byte)PaneManagerContextEditor.SaveLine(1234214);
			// Each Read fills one source row; the loop stops once Read returns no more than a
			// SaveLine count.
			while (lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1234326), buffer.Length) > PaneManagerContextEditor.SaveLine(1234330)) {
				for (int i = PaneManagerContextEditor.SaveLine(1234218); i < this.lineAvailable; i += PaneManagerContextEditor.SaveLine(1234238)) {
					Array.Copy(buffer, i * (channels + PaneManagerContextEditor.SaveLine(1234222)) * activeMessage / PaneManagerContextEditor.SaveLine(1234226), buffer2, i * channels * activeMessage / PaneManagerContextEditor.SaveLine(1234230), channels * activeMessage / PaneManagerContextEditor.SaveLine(1234234));
				}
				if (managerInitialized != null) {
					for (int j = PaneManagerContextEditor.SaveLine(1234242); j < this.lineAvailable; j += PaneManagerContextEditor.SaveLine(1234318)) {
						// b is the pixel's extra byte for one activeMessage value, or the mean of
						// two bytes for another; otherwise b keeps its previous value, starting
						// from its SaveLine initial byte.
						if (activeMessage == PaneManagerContextEditor.SaveLine(1234246))
							b = buffer[j * (channels + PaneManagerContextEditor.SaveLine(1234250)) + channels];
						if (activeMessage == PaneManagerContextEditor.SaveLine(1234254)) {
							byte first = buffer[j * (channels + PaneManagerContextEditor.SaveLine(1234258)) * PaneManagerContextEditor.SaveLine(1234262) / PaneManagerContextEditor.SaveLine(1234266) + channels * PaneManagerContextEditor.SaveLine(1234270) / PaneManagerContextEditor.SaveLine(1234274)];
							byte second = buffer[j * (channels + PaneManagerContextEditor.SaveLine(1234278)) * PaneManagerContextEditor.SaveLine(1234282) / PaneManagerContextEditor.SaveLine(1234286) + channels * PaneManagerContextEditor.SaveLine(1234290) / PaneManagerContextEditor.SaveLine(1234294) + PaneManagerContextEditor.SaveLine(1234298)];
							b = (byte)((first + second) / PaneManagerContextEditor.SaveLine(1234302));
						}
						managerInitialized.WriteByte(b);
						if ((b == PaneManagerContextEditor.SaveLine(1234306) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1234310))
							ImageContent = PaneManagerContextEditor.SaveLine(1234314) != 0;
					}
				}
				stream.Write(buffer2, PaneManagerContextEditor.SaveLine(1234322), buffer2.Length);
			}
			if ((ImageContent ? 1 : 0) == PaneManagerContextEditor.SaveLine(1234334))
				managerInitialized.SetLength(PaneManagerContextEditor.SaveLine(1234338));
			// The returned stream is rewound for callers, while the side stream is left positioned
			// where writing ended.
			stream.Position = PaneManagerContextEditor.SaveLine(1234342);
			return stream;
		}

		/// <summary>
		/// Reads a fixed-size block from the current position and checks seven positions against
		/// SaveLine bytes; only if all seven match does the eighth comparison decide the result,
		/// and otherwise a SaveLine bool is returned. The stream is left after the block, which
		/// EditConfig relies on.
		/// </summary>
		internal static bool ExitAssistant(Stream lineAvailable) {
			byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1234346)];
			lineAvailable.Read(buffer, PaneManagerContextEditor.SaveLine(1234350), PaneManagerContextEditor.SaveLine(1234354));
			return (buffer[PaneManagerContextEditor.SaveLine(1234358)] == PaneManagerContextEditor.SaveLine(1234362)
				&& buffer[PaneManagerContextEditor.SaveLine(1234366)] == PaneManagerContextEditor.SaveLine(1234370)
				&& buffer[PaneManagerContextEditor.SaveLine(1234374)] == PaneManagerContextEditor.SaveLine(1234378)
				&& buffer[PaneManagerContextEditor.SaveLine(1234382)] == PaneManagerContextEditor.SaveLine(1234386)
				&& buffer[PaneManagerContextEditor.SaveLine(1234390)] == PaneManagerContextEditor.SaveLine(1234394)
				&& buffer[PaneManagerContextEditor.SaveLine(1234398)] == PaneManagerContextEditor.SaveLine(1234402)
				&& buffer[PaneManagerContextEditor.SaveLine(1234406)] == PaneManagerContextEditor.SaveLine(1234410))
				? buffer[PaneManagerContextEditor.SaveLine(1234414)] == PaneManagerContextEditor.SaveLine(1234418)
				: PaneManagerContextEditor.SaveLine(1234422) != 0;
		}
	}
}
