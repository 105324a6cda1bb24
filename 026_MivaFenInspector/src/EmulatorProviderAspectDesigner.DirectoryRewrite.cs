/*
 * Rewrites a chain of directory blocks from one image layout into another, working through the
 * members sl, rq, sq, rr, ss and sr that this class shares with its other parts. GenerateImage
 * reads the header, then follows the block chain from the offset first held in sl.queryHeader. For
 * each block it reads the entry count and the source entries, then builds widened target entries.
 * It writes each new block at the output cursor sq and links it into the chain written so far. At
 * the end it writes a closing value into the last link slot, and any failed step reports through
 * BatchBuildSymbol and returns at once.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal partial class EmulatorProviderAspectDesigner : IDisposable
	{
		private bool GenerateImage()
		{
			uint pendingOffset = (uint)PaneScopeAspectDesigner.HideSolution(2734095);
			// The starting offset of the chain is captured here, before sl.queryHeader is
			// overwritten a few lines below; moving this line after that write would lose the
			// first block.
			uint tag = (uint)sl.queryHeader;
			ulong pendingPosition = (ulong)PaneScopeAspectDesigner.HideSolution(2734099);
			int mode = PaneScopeAspectDesigner.HideSolution(2734103);
			uint lastCount = (uint)PaneScopeAspectDesigner.HideSolution(2734107);
			uint lastValue = (uint)PaneScopeAspectDesigner.HideSolution(2734111);
			long lastTarget = PaneScopeAspectDesigner.HideSolution(2734115);
			// rq is widened with an extra flag bit before any of the flag tests below, so the rest
			// of the method sees that bit set.
			rq = (SymbolTreeAspectDesigner)((int)rq | PaneScopeAspectDesigner.HideSolution(2734119));
			// These header fields are reset to fixed values before the header is written out, and
			// addressSet is compared against later to pick the byte-order argument of UncheckPage.
			sl.addressSet = (short)PaneScopeAspectDesigner.HideSolution(2734123);
			sl.addressMap = (short)PaneScopeAspectDesigner.HideSolution(2734127);
			sl.timer = (short)PaneScopeAspectDesigner.HideSolution(2734131);
			sl.queryHeader = (ulong)PaneScopeAspectDesigner.HideSolution(2734135);
			// This flag combination makes the method report and leave before anything is read or
			// written.
			if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734139)) == PaneScopeAspectDesigner.HideSolution(2734143))
			{
				BatchBuildSymbol(this, DeleteControl(), ImageOptionsAspectDesigner.BuildDomain(745484), ImageOptionsAspectDesigner.BuildDomain(745517), new object[PaneScopeAspectDesigner.HideSolution(2734147)]);
				return PaneScopeAspectDesigner.HideSolution(2734151) != 0;
			}
			// The header fields are passed by ref so that ListConnection can rewrite them in
			// place. This happens here, before RebuildDirectory writes the header, and again below
			// once the write is done.
			if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734155)) == PaneScopeAspectDesigner.HideSolution(2734159))
			{
				ListConnection(ref sl.addressSet);
				ListConnection(ref sl.addressMap);
			}
			// ChangeAssembly is called with an offset first, and its bool result gates the read or
			// write that follows. This pattern repeats for every block access in the method.
			if (!ChangeAssembly(PaneScopeAspectDesigner.HideSolution(2734163)) || !RebuildDirectory(sl))
			{
				// On a header failure, one slot of the argument array is filled before the report
				// is made, unlike the other error paths, which pass an array that was never
				// filled.
				object[] headerArgs = new object[PaneScopeAspectDesigner.HideSolution(2734167)];
				headerArgs[PaneScopeAspectDesigner.HideSolution(2734171)] = "";
				BatchBuildSymbol(this, DeleteControl(), ro, ImageOptionsAspectDesigner.BuildDomain(745590), headerArgs);
				return PaneScopeAspectDesigner.HideSolution(2734175) != 0;
			}
			if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734179)) == PaneScopeAspectDesigner.HideSolution(2734183))
			{
				ListConnection(ref sl.addressSet);
				ListConnection(ref sl.addressMap);
			}
			// The walk ends when the next-block offset read back is zero or equals rr, so a chain
			// that points back to rr stops without being rewritten again.
			while (tag != 0u && tag != rr)
			{
				short state;
				// DisableResource yields this block's entry count as a short. The count may then
				// be rewritten in place when the rq flag test below matches.
				if (!ChangeAssembly(tag) || !DisableResource(out state))
				{
					BatchBuildSymbol(this, sd, ro, ImageOptionsAspectDesigner.BuildDomain(745643), new object[PaneScopeAspectDesigner.HideSolution(2734187)]);
					return PaneScopeAspectDesigner.HideSolution(2734191) != 0;
				}
				if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734195)) == PaneScopeAspectDesigner.HideSolution(2734199))
				{
					ListConnection(ref state);
				}
				// readSize is the span of the source entries, used to find the offset after this
				// block in the input. writeSize is the span of the target entries, used to reserve
				// output space. Both scale with state through activeAddress, called with different
				// flags.
				ulong count = (ulong)state;
				long readSize = state * DomainManagerAspectDesigner.activeAddress(PaneScopeAspectDesigner.HideSolution(2734203) != 0);
				long writeSize = state * DomainManagerAspectDesigner.activeAddress(PaneScopeAspectDesigner.HideSolution(2734207) != 0);
				DomainManagerAspectDesigner[] sourceEntries = new DomainManagerAspectDesigner[(int)state];
				DomainManagerAspectDesigner[] targetEntries = new DomainManagerAspectDesigner[count];
				// The source entries are read from a fixed distance past the block offset in tag,
				// into an array sized by the same count.
				if (!ChangeAssembly(tag + PaneScopeAspectDesigner.HideSolution(2734211)) || !DisconnectMenuItem(sourceEntries, (ulong)state, PaneScopeAspectDesigner.HideSolution(2734215) != 0))
				{
					BatchBuildSymbol(this, sd, ro, ImageOptionsAspectDesigner.BuildDomain(745643), new object[PaneScopeAspectDesigner.HideSolution(2734219)]);
					return PaneScopeAspectDesigner.HideSolution(2734223) != 0;
				}
				// The output block goes at the current cursor. The cursor then moves past two
				// fixed-size fields and writeSize bytes of entries, so the next block lands after
				// this one; for example, state 3 with an activeAddress result of k reserves 3k
				// bytes plus the two constants.
				ulong position = sq;
				sq += (ulong)PaneScopeAspectDesigner.HideSolution(2734227) + (ulong)writeSize + (ulong)PaneScopeAspectDesigner.HideSolution(2734231);
				for (short index = (short)PaneScopeAspectDesigner.HideSolution(2734235); index < state; index = (short)(index + PaneScopeAspectDesigner.HideSolution(2734783)))
				{
					DomainManagerAspectDesigner source = sourceEntries[index];
					DomainManagerAspectDesigner target = new DomainManagerAspectDesigner();
					targetEntries[index] = target;
					// The source fields are converted in place before they are read, so the switch
					// below works on values in the form it expects. The target entry is converted
					// back at the end of the loop.
					if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734239)) == PaneScopeAspectDesigner.HideSolution(2734243))
					{
						ListDialog(ref source.userDataDisposed);
						UncheckPage(ref source.currentNode, sl.addressSet == PaneScopeAspectDesigner.HideSolution(2734247), PaneScopeAspectDesigner.HideSolution(2734251) != 0);
					}
					// All four fields are copied first, and the switch then replaces currentNode
					// only where the value has to be taken from the input.
					target.xz = source.xz;
					target.ya = source.ya;
					target.userDataDisposed = source.userDataDisposed;
					target.currentNode = source.currentNode;
					byte[] buffer;
					// The type field, less a constant, selects how wide each element is: single
					// bytes, shorts, ints, or pairs of ints. In each group, a small count leaves
					// currentNode as it was, a count within the second limit reads the data from
					// the offset held in currentNode, and a larger count keeps the offset
					// unchanged.
					switch ((short)source.ya - PaneScopeAspectDesigner.HideSolution(2734255))
					{
					case 0:
					case 1:
					case 5:
					case 6:
						if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734259))
						{
							target.currentNode = source.currentNode;
						}
						else if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734263))
						{
							buffer = new byte[source.userDataDisposed];
							// The read moves to the offset stored in the source entry. The
							// returned position and byte count are not used further.
							long entryPosition = DisableDrive((long)source.currentNode, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(2734267));
							int read = BuildPlugin(buffer, PaneScopeAspectDesigner.HideSolution(2734271), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734275));
							byte[] bytes = buffer;
							// sl.currentNode picks the packing order. In this branch the first
							// byte goes to the shifted end, while in the else branch the first
							// byte starts at the low end and later bytes are shifted upward.
							if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2734279))
							{
								target.currentNode = (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734283)] << PaneScopeAspectDesigner.HideSolution(2734287);
								// Each further byte is packed in only when the count reaches that
								// byte's index, so a short count leaves the remaining bits zero.
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734291))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734295)] << PaneScopeAspectDesigner.HideSolution(2734299);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734303))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734307)] << PaneScopeAspectDesigner.HideSolution(2734311);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734315))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734319)] << PaneScopeAspectDesigner.HideSolution(2734323);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734327))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734331)] << PaneScopeAspectDesigner.HideSolution(2734335);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734339))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734343)] << PaneScopeAspectDesigner.HideSolution(2734347);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734351))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734355)] << PaneScopeAspectDesigner.HideSolution(2734359);
								}
								if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2734363))
								{
									target.currentNode |= bytes[PaneScopeAspectDesigner.HideSolution(2734367)];
								}
							}
							else
							{
								target.currentNode = bytes[PaneScopeAspectDesigner.HideSolution(2734371)];
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734375))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734379)] << PaneScopeAspectDesigner.HideSolution(2734383);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734387))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734391)] << PaneScopeAspectDesigner.HideSolution(2734395);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734399))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734403)] << PaneScopeAspectDesigner.HideSolution(2734407);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734411))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734415)] << PaneScopeAspectDesigner.HideSolution(2734419);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734423))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734427)] << PaneScopeAspectDesigner.HideSolution(2734431);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734435))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734439)] << PaneScopeAspectDesigner.HideSolution(2734443);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734447))
								{
									target.currentNode |= (ulong)bytes[PaneScopeAspectDesigner.HideSolution(2734451)] << PaneScopeAspectDesigner.HideSolution(2734455);
								}
							}
						}
						else
						{
							target.currentNode = source.currentNode;
						}
						break;
					case 2:
					case 7:
						if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734459))
						{
							target.currentNode = source.currentNode;
						}
						else if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734463))
						{
							buffer = new byte[source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734467)];
							long entryPosition = DisableDrive((long)source.currentNode, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(2734471));
							int read = BuildPlugin(buffer, PaneScopeAspectDesigner.HideSolution(2734475), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734479));
							// UnregisterComponent turns the raw buffer into shorts. The (ushort)
							// casts stop a negative short from sign-extending across the bits
							// already packed into currentNode.
							short[] shorts = UnregisterComponent(buffer, PaneScopeAspectDesigner.HideSolution(2734483), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734487));
							if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2734491))
							{
								target.currentNode = (ulong)shorts[PaneScopeAspectDesigner.HideSolution(2734495)] << PaneScopeAspectDesigner.HideSolution(2734499);
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734503))
								{
									target.currentNode |= (ulong)(ushort)shorts[PaneScopeAspectDesigner.HideSolution(2734507)] << PaneScopeAspectDesigner.HideSolution(2734511);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734515))
								{
									target.currentNode |= (ulong)(ushort)shorts[PaneScopeAspectDesigner.HideSolution(2734519)] << PaneScopeAspectDesigner.HideSolution(2734523);
								}
								if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2734527))
								{
									// The last short is masked with a constant rather than cast,
									// which has the same effect of limiting it to its own bits.
									target.currentNode |= (ulong)shorts[PaneScopeAspectDesigner.HideSolution(2734531)] & (ulong)PaneScopeAspectDesigner.HideSolution(2734535);
								}
							}
							else
							{
								target.currentNode = (ulong)shorts[PaneScopeAspectDesigner.HideSolution(2734539)] & (ulong)PaneScopeAspectDesigner.HideSolution(2734543);
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734547))
								{
									target.currentNode |= (ulong)(ushort)shorts[PaneScopeAspectDesigner.HideSolution(2734551)] << PaneScopeAspectDesigner.HideSolution(2734555);
								}
								if (target.userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2734559))
								{
									target.currentNode |= (ulong)(ushort)shorts[PaneScopeAspectDesigner.HideSolution(2734563)] << PaneScopeAspectDesigner.HideSolution(2734567);
								}
								if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2734571))
								{
									target.currentNode |= (ulong)shorts[PaneScopeAspectDesigner.HideSolution(2734575)] << PaneScopeAspectDesigner.HideSolution(2734579);
								}
							}
						}
						else
						{
							target.currentNode = source.currentNode;
						}
						break;
					case 3:
					case 10:
					case 12:
						if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734583))
						{
							target.currentNode = source.currentNode;
						}
						else if (source.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2734587))
						{
							buffer = new byte[source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734591)];
							long entryPosition = DisableDrive((long)source.currentNode, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(2734595));
							BuildPlugin(buffer, PaneScopeAspectDesigner.HideSolution(2734599), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734603));
							// DisableAddin turns the buffer into ints. Every unshifted int is
							// masked so that a negative value, which would sign-extend when cast
							// to ulong, cannot set the upper half.
							int[] ints = DisableAddin(buffer, PaneScopeAspectDesigner.HideSolution(2734607), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734611));
							if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2734615))
							{
								target.currentNode = (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734619)] << PaneScopeAspectDesigner.HideSolution(2734623);
								if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2734627))
								{
									target.currentNode |= (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734631)] & (uint)PaneScopeAspectDesigner.HideSolution(2734635);
								}
							}
							else
							{
								target.currentNode = (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734639)] & (uint)PaneScopeAspectDesigner.HideSolution(2734643);
								if (target.userDataDisposed == PaneScopeAspectDesigner.HideSolution(2734647))
								{
									target.currentNode |= (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734651)] << PaneScopeAspectDesigner.HideSolution(2734655);
								}
							}
						}
						else
						{
							target.currentNode = source.currentNode;
						}
						break;
					case 4:
					case 9:
						// In this group the test uses the count times a constant, and both ints
						// are always combined, one shifted and one masked, with no check of the
						// count in between.
						if (source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734659) <= PaneScopeAspectDesigner.HideSolution(2734663))
						{
							buffer = new byte[source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734667) * PaneScopeAspectDesigner.HideSolution(2734671)];
							long entryPosition = DisableDrive((long)source.currentNode, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(2734675));
							int read = BuildPlugin(buffer, PaneScopeAspectDesigner.HideSolution(2734679), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734683) * PaneScopeAspectDesigner.HideSolution(2734687));
							int[] ints = DisableAddin(buffer, PaneScopeAspectDesigner.HideSolution(2734691), source.userDataDisposed * PaneScopeAspectDesigner.HideSolution(2734695) * PaneScopeAspectDesigner.HideSolution(2734699));
							if (sl.currentNode == PaneScopeAspectDesigner.HideSolution(2734703))
							{
								target.currentNode = (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734707)] << PaneScopeAspectDesigner.HideSolution(2734711);
								target.currentNode |= (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734715)] & (uint)PaneScopeAspectDesigner.HideSolution(2734719);
							}
							else
							{
								target.currentNode = (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734723)] & (uint)PaneScopeAspectDesigner.HideSolution(2734727);
								target.currentNode |= (ulong)ints[PaneScopeAspectDesigner.HideSolution(2734731)] << PaneScopeAspectDesigner.HideSolution(2734735);
							}
						}
						else
						{
							target.currentNode = source.currentNode;
						}
						break;
					default:
						target.currentNode = source.currentNode;
						break;
					}
					// An entry whose xz matches this constant marks a run of further blocks. Its
					// type is forced to a fixed value, and lastCount, lastValue and lastTarget
					// record where the run reads its input and writes its output.
					if ((int)target.xz == PaneScopeAspectDesigner.HideSolution(2734739))
					{
						target.ya = (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2734743);
						lastCount = (uint)source.userDataDisposed;
						// For a small count the input offset is relative to this block (tag plus a
						// constant plus the stored value); otherwise the stored value is already
						// an absolute offset.
						if (lastCount <= (uint)PaneScopeAspectDesigner.HideSolution(2734747))
						{
							lastValue = (uint)((long)tag + PaneScopeAspectDesigner.HideSolution(2734751) + (long)source.currentNode);
						}
						else
						{
							lastValue = (uint)source.currentNode;
						}
						if (lastCount <= (uint)PaneScopeAspectDesigner.HideSolution(2734755))
						{
							// In the small case the source value is replaced by a constant first,
							// and lastTarget is then computed from the new block position using
							// that replaced value.
							source.currentNode = (ulong)PaneScopeAspectDesigner.HideSolution(2734759);
							lastTarget = (long)position + PaneScopeAspectDesigner.HideSolution(2734763) + (long)source.currentNode;
						}
						else
						{
							lastTarget = (long)target.currentNode;
						}
					}
					// The target entry is converted back after its value has been built, which
					// mirrors the conversion applied to the source entry above.
					if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734767)) == PaneScopeAspectDesigner.HideSolution(2734771))
					{
						ListDialog(ref target.userDataDisposed);
						UncheckPage(ref target.currentNode, sl.addressSet == PaneScopeAspectDesigner.HideSolution(2734775), PaneScopeAspectDesigner.HideSolution(2734779) != 0);
					}
				}
				// The count is converted only for writing. The local count still sized
				// targetEntries before this point.
				if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734787)) == PaneScopeAspectDesigner.HideSolution(2734791))
				{
					UncheckPage(ref count, sl.addressSet == PaneScopeAspectDesigner.HideSolution(2734795), PaneScopeAspectDesigner.HideSolution(2734799) != 0);
				}
				// The count is written at the block position, and the target entries are written a
				// fixed distance after it. Either write failing ends the method.
				if (!ChangeAssembly((long)position) || !DeployAction((long)count, PaneScopeAspectDesigner.HideSolution(2734803) != 0) || !ChangeAssembly((long)position + PaneScopeAspectDesigner.HideSolution(2734807)) || !DisconnectStream(targetEntries, (long)count, PaneScopeAspectDesigner.HideSolution(2734811) != 0))
				{
					BatchBuildSymbol(this, sd, ro, ImageOptionsAspectDesigner.BuildDomain(745700), new object[PaneScopeAspectDesigner.HideSolution(2734815)]);
					return PaneScopeAspectDesigner.HideSolution(2734819) != 0;
				}
				// When sr is set and ss pointed at the old offset of the run's input, ss is moved
				// to the run's new output location.
				if (sr != 0 && ss == lastValue)
				{
					ss = (ulong)lastTarget;
				}
				// In plain mode, while pendingPosition still equals the compared constant, the
				// header is pointed at this block instead of a link slot.
				if (mode == 0 && (long)pendingPosition == PaneScopeAspectDesigner.HideSolution(2734823))
				{
					sl.queryHeader = position;
				}
				if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734827)) == PaneScopeAspectDesigner.HideSolution(2734831))
				{
					UncheckPage(ref position, sl.addressSet == PaneScopeAspectDesigner.HideSolution(2734835), PaneScopeAspectDesigner.HideSolution(2734839) != 0);
				}
				ulong seekTarget;
				// The link to the new block goes into pendingPosition in plain mode. In run mode
				// it goes into lastTarget, which then advances by a fixed step so the next block
				// in the run fills the following slot.
				if (mode == 0)
				{
					seekTarget = pendingPosition;
				}
				else
				{
					seekTarget = (ulong)lastTarget;
					lastTarget = (long)seekTarget + PaneScopeAspectDesigner.HideSolution(2734843);
				}
				// PrintLine stores this block's output position at the chosen link slot, which
				// joins the new block onto the chain written so far.
				if (!ChangeAssembly((long)seekTarget) || !PrintLine((long)position, PaneScopeAspectDesigner.HideSolution(2734847) != 0))
				{
					BatchBuildSymbol(this, sd, ro, ImageOptionsAspectDesigner.BuildDomain(745759), new object[PaneScopeAspectDesigner.HideSolution(2734851)]);
					return PaneScopeAspectDesigner.HideSolution(2734855) != 0;
				}
				// In run mode lastCount counts down one step for each block. In plain mode the
				// next input offset and the next link slot are taken from just past this block's
				// entries, using readSize and writeSize respectively.
				if (mode != 0)
				{
					lastCount -= (uint)PaneScopeAspectDesigner.HideSolution(2734859);
				}
				else
				{
					pendingOffset = tag + (uint)PaneScopeAspectDesigner.HideSolution(2734863) + (uint)readSize;
					pendingPosition = position + (ulong)PaneScopeAspectDesigner.HideSolution(2734867) + (ulong)writeSize;
				}
				// Run mode continues only while lastCount is above the threshold. Once it drops to
				// the threshold or below, mode goes back to 0 and the chain is followed through
				// pendingOffset again.
				if (lastCount > (uint)PaneScopeAspectDesigner.HideSolution(2734871))
				{
					mode = (int)lastCount;
				}
				else
				{
					mode = 0;
				}
				uint nextOffset;
				// In run mode the next block is read from lastValue, which then advances by a
				// fixed step, so the blocks of a run are taken from consecutive slots.
				if (mode == 0)
				{
					nextOffset = pendingOffset;
				}
				else
				{
					nextOffset = lastValue;
					lastValue = nextOffset + (uint)PaneScopeAspectDesigner.HideSolution(2734875);
				}
				// DisposePartition reads the next block offset into tag, which drives the loop
				// condition. The rq flag test below may then rewrite it in place before the next
				// pass.
				if (!ChangeAssembly(nextOffset) || !DisposePartition(out tag))
				{
					BatchBuildSymbol(this, sd, ro, ImageOptionsAspectDesigner.BuildDomain(745759), new object[PaneScopeAspectDesigner.HideSolution(2734879)]);
					return PaneScopeAspectDesigner.HideSolution(2734883) != 0;
				}
				if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734887)) == PaneScopeAspectDesigner.HideSolution(2734891))
				{
					TestQueue(ref tag);
				}
			}
			// After the loop, a closing value is written into the last open link slot. If no block
			// changed pendingPosition from the compared constant, the header receives this value
			// directly.
			ulong endPosition = (ulong)PaneScopeAspectDesigner.HideSolution(2734895);
			if ((long)pendingPosition == PaneScopeAspectDesigner.HideSolution(2734899))
			{
				sl.queryHeader = endPosition;
			}
			if (((int)rq & PaneScopeAspectDesigner.HideSolution(2734903)) == PaneScopeAspectDesigner.HideSolution(2734907))
			{
				UncheckPage(ref endPosition, sl.addressSet == PaneScopeAspectDesigner.HideSolution(2734911), PaneScopeAspectDesigner.HideSolution(2734915) != 0);
			}
			// This write goes to pendingPosition, the slot left by the last block rewritten in
			// plain mode, so a chain ending in run mode is closed at that earlier slot.
			if (!ChangeAssembly((long)pendingPosition) || !DetachCondition((long)endPosition))
			{
				object[] endArgs = new object[PaneScopeAspectDesigner.HideSolution(2734919)];
				endArgs[PaneScopeAspectDesigner.HideSolution(2734923)] = "";
				BatchBuildSymbol(this, DeleteControl(), ro, ImageOptionsAspectDesigner.BuildDomain(745427), endArgs);
				return PaneScopeAspectDesigner.HideSolution(2734927) != 0;
			}
			// The return value here, like every early return above, comes from HideSolution
			// compared with zero.
			return PaneScopeAspectDesigner.HideSolution(2734931) != 0;
		}
	}
}
