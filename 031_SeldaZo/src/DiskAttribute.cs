/*
 * Turns a glyph's byte-coded outline program into a path. IncreaseConfig gets the bytes for a
 * character code from the ContextDesigner, clears the per-glyph state and hands the bytes to
 * LoadSolution. LoadSolution pushes decoded numbers onto an operand store and sends each operator
 * byte to a small handler, which takes its operands and drives the ExtensibleGraphicPath.
 * Subroutine calls and accent composition re-enter LoadSolution with the same stores and path.
 * When decoding ends, the path is scaled by the reciprocal of JoinBookmark and added to the
 * returned glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	/// <summary>
	/// Keeps the ContextDesigner plus scratch state that outlives a single glyph. IncreaseConfig
	/// clears that state before every decode, so calls on one instance must not overlap.
	/// </summary>
	class DiskAttribute
	{
		/// <summary>
		/// Set of subroutine indexes now running, each mapped to itself. RegisterImage skips an
		/// index that is already present, which stops a subroutine from running again inside
		/// itself.
		/// </summary>
		private Dictionary<int, int> lastPropStore;

		/// <summary>
		/// Accent-composition nesting depth. AddTextFile raises it on entry, refuses to compose at
		/// 8 and lowers it after composing.
		/// </summary>
		private int userDataSet;

		private byte[] nextFilter;

		private ContextDesigner generatorID;

		/// <summary>
		/// Storage of 64 values, written by PrintToolbox and read by IncreaseNetwork. Both ignore
		/// indexes outside 0 to 63, and IncreaseConfig does not clear this array between glyphs.
		/// </summary>
		private double[] variableLength;

		/// <summary>
		/// Set between ExitConfig mode 1 and mode 0. While it is set, the three move handlers store
		/// their point in categoryAvailable instead of moving the path.
		/// </summary>
		private bool previousLog;

		/// <summary>
		/// Seven buffered points, filled at slot firstUrl. ExitConfig mode 0 turns them into two
		/// curves once firstUrl has reached 7.
		/// </summary>
		private MivaFen.Graphics.PdfPoint[] categoryAvailable;

		/// <summary>
		/// Slot index into categoryAvailable. ExitConfig mode 2 advances it, and modes 0 and 1
		/// reset it to 0.
		/// </summary>
		private int firstUrl;

		/// <summary>
		/// Keeps the supplied ContextDesigner as the source of glyph programs, subroutines,
		/// composed characters and the unit scale. It also allocates the fixed-size buffers that
		/// every glyph reuses.
		/// </summary>
		internal DiskAttribute(ContextDesigner lastPropStore)
		{
			this.generatorID = lastPropStore;
			this.nextFilter = new byte[32];
			this.variableLength = new double[64];
			this.categoryAvailable = new MivaFen.Graphics.PdfPoint[7];
			this.lastPropStore = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition, without touching the path, for codes of 256 or more
		/// and for codes that have no program. Otherwise the program is decoded into the path, the
		/// path is scaled, and the result is added to the glyph. For example, with JoinBookmark
		/// 1000 a point decoded at (500, 700) ends up at (0.5, 0.7).
		/// </summary>
		internal GlyphDefinition IncreaseConfig(int lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (lastPropStore >= 256)
			{
				return glyph;
			}
			byte[] charString = this.generatorID.TestNetwork(lastPropStore);
			if (charString != null)
			{
				// These fields outlive one call, so they must be cleared before decoding. A
				// leftover subroutine entry would block a call, a leftover depth would cut accent
				// nesting short, and a leftover buffering flag would swallow moves.
				this.lastPropStore.Clear();
				this.userDataSet = 0;
				this.previousLog = false;
				this.firstUrl = 0;
				userDataSet.ChangeTreeNode();
				// Two separate stores. The first carries operands to each operator. The second
				// receives the values that ExitConfig hands out, which ReducePane later moves back
				// one at a time.
				XmlFileAttribute operands = new XmlFileAttribute();
				XmlFileAttribute otherOperands = new XmlFileAttribute();
				this.LoadSolution(charString, 0, operands, otherOperands, userDataSet, this.lastPropStore);
				// Divides both axes by JoinBookmark with no translation, turning program units
				// into fractions of that unit.
				MivaFen.Graphics.PdfMatrix scale = new MivaFen.Graphics.PdfMatrix(1.0 / this.generatorID.JoinBookmark, 0.0, 0.0, 1.0 / this.generatorID.JoinBookmark, 0.0, 0.0);
				userDataSet.IncreaseConfig(scale);
				glyph.ExtractEditor.Add(userDataSet.UncheckDisk());
			}
			return glyph;
		}

		/// <summary>
		/// Decodes one program from index 0 to its end. The int argument is only passed on to
		/// RegisterImage. Bytes 32 to 254 and byte 255 encode numbers that are pushed onto
		/// nextFilter; bytes 0 to 31 are operators. Only the end of the array stops decoding,
		/// except when a two-byte number is cut short.
		/// </summary>
		private void LoadSolution(byte[] lastPropStore, int userDataSet, XmlFileAttribute nextFilter, XmlFileAttribute generatorID, ExtensibleGraphicPath variableLength, Dictionary<int, int> previousLog)
		{
			bool firstOperator = true;
			int code = 0;
			double operand = 0.0;
			for (int index = 0; index < lastPropStore.Length; index++)
			{
				code = lastPropStore[index];
				// One-byte numbers are the byte minus 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (code >= 32 && code <= 246)
				{
					operand = (double)(code - 139);
					nextFilter.QuoteXmlFile(operand);
					continue;
				}
				// Two-byte positive numbers: (b0 - 247) * 256 + b1 + 108, covering 108 to 1131.
				// For example, bytes 248 and 10 give 256 + 10 + 108 = 374.
				if (code >= 247 && code <= 250)
				{
					// A missing second byte calls LoadSolution on the store and abandons the rest
					// of this program. A subroutine that is cut short still returns to its caller.
					if (index + 1 < lastPropStore.Length)
					{
						int next = lastPropStore[index + 1];
						operand = (double)((code - 247) * 256 + next + 108);
						nextFilter.QuoteXmlFile(operand);
						index++;
						continue;
					}
					nextFilter.LoadSolution();
					return;
				}
				// Two-byte negative numbers: -(b0 - 251) * 256 - b1 - 108, covering -108 to -1131.
				// For example, bytes 252 and 0 give -256 - 0 - 108 = -364.
				if (code >= 251 && code <= 254)
				{
					if (index + 1 < lastPropStore.Length)
					{
						int next = lastPropStore[index + 1];
						operand = (double)(-(code - 251) * 256 - next - 108);
						nextFilter.QuoteXmlFile(operand);
						index++;
						continue;
					}
					nextFilter.LoadSolution();
					return;
				}
				else
				{
					// Operator bytes 0, 2, 15, 16, 17, 19, 20, 23 to 27 and 29 match no case. They
					// are skipped, and their operands stay on the store.
					switch (code)
					{
					// Bytes 1 and 18 share the same handler.
					case 1:
						this.FormatDrive(nextFilter);
						continue;
					case 3:
						this.FindSymbol(nextFilter);
						continue;
					case 4:
						this.ClearDirectory(nextFilter, variableLength, ref firstOperator);
						continue;
					case 5:
						this.EnableComponent(nextFilter, variableLength);
						continue;
					case 6:
						this.DeleteCommand(nextFilter, variableLength);
						continue;
					case 7:
						this.CloseBitmap(nextFilter, variableLength);
						continue;
					case 8:
						this.DeleteWindow(nextFilter, variableLength);
						continue;
					case 9:
						this.ReplaceTeltanex(nextFilter, variableLength);
						continue;
					// Subroutine call: the handler pops the index, and the subroutine runs on the
					// same stores and path.
					case 10:
						this.RegisterImage(userDataSet, nextFilter, generatorID, variableLength, previousLog);
						continue;
					// Does nothing. A subroutine ends when its byte array runs out, not at this
					// byte.
					case 11:
						this.ExtractStream();
						continue;
					// Two-byte operator: the second byte picks the handler. The index is moved
					// past that byte even when no case matches. If the second byte is missing,
					// only LoadSolution on the store runs.
					case 12:
						if (index + 1 >= lastPropStore.Length)
						{
							nextFilter.LoadSolution();
							continue;
						}
						switch (lastPropStore[index + 1])
						{
						case 1:
							this.ChangeTreeNode(nextFilter);
							break;
						case 2:
							this.ChangeDomain(nextFilter);
							break;
						case 6:
							this.AddTextFile(nextFilter, generatorID, variableLength, previousLog);
							break;
						case 7:
							this.ReduceBookmark(nextFilter, variableLength);
							break;
						case 12:
							this.RemoveLine(nextFilter);
							break;
						case 16:
							this.ExitConfig(nextFilter, generatorID, variableLength);
							break;
						case 17:
							this.ReducePane(nextFilter, generatorID);
							break;
						case 33:
							this.ExitResource(nextFilter, variableLength);
							break;
						}
						index++;
						continue;
					case 13:
						this.FreeContext(nextFilter, variableLength);
						continue;
					case 14:
						this.ChangeDatabase(nextFilter, variableLength);
						continue;
					case 18:
						this.FormatDrive(nextFilter);
						continue;
					case 21:
						this.ExitMethod(nextFilter, variableLength, ref firstOperator);
						continue;
					case 22:
						this.DisconnectIcon(nextFilter, variableLength, ref firstOperator);
						continue;
					// Signed 16-bit number: the high byte is shifted into a short, so high bytes
					// of 128 or more give a negative value, and the low byte is then added. For
					// example, bytes 255 and 254 give -256 + 254 = -2, and bytes 1 and 0 give 256.
					case 28:
						if (index + 2 < lastPropStore.Length)
						{
							operand = (double)((short)(lastPropStore[index + 1] << 8) + lastPropStore[index + 2]);
							nextFilter.QuoteXmlFile(operand);
							index += 2;
						}
						else
						{
							nextFilter.LoadSolution();
						}
						continue;
					case 30:
						this.ViewAssistant(nextFilter, variableLength);
						continue;
					case 31:
						this.AllocateLine(nextFilter, variableLength);
						continue;
					// Big-endian 32-bit number summed in int, so bytes 255, 255, 255, 255 give -1.
					// If the number is cut short, LoadSolution runs on the store and decoding goes
					// on with the next byte.
					case 255:
						if (index + 4 < lastPropStore.Length)
						{
							operand = (double)((lastPropStore[index + 1] << 24) + (lastPropStore[index + 2] << 16) + (lastPropStore[index + 3] << 8) + lastPropStore[index + 4]);
						}
						else
						{
							nextFilter.LoadSolution();
							continue;
						}
						nextFilter.QuoteXmlFile(operand);
						index += 4;
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Handler for bytes 1 and 18: takes two operands and draws nothing.
		/// </summary>
		private void FormatDrive(XmlFileAttribute lastPropStore)
		{
			double first = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for 12 2: takes six operands and draws nothing.
		/// </summary>
		private void ChangeDomain(XmlFileAttribute lastPropStore)
		{
			double first = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			lastPropStore.BuildToolbar();
			double fourth = lastPropStore.BuildToolbar();
			double fifth = lastPropStore.BuildToolbar();
			double sixth = lastPropStore.BuildToolbar();
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 3: takes two operands and draws nothing. ReplaceEditor and DisablePage
		/// also call it.
		/// </summary>
		private void FindSymbol(XmlFileAttribute lastPropStore)
		{
			double first = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for 12 1: takes six operands and draws nothing.
		/// </summary>
		private void ChangeTreeNode(XmlFileAttribute lastPropStore)
		{
			double first = lastPropStore.BuildToolbar();
			lastPropStore.BuildToolbar();
			double third = lastPropStore.BuildToolbar();
			double fourth = lastPropStore.BuildToolbar();
			double fifth = lastPropStore.BuildToolbar();
			double sixth = lastPropStore.BuildToolbar();
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Rounds the count up to groups of eight: 0 gives 0, 1 to 8 give 1, and 9 gives 2. If the
		/// store holds anything, two operands are taken first.
		/// </summary>
		private int ReplaceEditor(XmlFileAttribute lastPropStore, ref int userDataSet, ref bool nextFilter)
		{
			int result = 0;
			if (lastPropStore.ChangeOutline > 0)
			{
				this.FindSymbol(lastPropStore);
			}
			if (userDataSet > 0)
			{
				result = (userDataSet - 1) / 8 + 1;
			}
			lastPropStore.LoadSolution();
			return result;
		}

		/// <summary>
		/// Same grouping as ReplaceEditor: a count of 16 gives 2, and 17 gives 3.
		/// </summary>
		private int DisablePage(XmlFileAttribute lastPropStore, ref int userDataSet, ref bool nextFilter)
		{
			int result = 0;
			if (lastPropStore.ChangeOutline > 0)
			{
				this.FindSymbol(lastPropStore);
			}
			if (userDataSet > 0)
			{
				result = (userDataSet - 1) / 8 + 1;
			}
			lastPropStore.LoadSolution();
			return result;
		}

		/// <summary>
		/// Handler for 12 33: takes two operands and leaves the path unchanged.
		/// </summary>
		private void ExitResource(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double first = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 13: the first value popped is dropped. The second goes to the path's
		/// FreeContext as x, with y set to 0.
		/// </summary>
		private void FreeContext(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double ignored = lastPropStore.BuildToolbar();
			double x = lastPropStore.BuildToolbar();
			userDataSet.FreeContext(x, 0.0);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for 12 7: takes four operands. The third popped goes to FreeContext as y and the
		/// fourth as x; the first two are dropped.
		/// </summary>
		private void ReduceBookmark(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double ignored = lastPropStore.BuildToolbar();
			lastPropStore.BuildToolbar();
			double y = lastPropStore.BuildToolbar();
			double x = lastPropStore.BuildToolbar();
			userDataSet.FreeContext(x, y);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 21: a relative move by (dx, dy), with dy popped first. While buffering
		/// is on, the point goes into the current slot instead. The slot is not advanced here, so
		/// ExitConfig mode 2 must run between stores or the same slot is overwritten.
		/// </summary>
		private void ExitMethod(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet, ref bool nextFilter)
		{
			double dy = lastPropStore.BuildToolbar();
			double dx = lastPropStore.BuildToolbar();
			if (this.previousLog && this.firstUrl >= 0 && this.firstUrl < 7)
			{
				this.categoryAvailable[this.firstUrl] = new MivaFen.Graphics.PdfPoint();
				this.categoryAvailable[this.firstUrl].X = dx;
				this.categoryAvailable[this.firstUrl].Y = dy;
			}
			else
			{
				userDataSet.DisconnectIcon(dx, dy);
			}
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 22: a horizontal move, with dy set to 0. The buffered X is passed
		/// through float, which rounds it to single precision.
		/// </summary>
		private void DisconnectIcon(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet, ref bool nextFilter)
		{
			double dx = lastPropStore.BuildToolbar();
			if (this.previousLog && this.firstUrl >= 0 && this.firstUrl < 7)
			{
				this.categoryAvailable[this.firstUrl] = new MivaFen.Graphics.PdfPoint();
				this.categoryAvailable[this.firstUrl].X = (double)((float)dx);
				this.categoryAvailable[this.firstUrl].Y = 0.0;
			}
			else
			{
				userDataSet.DisconnectIcon(dx, 0.0);
			}
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 4: a vertical move, with dx set to 0. It buffers the point in the same
		/// way as ExitMethod.
		/// </summary>
		private void ClearDirectory(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet, ref bool nextFilter)
		{
			double dy = lastPropStore.BuildToolbar();
			if (this.previousLog && this.firstUrl >= 0 && this.firstUrl < 7)
			{
				this.categoryAvailable[this.firstUrl] = new MivaFen.Graphics.PdfPoint();
				this.categoryAvailable[this.firstUrl].X = 0.0;
				this.categoryAvailable[this.firstUrl].Y = dy;
			}
			else
			{
				userDataSet.DisconnectIcon(0.0, dy);
			}
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 5: a relative line, with dy popped before dx.
		/// </summary>
		private void EnableComponent(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dy = lastPropStore.BuildToolbar();
			double dx = lastPropStore.BuildToolbar();
			userDataSet.EnableComponent(dx, dy);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 6: a horizontal line, with dy set to 0.
		/// </summary>
		private void DeleteCommand(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx = lastPropStore.BuildToolbar();
			userDataSet.EnableComponent(dx, 0.0);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 7: a vertical line, with dx set to 0.
		/// </summary>
		private void CloseBitmap(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dy = lastPropStore.BuildToolbar();
			userDataSet.EnableComponent(0.0, dy);
		}

		/// <summary>
		/// Handler for byte 8: a curve given by three relative offsets. The six operands are popped
		/// from dy3 back to dx1 and passed in forward order.
		/// </summary>
		private void DeleteWindow(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dy3 = lastPropStore.BuildToolbar();
			double dx3 = lastPropStore.BuildToolbar();
			double dy2 = lastPropStore.BuildToolbar();
			double dx2 = lastPropStore.BuildToolbar();
			double dy1 = lastPropStore.BuildToolbar();
			double dx1 = lastPropStore.BuildToolbar();
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Reads operands from the front. While at least eight remain, six of them form a curve;
		/// the last two form a line. For example, 8 operands give one curve and a line, and 14 give
		/// two curves and a line.
		/// </summary>
		private void DisposeResource(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			while (lastPropStore.ChangeOutline >= 8)
			{
				double dx1 = lastPropStore.IncreaseConfig();
				double dy1 = lastPropStore.IncreaseConfig();
				double dx2 = lastPropStore.IncreaseConfig();
				double dy2 = lastPropStore.IncreaseConfig();
				double dx3 = lastPropStore.IncreaseConfig();
				double dy3 = lastPropStore.IncreaseConfig();
				userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = lastPropStore.IncreaseConfig();
			double dy = lastPropStore.IncreaseConfig();
			userDataSet.EnableComponent(dx, dy);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// The reverse split: a line while at least eight remain, then a curve from the last six.
		/// For example, 10 operands give two lines and a curve, and 8 give one line and a curve.
		/// </summary>
		private void SplitNode(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			while (lastPropStore.ChangeOutline >= 8)
			{
				double dx = lastPropStore.IncreaseConfig();
				double dy = lastPropStore.IncreaseConfig();
				userDataSet.EnableComponent(dx, dy);
			}
			double dx1 = lastPropStore.IncreaseConfig();
			double dy1 = lastPropStore.IncreaseConfig();
			double dx2 = lastPropStore.IncreaseConfig();
			double dy2 = lastPropStore.IncreaseConfig();
			double dx3 = lastPropStore.IncreaseConfig();
			double dy3 = lastPropStore.IncreaseConfig();
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// With an odd count, the leading value is the dx1 of the first curve only. Each later
		/// group of four gives a curve whose dx3 is 0. For example, 5 operands give one curve: dx1,
		/// then dy1, dx2, dy2, dy3.
		/// </summary>
		private void UncheckDisk(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx1 = 0.0;
			if (lastPropStore.ChangeOutline % 2 == 1)
			{
				dx1 = lastPropStore.IncreaseConfig();
			}
			while (lastPropStore.ChangeOutline >= 4)
			{
				double dy1 = lastPropStore.IncreaseConfig();
				double dx2 = lastPropStore.IncreaseConfig();
				double dy2 = lastPropStore.IncreaseConfig();
				double dy3 = lastPropStore.IncreaseConfig();
				userDataSet.DisposeResource(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Mirror of UncheckDisk: an odd leading value becomes the dy1 of the first curve. Each
		/// group of four gives a curve whose dy3 is 0.
		/// </summary>
		private void PrintTemplate(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dy1 = 0.0;
			if (lastPropStore.ChangeOutline % 2 == 1)
			{
				dy1 = lastPropStore.IncreaseConfig();
			}
			while (lastPropStore.ChangeOutline >= 4)
			{
				double dx1 = lastPropStore.IncreaseConfig();
				double dx2 = lastPropStore.IncreaseConfig();
				double dy2 = lastPropStore.IncreaseConfig();
				double dx3 = lastPropStore.IncreaseConfig();
				userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 30: a curve that starts vertically and ends horizontally. Four operands
		/// are popped as dx3, dy2, dx2, dy1, and dx1 and dy3 are fixed at 0.
		/// </summary>
		private void ViewAssistant(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx3 = lastPropStore.BuildToolbar();
			double dy2 = lastPropStore.BuildToolbar();
			double dx2 = lastPropStore.BuildToolbar();
			double dy1 = lastPropStore.BuildToolbar();
			userDataSet.DisposeResource(0.0, dy1, dx2, dy2, dx3, 0.0);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 31: a curve that starts horizontally and ends vertically. dy1 and dx3
		/// are fixed at 0.
		/// </summary>
		private void AllocateLine(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dy3 = lastPropStore.BuildToolbar();
			double dy2 = lastPropStore.BuildToolbar();
			double dx2 = lastPropStore.BuildToolbar();
			double dx1 = lastPropStore.BuildToolbar();
			userDataSet.DisposeResource(dx1, 0.0, dx2, dy2, 0.0, dy3);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Reads twelve operands from the front and turns them into two curves of six.
		/// </summary>
		private void DeleteNetwork(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx1 = lastPropStore.IncreaseConfig();
			double dy1 = lastPropStore.IncreaseConfig();
			double dx2 = lastPropStore.IncreaseConfig();
			double dy2 = lastPropStore.IncreaseConfig();
			double dx3 = lastPropStore.IncreaseConfig();
			double dy3 = lastPropStore.IncreaseConfig();
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = lastPropStore.IncreaseConfig();
			dy1 = lastPropStore.IncreaseConfig();
			dx2 = lastPropStore.IncreaseConfig();
			dy2 = lastPropStore.IncreaseConfig();
			dx3 = lastPropStore.IncreaseConfig();
			dy3 = lastPropStore.IncreaseConfig();
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Reads seven operands for two curves. Apart from the dy2 of the first curve, every y
		/// offset is 0, so the outline ends dy2 above where it started.
		/// </summary>
		private void DeployAssistant(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx1 = lastPropStore.IncreaseConfig();
			double dx2 = lastPropStore.IncreaseConfig();
			double dy2 = lastPropStore.IncreaseConfig();
			double dx3 = lastPropStore.IncreaseConfig();
			double dx4 = lastPropStore.IncreaseConfig();
			double dx5 = lastPropStore.IncreaseConfig();
			double dx6 = lastPropStore.IncreaseConfig();
			userDataSet.DisposeResource(dx1, 0.0, dx2, dy2, dx3, 0.0);
			userDataSet.DisposeResource(dx4, 0.0, dx5, 0.0, dx6, 0.0);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Reads eleven operands: five dx/dy pairs and a final value. The final value becomes dx6
		/// when the pairs moved further horizontally than vertically, and dy6 otherwise. For
		/// example, sums (30, -10) give dx6, while a tie such as (5, -5) gives dy6.
		/// </summary>
		private void RebuildSymbol(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx1 = lastPropStore.IncreaseConfig();
			double dy1 = lastPropStore.IncreaseConfig();
			double dx2 = lastPropStore.IncreaseConfig();
			double dy2 = lastPropStore.IncreaseConfig();
			double dx3 = lastPropStore.IncreaseConfig();
			double dy3 = lastPropStore.IncreaseConfig();
			double dx4 = lastPropStore.IncreaseConfig();
			double dy4 = lastPropStore.IncreaseConfig();
			double dx5 = lastPropStore.IncreaseConfig();
			double dy5 = lastPropStore.IncreaseConfig();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = lastPropStore.IncreaseConfig();
			double dx6 = 0.0;
			double dy6 = 0.0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				dx6 = last;
			}
			else
			{
				dy6 = last;
			}
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, dy3);
			userDataSet.DisposeResource(dx4, dy4, dx5, dy5, dx6, dy6);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Reads nine operands for two curves. The only y offsets are dy1, dy2 and dy5, so the net
		/// vertical change is dy1 + dy2 + dy5.
		/// </summary>
		private void BuildCondition(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			double dx1 = lastPropStore.IncreaseConfig();
			double dy1 = lastPropStore.IncreaseConfig();
			double dx2 = lastPropStore.IncreaseConfig();
			double dy2 = lastPropStore.IncreaseConfig();
			double dx3 = lastPropStore.IncreaseConfig();
			double dx4 = lastPropStore.IncreaseConfig();
			double dx5 = lastPropStore.IncreaseConfig();
			double dy5 = lastPropStore.IncreaseConfig();
			double dx6 = lastPropStore.IncreaseConfig();
			userDataSet.DisposeResource(dx1, dy1, dx2, dy2, dx3, 0.0);
			userDataSet.DisposeResource(dx4, 0.0, dx5, dy5, dx6, 0.0);
			lastPropStore.LoadSolution();
		}

		/// <summary>
		/// Handler for byte 9: calls SelectOptions on the path and leaves the operand store as it
		/// is.
		/// </summary>
		private void ReplaceTeltanex(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			userDataSet.SelectOptions();
		}

		/// <summary>
		/// Handler for byte 14: same call as byte 9. Decoding carries on afterwards; only the end
		/// of the byte array stops it.
		/// </summary>
		private void ChangeDatabase(XmlFileAttribute lastPropStore, ExtensibleGraphicPath userDataSet)
		{
			userDataSet.SelectOptions();
		}

		/// <summary>
		/// Handler for 12 6: draws the base program, offsets the path through ReduceBookmark, then
		/// draws the accent program on the same stores and path. At depth 8 it returns before
		/// reading any operands.
		/// </summary>
		private void AddTextFile(XmlFileAttribute lastPropStore, XmlFileAttribute userDataSet, ExtensibleGraphicPath nextFilter, Dictionary<int, int> generatorID)
		{
			this.userDataSet++;
			if (this.userDataSet >= 8)
			{
				return;
			}
			this.ChangeAction(lastPropStore, out byte[] accent, out byte[] baseChar, out double offsetX, out double offsetY);
			// Both programs must exist. If either lookup fails, nothing is drawn, but the operands
			// have already been taken.
			if (accent != null && baseChar != null)
			{
				this.LoadSolution(baseChar, 0, lastPropStore, userDataSet, nextFilter, generatorID);
				nextFilter.ReduceBookmark(offsetX, offsetY);
				this.LoadSolution(accent, 0, lastPropStore, userDataSet, nextFilter, generatorID);
			}
			this.userDataSet--;
		}

		/// <summary>
		/// Keeps the last four operands as offset x, offset y, base code and accent code, skipping
		/// any before them. For example, with five operands the first is dropped. With fewer than
		/// four, every output stays 0 or null. Both codes are cut to int before they are looked up.
		/// </summary>
		private void ChangeAction(XmlFileAttribute lastPropStore, out byte[] userDataSet, out byte[] nextFilter, out double generatorID, out double variableLength)
		{
			int accentCode = 0;
			int baseCode = 0;
			generatorID = (variableLength = 0.0);
			userDataSet = (nextFilter = null);
			if (lastPropStore.ChangeOutline >= 4)
			{
				while (lastPropStore.ChangeOutline >= 5)
				{
					double skipped = lastPropStore.IncreaseConfig();
				}
				generatorID = lastPropStore.IncreaseConfig();
				variableLength = lastPropStore.IncreaseConfig();
				baseCode = (int)lastPropStore.IncreaseConfig();
				accentCode = (int)lastPropStore.IncreaseConfig();
				nextFilter = this.generatorID.CloseVector(baseCode);
				userDataSet = this.generatorID.CloseVector(accentCode);
			}
		}

		private void ExtractStream()
		{
		}

		/// <summary>
		/// Pops the subroutine index, cut to int, and marks it active. It runs the subroutine's
		/// bytes, then removes the mark. An index that is already active is skipped, so a
		/// subroutine calling itself, directly or through another, stops at the repeat, while
		/// separate later calls still run.
		/// </summary>
		private void RegisterImage(int lastPropStore, XmlFileAttribute userDataSet, XmlFileAttribute nextFilter, ExtensibleGraphicPath generatorID, Dictionary<int, int> variableLength)
		{
			int index = (int)userDataSet.BuildToolbar();
			if (!variableLength.ContainsKey(index))
			{
				variableLength[index] = index;
				byte[] subroutine = this.generatorID.TestActivator(index);
				if (subroutine != null)
				{
					this.LoadSolution(subroutine, lastPropStore, userDataSet, nextFilter, generatorID, variableLength);
				}
				bool removed = variableLength.Remove(index);
			}
		}

		/// <summary>
		/// Handler for 12 16: pops an operation number and a count. Operation 1 starts buffering at
		/// slot 0, 2 advances the slot, 3 hands 3 to the second store, and 0 ends buffering. Any
		/// other number does nothing.
		/// </summary>
		private void ExitConfig(XmlFileAttribute lastPropStore, XmlFileAttribute userDataSet, ExtensibleGraphicPath nextFilter)
		{
			int operation = (int)lastPropStore.BuildToolbar();
			double count = lastPropStore.BuildToolbar();
			switch (operation)
			{
			case 0:
			{
				int first = (int)lastPropStore.BuildToolbar();
				int second = (int)lastPropStore.BuildToolbar();
				double ignored = lastPropStore.BuildToolbar();
				// firstUrl is 7 only after mode 2 has run seven times since mode 1. Slot 1 is
				// added to slot 0 to form the first point, and slots 2 to 6 are used as they are.
				// For example, slot 0 (10, 0) and slot 1 (5, 20) give (15, 20).
				if (this.firstUrl == 7)
				{
					double startX = this.categoryAvailable[0].X;
					double startY = this.categoryAvailable[0].Y;
					double x1 = startX + this.categoryAvailable[1].X;
					double y1 = startY + this.categoryAvailable[1].Y;
					double x2 = this.categoryAvailable[2].X;
					double y2 = this.categoryAvailable[2].Y;
					double x3 = this.categoryAvailable[3].X;
					double y3 = this.categoryAvailable[3].Y;
					nextFilter.DisposeResource(x1, y1, x2, y2, x3, y3);
					x1 = this.categoryAvailable[4].X;
					y1 = this.categoryAvailable[4].Y;
					x2 = this.categoryAvailable[5].X;
					y2 = this.categoryAvailable[5].Y;
					x3 = this.categoryAvailable[6].X;
					y3 = this.categoryAvailable[6].Y;
					nextFilter.DisposeResource(x1, y1, x2, y2, x3, y3);
				}
				this.previousLog = false;
				this.firstUrl = 0;
				// The two integer operands go to the second store, and ReducePane moves them back
				// one per call.
				userDataSet.QuoteXmlFile(first);
				userDataSet.QuoteXmlFile(second);
				break;
			}
			case 1:
				this.previousLog = true;
				this.firstUrl = 0;
				break;
			case 2:
				this.firstUrl++;
				break;
			case 3:
				userDataSet.QuoteXmlFile(3.0);
				break;
			}
		}

		/// <summary>
		/// Handler for 12 17: moves one value from the second store onto the operand store. If the
		/// second store is empty it pushes 0, so the next operator still finds a value.
		/// </summary>
		private void ReducePane(XmlFileAttribute lastPropStore, XmlFileAttribute userDataSet)
		{
			if (userDataSet.ChangeOutline > 0)
			{
				double value = userDataSet.BuildToolbar();
				lastPropStore.QuoteXmlFile(value);
				return;
			}
			lastPropStore.QuoteXmlFile(0.0);
		}

		/// <summary>
		/// Logical and: pushes 1 only when both values are nonzero, and 0 otherwise. Both values
		/// are always popped.
		/// </summary>
		private void AttachRegistry(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			if (lastPropStore.BuildToolbar() != 0.0)
			{
				if (right != 0.0)
				{
					lastPropStore.QuoteXmlFile(1.0);
					return;
				}
			}
			lastPropStore.QuoteXmlFile(0.0);
		}

		/// <summary>
		/// Logical or: both values are popped before testing, and the result is 1 if either is
		/// nonzero.
		/// </summary>
		private void DisposeTreeNode(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			if (lastPropStore.BuildToolbar() != 0.0 || right != 0.0)
			{
				lastPropStore.QuoteXmlFile(1.0);
				return;
			}
			lastPropStore.QuoteXmlFile(0.0);
		}

		/// <summary>
		/// Logical not: 0 becomes 1, and any other value becomes 0.
		/// </summary>
		private void AttachMenuItem(XmlFileAttribute lastPropStore)
		{
			if (lastPropStore.BuildToolbar() != 0.0)
			{
				lastPropStore.QuoteXmlFile(0.0);
				return;
			}
			lastPropStore.QuoteXmlFile(1.0);
		}

		/// <summary>
		/// Pushes 1 when the two popped values are exactly equal as doubles, and 0 otherwise.
		/// </summary>
		private void LoadVector(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			if (lastPropStore.BuildToolbar() == right)
			{
				lastPropStore.QuoteXmlFile(1.0);
				return;
			}
			lastPropStore.QuoteXmlFile(0.0);
		}

		/// <summary>
		/// Pops four values, top first. Pushes first if value1 &lt;= value2, and second otherwise.
		/// For example, a stack of a, b, 3, 5 pushes a.
		/// </summary>
		private void ClearQueue(XmlFileAttribute lastPropStore)
		{
			double value2 = lastPropStore.BuildToolbar();
			double value1 = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			double first = lastPropStore.BuildToolbar();
			if (value1 <= value2)
			{
				lastPropStore.QuoteXmlFile(first);
				return;
			}
			lastPropStore.QuoteXmlFile(second);
		}

		/// <summary>
		/// The index is on top and the value beneath it. Writes to an index outside 0 to 63 are
		/// dropped.
		/// </summary>
		private void PrintToolbox(XmlFileAttribute lastPropStore)
		{
			int index = (int)lastPropStore.BuildToolbar();
			double fontSizeReplace = lastPropStore.BuildToolbar();
			if (index >= 0 && index < this.variableLength.Length)
			{
				this.variableLength[index] = fontSizeReplace;
			}
		}

		/// <summary>
		/// An index outside the storage range pushes nothing, so the stack ends one value shorter.
		/// </summary>
		private void IncreaseNetwork(XmlFileAttribute lastPropStore)
		{
			int index = (int)lastPropStore.BuildToolbar();
			if (index >= 0 && index < this.variableLength.Length)
			{
				lastPropStore.QuoteXmlFile(this.variableLength[index]);
			}
		}

		private void DisconnectCommand(XmlFileAttribute lastPropStore)
		{
			double value = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(Math.Abs(value));
		}

		/// <summary>
		/// Adds the top two values.
		/// </summary>
		private void ToggleMenu(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			double left = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(left + right);
		}

		/// <summary>
		/// Subtracts the top value from the one beneath it, so a stack of 10, 3 gives 7.
		/// </summary>
		private void DisposePartition(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			double left = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(left - right);
		}

		/// <summary>
		/// Handler for 12 12: divides the deeper value by the top one, so a stack of 10, 4 gives
		/// 2.5. A divisor of 0 pushes 0.
		/// </summary>
		private void RemoveLine(XmlFileAttribute lastPropStore)
		{
			double divisor = lastPropStore.BuildToolbar();
			double dividend = lastPropStore.BuildToolbar();
			if (divisor == 0.0)
			{
				lastPropStore.QuoteXmlFile(0.0);
				return;
			}
			lastPropStore.QuoteXmlFile(dividend / divisor);
		}

		private void FindConfig(XmlFileAttribute lastPropStore)
		{
			double fontSizeReplace = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(-fontSizeReplace);
		}

		/// <summary>
		/// Draws from a new Random on each call and rounds the value to single precision. An exact
		/// 0 is replaced by 1, so the result is never 0.
		/// </summary>
		private void CloneCondition(XmlFileAttribute lastPropStore)
		{
			Random random = new Random();
			float value = (float)random.NextDouble();
			if (value == 0.0)
			{
				value = 1f;
			}
			lastPropStore.QuoteXmlFile((double)value);
		}

		private void SaveVector(XmlFileAttribute lastPropStore)
		{
			double right = lastPropStore.BuildToolbar();
			double left = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(left * right);
		}

		/// <summary>
		/// Negative input is clamped to 0, and the root is rounded to single precision, so 2 gives
		/// about 1.4142135.
		/// </summary>
		private void ViewTemplate(XmlFileAttribute lastPropStore)
		{
			double value = lastPropStore.BuildToolbar();
			if (value < 0.0)
			{
				value = 0.0;
			}
			lastPropStore.QuoteXmlFile((double)((float)Math.Sqrt(value)));
		}

		private void LoadSelection(XmlFileAttribute lastPropStore)
		{
			lastPropStore.BuildToolbar();
		}

		/// <summary>
		/// Pushes the two values back in the order they were popped, which swaps the top two.
		/// </summary>
		private void LoadResource(XmlFileAttribute lastPropStore)
		{
			double first = lastPropStore.BuildToolbar();
			double second = lastPropStore.BuildToolbar();
			lastPropStore.QuoteXmlFile(first);
			lastPropStore.QuoteXmlFile(second);
		}

		/// <summary>
		/// Copies the value index places below the top, with the indexer counting from the bottom.
		/// An index out of range copies the top value. For example, a stack of 7, 8, 9 with index 2
		/// pushes 7.
		/// </summary>
		private void LoadDatabase(XmlFileAttribute lastPropStore)
		{
			int index = (int)lastPropStore.BuildToolbar();
			if (index < 0 || index >= lastPropStore.ChangeOutline)
			{
				index = 0;
			}
			lastPropStore.QuoteXmlFile(lastPropStore[lastPropStore.ChangeOutline - index - 1]);
		}

		/// <summary>
		/// Pops a shift, then a count, and passes both to ChangeDomain only when the count is
		/// positive.
		/// </summary>
		private void IncreaseReference(XmlFileAttribute lastPropStore)
		{
			int shift = (int)lastPropStore.BuildToolbar();
			int count = (int)lastPropStore.BuildToolbar();
			if (count > 0)
			{
				lastPropStore.ChangeDomain(count, shift);
			}
		}

		private void DeployBookmark(XmlFileAttribute lastPropStore)
		{
			lastPropStore.QuoteXmlFile(lastPropStore.SelectOptions());
		}
	}
}
