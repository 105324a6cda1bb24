/*
 * Runs a stack-based byte program that describes one glyph outline and turns it into calls on a
 * BuilderSerializer. BuildGlyph fetches the glyph's bytes from the Type1FontProgram, resets
 * per-glyph state and hands the bytes to Execute. Execute reads each byte either as an inline
 * number, pushed onto an operand StoreCollection, or as an operator that dispatches to a private
 * handler. Handlers take their operands and forward coordinates to the builder, and Execute
 * re-enters itself for subroutine calls (QuoteComponent) and for a base-and-accent pair
 * (ResolveNetwork). Fields carry state across these nested runs: the set of subroutines in
 * progress, a nesting counter, a recording flag with its slot index, the ActionList slots it
 * fills, and a numeric storage array.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class Type1Interpreter
	{
		/// <summary>
		/// Keys are the subroutine indices currently running. BuildGlyph clears the set for each
		/// glyph. QuoteComponent adds an index before running it and removes it afterwards, so a
		/// subroutine reached again while it is still running is skipped.
		/// </summary>
		private Dictionary<int, int> lineAvailable;
		/// <summary>
		/// Nesting counter for ResolveNetwork. It is raised on entry, lowered after both nested
		/// Execute runs, and reset by BuildGlyph for each glyph.
		/// </summary>
		private int managerInitialized;
		private Type1FontProgram font;
		/// <summary>
		/// Storage slots written by AttachCommand and read by FormatTeltanex. In Execute the
		/// parameter named childVariable is the builder, not this array; only methods without that
		/// parameter reach this field.
		/// </summary>
		private double[] childVariable;
		/// <summary>
		/// When set, PublishReference, ProcessMenu and SelectMenuItem may store their point in
		/// activeManager instead of sending it to the builder. BuildGlyph and ChangeDomain
		/// selectors 0 and 1 assign it.
		/// </summary>
		private bool messageCollection;
		/// <summary>
		/// Recorded points. ChangeDomain reads each entry's SaveLine as an x and its RebuildAddin
		/// as a y when it replays them.
		/// </summary>
		private ActionList[] activeManager;
		/// <summary>
		/// Slot in activeManager that the next recorded point goes to. Only ChangeDomain selector 2
		/// advances it; selector 0 replays the slots when it holds one particular value.
		/// </summary>
		private int addressAvailable;
		private byte[] activeMessage;

		/// <summary>
		/// The parameter named lineAvailable is the font, not the dictionary field of the same
		/// name. childVariable.Length is the bound that AttachCommand and FormatTeltanex check. The
		/// recording handlers bound addressAvailable by their own SaveLine values, so
		/// activeManager's size must cover those bounds.
		/// </summary>
		internal Type1Interpreter(Type1FontProgram lineAvailable)
		{
			this.font = lineAvailable;
			activeMessage = new byte[PaneManagerContextEditor.SaveLine(1073163)];
			childVariable = new double[PaneManagerContextEditor.SaveLine(1073167)];
			activeManager = new ActionList[PaneManagerContextEditor.SaveLine(1073171)];
			this.lineAvailable = new Dictionary<int, int>();
		}


		/// <summary>
		/// Returns an empty QueueSite when the index fails the first check or the font has no data
		/// for it. Otherwise the builder is started with AddAssembly and Execute runs the glyph on
		/// two new stacks. Afterwards the builder receives ActionEventArgs whose first and fourth
		/// values are divided by font.LoadBitmap, and the builder's ResolveNetwork result is
		/// appended to NavigateXmlFile. Here lineAvailable is the glyph index and
		/// managerInitialized is the builder, not the fields.
		/// </summary>
		internal QueueSite BuildGlyph(int lineAvailable, BuilderSerializer managerInitialized)
		{
			QueueSite result = new QueueSite();
			if ((lineAvailable < PaneManagerContextEditor.SaveLine(1072143) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072147))
			{
				return result;
			}
			byte[] data = this.font.SaveMenu(lineAvailable);
			if (data != null)
			{
				// Per-glyph reset of the in-progress set, the nesting counter, the recording flag
				// and its slot. Without it, a glyph whose run ended early could leave entries or
				// counts that affect the next glyph.
				this.lineAvailable.Clear();
				this.managerInitialized = PaneManagerContextEditor.SaveLine(1072151);
				messageCollection = PaneManagerContextEditor.SaveLine(1072155) != 0;
				addressAvailable = PaneManagerContextEditor.SaveLine(1072159);
				managerInitialized.AddAssembly();
				// The auxiliary stack is shared with every nested Execute run. It carries values
				// from ChangeDomain (selectors 0 and 3) to CleanComponent.
				StoreCollection operandStack = new StoreCollection();
				StoreCollection auxStack = new StoreCollection();
				// The second argument is only forwarded by Execute to QuoteComponent, which passes
				// it on unchanged to nested runs.
				Execute(data, PaneManagerContextEditor.SaveLine(1072163), operandStack, auxStack, managerInitialized, this.lineAvailable);
				ActionEventArgs args = new ActionEventArgs(PaneManagerContextEditor.AttachDrive(1072167) / font.LoadBitmap, PaneManagerContextEditor.AttachDrive(1072175), PaneManagerContextEditor.AttachDrive(1072183), PaneManagerContextEditor.AttachDrive(1072191) / font.LoadBitmap, PaneManagerContextEditor.AttachDrive(1072199), PaneManagerContextEditor.AttachDrive(1072207));
				managerInitialized.SelectIcon(args);
				result.NavigateXmlFile.Add(managerInitialized.ResolveNetwork());
			}
			return result;
		}

		/// <summary>
		/// Walks data one byte at a time, plus any bytes an operand form consumes. Three byte
		/// ranges, tested in order, encode numbers. The first pushes the byte minus an offset. The
		/// second and third combine the byte with the following byte into a positive or negative
		/// value. Any other byte is an operator, chosen by its distance from a base value. In this
		/// method activeMessage is the operand stack, lastPropStore the auxiliary stack,
		/// childVariable the builder and messageCollection the in-progress subroutine set.
		/// </summary>
		private void Execute(byte[] lineAvailable, int managerInitialized, StoreCollection activeMessage, StoreCollection lastPropStore, BuilderSerializer childVariable, Dictionary<int, int> messageCollection)
		{
			// flag is passed by ref to three handlers. value and number are scratch variables for
			// the current byte and the decoded number.
			bool flag = PaneManagerContextEditor.SaveLine(1072215) != 0;
			int value = PaneManagerContextEditor.SaveLine(1072219);
			double number = PaneManagerContextEditor.AttachDrive(1072223);
			for (int index = PaneManagerContextEditor.SaveLine(1072231); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(1072435))
			{
				value = lineAvailable[index];
				// Range test: below the lower bound, the outcome is fixed by a SaveLine value;
				// otherwise the byte belongs to this form only when the upper-bound comparison
				// gives the expected result.
				if (value < PaneManagerContextEditor.SaveLine(1072235) ? PaneManagerContextEditor.SaveLine(1072247) != 0 : (value > PaneManagerContextEditor.SaveLine(1072239) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072243))
				{
					number = value - PaneManagerContextEditor.SaveLine(1072251);
					activeMessage.AttachDrive(number);
				}
				else
				{
					if (value < PaneManagerContextEditor.SaveLine(1072255) ? PaneManagerContextEditor.SaveLine(1072267) != 0 : (value > PaneManagerContextEditor.SaveLine(1072259) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072263))
					{
						// If the second byte would lie past the end, DisposeMethod is called and
						// the whole run returns. By contrast, the four-byte form and case 27 below
						// call DisposeMethod and keep looping.
						if (index + PaneManagerContextEditor.SaveLine(1072271) < lineAvailable.Length)
						{
							int next = lineAvailable[index + PaneManagerContextEditor.SaveLine(1072275)];
							// The lead byte's distance from its base is scaled by the multiplier,
							// and next adds to it. Because next comes from a byte array, it
							// contributes 0 to 255.
							number = (value - PaneManagerContextEditor.SaveLine(1072279)) * PaneManagerContextEditor.SaveLine(1072283) + next + PaneManagerContextEditor.SaveLine(1072287);
							activeMessage.AttachDrive(number);
							index += PaneManagerContextEditor.SaveLine(1072291);
						}
						else
						{
							activeMessage.DisposeMethod();
							return;
						}
					}
					else
					{
						if (value < PaneManagerContextEditor.SaveLine(1072295) ? PaneManagerContextEditor.SaveLine(1072307) != 0 : (value > PaneManagerContextEditor.SaveLine(1072299) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072303))
						{
							if (index + PaneManagerContextEditor.SaveLine(1072311) < lineAvailable.Length)
							{
								int nextByte = lineAvailable[index + PaneManagerContextEditor.SaveLine(1072315)];
								// Mirrors the positive form with every term negated, so a larger
								// next byte gives a more negative number.
								number = -(value - PaneManagerContextEditor.SaveLine(1072319)) * PaneManagerContextEditor.SaveLine(1072323) - nextByte - PaneManagerContextEditor.SaveLine(1072327);
								activeMessage.AttachDrive(number);
								index += PaneManagerContextEditor.SaveLine(1072331);
							}
							else
							{
								activeMessage.DisposeMethod();
								return;
							}
						}
						else
						{
							int op = value;
							// Case labels are offsets from the base value. The default arm
							// receives any byte outside offsets 0 to 30 and acts only when the
							// byte equals one specific value.
							switch (op - PaneManagerContextEditor.SaveLine(1072335))
							{
								default:
									if (op != PaneManagerContextEditor.SaveLine(1072339))
									{
										break;
									}
									if (index + PaneManagerContextEditor.SaveLine(1072343) < lineAvailable.Length)
									{
										// Each of the four following bytes is shifted by its own
										// amount and the results are added. When the data is
										// truncated, nothing is pushed and index does not skip
										// ahead, so the remaining bytes are read as ordinary
										// opcodes.
										number = (lineAvailable[index + PaneManagerContextEditor.SaveLine(1072347)] << PaneManagerContextEditor.SaveLine(1072351)) + (lineAvailable[index + PaneManagerContextEditor.SaveLine(1072355)] << PaneManagerContextEditor.SaveLine(1072359)) + (lineAvailable[index + PaneManagerContextEditor.SaveLine(1072363)] << PaneManagerContextEditor.SaveLine(1072367)) + lineAvailable[index + PaneManagerContextEditor.SaveLine(1072371)];
									}
									else
									{
										activeMessage.DisposeMethod();
										break;
									}
									activeMessage.AttachDrive(number);
									index += PaneManagerContextEditor.SaveLine(1072375);
									break;
								case 27:
									if (index + PaneManagerContextEditor.SaveLine(1072379) < lineAvailable.Length)
									{
										// The cast to short keeps the low 16 bits as a signed
										// value before it widens to double. For example, a
										// combined 0xFFFF becomes -1 and 0x8000 becomes -32768.
										number = (short)((lineAvailable[index + PaneManagerContextEditor.SaveLine(1072383)] << PaneManagerContextEditor.SaveLine(1072387)) + lineAvailable[index + PaneManagerContextEditor.SaveLine(1072391)]);
										activeMessage.AttachDrive(number);
										index += PaneManagerContextEditor.SaveLine(1072395);
									}
									else
									{
										activeMessage.DisposeMethod();
									}
									break;
								case 0:
									// Offsets 0 and 17 both go to ExitAssistant.
									ExitAssistant(activeMessage);
									break;
								case 2:
									AttachNetwork(activeMessage);
									break;
								case 3:
									SelectMenuItem(activeMessage, childVariable, ref flag);
									break;
								case 4:
									DisableAssistant(activeMessage, childVariable);
									break;
								case 5:
									AddAssembly(activeMessage, childVariable);
									break;
								case 6:
									CopyMethod(activeMessage, childVariable);
									break;
								case 7:
									DisposeGroup(activeMessage, childVariable);
									break;
								case 8:
									CloneMenuItem(activeMessage, childVariable);
									break;
								case 9:
									// The nested run shares this run's auxiliary stack, builder
									// and in-progress set.
									QuoteComponent(managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
									break;
								case 10:
									LoadReference();
									break;
								case 11:
									// The escape code is the next byte. Codes up to a limit go
									// through the inner switch; three larger codes are tested one
									// by one; any other code does nothing. The skip at the end of
									// the block happens for matched and unmatched codes alike.
									if (index + PaneManagerContextEditor.SaveLine(1072399) < lineAvailable.Length)
									{
										byte escape = lineAvailable[index + PaneManagerContextEditor.SaveLine(1072403)];
										if (escape <= (uint)PaneManagerContextEditor.SaveLine(1072407))
										{
											switch (escape - PaneManagerContextEditor.SaveLine(1072411))
											{
												case 0:
													ReduceDialog(activeMessage);
													break;
												case 1:
													EditSymbol(activeMessage);
													break;
												case 2:
												case 3:
												case 4:
													break;
												case 5:
													// May re-enter Execute twice, sharing both stacks
													// with this run.
													ResolveNetwork(activeMessage, lastPropStore, childVariable, messageCollection);
													break;
												case 6:
													DetachStore(activeMessage, childVariable);
													break;
												default:
													if (escape == PaneManagerContextEditor.SaveLine(1072415))
													{
														NavigateAssembly(activeMessage);
													}
													break;
											}
										}
										else if (escape == PaneManagerContextEditor.SaveLine(1072419))
										{
											ChangeDomain(activeMessage, lastPropStore, childVariable);
										}
										else if (escape == PaneManagerContextEditor.SaveLine(1072423))
										{
											CleanComponent(activeMessage, lastPropStore);
										}
										else if (escape == PaneManagerContextEditor.SaveLine(1072427))
										{
											ReplaceTextFile(activeMessage, childVariable);
										}
										index += PaneManagerContextEditor.SaveLine(1072431);
									}
									else
									{
										activeMessage.DisposeMethod();
									}
									break;
								case 12:
									HidePartition(activeMessage, childVariable);
									break;
								case 13:
									DetachRegistry(activeMessage, childVariable);
									break;
								case 17:
									ExitAssistant(activeMessage);
									break;
								case 20:
									PublishReference(activeMessage, childVariable, ref flag);
									break;
								case 21:
									ProcessMenu(activeMessage, childVariable, ref flag);
									break;
								case 29:
									FreeView(activeMessage, childVariable);
									break;
								case 30:
									RemoveGroup(activeMessage, childVariable);
									break;
								// These offsets are listed only so that they match a case; they
								// take no operands and do nothing.
								case 1:
								case 14:
								case 15:
								case 16:
								case 18:
								case 19:
								case 22:
								case 23:
								case 24:
								case 25:
								case 26:
								case 28:
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes two operands, discards them and calls DisposeMethod; nothing reaches the builder.
		/// </summary>
		private void ExitAssistant(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes six operands and discards them before calling DisposeMethod.
		/// </summary>
		private void EditSymbol(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			double fifth = lineAvailable.EditConfig();
			double sixth = lineAvailable.EditConfig();
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes two operands and discards them; JoinEmulator also uses it to drop a pair.
		/// </summary>
		private void AttachNetwork(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Same shape as EditSymbol: six values taken and dropped, then DisposeMethod.
		/// </summary>
		private void ReduceDialog(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			double fifth = lineAvailable.EditConfig();
			double sixth = lineAvailable.EditConfig();
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// When ReplaceComponent exceeds a threshold, two operands are dropped first through
		/// AttachNetwork. The result is a SaveLine default unless managerInitialized passes its
		/// check, in which case it is (managerInitialized - a) / b + c in integer arithmetic. That
		/// division truncates toward zero, so 7 / 2 gives 3.
		/// </summary>
		private int JoinEmulator(StoreCollection lineAvailable, ref int managerInitialized, ref bool activeMessage)
		{
			int result = PaneManagerContextEditor.SaveLine(1072439);
			if (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(1072443))
			{
				AttachNetwork(lineAvailable);
			}
			if (managerInitialized > PaneManagerContextEditor.SaveLine(1072447))
			{
				result = (managerInitialized - PaneManagerContextEditor.SaveLine(1072451)) / PaneManagerContextEditor.SaveLine(1072455) + PaneManagerContextEditor.SaveLine(1072459);
			}
			lineAvailable.DisposeMethod();
			return result;
		}

		/// <summary>
		/// Computes its result the same way as JoinEmulator but reads a separate set of SaveLine
		/// values.
		/// </summary>
		private int CopyLine(StoreCollection lineAvailable, ref int managerInitialized, ref bool activeMessage)
		{
			int result = PaneManagerContextEditor.SaveLine(1072463);
			if (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(1072467))
			{
				AttachNetwork(lineAvailable);
			}
			if (managerInitialized > PaneManagerContextEditor.SaveLine(1072471))
			{
				result = (managerInitialized - PaneManagerContextEditor.SaveLine(1072475)) / PaneManagerContextEditor.SaveLine(1072479) + PaneManagerContextEditor.SaveLine(1072483);
			}
			lineAvailable.DisposeMethod();
			return result;
		}

		/// <summary>
		/// Takes two operands and drops them; the builder parameter is not called.
		/// </summary>
		private void ReplaceTextFile(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Only the second value taken reaches the builder's OrderComponent, paired with a
		/// looked-up value; the first is dropped.
		/// </summary>
		private void HidePartition(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			managerInitialized.OrderComponent(second, PaneManagerContextEditor.AttachDrive(1072487));
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes four values; the fourth and third go to OrderComponent in that order.
		/// </summary>
		private void DetachStore(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			managerInitialized.OrderComponent(fourth, third);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes two values. When messageCollection is set and addressAvailable is at least the
		/// lower bound, the pair is stored in a new ActionList only if addressAvailable is below
		/// the upper bound; otherwise it goes to FreeView. When the flag is clear or the index is
		/// low, a SaveLine value decides. The stored fields follow the FreeView argument order:
		/// second in SaveLine, first in RebuildAddin.
		/// </summary>
		private void PublishReference(StoreCollection lineAvailable, BuilderSerializer managerInitialized, ref bool activeMessage)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			if (!(messageCollection && addressAvailable >= PaneManagerContextEditor.SaveLine(1072495)) ? PaneManagerContextEditor.SaveLine(1072503) != 0 : addressAvailable < PaneManagerContextEditor.SaveLine(1072499))
			{
				activeManager[addressAvailable] = new ActionList();
				activeManager[addressAvailable].SaveLine = second;
				activeManager[addressAvailable].RebuildAddin = first;
			}
			else
			{
				managerInitialized.FreeView(second, first);
			}
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Single-value variant of PublishReference with a looked-up value as the other coordinate.
		/// The stored copy is narrowed to float, so 0.1 is kept as 0.100000001490116, while
		/// FreeView receives the full double.
		/// </summary>
		private void ProcessMenu(StoreCollection lineAvailable, BuilderSerializer managerInitialized, ref bool activeMessage)
		{
			double first = lineAvailable.EditConfig();
			if (!(messageCollection && addressAvailable >= PaneManagerContextEditor.SaveLine(1072507)) ? PaneManagerContextEditor.SaveLine(1072515) != 0 : addressAvailable < PaneManagerContextEditor.SaveLine(1072511))
			{
				activeManager[addressAvailable] = new ActionList();
				activeManager[addressAvailable].SaveLine = (float)first;
				activeManager[addressAvailable].RebuildAddin = PaneManagerContextEditor.AttachDrive(1072519);
			}
			else
			{
				managerInitialized.FreeView(first, PaneManagerContextEditor.AttachDrive(1072527));
			}
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Mirror of ProcessMenu: the operand fills RebuildAddin (the second FreeView argument) and
		/// is not narrowed.
		/// </summary>
		private void SelectMenuItem(StoreCollection lineAvailable, BuilderSerializer managerInitialized, ref bool activeMessage)
		{
			double first = lineAvailable.EditConfig();
			if (!(messageCollection && addressAvailable >= PaneManagerContextEditor.SaveLine(1072535)) ? PaneManagerContextEditor.SaveLine(1072543) != 0 : addressAvailable < PaneManagerContextEditor.SaveLine(1072539))
			{
				activeManager[addressAvailable] = new ActionList();
				activeManager[addressAvailable].SaveLine = PaneManagerContextEditor.AttachDrive(1072547);
				activeManager[addressAvailable].RebuildAddin = first;
			}
			else
			{
				managerInitialized.FreeView(PaneManagerContextEditor.AttachDrive(1072555), first);
			}
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Passes the two values to ShowConnection in reverse of the order they were taken.
		/// </summary>
		private void DisableAssistant(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			managerInitialized.ShowConnection(second, first);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// The single operand becomes ShowConnection's first argument; the second is looked up.
		/// </summary>
		private void AddAssembly(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			managerInitialized.ShowConnection(first, PaneManagerContextEditor.AttachDrive(1072563));
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// The single operand becomes ShowConnection's second argument, with a looked-up first
		/// argument.
		/// </summary>
		private void CopyMethod(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(1072571), first);
		}

		/// <summary>
		/// The six values go to CloneMenuItem in reverse, so the value taken last becomes the first
		/// argument.
		/// </summary>
		private void DisposeGroup(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			double fifth = lineAvailable.EditConfig();
			double sixth = lineAvailable.EditConfig();
			managerInitialized.CloneMenuItem(sixth, fifth, fourth, third, second, first);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes values with RemoveProcess and passes them in the order taken. Each pass removes
		/// six values, which moves ReplaceComponent toward the loop's exit check. Two final values
		/// go to ShowConnection.
		/// </summary>
		private void SaveAspect(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first, second, third, fourth, fifth, sixth;
			while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072579) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072583))
			{
				first = lineAvailable.RemoveProcess();
				second = lineAvailable.RemoveProcess();
				third = lineAvailable.RemoveProcess();
				fourth = lineAvailable.RemoveProcess();
				fifth = lineAvailable.RemoveProcess();
				sixth = lineAvailable.RemoveProcess();
				managerInitialized.CloneMenuItem(first, second, third, fourth, fifth, sixth);
			}
			double lastX = lineAvailable.RemoveProcess();
			double lastY = lineAvailable.RemoveProcess();
			managerInitialized.ShowConnection(lastX, lastY);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Sends pairs to ShowConnection while the ReplaceComponent check holds, then passes six
		/// more values to CloneMenuItem.
		/// </summary>
		private void OrderComponent(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first, second;
			while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072587) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072591))
			{
				first = lineAvailable.RemoveProcess();
				second = lineAvailable.RemoveProcess();
				managerInitialized.ShowConnection(first, second);
			}
			double third = lineAvailable.RemoveProcess();
			double fourth = lineAvailable.RemoveProcess();
			double fifth = lineAvailable.RemoveProcess();
			double sixth = lineAvailable.RemoveProcess();
			double seventh = lineAvailable.RemoveProcess();
			double eighth = lineAvailable.RemoveProcess();
			managerInitialized.CloneMenuItem(third, fourth, fifth, sixth, seventh, eighth);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// When ReplaceComponent modulo a looked-up value matches, one extra leading value is taken
		/// as start. start fills the first argument of only the first CloneMenuItem call and is
		/// replaced by a looked-up value after it. Each pass takes four values and puts a looked-up
		/// value in the fifth argument.
		/// </summary>
		private void ExitToolbar(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double start = PaneManagerContextEditor.AttachDrive(1072595);
			if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(1072603) == PaneManagerContextEditor.SaveLine(1072607))
			{
				start = lineAvailable.RemoveProcess();
			}
			while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072627) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072631))
			{
				double first = lineAvailable.RemoveProcess();
				double second = lineAvailable.RemoveProcess();
				double third = lineAvailable.RemoveProcess();
				double fourth = lineAvailable.RemoveProcess();
				managerInitialized.CloneMenuItem(start, first, second, third, PaneManagerContextEditor.AttachDrive(1072611), fourth);
				start = PaneManagerContextEditor.AttachDrive(1072619);
			}
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Same pattern as ExitToolbar, but start goes in the second argument and the looked-up
		/// value in the sixth.
		/// </summary>
		private void EditBuilder(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double start = PaneManagerContextEditor.AttachDrive(1072635);
			if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(1072643) == PaneManagerContextEditor.SaveLine(1072647))
			{
				start = lineAvailable.RemoveProcess();
			}
			while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072667) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072671))
			{
				double first = lineAvailable.RemoveProcess();
				double second = lineAvailable.RemoveProcess();
				double third = lineAvailable.RemoveProcess();
				double fourth = lineAvailable.RemoveProcess();
				managerInitialized.CloneMenuItem(first, start, second, third, fourth, PaneManagerContextEditor.AttachDrive(1072651));
				start = PaneManagerContextEditor.AttachDrive(1072659);
			}
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// The four values go to arguments two to five in reverse of the order taken; the first and
		/// sixth arguments are looked-up values.
		/// </summary>
		private void FreeView(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(1072675), fourth, third, second, first, PaneManagerContextEditor.AttachDrive(1072683));
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// The values are placed as fourth, looked-up, third, second, looked-up, first.
		/// </summary>
		private void RemoveGroup(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			managerInitialized.CloneMenuItem(fourth, PaneManagerContextEditor.AttachDrive(1072691), third, second, PaneManagerContextEditor.AttachDrive(1072699), first);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// This handler, not the builder method of the same name, takes twelve values with
		/// RemoveProcess and passes them as two CloneMenuItem calls of six each, in the order
		/// taken.
		/// </summary>
		private void ShowConnection(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.RemoveProcess();
			double second = lineAvailable.RemoveProcess();
			double third = lineAvailable.RemoveProcess();
			double fourth = lineAvailable.RemoveProcess();
			double fifth = lineAvailable.RemoveProcess();
			double sixth = lineAvailable.RemoveProcess();
			managerInitialized.CloneMenuItem(first, second, third, fourth, fifth, sixth);
			first = lineAvailable.RemoveProcess();
			second = lineAvailable.RemoveProcess();
			third = lineAvailable.RemoveProcess();
			fourth = lineAvailable.RemoveProcess();
			fifth = lineAvailable.RemoveProcess();
			sixth = lineAvailable.RemoveProcess();
			managerInitialized.CloneMenuItem(first, second, third, fourth, fifth, sixth);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes seven values and spreads them over two CloneMenuItem calls, with looked-up values
		/// in the remaining slots.
		/// </summary>
		private void SelectProcess(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.RemoveProcess();
			double second = lineAvailable.RemoveProcess();
			double third = lineAvailable.RemoveProcess();
			double fourth = lineAvailable.RemoveProcess();
			double fifth = lineAvailable.RemoveProcess();
			double sixth = lineAvailable.RemoveProcess();
			double seventh = lineAvailable.RemoveProcess();
			managerInitialized.CloneMenuItem(first, PaneManagerContextEditor.AttachDrive(1072707), second, third, fourth, PaneManagerContextEditor.AttachDrive(1072715));
			managerInitialized.CloneMenuItem(fifth, PaneManagerContextEditor.AttachDrive(1072723), sixth, PaneManagerContextEditor.AttachDrive(1072731), seventh, PaneManagerContextEditor.AttachDrive(1072739));
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes ten values and sums them at alternating positions, then takes an eleventh. The
		/// eleventh becomes endX when the absolute first sum is strictly larger, otherwise endY;
		/// the other end stays looked up. For example, sums 10 and -12 give 10 &lt; 12, so last
		/// becomes endY. Ties also go to endY.
		/// </summary>
		private void DetachVector(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.RemoveProcess();
			double second = lineAvailable.RemoveProcess();
			double third = lineAvailable.RemoveProcess();
			double fourth = lineAvailable.RemoveProcess();
			double fifth = lineAvailable.RemoveProcess();
			double sixth = lineAvailable.RemoveProcess();
			double seventh = lineAvailable.RemoveProcess();
			double eighth = lineAvailable.RemoveProcess();
			double ninth = lineAvailable.RemoveProcess();
			double tenth = lineAvailable.RemoveProcess();
			double sumX = first + third + fifth + seventh + ninth;
			double sumY = second + fourth + sixth + eighth + tenth;
			double last = lineAvailable.RemoveProcess();
			double endX = PaneManagerContextEditor.AttachDrive(1072747);
			double endY = PaneManagerContextEditor.AttachDrive(1072755);
			if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
			{
				endX = last;
			}
			else
			{
				endY = last;
			}
			managerInitialized.CloneMenuItem(first, second, third, fourth, fifth, sixth);
			managerInitialized.CloneMenuItem(seventh, eighth, ninth, tenth, endX, endY);
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Takes nine values for two curves: five values plus one looked-up value, then four values
		/// with looked-up values in the second and sixth arguments.
		/// </summary>
		private void BuildBitmap(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			double first = lineAvailable.RemoveProcess();
			double second = lineAvailable.RemoveProcess();
			double third = lineAvailable.RemoveProcess();
			double fourth = lineAvailable.RemoveProcess();
			double fifth = lineAvailable.RemoveProcess();
			double sixth = lineAvailable.RemoveProcess();
			double seventh = lineAvailable.RemoveProcess();
			double eighth = lineAvailable.RemoveProcess();
			double ninth = lineAvailable.RemoveProcess();
			managerInitialized.CloneMenuItem(first, second, third, fourth, fifth, PaneManagerContextEditor.AttachDrive(1072763));
			managerInitialized.CloneMenuItem(sixth, PaneManagerContextEditor.AttachDrive(1072771), seventh, eighth, ninth, PaneManagerContextEditor.AttachDrive(1072779));
			lineAvailable.DisposeMethod();
		}

		/// <summary>
		/// Ignores the operands and only calls the builder's PublishReference.
		/// </summary>
		private void CloneMenuItem(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			managerInitialized.PublishReference();
		}

		/// <summary>
		/// Same as CloneMenuItem: no operands used, only PublishReference on the builder.
		/// </summary>
		private void DetachRegistry(StoreCollection lineAvailable, BuilderSerializer managerInitialized)
		{
			managerInitialized.PublishReference();
		}


		/// <summary>
		/// Raises the nesting counter before anything else and compares it with a limit. ViewVector
		/// then supplies two byte programs and an offset. When the run condition holds, the accent
		/// program runs first, then the builder's ExitToolbar receives the offset, then the base
		/// program runs. All three share the same stacks and in-progress set. The depth argument
		/// comes from SaveLine, not from the caller.
		/// </summary>
		private void ResolveNetwork(StoreCollection lineAvailable, StoreCollection managerInitialized, BuilderSerializer activeMessage, Dictionary<int, int> lastPropStore)
		{
			this.managerInitialized += PaneManagerContextEditor.SaveLine(1072787);
			if ((this.managerInitialized < PaneManagerContextEditor.SaveLine(1072791) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072795))
			{
				return;
			}
			byte[] baseData, accentData;
			double offsetX, offsetY;
			ViewVector(lineAvailable, out baseData, out accentData, out offsetX, out offsetY);
			// With base data present, both programs must be non-null; with base data null, a
			// SaveLine value decides.
			if (baseData == null ? PaneManagerContextEditor.SaveLine(1072799) != 0 : accentData != null)
			{
				Execute(accentData, PaneManagerContextEditor.SaveLine(1072803), lineAvailable, managerInitialized, activeMessage, lastPropStore);
				activeMessage.ExitToolbar(offsetX, offsetY);
				Execute(baseData, PaneManagerContextEditor.SaveLine(1072807), lineAvailable, managerInitialized, activeMessage, lastPropStore);
			}
			this.managerInitialized -= PaneManagerContextEditor.SaveLine(1072811);
		}

		/// <summary>
		/// The out values default to null data and a looked-up offset. Only when ReplaceComponent
		/// passes its check are values drained until a second check holds. Four values are then
		/// taken in order: offsetX, offsetY, accent code, base code. The codes are truncated by the
		/// int cast, so 65.9 becomes 65, and CopyRegistry may return null for either.
		/// </summary>
		private void ViewVector(StoreCollection lineAvailable, out byte[] managerInitialized, out byte[] activeMessage, out double lastPropStore, out double childVariable)
		{
			int baseCode = PaneManagerContextEditor.SaveLine(1072815);
			int accentCode = PaneManagerContextEditor.SaveLine(1072819);
			lastPropStore = childVariable = PaneManagerContextEditor.AttachDrive(1072823);
			managerInitialized = activeMessage = null;
			if ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072831) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072835))
			{
				while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(1072839) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072843))
				{
					lineAvailable.RemoveProcess();
				}
				lastPropStore = lineAvailable.RemoveProcess();
				childVariable = lineAvailable.RemoveProcess();
				accentCode = (int)lineAvailable.RemoveProcess();
				baseCode = (int)lineAvailable.RemoveProcess();
				activeMessage = this.font.CopyRegistry(accentCode);
				managerInitialized = this.font.CopyRegistry(baseCode);
			}
		}

		private void LoadReference()
		{
		}

		/// <summary>
		/// Takes the subroutine index and truncates it to int. An index already in the set returns
		/// without running, so a subroutine that reaches itself, directly or through others, runs
		/// only once in that chain. After the nested run the index is removed, so later calls in
		/// sequence run again. Null data skips the run, but the index is still removed.
		/// </summary>
		private void QuoteComponent(int lineAvailable, StoreCollection managerInitialized, StoreCollection activeMessage, BuilderSerializer lastPropStore, Dictionary<int, int> childVariable)
		{
			int index = (int)managerInitialized.EditConfig();
			if (childVariable.ContainsKey(index))
			{
				return;
			}
			childVariable[index] = index;
			byte[] data = this.font.AttachReference(index);
			if (data != null)
			{
				Execute(data, lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
			}
			childVariable.Remove(index);
		}


		/// <summary>
		/// Takes a selector and an argument. Selector 0 takes three more values: endX, endY and one
		/// that is dropped. If addressAvailable equals a specific value, it replays the recorded
		/// slots as two curves. It then resets the recording flag and index and pushes endX and
		/// endY onto the auxiliary stack. Selector 1 resets the flag and index, 2 advances the
		/// index, and 3 pushes a looked-up value. Any other selector only consumes the two values.
		/// Here managerInitialized is the auxiliary stack and activeMessage the builder.
		/// </summary>
		private void ChangeDomain(StoreCollection lineAvailable, StoreCollection managerInitialized, BuilderSerializer activeMessage)
		{
			int selector = (int)lineAvailable.EditConfig();
			double argument = lineAvailable.EditConfig();
			switch (selector)
			{
				case 0:
				{
					// The int casts truncate, so 12.7 is pushed later as 12.
					int endX = (int)lineAvailable.EditConfig();
					int endY = (int)lineAvailable.EditConfig();
					lineAvailable.EditConfig();
					if (addressAvailable == PaneManagerContextEditor.SaveLine(1072847))
					{
						double refX = activeManager[PaneManagerContextEditor.SaveLine(1072851)].SaveLine;
						double refY = activeManager[PaneManagerContextEditor.SaveLine(1072855)].RebuildAddin;
						// The first point is relative to the reference slot: refX 100 plus a slot
						// x of 20 gives x1 = 120.
						double x1 = refX + activeManager[PaneManagerContextEditor.SaveLine(1072859)].SaveLine;
						double y1 = refY + activeManager[PaneManagerContextEditor.SaveLine(1072863)].RebuildAddin;
						double x2 = activeManager[PaneManagerContextEditor.SaveLine(1072867)].SaveLine;
						double y2 = activeManager[PaneManagerContextEditor.SaveLine(1072871)].RebuildAddin;
						double x3 = activeManager[PaneManagerContextEditor.SaveLine(1072875)].SaveLine;
						double y3 = activeManager[PaneManagerContextEditor.SaveLine(1072879)].RebuildAddin;
						activeMessage.CloneMenuItem(x1, y1, x2, y2, x3, y3);
						x1 = activeManager[PaneManagerContextEditor.SaveLine(1072883)].SaveLine;
						y1 = activeManager[PaneManagerContextEditor.SaveLine(1072887)].RebuildAddin;
						x2 = activeManager[PaneManagerContextEditor.SaveLine(1072891)].SaveLine;
						y2 = activeManager[PaneManagerContextEditor.SaveLine(1072895)].RebuildAddin;
						x3 = activeManager[PaneManagerContextEditor.SaveLine(1072899)].SaveLine;
						y3 = activeManager[PaneManagerContextEditor.SaveLine(1072903)].RebuildAddin;
						activeMessage.CloneMenuItem(x1, y1, x2, y2, x3, y3);
					}
					messageCollection = PaneManagerContextEditor.SaveLine(1072907) != 0;
					addressAvailable = PaneManagerContextEditor.SaveLine(1072911);
					// endX is pushed before endY; CleanComponent moves them back to the operand
					// stack one call at a time.
					managerInitialized.AttachDrive(endX);
					managerInitialized.AttachDrive(endY);
					break;
				}
				case 1:
					messageCollection = PaneManagerContextEditor.SaveLine(1072915) != 0;
					addressAvailable = PaneManagerContextEditor.SaveLine(1072919);
					break;
				case 2:
					addressAvailable += PaneManagerContextEditor.SaveLine(1072923);
					break;
				case 3:
					managerInitialized.AttachDrive(PaneManagerContextEditor.AttachDrive(1072927));
					break;
			}
		}

		/// <summary>
		/// Moves one value from the auxiliary stack to the operand stack when the auxiliary
		/// ReplaceComponent exceeds a threshold, and otherwise pushes a looked-up value. Either way
		/// the operand stack gains exactly one value.
		/// </summary>
		private void CleanComponent(StoreCollection lineAvailable, StoreCollection managerInitialized)
		{
			if (managerInitialized.ReplaceComponent > PaneManagerContextEditor.SaveLine(1072935))
			{
				double value = managerInitialized.EditConfig();
				lineAvailable.AttachDrive(value);
			}
			else
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1072939));
			}
		}

		/// <summary>
		/// Takes two values and pushes one of two looked-up values. When second equals the first
		/// test value, a SaveLine value decides; otherwise the result depends on whether first
		/// equals the second test value.
		/// </summary>
		private void ClearResource(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			if (second == PaneManagerContextEditor.AttachDrive(1072947) ? PaneManagerContextEditor.SaveLine(1072967) != 0 : (first == PaneManagerContextEditor.AttachDrive(1072955) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1072963))
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1072971));
			}
			else
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1072979));
			}
		}

		/// <summary>
		/// Same shape as ClearResource, but the test on second is an inequality.
		/// </summary>
		private void ResolveImage(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			if (second != PaneManagerContextEditor.AttachDrive(1072987) ? PaneManagerContextEditor.SaveLine(1073007) != 0 : (first == PaneManagerContextEditor.AttachDrive(1072995) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073003))
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073011));
			}
			else
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073019));
			}
		}

		/// <summary>
		/// Single-operand test: comparing the value with a looked-up value selects which of two
		/// results is pushed.
		/// </summary>
		private void SelectIcon(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			if ((first == PaneManagerContextEditor.AttachDrive(1073027) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073035))
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073039));
			}
			else
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073047));
			}
		}

		/// <summary>
		/// Equality is tested on doubles, so 3 and 3.0 compare equal and push the first looked-up
		/// value.
		/// </summary>
		private void SaveDevice(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			if (second == first)
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073055));
			}
			else
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073063));
			}
		}


		/// <summary>
		/// Takes four values. The comparison of second against first selects whether fourth or
		/// third is pushed; the other value is dropped.
		/// </summary>
		private void ExtractStub(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			double third = lineAvailable.EditConfig();
			double fourth = lineAvailable.EditConfig();
			if ((!(second <= first) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073071))
			{
				lineAvailable.AttachDrive(fourth);
			}
			else
			{
				lineAvailable.AttachDrive(third);
			}
		}

		/// <summary>
		/// Takes the index (truncated) and then the value. The value is stored only when the index
		/// passes both bound checks; otherwise both are dropped silently.
		/// </summary>
		private void AttachCommand(StoreCollection lineAvailable)
		{
			int index = (int)lineAvailable.EditConfig();
			double value = lineAvailable.EditConfig();
			if (index < PaneManagerContextEditor.SaveLine(1073075) ? PaneManagerContextEditor.SaveLine(1073079) != 0 : index < childVariable.Length)
			{
				childVariable[index] = value;
			}
		}

		/// <summary>
		/// When the index fails the bounds, nothing is pushed, so the stack ends one value shorter.
		/// </summary>
		private void FormatTeltanex(StoreCollection lineAvailable)
		{
			int index = (int)lineAvailable.EditConfig();
			if (index < PaneManagerContextEditor.SaveLine(1073083) ? PaneManagerContextEditor.SaveLine(1073087) != 0 : index < childVariable.Length)
			{
				lineAvailable.AttachDrive(childVariable[index]);
			}
		}

		/// <summary>
		/// Pushes the absolute value, so -2.5 becomes 2.5.
		/// </summary>
		private void LoadCommand(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(System.Math.Abs(first));
		}

		/// <summary>
		/// Replaces the two values taken with their sum.
		/// </summary>
		private void IncreaseDockingPane(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(second + first);
		}


		/// <summary>
		/// Pushes second minus first: first 3 and second 10 give 7.
		/// </summary>
		private void CheckAddin(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(second - first);
		}

		/// <summary>
		/// The divisor is compared with a looked-up value before dividing; a match pushes a
		/// looked-up result instead. Otherwise second / first is pushed, for example 10 / 4 gives
		/// 2.5.
		/// </summary>
		private void NavigateAssembly(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			if (first == PaneManagerContextEditor.AttachDrive(1073091))
			{
				lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(1073099));
			}
			else
			{
				lineAvailable.AttachDrive(second / first);
			}
		}

		/// <summary>
		/// Replaces the value with its negation.
		/// </summary>
		private void FreeActivator(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(-first);
		}

		/// <summary>
		/// Draws from a new System.Random on each call and narrows the draw to float. One
		/// particular result is replaced by a looked-up value before it is pushed.
		/// </summary>
		private void ExtractTemplate(StoreCollection lineAvailable)
		{
			System.Random random = new Random();
			double value = (float)random.NextDouble();
			if (value == PaneManagerContextEditor.AttachDrive(1073107))
			{
				value = PaneManagerContextEditor.AttachDrive(1073115);
			}
			lineAvailable.AttachDrive(value);
		}

		/// <summary>
		/// Replaces the two values taken with their product.
		/// </summary>
		private void OpenQueue(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(second * first);
		}

		/// <summary>
		/// A value below the threshold is replaced before the square root is taken. The root is
		/// narrowed to float, so sqrt(2) is pushed as 1.41421353816986.
		/// </summary>
		private void TestOutline(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			if (first < PaneManagerContextEditor.AttachDrive(1073123))
			{
				first = PaneManagerContextEditor.AttachDrive(1073131);
			}
			lineAvailable.AttachDrive((float)System.Math.Sqrt(first));
		}

		/// <summary>
		/// Discards one value.
		/// </summary>
		private void ExtractOutline(StoreCollection lineAvailable)
		{
			lineAvailable.EditConfig();
		}

		/// <summary>
		/// Takes two values and pushes them back, first then second.
		/// </summary>
		private void ExitImage(StoreCollection lineAvailable)
		{
			double first = lineAvailable.EditConfig();
			double second = lineAvailable.EditConfig();
			lineAvailable.AttachDrive(first);
			lineAvailable.AttachDrive(second);
		}

		/// <summary>
		/// The index counts back from ReplaceComponent; an index failing the bounds is replaced by
		/// a looked-up one. The element is read through the indexer and pushed as a copy, so the
		/// existing entries stay in place.
		/// </summary>
		private void AddAspect(StoreCollection lineAvailable)
		{
			int index = (int)lineAvailable.EditConfig();
			if (index < PaneManagerContextEditor.SaveLine(1073139) ? PaneManagerContextEditor.SaveLine(1073147) != 0 : (index < lineAvailable.ReplaceComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073143))
			{
				index = PaneManagerContextEditor.SaveLine(1073151);
			}
			lineAvailable.AttachDrive(lineAvailable[lineAvailable.ReplaceComponent - index - PaneManagerContextEditor.SaveLine(1073155)]);
		}

		/// <summary>
		/// Takes shift first and count second, but passes them to EditSymbol as count, shift, and
		/// only when count exceeds the threshold.
		/// </summary>
		private void DeployNode(StoreCollection lineAvailable)
		{
			int shift = (int)lineAvailable.EditConfig();
			int count = (int)lineAvailable.EditConfig();
			if (count > PaneManagerContextEditor.SaveLine(1073159))
			{
				lineAvailable.EditSymbol(count, shift);
			}
		}

		/// <summary>
		/// Pushes whatever ToggleDatabase returns for this collection.
		/// </summary>
		private void TestSelection(StoreCollection lineAvailable)
		{
			lineAvailable.AttachDrive(lineAvailable.ToggleDatabase());
		}
	}
}
