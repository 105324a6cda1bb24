/*
 * Packs and unpacks byte data as run-length packets, with thresholds, header bytes and return
 * flags read from PaneManagerContextEditor.SaveLine. One encode override calls encodeRuns
 * directly, two go through encodeChunked, which splits the input into idHandle-sized pieces, and
 * three overrides go to decodeRuns. Both sides share the byte buffer tz.sf and the cursor pair
 * tz.si and tz.sj: encoding writes packets from tz.si and adds what it wrote to tz.sj, while
 * decoding reads from tz.si and treats tz.sj as the bytes left. logAvailable has to run before
 * chunked encoding, since it is the path that sets idHandle.
 */
using System;

namespace MivaFen.Inspector
{
	internal class DockingPaneTreeContextEditor : ProjectManagerContextEditor
	{
		/// <summary>
		/// The states of the encoder in encodeRuns; each pass of its inner loop acts on the current
		/// state, and the numeric values let the code compare and assign states through SaveLine
		/// results.
		/// </summary>
		private enum DeploymentStackContextEditor
		{
			lineAvailable = 0,
			managerInitialized = 1,
			activeMessage = 2,
			lastPropStore = 3
		}
		/// <summary>
		/// Chunk length for encodeChunked; updateChunkSize is the only place that assigns it, so it
		/// stays 0 until logAvailable runs.
		/// </summary>
		private int idHandle;
		public override bool lastNames()
		{
			return PaneManagerContextEditor.SaveLine(2923798) != 0;
		}
		public override bool lastPropStore
		{
			get
			{
				return PaneManagerContextEditor.SaveLine(2923802) != 0;
			}
		}
		public override bool childVariable
		{
			get
			{
				return PaneManagerContextEditor.SaveLine(2923806) != 0;
			}
		}
		public DockingPaneTreeContextEditor(TemplateResolverContextEditor lineAvailable, IconProviderContextEditor managerInitialized, string activeMessage) : base(lineAvailable, managerInitialized, activeMessage)
		{
		}
		/// <summary>
		/// This and the next two overrides are identical passes to decodeRuns.
		/// </summary>
		public override bool nextVersion(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.decodeRuns(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		public override bool activeWindow(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.decodeRuns(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		public override bool cancelSet(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.decodeRuns(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		/// <summary>
		/// Sets the chunk length that nextWindow and lastQuery rely on, so it must come before
		/// them.
		/// </summary>
		public override bool logAvailable(short lineAvailable)
		{
			return this.updateChunkSize(lineAvailable);
		}
		/// <summary>
		/// Encodes the whole range in one piece, so runs may span the full input, unlike nextWindow
		/// and lastQuery.
		/// </summary>
		public override bool reasonToken(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.encodeRuns(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		public override bool nextWindow(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.encodeChunked(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		public override bool lastQuery(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			return this.encodeChunked(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}
		/// <summary>
		/// Picks idHandle from one of two tz calls, chosen by tz.CloneBookmark(), then returns a
		/// SaveLine flag whichever branch ran.
		/// </summary>
		private bool updateChunkSize(short lineAvailable)
		{
			if (tz.CloneBookmark())
			{
				this.idHandle = tz.RegisterToolbar();
			}
			else
			{
				this.idHandle = tz.SelectAddin();
			}
			return PaneManagerContextEditor.SaveLine(2923810) != 0;
		}
		/// <summary>
		/// Scans activeMessage bytes from managerInitialized, groups equal neighbours into runs,
		/// and writes header and value bytes into tz.sf at position. runStart marks the header of
		/// the literal packet still open, whose count byte can be raised later, so that header must
		/// stay reachable until the packet closes.
		/// </summary>
		private bool encodeRuns(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			// Local write cursor; tz.si and tz.sj are brought up to date only when the buffer
			// fills and at the end.
			int position = tz.si;
			DockingPaneTreeContextEditor.DeploymentStackContextEditor state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2923814);
			int runStart = PaneManagerContextEditor.SaveLine(2923818);
			int m = managerInitialized;
			while (activeMessage > PaneManagerContextEditor.SaveLine(2924110))
			{
				int n = (int)lineAvailable[m];
				m += PaneManagerContextEditor.SaveLine(2923822);
				activeMessage -= PaneManagerContextEditor.SaveLine(2923826);
				int runLength = PaneManagerContextEditor.SaveLine(2923830);
				// The inner loop consumes each following byte equal to n, so a whole run of equal
				// bytes is handled by one pass of the outer loop.
				while (activeMessage > PaneManagerContextEditor.SaveLine(2923846) && n == (int)lineAvailable[m])
				{
					activeMessage -= PaneManagerContextEditor.SaveLine(2923838);
					m += PaneManagerContextEditor.SaveLine(2923842);
					runLength += PaneManagerContextEditor.SaveLine(2923834);
				}
				// done stays false while a case breaks out early, as when a long run is written in
				// pieces or when the merge state changes state, so the same run is revisited with
				// the new state or the reduced runLength.
				bool done = (byte)PaneManagerContextEditor.SaveLine(2923850) != 0;
				while (!done)
				{
					// Before writing, check there is room below tz.sg; if not, the bytes so far
					// are counted and tz.AllocateConfig() is called, and a false result ends the
					// encode with a SaveLine flag.
					if (position + PaneManagerContextEditor.SaveLine(2923854) >= tz.sg)
					{
						// In these two states a literal packet is still open, so only the bytes
						// before its header are counted, and its header and data are then copied
						// to start at tz.si so that runStart can still reach its count byte.
						if ((int)state == PaneManagerContextEditor.SaveLine(2923858) || (int)state == PaneManagerContextEditor.SaveLine(2923862))
						{
							int pending = position - runStart;
							tz.sj += runStart - tz.si;
							if (!tz.AllocateConfig())
							{
								return PaneManagerContextEditor.SaveLine(2923866) != 0;
							}
							position = tz.si;
							while (pending > PaneManagerContextEditor.SaveLine(2923882))
							{
								pending -= PaneManagerContextEditor.SaveLine(2923878);
								tz.sf[position] = tz.sf[runStart];
								runStart += PaneManagerContextEditor.SaveLine(2923870);
								position += PaneManagerContextEditor.SaveLine(2923874);
							}
							runStart = tz.si;
						}
						else
						{
							// No literal is open, so all bytes from tz.si to position are counted
							// before tz.AllocateConfig() is called.
							tz.sj += position - tz.si;
							if (!tz.AllocateConfig())
							{
								return PaneManagerContextEditor.SaveLine(2923886) != 0;
							}
							position = tz.si;
						}
					}
					// Each case either finishes the current run by setting done, or breaks without
					// setting it so the loop handles the same run again.
					switch (state)
					{
					// Starting state: a short run opens a new literal packet with its header at
					// runStart, while a longer one is written as a repeat packet, in capped pieces
					// if runLength exceeds the limit.
					case DockingPaneTreeContextEditor.DeploymentStackContextEditor.lineAvailable:
						if (runLength <= PaneManagerContextEditor.SaveLine(2923890))
						{
							runStart = position;
							tz.sf[position] = (byte)PaneManagerContextEditor.SaveLine(2923930);
							position += PaneManagerContextEditor.SaveLine(2923934);
							tz.sf[position] = (byte)n;
							position += PaneManagerContextEditor.SaveLine(2923938);
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2923942);
						}
						else
						{
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2923894);
							// Writes one capped repeat packet and reduces runLength, leaving done
							// false so the rest of the run is written on the next pass.
							if (runLength > PaneManagerContextEditor.SaveLine(2923898))
							{
								tz.sf[position] = (byte)(PaneManagerContextEditor.SaveLine(2923902));
								position += PaneManagerContextEditor.SaveLine(2923906);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2923910);
								runLength -= PaneManagerContextEditor.SaveLine(2923914);
								break;
							}
							else
							{
								// The header stores the run length negated and offset by a
								// SaveLine value, which decodeRuns reverses when it reads a header
								// below its literal range.
								tz.sf[position] = (byte)(-runLength + PaneManagerContextEditor.SaveLine(2923918));
								position += PaneManagerContextEditor.SaveLine(2923922);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2923926);
							}
						}
						done = (byte)PaneManagerContextEditor.SaveLine(2923946) != 0;
						break;
					// A literal is open: a short run adds its byte to it by raising the count byte
					// at runStart, and once that count reaches the SaveLine limit the state
					// changes so the next short run starts a new packet.
					case DockingPaneTreeContextEditor.DeploymentStackContextEditor.managerInitialized:
						if (runLength <= PaneManagerContextEditor.SaveLine(2923950))
						{
							// counter is a reference into tz.sf, so the increment changes the
							// header byte in the buffer itself.
							ref byte counter = ref tz.sf[runStart];
							counter = (byte)(counter + PaneManagerContextEditor.SaveLine(2923990));
							if (tz.sf[runStart] == PaneManagerContextEditor.SaveLine(2923994))
							{
								state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2923998);
							}
							tz.sf[position] = (byte)n;
							position += PaneManagerContextEditor.SaveLine(2924002);
						}
						else
						{
							// A long run ends the open literal and is written as a repeat packet,
							// the same way as in the starting state.
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2923954);
							if (runLength > PaneManagerContextEditor.SaveLine(2923958))
							{
								tz.sf[position] = (byte)(PaneManagerContextEditor.SaveLine(2923962));
								position += PaneManagerContextEditor.SaveLine(2923966);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2923970);
								runLength -= PaneManagerContextEditor.SaveLine(2923974);
								break;
							}
							else
							{
								tz.sf[position] = (byte)(-runLength + PaneManagerContextEditor.SaveLine(2923978));
								position += PaneManagerContextEditor.SaveLine(2923982);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2923986);
							}
						}
						done = (byte)PaneManagerContextEditor.SaveLine(2924006) != 0;
						break;
					// Same choices as the starting state, but the length tests are ordered the
					// other way: a run up to the second threshold becomes one repeat packet, and a
					// longer one is capped and revisited.
					case DockingPaneTreeContextEditor.DeploymentStackContextEditor.activeMessage:
						if (runLength <= PaneManagerContextEditor.SaveLine(2924010))
						{
							runStart = position;
							tz.sf[position] = (byte)PaneManagerContextEditor.SaveLine(2924046);
							position += PaneManagerContextEditor.SaveLine(2924050);
							tz.sf[position] = (byte)n;
							position += PaneManagerContextEditor.SaveLine(2924054);
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2924058);
						}
						else
						{
							if (runLength <= PaneManagerContextEditor.SaveLine(2924014))
							{
								tz.sf[position] = (byte)(-runLength + PaneManagerContextEditor.SaveLine(2924034));
								position += PaneManagerContextEditor.SaveLine(2924038);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2924042);
							}
							else
							{
								tz.sf[position] = (byte)(PaneManagerContextEditor.SaveLine(2924018));
								position += PaneManagerContextEditor.SaveLine(2924022);
								tz.sf[position] = (byte)n;
								position += PaneManagerContextEditor.SaveLine(2924026);
								runLength -= PaneManagerContextEditor.SaveLine(2924030);
								break;
							}
						}
						done = (byte)PaneManagerContextEditor.SaveLine(2924062) != 0;
						break;
					// Checks whether the packet just written can be merged into the open literal:
					// runLength must equal a SaveLine value, the byte before position must be the
					// marker, and the count at runStart must be below a limit.
					case DockingPaneTreeContextEditor.DeploymentStackContextEditor.lastPropStore:
					{
						int marker = PaneManagerContextEditor.SaveLine(2924066);
						if (runLength != PaneManagerContextEditor.SaveLine(2924070) || tz.sf[position - PaneManagerContextEditor.SaveLine(2924074)] != (byte)marker || tz.sf[runStart] >= PaneManagerContextEditor.SaveLine(2924078))
						{
							// A failed check only changes state and leaves done false, so the run
							// is written again under the new state.
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)PaneManagerContextEditor.SaveLine(2924106);
						}
						else
						{
							// Raises the literal's count, picks the next state by whether that
							// count hit the limit, and copies one of the last written bytes over
							// another; done stays false, so the current run is then handled by the
							// new state.
							ref byte counter = ref tz.sf[runStart];
							counter = (byte)(counter + PaneManagerContextEditor.SaveLine(2924082));
							state = (DockingPaneTreeContextEditor.DeploymentStackContextEditor)((int)tz.sf[runStart] == PaneManagerContextEditor.SaveLine(2924086) ? PaneManagerContextEditor.SaveLine(2924094) : PaneManagerContextEditor.SaveLine(2924090));
							tz.sf[position - PaneManagerContextEditor.SaveLine(2924098)] = tz.sf[position - PaneManagerContextEditor.SaveLine(2924102)];
						}
						break;
					}
					}
				}
			}
			// Counts the bytes written since the start or the last buffer refill and moves tz.si
			// past them, so a later encodeRuns call continues after this output.
			tz.sj += position - tz.si;
			tz.si = position;
			return PaneManagerContextEditor.SaveLine(2924114) != 0;
		}
		/// <summary>
		/// Feeds encodeRuns at most idHandle bytes at a time, and each call starts from a fresh
		/// state and runStart, so no packet crosses a piece boundary; 10 bytes with idHandle 4 go
		/// out as 4 and 4, then 2 if 2 is still above the loop's SaveLine threshold. The first
		/// failure stops the loop and returns a SaveLine flag.
		/// </summary>
		private bool encodeChunked(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			while (activeMessage > PaneManagerContextEditor.SaveLine(2924122))
			{
				int chunk = this.idHandle;
				// The last piece is cut to what remains.
				if (activeMessage < chunk)
				{
					chunk = activeMessage;
				}
				if (!this.encodeRuns(lineAvailable, managerInitialized, chunk, lastPropStore))
				{
					return PaneManagerContextEditor.SaveLine(2924118) != 0;
				}
				managerInitialized += chunk;
				activeMessage -= chunk;
			}
			return PaneManagerContextEditor.SaveLine(2924126) != 0;
		}
		/// <summary>
		/// Reads packets from tz.sf starting at tz.si, with tz.sj as the bytes left to read, and
		/// writes into lineAvailable from managerInitialized until the output count activeMessage
		/// or the input runs out. Each header byte selects a literal copy, a repeated value, or,
		/// for one SaveLine value, nothing.
		/// </summary>
		private bool decodeRuns(byte[] lineAvailable, int managerInitialized, int activeMessage, short lastPropStore)
		{
			int position = tz.si;
			int remaining = tz.sj;
			while (remaining > PaneManagerContextEditor.SaveLine(2924210) && activeMessage > PaneManagerContextEditor.SaveLine(2924214))
			{
				int header = (int)tz.sf[position];
				position += PaneManagerContextEditor.SaveLine(2924130);
				remaining -= PaneManagerContextEditor.SaveLine(2924134);
				// Shifts high header bytes down by a SaveLine amount, which splits headers into
				// the literal range tested next and the repeat range below it.
				if (header >= PaneManagerContextEditor.SaveLine(2924138))
				{
					header -= PaneManagerContextEditor.SaveLine(2924142);
				}
				if (header >= PaneManagerContextEditor.SaveLine(2924146))
				{
					// A literal longer than the space left in the output is reported through
					// RebuildBookmark with its excess and then cut to that space.
					if (activeMessage < header + PaneManagerContextEditor.SaveLine(2924186))
					{
						object[] arguments = new object[PaneManagerContextEditor.SaveLine(2924190)];
						arguments[PaneManagerContextEditor.SaveLine(2924194)] = header - activeMessage + PaneManagerContextEditor.SaveLine(2924198);
						TemplateResolverContextEditor.RebuildBookmark(tz, tz.sk, tz.ru, IconConverterContextEditor.NavigateXmlFile(776632), arguments);
						header = activeMessage - PaneManagerContextEditor.SaveLine(2924202);
					}
					// The header holds the count minus one, and the adjustment is applied here so
					// that the cursor updates below use the real length.
					header += PaneManagerContextEditor.SaveLine(2924206);
					// Also cut to the input left, so BlockCopy reads no further than the remaining
					// count allows.
					if (header > remaining)
					{
						header = remaining;
					}
					Buffer.BlockCopy(tz.sf, position, lineAvailable, managerInitialized, header);
					managerInitialized += header;
					activeMessage -= header;
					position += header;
					remaining -= header;
				}
				else
				{
					// Headers equal to this SaveLine value produce no output; other values below
					// the literal range are repeat packets.
					if (header != PaneManagerContextEditor.SaveLine(2924150))
					{
						// A repeat packet needs one more byte for its value, so with no input left
						// the loop stops instead of reading it.
						if (remaining <= 0)
						{
							break;
						}
						// Turns the stored code back into a repeat count, the inverse of the
						// header written by encodeRuns.
						header = -header + PaneManagerContextEditor.SaveLine(2924154);
						// An over-long repeat is reported with its excess and cut to the output
						// space left.
						if (activeMessage < header)
						{
							object[] arguments = new object[PaneManagerContextEditor.SaveLine(2924158)];
							arguments[PaneManagerContextEditor.SaveLine(2924162)] = header - activeMessage;
							TemplateResolverContextEditor.RebuildBookmark(tz, tz.sk, tz.ru, IconConverterContextEditor.NavigateXmlFile(776632), arguments);
							header = activeMessage;
						}
						activeMessage -= header;
						// The single value byte that follows the header is written repeatedly by
						// the fill loop below.
						int value = (int)tz.sf[position];
						position += PaneManagerContextEditor.SaveLine(2924166);
						remaining -= PaneManagerContextEditor.SaveLine(2924170);
						while (header > PaneManagerContextEditor.SaveLine(2924182))
						{
							header -= PaneManagerContextEditor.SaveLine(2924178);
							lineAvailable[managerInitialized] = (byte)value;
							managerInitialized += PaneManagerContextEditor.SaveLine(2924174);
						}
					}
				}
			}
			// Cursor and remaining count are written back so the next call resumes at the
			// following packet.
			tz.si = position;
			tz.sj = remaining;
			// If output space is still unfilled when the loop ends, it is reported through
			// RebuildBookmark with tz.rz and the method returns a different SaveLine flag than the
			// normal exit.
			if (activeMessage > PaneManagerContextEditor.SaveLine(2924218))
			{
				object[] details = new object[PaneManagerContextEditor.SaveLine(2924222)];
				details[PaneManagerContextEditor.SaveLine(2924226)] = tz.rz;
				TemplateResolverContextEditor.RebuildBookmark(tz, tz.sk, tz.ru, IconConverterContextEditor.NavigateXmlFile(776753), details);
				return PaneManagerContextEditor.SaveLine(2924230) != 0;
			}
			return PaneManagerContextEditor.SaveLine(2924234) != 0;
		}
	}
}
