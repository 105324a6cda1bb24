/*
 * Interprets a glyph outline program in the Type 2 charstring encoding used by CFF fonts and
 * replays it as moves, lines and curves on an ExtensibleGraphicPath. ReduceNetwork resolves the
 * glyph number and fetches its bytes through the NodeDesigner. DisconnectComponent then decodes
 * operands onto a GroupEventArgs stack and sends each operator code to a handler that consumes
 * them. Subroutine calls and two-glyph composition re-enter DisconnectComponent with the same
 * stack, path and running stem count, bounded by subrDepth and inAccentComponent. Once the program
 * ends, the path gets a PdfMatrix transform and is added to the returned GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
	internal class Method {
		/// <summary>
		/// Largest subroutine nesting that CloneResource and IncreaseAssembly allow. A call made at
		/// this depth is dropped after its index is popped, so a subroutine that calls itself stops
		/// instead of recursing without bound.
		/// </summary>
		private const int subrNestingLimit = 10;

		private byte[] dataSet;
		private NodeDesigner keywordsList;
		/// <summary>
		/// Storage for AllocateDevice and SelectFunction, with 64 slots. Indexes outside 0..63 are
		/// ignored on write and push nothing on read. Nothing here clears it, so values persist
		/// across glyphs decoded by the same instance.
		/// </summary>
		private double[] lineList;
		/// <summary>
		/// Current subroutine nesting depth; it is raised and lowered inside try/finally, so an
		/// exception thrown in a subroutine still restores it.
		/// </summary>
		private int subrDepth;
		/// <summary>
		/// Set while a composed glyph's two component programs run, so an end operator inside a
		/// component can't start another composition.
		/// </summary>
		private bool inAccentComponent;

		/// <summary>
		/// The NodeDesigner kept in this.keywordsList supplies glyph programs, subroutines and the
		/// code-to-index lookup used during decoding.
		/// </summary>
		internal Method(NodeDesigner dataSet) {
			this.keywordsList = dataSet;

			this.dataSet = new byte[32];
			this.lineList = new double[64];
		}

		/// <summary>
		/// Decodes glyph dataSet into the path parameter and returns a GlyphDefinition. An empty
		/// one comes back when the number can't be resolved, the glyph has no program, or decoding
		/// throws. In this method bare keywordsList is the path parameter and this.keywordsList is
		/// the NodeDesigner field.
		/// </summary>
		internal GlyphDefinition ReduceNetwork(int dataSet, ExtensibleGraphicPath keywordsList) {
			GlyphDefinition glyph = new GlyphDefinition();
			// When CheckClient.activeSyncObject isn't 65535 and NavigateSelection.lineList exists,
			// a nonzero glyph number is first mapped through DisconnectComponent, and a mapped
			// result of 0 means no glyph. A number of 0 passes through unmapped. Otherwise the
			// number is only range-checked against EditPane.
			if (this.keywordsList.CheckClient.activeSyncObject != 65535u && this.keywordsList.NavigateSelection.lineList != null) {
				if (dataSet != 0) {
					dataSet = this.keywordsList.NavigateSelection.DisconnectComponent((ushort)dataSet);
					if (dataSet == 0) {
						return glyph;
					}
				}
			}
			else if (dataSet >= this.keywordsList.EditPane) {
				return glyph;
			}
			// A null program leaves the glyph empty.
			byte[] row = this.keywordsList.UnregisterLine(dataSet);
			if (row != null) {
				int initialPosition = this.keywordsList.ListFile(dataSet);
				// Running stem count. It starts at 0 and is passed by ref through every nested
				// subroutine, so hint mask lengths account for stems declared anywhere in the
				// glyph.
				int endPosition = 0;
				GroupEventArgs reflectionSymbol = new GroupEventArgs();
				keywordsList.TestBitmap();
				try {
					// Any exception here, such as reading past the end of a truncated program,
					// falls into the empty catch. The path is then never added and the glyph
					// returns without an outline.
					this.DisconnectComponent(row, initialPosition, reflectionSymbol, ref endPosition, keywordsList);
					// Starts from CheckClient's matrix. If the first UnregisterNetwork entry has
					// its own matrix, it is combined with this one when CheckClient.colorMap is
					// set, or used instead of it when colorMap is not set.
					PdfMatrix matrix = this.keywordsList.CheckClient.addressHandle;
					if (this.keywordsList.UnregisterNetwork != null && this.keywordsList.UnregisterNetwork.Count > 0) {
						//Reference transformation
						PackageEditor reference = this.keywordsList.UnregisterNetwork[0];
						if (reference != null && reference.addressHandle != null) {
							if (this.keywordsList.CheckClient.colorMap) {
								// Multiply runs on a new PdfMatrix built from the current one
								// rather than on CheckClient.addressHandle directly.
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(reference.addressHandle);
							} else {
								matrix = reference.addressHandle;
							}
						}
					}
					// The transform is applied only after the whole program has been interpreted;
					// CloneResource's result is then stored in the glyph.
					PdfMatrix glyphSpaceToTextSpaceTransformation = new PdfMatrix(matrix);
					keywordsList.ReduceMemory(glyphSpaceToTextSpaceTransformation);
					glyph.NavigateActivity.Add(keywordsList.CloneResource());
				}
				catch {
				}
			}
			return glyph;
		}

		/// <summary>
		/// Interprets one byte program. Operand bytes are decoded and pushed with
		/// lineList.AllocateRegistry, and operator bytes run a handler that consumes them.
		/// keywordsList is the glyph number, used only for subroutine lookup; valuesHandle is the
		/// shared stem count. The loop stops only at the end of the array, and a multi-byte item
		/// cut off at the end throws.
		/// </summary>
		private void DisconnectComponent(byte[] dataSet, int keywordsList, GroupEventArgs lineList, ref int valuesHandle, ExtensibleGraphicPath previousQuery) {
			// Stays true until the first operator that may carry a leading width deals with it.
			// Each call, nested ones included, starts with its own flag.
			bool firstStack = true;
			int operator2 = 0;
			double operationValue = 0;
			for (int byteCount = 0; byteCount < dataSet.Length; byteCount++) {
				operator2 = dataSet[byteCount];

				// One-byte operand equal to the byte minus 139, so 32 gives -107, 139 gives 0 and
				// 246 gives 107.
				if (operator2 >= 32 && operator2 <= 246) {
					operationValue = operator2 - 139;
					lineList.AllocateRegistry(operationValue);
				}
				else if (operator2 >= 247 && operator2 <= 250) {
					byte nextByte = dataSet[byteCount + 1];
					// Two-byte positive operand: bytes 247,0 give 108, and 250,255 give
					// 3*256+255+108 = 1131.
					operationValue = ((operator2 - 247) * 256) + nextByte + 108;
					lineList.AllocateRegistry(operationValue);
					byteCount++;
				}
				else if (operator2 >= 251 && operator2 <= 254) {
					byte nextByte = dataSet[byteCount + 1];
					// Negative mirror of the form above: 251,0 gives -108 and 254,255 gives -1131.
					operationValue = -(operator2 - 251) * 256 - nextByte - 108;
					lineList.AllocateRegistry(operationValue);
					byteCount++;
				}
				else {
					// Bytes 0..31 and 255 reach this switch. Codes without a case, like those
					// listed as no-ops below, are consumed without effect.
					switch (operator2) {
						// Code 11 is among these, so it doesn't leave the loop; interpretation
						// continues with the next byte.
						case 2:
						case 9:
						case 11:
						case 13:
						case 15:
						case 16:
						case 17:
							break;
						case 255:
							// 16.16 fixed-point number: a signed integer part from the next two
							// bytes plus a fraction from the two after, divided by 65536. For
							// example, 00 01 80 00 gives 1.5.
							Int16 integerNumber = (Int16)((dataSet[byteCount + 1] << 8) + dataSet[byteCount + 2]);
							int fractionNumber = (dataSet[byteCount + 3] << 8) + dataSet[byteCount + 4];
							operationValue = integerNumber + (fractionNumber / 65536f);
							lineList.AllocateRegistry(operationValue);
							byteCount += 4;
							break;
						case 28:
							// Signed 16-bit big-endian operand. The cast wraps, so FF FE gives -2.
							operationValue = (Int16)((dataSet[byteCount + 1] << 8) + dataSet[byteCount + 2]);
							lineList.AllocateRegistry(operationValue);
							byteCount += 2;
							break;
						// Stem declarations count into valuesHandle and may consume the width;
						// they draw nothing.
						case 1:
							this.AllocateRegistry(lineList, ref valuesHandle, ref firstStack);
							break;
						case 3:
							this.LoadRegistry(lineList, ref valuesHandle, ref firstStack);
							break;
						case 4:
							this.TestControl(lineList, previousQuery, ref firstStack);
							break;
						case 5:
							this.Build(lineList, previousQuery);
							break;
						case 6:
							this.TestBitmap(lineList, previousQuery);
							break;
						case 7:
							this.ExitDevice(lineList, previousQuery);
							break;
						case 8:
							this.BuildTreeNode(lineList, previousQuery);
							break;
						// Codes 10 and 29 both call subroutines; only code 10 passes the glyph
						// number for the lookup.
						case 10:
							this.CloneResource(keywordsList, lineList, ref valuesHandle, previousQuery);
							break;
						case 12:
							// Escape: the byte after 12 selects the operator, and byteCount += 1
							// below skips that byte. An unknown second byte is skipped silently.
							switch (dataSet[byteCount + 1]) {
								case 3:
									this.NavigateLine(lineList);
									break;
								case 4:
									this.CopyPath(lineList);
									break;
								case 5:
									this.TestMemory(lineList);
									break;
								case 9:
									this.CheckBitmap(lineList);
									break;
								case 10:
									this.UnregisterContext(lineList);
									break;
								case 11:
									this.BuildNetwork(lineList);
									break;
								case 12:
									this.ReduceBookmark(lineList);
									break;
								case 14:
									this.DisableImage(lineList);
									break;
								case 15:
									this.NavigateEditor(lineList);
									break;
								case 18:
									this.ReduceControl(lineList);
									break;
								case 20:
									this.AllocateDevice(lineList);
									break;
								case 21:
									this.SelectFunction(lineList);
									break;
								case 22:
									this.ConnectSymbol(lineList);
									break;
								case 23:
									this.ViewActivator(lineList);
									break;
								case 24:
									this.FormatCommand(lineList);
									break;
								case 26:
									this.ReplaceStream(lineList);
									break;
								case 27:
									this.ShowDirectory(lineList);
									break;
								case 28:
									this.ListStream(lineList);
									break;
								case 29:
									this.SaveAspect(lineList);
									break;
								case 30:
									this.AttachMethod(lineList);
									break;
								case 34:
									this.CloneXmlFile(lineList, previousQuery);
									break;
								case 35:
									this.SplitContext(lineList, previousQuery);
									break;
								case 36:
									this.DeleteConfig(lineList, previousQuery);
									break;
								case 37:
									this.FormatConnection(lineList, previousQuery);
									break;
							}
							byteCount += 1;
							break;
						case 14:
							this.FindMenuItem(keywordsList, lineList, ref valuesHandle, previousQuery);
							break;
						case 18:
							this.AllocateRegistry(lineList, ref valuesHandle, ref firstStack);
							break;
						case 19:
							// The mask handlers return how many mask bytes follow the operator,
							// and those bytes are skipped here. The loop's ++ then lands on the
							// next instruction.
							byteCount += this.AddOutline(lineList, ref valuesHandle, ref firstStack);
							break;
						case 20:
							byteCount += this.ReduceMemory(lineList, ref valuesHandle, ref firstStack);
							break;
						case 21:
							this.JoinBuilder(lineList, previousQuery, ref firstStack);
							break;
						case 22:
							this.ExtractMemory(lineList, previousQuery, ref firstStack);
							break;
						case 23:
							this.LoadRegistry(lineList, ref valuesHandle, ref firstStack);
							break;
						case 24:
							this.UpdateMenuItem(lineList, previousQuery);
							break;
						case 25:
							this.OrderComponent(lineList, previousQuery);
							break;
						case 26:
							this.CheckActivity(lineList, previousQuery);
							break;
						case 27:
							this.EditComponent(lineList, previousQuery);
							break;
						case 29:
							this.IncreaseAssembly(keywordsList, lineList, ref valuesHandle, previousQuery);
							break;
						case 30:
							this.RegisterPage(lineList, previousQuery);
							break;
						case 31:
							this.DeleteOptions(lineList, previousQuery);
							break;
					}
				}
			}
		}

		/// <summary>
		/// On the first operator that may carry a width, an odd operand count means a leading
		/// width, which ReduceMemory removes. Each AddOutline pair then adds one stem to
		/// keywordsList, and the values are discarded. For example, 5 operands give width removed,
		/// two pairs, count +2.
		/// </summary>
		private void AllocateRegistry(GroupEventArgs dataSet, ref int keywordsList, ref bool lineList) {
			if (lineList) {
				if (dataSet.DisconnectComponent % 2 == 1) {
					dataSet.ReduceMemory();
					lineList = false;
				}
			}
			while (dataSet.DisconnectComponent > 0) {
				keywordsList++;
				double addValue = dataSet.AddOutline();
				double subValue = dataSet.AddOutline();
			}
		}

		/// <summary>
		/// Same steps as AllocateRegistry; it is used for codes 3 and 23 and for operands still
		/// waiting before a hint mask.
		/// </summary>
		private void LoadRegistry(GroupEventArgs dataSet, ref int keywordsList, ref bool lineList) {
			if (lineList) {
				if (dataSet.DisconnectComponent % 2 == 1) {
					double subValue = dataSet.ReduceMemory();
					lineList = false;
				}
			}
			while (dataSet.DisconnectComponent > 0) {
				keywordsList++;
				double addValue = dataSet.AddOutline();
				double subValue = dataSet.AddOutline();
			}
		}

		/// <summary>
		/// Operands waiting before a mask are implicit stems and are counted first. The mask has
		/// one bit per stem, rounded up to whole bytes: 8 stems give 1 byte, 9 give 2, and 0 give
		/// no bytes.
		/// </summary>
		private int AddOutline(GroupEventArgs dataSet, ref int keywordsList, ref bool lineList) {
			int bytesRead = 0;
			if (dataSet.DisconnectComponent > 0) {
				this.LoadRegistry(dataSet, ref keywordsList, ref lineList);
			}
			if (keywordsList > 0) {
				bytesRead = ((keywordsList - 1) / 8) + 1;
			}
			dataSet.JoinBuilder();
			return bytesRead;
		}

		/// <summary>
		/// Same as AddOutline; used for code 20.
		/// </summary>
		private int ReduceMemory(GroupEventArgs dataSet, ref int keywordsList, ref bool lineList) {
			int bytesRead = 0;
			if (dataSet.DisconnectComponent > 0) {
				this.LoadRegistry(dataSet, ref keywordsList, ref lineList);
			}
			if (keywordsList > 0) {
				bytesRead = ((keywordsList - 1) / 8) + 1;
			}
			dataSet.JoinBuilder();
			return bytesRead;
		}

		/// <summary>
		/// Relative move. While the width flag is set, an odd count such as 3 means the first
		/// operand is the width. The next two operands become RegisterPage(dx, dy).
		/// </summary>
		private void JoinBuilder(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList, ref bool lineList) {
			if (lineList) {
				if (dataSet.DisconnectComponent % 2 == 1) {
					double subValue = dataSet.ReduceMemory();
					lineList = false;
				}
			}
			double addValue1 = dataSet.ReduceMemory();
			double addValue2 = dataSet.ReduceMemory();
			keywordsList.RegisterPage(addValue1, addValue2);
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Move along x from one operand, so here an even count such as 2 means a width leads.
		/// RegisterPage receives (dx, 0).
		/// </summary>
		private void ExtractMemory(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList, ref bool lineList) {
			if (lineList) {
				if (dataSet.DisconnectComponent % 2 == 0) {
					dataSet.ReduceMemory();
					lineList = false;
				}
			}

			double addValue1 = dataSet.ReduceMemory();

			keywordsList.RegisterPage(addValue1, 0);

			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Move along y, with the same even-count width rule as ExtractMemory, then RegisterPage(0,
		/// dy).
		/// </summary>
		private void TestControl(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList, ref bool lineList) {
			if (lineList) {
				if (dataSet.DisconnectComponent % 2 == 0) {
					double subValue = dataSet.ReduceMemory();
					lineList = false;
				}
			}

			double addValue1 = dataSet.ReduceMemory();

			keywordsList.RegisterPage(0, addValue1);

			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Draws a line for each operand pair via SplitContext. With an odd count, the last operand
		/// is left on the stack when JoinBuilder runs.
		/// </summary>
		private void Build(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			while (dataSet.DisconnectComponent >= 2) {
				double addValue1 = dataSet.ReduceMemory();
				double addValue2 = dataSet.ReduceMemory();

				keywordsList.SplitContext(addValue1, addValue2);
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Alternating lines that start horizontal. Three operands a b c give (a,0), (0,b), (c,0),
		/// and an even count runs horizontal/vertical pairs. Every SplitContext call gets one zero
		/// coordinate.
		/// </summary>
		private void TestBitmap(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			if (dataSet.DisconnectComponent % 2 == 1) {
				double addValue1 = dataSet.ReduceMemory();

				keywordsList.SplitContext(addValue1, 0);

				while (dataSet.DisconnectComponent > 0) {
					double subValue = dataSet.ReduceMemory();

					keywordsList.SplitContext(0, subValue);

					addValue1 = dataSet.ReduceMemory();

					keywordsList.SplitContext(addValue1, 0);
				}
			}
			else {
				while (dataSet.DisconnectComponent > 0) {
					double addValue1 = dataSet.ReduceMemory();

					keywordsList.SplitContext(addValue1, 0);

					double subValue = dataSet.ReduceMemory();

					keywordsList.SplitContext(0, subValue);
				}
			}
		}

		/// <summary>
		/// Mirror of TestBitmap that starts vertical: three operands a b c give (0,a), (b,0),
		/// (0,c).
		/// </summary>
		private void ExitDevice(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			if (dataSet.DisconnectComponent % 2 == 1) {
				double subValue = dataSet.ReduceMemory();

				keywordsList.SplitContext(0, subValue);

				while (dataSet.DisconnectComponent > 0) {
					double addValue1 = dataSet.ReduceMemory();

					keywordsList.SplitContext(addValue1, 0);

					subValue = dataSet.ReduceMemory();

					keywordsList.SplitContext(0, subValue);
				}
			}
			else {
				while (dataSet.DisconnectComponent > 0) {
					double subValue = dataSet.ReduceMemory();

					keywordsList.SplitContext(0, subValue);

					double addValue1 = dataSet.ReduceMemory();

					keywordsList.SplitContext(addValue1, 0);
				}
			}
		}

		/// <summary>
		/// Draws a curve through FindMenuItem for each group of six operands; fewer than six left
		/// over are not drawn.
		/// </summary>
		private void BuildTreeNode(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			while (dataSet.DisconnectComponent >= 6) {
				double addValue1 = dataSet.ReduceMemory();
				double addValue2 = dataSet.ReduceMemory();
				double addValue3 = dataSet.ReduceMemory();
				double addValue4 = dataSet.ReduceMemory();
				double addValue5 = dataSet.ReduceMemory();
				double addValue6 = dataSet.ReduceMemory();

				keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Draws curves while at least 8 operands remain, then one line from the next two. So 8
		/// operands give one curve and a line, and 14 give two curves and a line.
		/// </summary>
		private void UpdateMenuItem(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			while (dataSet.DisconnectComponent >= 8) {
				double addValue1 = dataSet.ReduceMemory();
				double addValue2 = dataSet.ReduceMemory();
				double addValue3 = dataSet.ReduceMemory();
				double addValue4 = dataSet.ReduceMemory();
				double addValue5 = dataSet.ReduceMemory();
				double addValue6 = dataSet.ReduceMemory();

				keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);
			}

			double addValue7 = dataSet.ReduceMemory();
			double addValue8 = dataSet.ReduceMemory();

			keywordsList.SplitContext(addValue7, addValue8);
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Draws lines while at least 8 operands remain, then one curve. For example, 10 operands
		/// give two lines, leaving 6 for the curve.
		/// </summary>
		private void OrderComponent(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			while (dataSet.DisconnectComponent >= 8) {
				double subValue1 = dataSet.ReduceMemory();
				double subValue2 = dataSet.ReduceMemory();

				keywordsList.SplitContext(subValue1, subValue2);
			}
			double addValue1 = dataSet.ReduceMemory();
			double addValue2 = dataSet.ReduceMemory();
			double addValue3 = dataSet.ReduceMemory();
			double addValue4 = dataSet.ReduceMemory();
			double addValue5 = dataSet.ReduceMemory();
			double addValue6 = dataSet.ReduceMemory();

			keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);

			dataSet.JoinBuilder();
		}

		/// <summary>
		/// An odd count makes the first operand the first curve's starting x delta, reset to 0
		/// after use. Each group of four then draws a curve whose x deltas are otherwise 0.
		/// </summary>
		private void CheckActivity(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue7 = 0;
			if (dataSet.DisconnectComponent % 2 == 1) {
				addValue7 = dataSet.ReduceMemory();
			}

			while (dataSet.DisconnectComponent >= 4) {
				double addValue1 = dataSet.ReduceMemory();
				double addValue2 = dataSet.ReduceMemory();
				double addValue3 = dataSet.ReduceMemory();
				double addValue4 = dataSet.ReduceMemory();
				keywordsList.FindMenuItem(addValue7, addValue1, addValue2, addValue3, 0, addValue4);
				addValue7 = 0;
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Horizontal counterpart of CheckActivity: an odd count supplies the first curve's
		/// starting y delta, and every curve ends with a y delta of 0.
		/// </summary>
		private void EditComponent(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue6 = 0;
			if (dataSet.DisconnectComponent % 2 == 1) {
				addValue6 = dataSet.ReduceMemory();
			}

			while (dataSet.DisconnectComponent >= 4) {
				double addValue1 = dataSet.ReduceMemory();
				double addValue2 = dataSet.ReduceMemory();
				double addValue3 = dataSet.ReduceMemory();
				double addValue4 = dataSet.ReduceMemory();

				keywordsList.FindMenuItem(addValue1, addValue6, addValue2, addValue3, addValue4, 0);
				addValue6 = 0;
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Alternating curves. Counts of 4 or 5 mod 8 start vertical (first x delta 0), counts of 0
		/// or 1 mod 8 start horizontal, and any other count draws nothing. Exactly 5 remaining
		/// means the final curve takes an extra last delta through AddOutline before its four
		/// reads. For example, 12 operands draw vertical, horizontal, vertical.
		/// </summary>
		private void RegisterPage(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			int allocatedCount = dataSet.DisconnectComponent;
			if ((allocatedCount - 4) % 8 == 0 || ((allocatedCount - 4) % 8) == 1) {
				double addValue5 = 0;
				if (allocatedCount == 5) {
					addValue5 = dataSet.AddOutline();
				}
				// C# evaluates arguments left to right, so the four ReduceMemory calls take
				// operands in order. Moving them between argument slots changes which operand
				// lands where.
				keywordsList.FindMenuItem(0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5);
				while (dataSet.DisconnectComponent >= 8) {
					keywordsList.FindMenuItem(dataSet.ReduceMemory(), 0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), 0, dataSet.ReduceMemory());
					// After four more reads, exactly 5 remaining marks the next curve as the final
					// one with an extra end delta.
					addValue5 = (dataSet.DisconnectComponent == 5 ? dataSet.AddOutline() : 0);
					keywordsList.FindMenuItem(0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5);
				}
			}
			else if (allocatedCount % 8 == 0 || (allocatedCount % 8) == 1) {
				while (dataSet.DisconnectComponent >= 8) {
					keywordsList.FindMenuItem(0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), 0);
					double addValue5 = (dataSet.DisconnectComponent == 5 ? dataSet.AddOutline() : 0);
					keywordsList.FindMenuItem(dataSet.ReduceMemory(), 0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5, dataSet.ReduceMemory());
				}
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Mirror of RegisterPage with the horizontal and vertical starts swapped; the count rules
		/// and the fifth-operand handling are the same.
		/// </summary>
		private void DeleteOptions(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			int allocatedCount = dataSet.DisconnectComponent;
			if ((allocatedCount - 4) % 8 == 0 || ((allocatedCount - 4) % 8) == 1) {
				double addValue5 = 0;
				if (allocatedCount == 5) {
					addValue5 = dataSet.AddOutline();
				}
				keywordsList.FindMenuItem(dataSet.ReduceMemory(), 0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5, dataSet.ReduceMemory());
				while (dataSet.DisconnectComponent >= 8) {
					keywordsList.FindMenuItem(0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), 0);
					addValue5 = (dataSet.DisconnectComponent == 5 ? dataSet.AddOutline() : 0);
					keywordsList.FindMenuItem(dataSet.ReduceMemory(), 0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5, dataSet.ReduceMemory());
				}
			}
			else if (allocatedCount % 8 == 0 || (allocatedCount % 8) == 1) {
				while (dataSet.DisconnectComponent >= 8) {
					keywordsList.FindMenuItem(dataSet.ReduceMemory(), 0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), 0, dataSet.ReduceMemory());
					double addValue5 = (dataSet.DisconnectComponent == 5 ? dataSet.AddOutline() : 0);
					keywordsList.FindMenuItem(0, dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), dataSet.ReduceMemory(), addValue5);
				}
			}
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Draws two curves from twelve operands read in order. A thirteenth operand, if present,
		/// is not read here and is left to JoinBuilder.
		/// </summary>
		private void SplitContext(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue1 = dataSet.ReduceMemory();
			double addValue2 = dataSet.ReduceMemory();
			double addValue3 = dataSet.ReduceMemory();
			double addValue4 = dataSet.ReduceMemory();
			double addValue5 = dataSet.ReduceMemory();
			double addValue6 = dataSet.ReduceMemory();

			keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);
			
			addValue1 = dataSet.ReduceMemory();
			addValue2 = dataSet.ReduceMemory();
			addValue3 = dataSet.ReduceMemory();
			addValue4 = dataSet.ReduceMemory();
			addValue5 = dataSet.ReduceMemory();
			addValue6 = dataSet.ReduceMemory();

			keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);

			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Two curves from 7 operands. Most y deltas are fixed at 0, and dy2 is taken from
		/// addValue3 and negated in the second curve.
		/// </summary>
		private void CloneXmlFile(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue1 = 0;
			double addValue2 = 0;
			double addValue3 = 0;
			double addValue4 = 0;
			double addValue5 = 0;
			double addValue6 = 0;
			double addValue7 = 0;

			addValue1 = dataSet.ReduceMemory();
			addValue2 = dataSet.ReduceMemory();
			addValue3 = dataSet.ReduceMemory();
			addValue4 = dataSet.ReduceMemory();
			addValue5 = dataSet.ReduceMemory();
			addValue6 = dataSet.ReduceMemory();
			addValue7 = dataSet.ReduceMemory();

			keywordsList.FindMenuItem(addValue1, 0, addValue2, addValue3, addValue4, 0);
			// Negating addValue3 returns y to where the first curve began, because addValue3 is
			// the only y movement.
			keywordsList.FindMenuItem(addValue5, 0, addValue6, -addValue3, addValue7, 0);

			dataSet.JoinBuilder();
		}

		private void FormatConnection(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue1 = 0;
			double addValue2 = 0;
			double addValue3 = 0;
			double addValue4 = 0;
			double addValue5 = 0;
			double addValue6 = 0;
			double addValue7 = 0;
			double addValue8 = 0;
			double addValue9 = 0;
			double addValue10 = 0;
			double addValue11 = 0;

			addValue1 = dataSet.ReduceMemory(); //x1
			addValue2 = dataSet.ReduceMemory(); //y1
			addValue3 = dataSet.ReduceMemory(); //x2
			addValue4 = dataSet.ReduceMemory(); //y2
			addValue5 = dataSet.ReduceMemory(); //x3
			addValue6 = dataSet.ReduceMemory(); //y3
			addValue7 = dataSet.ReduceMemory(); //x4
			addValue8 = dataSet.ReduceMemory(); //y4
			addValue9 = dataSet.ReduceMemory(); //x5
			addValue10 = dataSet.ReduceMemory(); //y5

			double x = (double)(addValue1 + addValue3 + addValue5 + addValue7 + addValue9);
			double y = (double)(addValue2 + addValue4 + addValue6 + addValue8 + addValue10);
			addValue11 = dataSet.ReduceMemory();
			double x6 = 0, y6 = 0;

			// The sixth point moves along whichever axis has the larger total travel. For example,
			// summed deltas (30, 4) put d6 on x and set y6 to -4.
			if (System.Math.Abs(x) > System.Math.Abs(y)) {
				x6 = addValue11;
				y6 = -y;
			}
			else {
				// Ties such as totals (5, -5) land here: x6 = -5 cancels the x travel and the last
				// operand becomes y6.
				x6 = -x;
				y6 = addValue11;
			}

			keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, addValue6);
			keywordsList.FindMenuItem(addValue7, addValue8, addValue9, addValue10, x6, y6);
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Two curves from 9 operands. The first curve ends with a zero y delta, and the second
		/// returns y to its starting value.
		/// </summary>
		private void DeleteConfig(GroupEventArgs dataSet, ExtensibleGraphicPath keywordsList) {
			double addValue1 = 0;
			double addValue2 = 0;
			double addValue3 = 0;
			double addValue4 = 0;
			double addValue5 = 0;
			double addValue6 = 0;
			double addValue7 = 0;
			double addValue8 = 0;
			double addValue9 = 0;

			addValue1 = dataSet.ReduceMemory();
			addValue2 = dataSet.ReduceMemory();
			addValue3 = dataSet.ReduceMemory();
			addValue4 = dataSet.ReduceMemory();
			addValue5 = dataSet.ReduceMemory();
			addValue6 = dataSet.ReduceMemory();
			addValue7 = dataSet.ReduceMemory();
			addValue8 = dataSet.ReduceMemory();
			addValue9 = dataSet.ReduceMemory();

			keywordsList.FindMenuItem(addValue1, addValue2, addValue3, addValue4, addValue5, 0);
			// Example: y deltas of 5, 3 and -2 give a final y delta of -6, ending the second curve
			// at the starting height.
			keywordsList.FindMenuItem(addValue6, 0, addValue7, addValue8, addValue9, -(addValue2 + addValue4 + addValue8));
			dataSet.JoinBuilder();
		}

		/// <summary>
		/// Composes a glyph when the end operator carries four operands, and only when both
		/// component programs exist. The program for the third operand runs first, CheckActivity
		/// receives the two offsets, then the program for the fourth operand runs on the same path.
		/// The stem count restarts at 0 for each component. Otherwise nothing happens and the outer
		/// loop continues.
		/// </summary>
		private void FindMenuItem(int dataSet, GroupEventArgs keywordsList, ref int lineList, ExtensibleGraphicPath valuesHandle) {
			byte[] stack1;
			byte[] stack2;
			double registryParam1, registryParam2;

			this.GenerateMemory(keywordsList, out stack1, out stack2, out registryParam1, out registryParam2);

			if (stack1 != null) {
				if (stack2 != null && !this.inAccentComponent) {
					this.inAccentComponent = true;
					try {
						lineList = 0;
						this.DisconnectComponent(stack2, dataSet, keywordsList, ref lineList, valuesHandle);

						valuesHandle.CheckActivity(registryParam1, registryParam2);

						lineList = 0;

						this.DisconnectComponent(stack1, dataSet, keywordsList, ref lineList, valuesHandle);
					}
					finally {
						this.inAccentComponent = false;
					}
				}
			}
		}

		/// <summary>
		/// With at least four operands, ReduceMemory discards values until four remain. The next
		/// four calls then give two offsets and two codes. Each code goes through QuoteSymbol to a
		/// glyph index, and UnregisterLine fetches that glyph's program. With fewer than four
		/// operands, the outputs stay null and 0.
		/// </summary>
		private void GenerateMemory(GroupEventArgs dataSet, out byte[] keywordsList, out byte[] lineList, out double valuesHandle, out double previousQuery) {
			int index1 = 0;
			int index2 = 0;
			keywordsList = lineList = null;
			valuesHandle = previousQuery = 0;

			if (dataSet.DisconnectComponent >= 4) {
				while (dataSet.DisconnectComponent >= 5) {
					double diff = dataSet.ReduceMemory();
				}
				valuesHandle = dataSet.ReduceMemory();
				previousQuery = dataSet.ReduceMemory();

				index2 = (int)dataSet.ReduceMemory();
				index1 = (int)dataSet.ReduceMemory();


				index1 = this.keywordsList.QuoteSymbol(index1);

				keywordsList = this.keywordsList.UnregisterLine(index1);

				index2 = this.keywordsList.QuoteSymbol(index2);

				lineList = this.keywordsList.UnregisterLine(index2);
			}
		}

		/// <summary>
		/// The index is popped before the depth check, so a refused call still consumes it.
		/// UncheckControl also receives the current glyph number, and a null result does nothing.
		/// The nested run shares the stack, stem count and path.
		/// </summary>
		private void CloneResource(int dataSet, GroupEventArgs keywordsList, ref int lineList, ExtensibleGraphicPath valuesHandle) {
			int index = (int)keywordsList.AddOutline();

			if (this.subrDepth >= subrNestingLimit) {
				return;
			}

			byte[] row = this.keywordsList.UncheckControl(dataSet, index, true);

			if (row != null) {
				this.subrDepth++;
				try {
					this.DisconnectComponent(row, dataSet, keywordsList, ref lineList, valuesHandle);
				}
				finally {
					this.subrDepth--;
				}
			}
		}

		/// <summary>
		/// Same as CloneResource, except the program comes from UncheckSymbol, which is given no
		/// glyph number.
		/// </summary>
		private void IncreaseAssembly(int dataSet, GroupEventArgs keywordsList, ref int lineList, ExtensibleGraphicPath valuesHandle) {
			int index = (int)keywordsList.AddOutline();

			if (this.subrDepth >= subrNestingLimit) {
				return;
			}

			byte[] row = this.keywordsList.UncheckSymbol(index, true);

			if (row != null) {
				this.subrDepth++;
				try {
					this.DisconnectComponent(row, dataSet, keywordsList, ref lineList, valuesHandle);
				}
				finally {
					this.subrDepth--;
				}
			}
		}

		/// <summary>
		/// Pushes 1 only when both popped values are nonzero. The second pop sits on the left of
		/// ||, so both pops always run; swapping the operands would skip a pop whenever addValue is
		/// 0.
		/// </summary>
		private void NavigateLine(GroupEventArgs dataSet) {
			double addValue = dataSet.AddOutline();
			if (dataSet.AddOutline() == 0 || addValue == 0) {
				dataSet.AllocateRegistry(0);
			}
			else {
				dataSet.AllocateRegistry(1);
			}
		}

		/// <summary>
		/// Pushes 1 when either value is nonzero; as in NavigateLine, the left side of || always
		/// pops.
		/// </summary>
		private void CopyPath(GroupEventArgs dataSet) {
			double addValue = dataSet.AddOutline();
			if (dataSet.AddOutline() != 0 || addValue != 0) {
				dataSet.AllocateRegistry(1);
			}
			else {
				dataSet.AllocateRegistry(0);
			}
		}

		/// <summary>
		/// Maps 0 to 1 and any other value to 0.
		/// </summary>
		private void TestMemory(GroupEventArgs dataSet) {
			if (dataSet.AddOutline() == 0) {
				dataSet.AllocateRegistry(1);
			}
			else {
				dataSet.AllocateRegistry(0);
			}
		}

		/// <summary>
		/// Exact double comparison: 1.5 and 1.5 give 1, while 1.5 and 1.50001 give 0.
		/// </summary>
		private void NavigateEditor(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			if (dataSet.AddOutline() == addValue1) {
				dataSet.AllocateRegistry(1);
			}
			else {
				dataSet.AllocateRegistry(0);
			}
		}

		/// <summary>
		/// Pops four values. Pushes addValue3 when the second popped value is at most the first,
		/// otherwise pushes addValue2.
		/// </summary>
		private void ConnectSymbol(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double value2 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			double addValue3 = dataSet.AddOutline();
			if (value2 <= addValue1) {
				dataSet.AllocateRegistry(addValue3);
			} else {
				dataSet.AllocateRegistry(addValue2);
			}
		}

		/// <summary>
		/// Pops an index, then a value, and stores the value in lineList; an index outside 0..63
		/// drops it. The cast truncates, so 2.9 writes slot 2.
		/// </summary>
		private void AllocateDevice(GroupEventArgs dataSet) {
			int address = (int)dataSet.AddOutline();
			double value = dataSet.AddOutline();
			if (address >= 0 && address < lineList.Length) {
				lineList[address] = value;
			}
		}

		/// <summary>
		/// Pushes the stored value, or nothing for an index outside 0..63, which leaves the stack
		/// one value shorter.
		/// </summary>
		private void SelectFunction(GroupEventArgs dataSet) {
			int address = (int)dataSet.AddOutline();

			if (address >= 0) {
				if (address < lineList.Length) {
					dataSet.AllocateRegistry(lineList[address]);
				}
			}
		}

		private void CheckBitmap(GroupEventArgs dataSet) {
			double item = dataSet.AddOutline();
			dataSet.AllocateRegistry(System.Math.Abs(item));
		}

		private void UnregisterContext(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			dataSet.AllocateRegistry(addValue2 + addValue1);
		}

		/// <summary>
		/// Pushes the second popped value minus the first.
		/// </summary>
		private void BuildNetwork(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			dataSet.AllocateRegistry(addValue2 - addValue1);
		}

		/// <summary>
		/// Pushes the second popped value divided by the first; a zero divisor pushes 0 instead of
		/// an infinity or NaN.
		/// </summary>
		private void ReduceBookmark(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			if (addValue1 == 0) {
				dataSet.AllocateRegistry(0);
			}
			else {
				dataSet.AllocateRegistry(addValue2 / addValue1);
			}
		}

		private void DisableImage(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			dataSet.AllocateRegistry(-addValue1);
		}

		/// <summary>
		/// Takes a value in [0,1) from a new Random on each call and narrows it to float. A result
		/// of 0 is replaced with 1, so pushed values lie in (0, 1].
		/// </summary>
		private void ViewActivator(GroupEventArgs dataSet) {
			double addValue1 = (float)(new Random()).NextDouble();
			if (addValue1 == 0) {
				addValue1 = 1;
			}
			dataSet.AllocateRegistry(addValue1);
		}

		private void FormatCommand(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			dataSet.AllocateRegistry(addValue2 * addValue1);
		}

		/// <summary>
		/// Negative input is clamped to 0 before the root, so -4 pushes 0; the result is narrowed
		/// to float.
		/// </summary>
		private void ReplaceStream(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			if (addValue1 < 0) {
				addValue1 = 0;
			}
			dataSet.AllocateRegistry((float)System.Math.Sqrt(addValue1));
		}

		/// <summary>
		/// Drops one value.
		/// </summary>
		private void ReduceControl(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
		}

		/// <summary>
		/// Pops two values and pushes them back in the order they were popped.
		/// </summary>
		private void ListStream(GroupEventArgs dataSet) {
			double addValue1 = dataSet.AddOutline();
			double addValue2 = dataSet.AddOutline();
			dataSet.AllocateRegistry(addValue1);
			dataSet.AllocateRegistry(addValue2);
		}

		/// <summary>
		/// Pops n, then reads position DisconnectComponent - n - 1. With 5 values left and n = 1 it
		/// reads position 3. An n below 0, or not smaller than the count, is treated as 0.
		/// </summary>
		private void SaveAspect(GroupEventArgs dataSet) {
			int bytesRead = (int)dataSet.AddOutline();
			if (bytesRead < 0 || bytesRead >= dataSet.DisconnectComponent) {
				bytesRead = 0;
			}
			dataSet.AllocateRegistry(dataSet[dataSet.DisconnectComponent - bytesRead - 1]);
		}

		/// <summary>
		/// Pops bytesRead, then item, and calls TestControl(item, bytesRead) only when item is
		/// positive. A zero or negative item just removes the two values.
		/// </summary>
		private void AttachMethod(GroupEventArgs dataSet) {
			int bytesRead = (int)dataSet.AddOutline();
			int item = (int)dataSet.AddOutline();
			if (item > 0) {
				dataSet.TestControl(item, bytesRead);
			}
		}

		/// <summary>
		/// Pushes the value LoadRegistry returns.
		/// </summary>
		private void ShowDirectory(GroupEventArgs dataSet) {
			double registryParam = (double)dataSet.LoadRegistry();
			dataSet.AllocateRegistry(registryParam);
		}
	}
}
