/*
 * Turns a byte-coded glyph program into a scaled path. SearchGroup fetches the program for a code
 * below 256, resets the per-glyph state, runs HideCommand and scales the path by 1 /
 * UncheckDialog. HideCommand decodes number bytes onto an operand stack and sends each operator
 * byte to a handler, which reads operands, adds segments to the ExtensibleGraphicPath and often
 * clears the stack. Subprograms run recursively through CloneXmlFile and AttachBuilder on the same
 * two stacks, and the second stack carries values between operators 12 16 and 12 17. In collection
 * mode, operators 21, 22 and 4 store points in rootGenerator instead of drawing them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class TreeNodeHelper
	{
		/// <summary>
		/// Holds the indices of subprograms that CloneXmlFile is currently running. An index
		/// already present is not entered again, so a subprogram cannot call itself forever.
		/// </summary>
		private Dictionary<int, int> generator;

		/// <summary>
		/// Counts how deeply AttachBuilder calls are nested. It is reset to 0 for each glyph and
		/// capped at 8.
		/// </summary>
		private int currentManager;

		private byte[] parentAddress;

		/// <summary>
		/// Supplies glyph programs (ReplaceStore), subprograms (UpdateProject, CopyBookmark) and
		/// the UncheckDialog divisor used to scale the finished path.
		/// </summary>
		private ActionLoader syncObjectLength;

		/// <summary>
		/// Provides 64 slots that RebuildForm writes and BuildDialog reads. Indices outside 0..63
		/// are ignored.
		/// </summary>
		private double[] childName;

		/// <summary>
		/// Is true while points are being collected into rootGenerator instead of drawn. ExitDevice
		/// code 1 sets it and code 0 clears it.
		/// </summary>
		private bool keywordsHandle;

		/// <summary>
		/// Holds up to seven collected points. ExitDevice code 0 turns them into two curves only
		/// once nodeInstance has reached 7.
		/// </summary>
		private PdfPoint[] rootGenerator;

		/// <summary>
		/// Gives the next slot in rootGenerator. ExitDevice code 2 advances it and codes 0 and 1
		/// reset it to 0.
		/// </summary>
		private int nodeInstance;

		internal TreeNodeHelper(ActionLoader generator)
		{
			syncObjectLength = generator;
			parentAddress = new byte[32];
			childName = new double[64];
			rootGenerator = new PdfPoint[7];
			this.generator = new Dictionary<int, int>();
		}

		internal GlyphDefinition SearchGroup(int generator, ExtensibleGraphicPath currentManager)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Codes of 256 and above get an empty glyph definition without the loader being asked.
			if (generator >= 256)
			{
				return glyphDefinition;
			}
			byte[] array = syncObjectLength.ReplaceStore(generator);
			// A missing program also yields an empty definition. The per-glyph state is reset only
			// when there is a program to run.
			if (array != null)
			{
				this.generator.Clear();
				this.currentManager = 0;
				keywordsHandle = false;
				nodeInstance = 0;
				currentManager.ResolveProject();
				ComponentFactory argumentStack = new ComponentFactory();
				ComponentFactory operandStack = new ComponentFactory();
				HideCommand(array, 0, argumentStack, operandStack, currentManager, this.generator);
				// Scales by the reciprocal of UncheckDialog. For example, a value of 1000 turns a
				// coordinate of 500 into 0.5.
				PdfMatrix transform = new PdfMatrix(1.0 / syncObjectLength.UncheckDialog, 0.0, 0.0, 1.0 / syncObjectLength.UncheckDialog, 0.0, 0.0);
				currentManager.SearchGroup(transform);
				glyphDefinition.ShowStub.Add(currentManager.CleanPath());
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the program once, byte by byte. Number bytes push values onto parentAddress,
		/// operator bytes call a handler, and codes with no case are skipped without touching
		/// either stack. The currentManager argument is only handed on to CloneXmlFile, which
		/// passes it back unchanged.
		/// </summary>
		private void HideCommand(byte[] generator, int currentManager, ComponentFactory parentAddress, ComponentFactory syncObjectLength, ExtensibleGraphicPath childName, Dictionary<int, int> keywordsHandle)
		{
			bool flag = true;
			int num = 0;
			double num2 = 0.0;
			for (int i = 0; i < generator.Length; i++)
			{
				num = generator[i];
				// A one-byte number is the byte minus 139, so 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (num >= 32 && num <= 246)
				{
					num2 = (double)num - 139.0;
					parentAddress.OpenAssistant(num2);
					continue;
				}
				if (num >= 247 && num <= 250)
				{
					// A two-byte number cut off at the end of the program clears the operand stack
					// and ends the run.
					if (i + 1 >= generator.Length)
					{
						parentAddress.HideCommand();
						break;
					}
					int num3 = generator[i + 1];
					// Covers 108 to 1131: the bytes 247, 0 give 108, and 250, 255 give 3 * 256 +
					// 255 + 108 = 1131.
					num2 = (double)(num - 247) * 256.0 + (double)num3 + 108.0;
					parentAddress.OpenAssistant(num2);
					i++;
					continue;
				}
				if (num >= 251 && num <= 254)
				{
					if (i + 1 >= generator.Length)
					{
						parentAddress.HideCommand();
						break;
					}
					int num4 = generator[i + 1];
					// Mirrors the positive form and covers -108 to -1131: 251, 0 gives -108, and
					// 254, 255 gives -1131.
					num2 = 0.0 - (double)(num - 251) * 256.0 - (double)num4 - 108.0;
					parentAddress.OpenAssistant(num2);
					i++;
					continue;
				}
				switch (num)
				{
				case 255:
					if (i + 4 < generator.Length)
					{
						// Builds a four-byte big-endian value in 32-bit int arithmetic, so a set
						// top bit gives a negative number; FF FF FF FF gives -1.
						num2 = (generator[i + 1] << 24) + (generator[i + 2] << 16) + (generator[i + 3] << 8) + generator[i + 4];
					}
					else
					{
						// When too few bytes remain, the operand stack is cleared and the loop
						// goes on with the next byte.
						parentAddress.HideCommand();
						break;
					}
					parentAddress.OpenAssistant(num2);
					i += 4;
					break;
				case 28:
					if (i + 2 < generator.Length)
					{
						// Builds a two-byte big-endian value and casts it to short, so it is
						// signed; FF FE gives -2.
						num2 = (short)((generator[i + 1] << 8) + generator[i + 2]);
						parentAddress.OpenAssistant(num2);
						i += 2;
					}
					else
					{
						parentAddress.HideCommand();
					}
					break;
				case 1:
					SplitAddin(parentAddress);
					break;
				case 18:
					SplitAddin(parentAddress);
					break;
				case 3:
					ConnectVector(parentAddress);
					break;
				case 4:
					ClosePage(parentAddress, childName, ref flag);
					break;
				case 5:
					SelectOutline(parentAddress, childName);
					break;
				case 6:
					RebuildActivity(parentAddress, childName);
					break;
				case 7:
					SelectImage(parentAddress, childName);
					break;
				case 8:
					SelectVector(parentAddress, childName);
					break;
				case 9:
					SearchToolbox(parentAddress, childName);
					break;
				case 10:
					CloneXmlFile(currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);
					break;
				case 11:
					SaveBuilder();
					break;
				case 12:
					// Handles a two-byte operator: the next byte picks the handler, and i++ skips
					// that byte even when no case matches.
					if (i + 1 < generator.Length)
					{
						switch (generator[i + 1])
						{
						case 12:
							ReplaceComponent(parentAddress);
							break;
						case 2:
							ShowIcon(parentAddress);
							break;
						case 1:
							ResolveProject(parentAddress);
							break;
						case 6:
							AttachBuilder(parentAddress, syncObjectLength, childName, keywordsHandle);
							break;
						case 16:
							ExitDevice(parentAddress, syncObjectLength, childName);
							break;
						case 17:
							PublishDomain(parentAddress, syncObjectLength);
							break;
						case 7:
							HideWindow(parentAddress, childName);
							break;
						case 33:
							OpenStream(parentAddress, childName);
							break;
						}
						i++;
					}
					else
					{
						// An escape byte at the very end only clears the operand stack.
						parentAddress.HideCommand();
					}
					break;
				case 13:
					ConnectFile(parentAddress, childName);
					break;
				case 14:
					ToggleAssistant(parentAddress, childName);
					break;
				case 21:
					NavigateBuilder(parentAddress, childName, ref flag);
					break;
				case 22:
					ReduceControl(parentAddress, childName, ref flag);
					break;
				case 30:
					UnregisterStore(parentAddress, childName);
					break;
				case 31:
					DetachDrive(parentAddress, childName);
					break;
				}
			}
		}

		/// <summary>
		/// Serves operators 1 and 18: reads two operands and clears the stack without changing the
		/// path.
		/// </summary>
		private void SplitAddin(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double y = generator.RemoveStream();
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 12 2: consumes six operands and clears the stack, so nothing is drawn.
		/// </summary>
		private void ShowIcon(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			generator.RemoveStream();
			double y = generator.RemoveStream();
			generator.RemoveStream();
			double y2 = generator.RemoveStream();
			generator.RemoveStream();
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 3: consumes two operands and clears the stack. CleanServer and
		/// HideSolution also use it to drop values.
		/// </summary>
		private void ConnectVector(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double y = generator.RemoveStream();
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 12 1: consumes six operands and clears the stack without drawing.
		/// </summary>
		private void ResolveProject(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double y = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			double x3 = generator.RemoveStream();
			generator.RemoveStream();
			double x4 = generator.RemoveStream();
			generator.HideCommand();
		}

		/// <summary>
		/// Drops up to two operands when any remain, then clears the stack. It returns
		/// currentManager divided by 8 and rounded up, so 0 gives 0, 8 gives 1 and 9 gives 2.
		/// HideSolution below computes the same result.
		/// </summary>
		private int CleanServer(ComponentFactory generator, ref int currentManager, ref bool parentAddress)
		{
			int num = 0;
			if (generator.FindVector > 0)
			{
				ConnectVector(generator);
			}
			if (currentManager > 0)
			{
				num = (currentManager - 1) / 8 + 1;
			}
			generator.HideCommand();
			return num;
		}

		private int HideSolution(ComponentFactory generator, ref int currentManager, ref bool parentAddress)
		{
			int num = 0;
			if (generator.FindVector > 0)
			{
				ConnectVector(generator);
			}
			if (currentManager > 0)
			{
				num = (currentManager - 1) / 8 + 1;
			}
			generator.HideCommand();
			return num;
		}

		/// <summary>
		/// Serves operator 12 33: reads two operands and clears the stack without moving the path.
		/// </summary>
		private void OpenStream(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			generator.RemoveStream();
			double x = generator.RemoveStream();
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 13: reads two operands and passes the second one read to the path's
		/// ConnectFile as the first argument, with 0 as the second.
		/// </summary>
		private void ConnectFile(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			generator.RemoveStream();
			double num = generator.RemoveStream();
			currentManager.ConnectFile(num, 0.0);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 12 7: reads four operands. The fourth read becomes the first ConnectFile
		/// argument and the third read becomes the second; the first two read are dropped.
		/// </summary>
		private void HideWindow(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double y = generator.RemoveStream();
			double x = generator.RemoveStream();
			double num = generator.RemoveStream();
			double num2 = generator.RemoveStream();
			currentManager.ConnectFile(num2, num);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 21: the second value read is x and the first is y. In collection mode,
		/// with nodeInstance in 0..6, the point is stored in rootGenerator instead of being passed
		/// to the path's ReduceControl.
		/// </summary>
		private void NavigateBuilder(ComponentFactory generator, ExtensibleGraphicPath currentManager, ref bool parentAddress)
		{
			double num = generator.RemoveStream();
			double num2 = generator.RemoveStream();
			if (keywordsHandle && nodeInstance >= 0 && nodeInstance < 7)
			{
				rootGenerator[nodeInstance] = new PdfPoint();
				rootGenerator[nodeInstance].X = num2;
				rootGenerator[nodeInstance].Y = num;
			}
			else
			{
				currentManager.ReduceControl(num2, num);
			}
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 22: takes one operand as x, with y set to 0. In collection mode the
		/// stored x is first narrowed to float, so it can differ slightly from a drawn value.
		/// </summary>
		private void ReduceControl(ComponentFactory generator, ExtensibleGraphicPath currentManager, ref bool parentAddress)
		{
			double num = generator.RemoveStream();
			if (keywordsHandle && nodeInstance >= 0 && nodeInstance < 7)
			{
				rootGenerator[nodeInstance] = new PdfPoint();
				rootGenerator[nodeInstance].X = (float)num;
				rootGenerator[nodeInstance].Y = 0.0;
			}
			else
			{
				currentManager.ReduceControl(num, 0.0);
			}
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 4: takes one operand as y, with x set to 0, and stores or draws it the
		/// same way as NavigateBuilder.
		/// </summary>
		private void ClosePage(ComponentFactory generator, ExtensibleGraphicPath currentManager, ref bool parentAddress)
		{
			double num = generator.RemoveStream();
			if (keywordsHandle && nodeInstance >= 0 && nodeInstance < 7)
			{
				rootGenerator[nodeInstance] = new PdfPoint();
				rootGenerator[nodeInstance].X = 0.0;
				rootGenerator[nodeInstance].Y = num;
			}
			else
			{
				currentManager.ReduceControl(0.0, num);
			}
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 5: the second value read is x and the first is y, and both go to the
		/// path's SelectOutline.
		/// </summary>
		private void SelectOutline(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double y = generator.RemoveStream();
			double x = generator.RemoveStream();
			currentManager.SelectOutline(x, y);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 6: takes one operand as x, with y set to 0.
		/// </summary>
		private void RebuildActivity(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.RemoveStream();
			currentManager.SelectOutline(x, 0.0);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 7: takes one operand as y, with x set to 0.
		/// </summary>
		private void SelectImage(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double y = generator.RemoveStream();
			currentManager.SelectOutline(0.0, y);
		}

		/// <summary>
		/// Serves operator 8: reads six operands and passes them to the path's ClearPane in reverse
		/// read order, so num6, the last one read, is the first argument.
		/// </summary>
		private void SelectVector(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double num = generator.RemoveStream();
			double num2 = generator.RemoveStream();
			double num3 = generator.RemoveStream();
			double num4 = generator.RemoveStream();
			double num5 = generator.RemoveStream();
			double num6 = generator.RemoveStream();
			currentManager.ClearPane(num6, num5, num4, num3, num2, num);
			generator.HideCommand();
		}

		/// <summary>
		/// Takes operands in SearchGroup order. While at least eight remain, six at a time go to
		/// the path's ClearPane, and the last two then go to SelectOutline. With 8 operands that
		/// makes one six-value call followed by one pair.
		/// </summary>
		private void ClearPane(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			while (generator.FindVector >= 8)
			{
				double x = generator.SearchGroup();
				double x2 = generator.SearchGroup();
				double x3 = generator.SearchGroup();
				double y = generator.SearchGroup();
				double x4 = generator.SearchGroup();
				double y2 = generator.SearchGroup();
				currentManager.ClearPane(x, x2, x3, y, x4, y2);
			}
			double x5 = generator.SearchGroup();
			double y3 = generator.SearchGroup();
			currentManager.SelectOutline(x5, y3);
			generator.HideCommand();
		}

		/// <summary>
		/// Reverses the layout of ClearPane: pairs go to SelectOutline while eight or more operands
		/// remain, and then the final six make one ClearPane call. With 10 operands it takes a
		/// pair, then another pair with 8 left, then the last 6.
		/// </summary>
		private void EditSolution(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			while (generator.FindVector >= 8)
			{
				double num = generator.SearchGroup();
				double num2 = generator.SearchGroup();
				currentManager.SelectOutline(num, num2);
			}
			double x = generator.SearchGroup();
			double x2 = generator.SearchGroup();
			double x3 = generator.SearchGroup();
			double num3 = generator.SearchGroup();
			double x4 = generator.SearchGroup();
			double y = generator.SearchGroup();
			currentManager.ClearPane(x, x2, x3, num3, x4, y);
			generator.HideCommand();
		}

		/// <summary>
		/// An odd count means the first value read is an extra value, used as the first argument of
		/// the first call only. Each group of four then fills arguments 2, 3, 4 and 6, with 0 in
		/// the fifth. Five values read as a, b, c, d, e give ClearPane(a, b, c, d, 0, e).
		/// </summary>
		private void CleanPath(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double num = 0.0;
			if (generator.FindVector % 2 == 1)
			{
				num = generator.SearchGroup();
			}
			while (generator.FindVector >= 4)
			{
				double x = generator.SearchGroup();
				double x2 = generator.SearchGroup();
				double x3 = generator.SearchGroup();
				double num2 = generator.SearchGroup();
				currentManager.ClearPane(num, x, x2, x3, 0.0, num2);
				num = 0.0;
			}
			generator.HideCommand();
		}

		/// <summary>
		/// Uses the same grouping as CleanPath, but the extra value goes in the second argument and
		/// 0 goes in the sixth. Five values a, b, c, d, e give ClearPane(b, a, c, d, e, 0).
		/// </summary>
		private void ListBitmap(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double num = 0.0;
			if (generator.FindVector % 2 == 1)
			{
				num = generator.SearchGroup();
			}
			while (generator.FindVector >= 4)
			{
				double x = generator.SearchGroup();
				double x2 = generator.SearchGroup();
				double x3 = generator.SearchGroup();
				double x4 = generator.SearchGroup();
				currentManager.ClearPane(x, num, x2, x3, x4, 0.0);
				num = 0.0;
			}
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 30: four operands read as x, y, x2, y2 become ClearPane(0, y2, x2, y, x,
		/// 0). The last value read comes first, and the first and sixth arguments are 0.
		/// </summary>
		private void UnregisterStore(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.RemoveStream();
			double y = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			double y2 = generator.RemoveStream();
			currentManager.ClearPane(0.0, y2, x2, y, x, 0.0);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 31: four operands read as y2, y, x, x2 become ClearPane(x2, 0, x, y, 0,
		/// y2), with 0 in the second and fifth arguments.
		/// </summary>
		private void DetachDrive(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double y2 = generator.RemoveStream();
			double y = generator.RemoveStream();
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			currentManager.ClearPane(x2, 0.0, x, y, 0.0, y2);
			generator.HideCommand();
		}

		/// <summary>
		/// Reads twelve operands in order and makes two six-value ClearPane calls from them.
		/// </summary>
		private void ReduceDirectory(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.SearchGroup();
			double x2 = generator.SearchGroup();
			double x3 = generator.SearchGroup();
			double x4 = generator.SearchGroup();
			double x5 = generator.SearchGroup();
			double x6 = generator.SearchGroup();
			currentManager.ClearPane(x, x2, x3, x4, x5, x6);
			x = generator.SearchGroup();
			x2 = generator.SearchGroup();
			x3 = generator.SearchGroup();
			x4 = generator.SearchGroup();
			x5 = generator.SearchGroup();
			x6 = generator.SearchGroup();
			currentManager.ClearPane(x, x2, x3, x4, x5, x6);
			generator.HideCommand();
		}

		/// <summary>
		/// Makes two ClearPane calls from seven operands, with 0 in the second and sixth arguments.
		/// The fourth argument of the second call is also 0.
		/// </summary>
		private void DisableGroup(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.SearchGroup();
			double x2 = generator.SearchGroup();
			double x3 = generator.SearchGroup();
			double x4 = generator.SearchGroup();
			double x5 = generator.SearchGroup();
			double x6 = generator.SearchGroup();
			double x7 = generator.SearchGroup();
			currentManager.ClearPane(x, 0.0, x2, x3, x4, 0.0);
			currentManager.ClearPane(x5, 0.0, x6, 0.0, x7, 0.0);
			generator.HideCommand();
		}

		/// <summary>
		/// Uses eleven operands. The first ten fill two calls, and the eleventh goes to the x or y
		/// slot of the final pair, decided by which sum is larger in magnitude: the values in odd
		/// read positions or those in even read positions. Sums of 10 and 3 make it x, and a tie
		/// makes it y.
		/// </summary>
		private void SaveConfig(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.SearchGroup();
			double x2 = generator.SearchGroup();
			double x3 = generator.SearchGroup();
			double x4 = generator.SearchGroup();
			double x5 = generator.SearchGroup();
			double x6 = generator.SearchGroup();
			double x7 = generator.SearchGroup();
			double x8 = generator.SearchGroup();
			double x9 = generator.SearchGroup();
			double x10 = generator.SearchGroup();
			double num = x + x3 + x5 + x7 + x9;
			double y = x2 + x4 + x6 + x8 + x10;
			double y2 = generator.SearchGroup();
			double x11;
			double y3;
			if (Math.Abs(num) > Math.Abs(y))
			{
				x11 = y2;
				y3 = 0.0;
			}
			else
			{
				x11 = 0.0;
				y3 = y2;
			}
			currentManager.ClearPane(x, x2, x3, x4, x5, x6);
			currentManager.ClearPane(x7, x8, x9, x10, x11, y3);
			generator.HideCommand();
		}

		/// <summary>
		/// Makes two ClearPane calls from nine operands. The sixth argument of both calls is 0, and
		/// so is the second argument of the second call.
		/// </summary>
		private void JoinDisk(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			double x = generator.SearchGroup();
			double x2 = generator.SearchGroup();
			double x3 = generator.SearchGroup();
			double x4 = generator.SearchGroup();
			double x5 = generator.SearchGroup();
			double x6 = generator.SearchGroup();
			double x7 = generator.SearchGroup();
			double x8 = generator.SearchGroup();
			double x9 = generator.SearchGroup();
			currentManager.ClearPane(x, x2, x3, x4, x5, 0.0);
			currentManager.ClearPane(x6, 0.0, x7, x8, x9, 0.0);
			generator.HideCommand();
		}

		/// <summary>
		/// Serves operator 9: calls the path's RegisterSymbol and leaves the operand stack as it
		/// is.
		/// </summary>
		private void SearchToolbox(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			currentManager.RegisterSymbol();
		}

		/// <summary>
		/// Serves operator 14: makes the same path call as operator 9 and leaves the stack
		/// untouched.
		/// </summary>
		private void ToggleAssistant(ComponentFactory generator, ExtensibleGraphicPath currentManager)
		{
			currentManager.RegisterSymbol();
		}

		/// <summary>
		/// Serves operator 12 6: raises the nesting depth and returns once it reaches 8, so at most
		/// seven levels run. When both programs are found, the one for the third of the final four
		/// operands runs first. The path's HideWindow then gets the two offsets, and the program
		/// for the fourth operand runs last, all on the shared stacks.
		/// </summary>
		private void AttachBuilder(ComponentFactory generator, ComponentFactory currentManager, ExtensibleGraphicPath parentAddress, Dictionary<int, int> syncObjectLength)
		{
			this.currentManager++;
			if (this.currentManager >= 8)
			{
				return;
			}
			SelectServer(generator, out var x, out var x2, out var offsetX, out var offsetY);
			if (x != null && x2 != null)
			{
				HideCommand(x2, 0, generator, currentManager, parentAddress, syncObjectLength);
				parentAddress.HideWindow(offsetX, offsetY);
				HideCommand(x, 0, generator, currentManager, parentAddress, syncObjectLength);
			}
			this.currentManager--;
		}

		/// <summary>
		/// Needs four or more operands; otherwise the outputs stay null and 0. Extra operands are
		/// dropped with SearchGroup until four remain. These are read as offset x, offset y and two
		/// codes, which are looked up with CopyBookmark.
		/// </summary>
		private void SelectServer(ComponentFactory generator, out byte[] currentManager, out byte[] parentAddress, out double syncObjectLength, out double childName)
		{
			int num = 0;
			int num2 = 0;
			syncObjectLength = (childName = 0.0);
			currentManager = (parentAddress = null);
			if (generator.FindVector >= 4)
			{
				while (generator.FindVector >= 5)
				{
					generator.SearchGroup();
				}
				syncObjectLength = generator.SearchGroup();
				childName = generator.SearchGroup();
				num2 = (int)generator.SearchGroup();
				num = (int)generator.SearchGroup();
				parentAddress = this.syncObjectLength.CopyBookmark(num2);
				currentManager = this.syncObjectLength.CopyBookmark(num);
			}
		}

		/// <summary>
		/// Serves operator 11 and does nothing. A subprogram ends when its byte array runs out.
		/// </summary>
		private void SaveBuilder()
		{
		}

		/// <summary>
		/// Serves operator 10. The index is taken off the stack even when the call is skipped. An
		/// index already active in childName is skipped, which stops direct or indirect self-calls.
		/// It is removed again afterwards, so the same subprogram can be called again in sequence.
		/// </summary>
		private void CloneXmlFile(int generator, ComponentFactory currentManager, ComponentFactory parentAddress, ExtensibleGraphicPath syncObjectLength, Dictionary<int, int> childName)
		{
			int num = (int)currentManager.RemoveStream();
			if (childName.ContainsKey(num))
			{
				return;
			}
			childName[num] = num;
			byte[] array = this.syncObjectLength.UpdateProject(num);
			if (array != null)
			{
				HideCommand(array, generator, currentManager, parentAddress, syncObjectLength, childName);
			}
			childName.Remove(num);
		}

		/// <summary>
		/// Serves operator 12 16: the first value read selects the action and the second is
		/// dropped. Code 0 reads three more values, builds two curves from seven collected points,
		/// ends collection and pushes two of those values onto the second stack. Code 1 starts
		/// collection at slot 0, code 2 advances the slot, and code 3 pushes 3. Any other code only
		/// uses up the two values.
		/// </summary>
		private void ExitDevice(ComponentFactory generator, ComponentFactory currentManager, ExtensibleGraphicPath parentAddress)
		{
			int num = (int)generator.RemoveStream();
			generator.RemoveStream();
			switch (num)
			{
			case 0:
			{
				int num2 = (int)generator.RemoveStream();
				int value = (int)generator.RemoveStream();
				generator.RemoveStream();
				if (nodeInstance == 7)
				{
					// The first curve starts at the sum of points 0 and 1, so (10, 20) and (5, 5)
					// give (15, 25). The second curve uses points 4 to 6 unchanged.
					double x = rootGenerator[0].X;
					double num3 = rootGenerator[0].Y;
					double x2 = x + rootGenerator[1].X;
					double value2 = num3 + rootGenerator[1].Y;
					double x3 = rootGenerator[2].X;
					double y = rootGenerator[2].Y;
					double x4 = rootGenerator[3].X;
					double y2 = rootGenerator[3].Y;
					parentAddress.ClearPane(x2, value2, x3, y, x4, y2);
					x2 = rootGenerator[4].X;
					value2 = rootGenerator[4].Y;
					x3 = rootGenerator[5].X;
					y = rootGenerator[5].Y;
					x4 = rootGenerator[6].X;
					y2 = rootGenerator[6].Y;
					parentAddress.ClearPane(x2, value2, x3, y, x4, y2);
				}
				keywordsHandle = false;
				nodeInstance = 0;
				currentManager.OpenAssistant(num2);
				currentManager.OpenAssistant(value);
				break;
			}
			case 1:
				keywordsHandle = true;
				nodeInstance = 0;
				break;
			case 2:
				nodeInstance++;
				break;
			case 3:
				currentManager.OpenAssistant(3.0);
				break;
			}
		}

		/// <summary>
		/// Serves operator 12 17: moves one value read from the second stack onto the operand
		/// stack, or pushes 0 when the second stack is empty.
		/// </summary>
		private void PublishDomain(ComponentFactory generator, ComponentFactory currentManager)
		{
			if (currentManager.FindVector > 0)
			{
				double x = currentManager.RemoveStream();
				generator.OpenAssistant(x);
			}
			else
			{
				generator.OpenAssistant(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 when both values read are non-zero, and 0 otherwise.
		/// </summary>
		private void ReduceComponent(ComponentFactory generator)
		{
			double num = generator.RemoveStream();
			if (generator.RemoveStream() != 0.0 && num != 0.0)
			{
				generator.OpenAssistant(1.0);
			}
			else
			{
				generator.OpenAssistant(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 when either value read is non-zero, and 0 when both are zero.
		/// </summary>
		private void ViewBookmark(ComponentFactory generator)
		{
			double num = generator.RemoveStream();
			if (generator.RemoveStream() != 0.0 || num != 0.0)
			{
				generator.OpenAssistant(1.0);
			}
			else
			{
				generator.OpenAssistant(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 for zero and 0 for any other value.
		/// </summary>
		private void FreeToolbox(ComponentFactory generator)
		{
			if (generator.RemoveStream() != 0.0)
			{
				generator.OpenAssistant(0.0);
			}
			else
			{
				generator.OpenAssistant(1.0);
			}
		}

		/// <summary>
		/// Pushes 1 only when the two values read are exactly equal.
		/// </summary>
		private void CheckMenu(ComponentFactory generator)
		{
			double num = generator.RemoveStream();
			if (generator.RemoveStream() == num)
			{
				generator.OpenAssistant(1.0);
			}
			else
			{
				generator.OpenAssistant(0.0);
			}
		}

		/// <summary>
		/// Reads four values, r1 to r4, and pushes r4 when r2 &lt;= r1, or r3 otherwise.
		/// </summary>
		private void ShowForm(ComponentFactory generator)
		{
			double num = generator.RemoveStream();
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			double x3 = generator.RemoveStream();
			if (x <= num)
			{
				generator.OpenAssistant(x3);
			}
			else
			{
				generator.OpenAssistant(x2);
			}
		}

		/// <summary>
		/// Reads an index and then a value, and stores the value in childName. An index outside
		/// 0..63 drops the value. The cast truncates, so 2.9 selects slot 2.
		/// </summary>
		private void RebuildForm(ComponentFactory generator)
		{
			int num = (int)generator.RemoveStream();
			double x = generator.RemoveStream();
			if (num >= 0 && num < childName.Length)
			{
				childName[num] = x;
			}
		}

		/// <summary>
		/// Pushes the value stored in the slot. An out-of-range index pushes nothing, so the stack
		/// ends up one shorter.
		/// </summary>
		private void BuildDialog(ComponentFactory generator)
		{
			int num = (int)generator.RemoveStream();
			if (num >= 0 && num < childName.Length)
			{
				generator.OpenAssistant(childName[num]);
			}
		}

		private void DisconnectPlugin(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			generator.OpenAssistant(Math.Abs(x));
		}

		private void ToggleDockingPane(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			generator.OpenAssistant(x2 + x);
		}

		/// <summary>
		/// Pushes the second value read minus the first, so reads of 3 then 10 give 7.
		/// </summary>
		private void HideVector(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			generator.OpenAssistant(x2 - x);
		}

		/// <summary>
		/// Serves operator 12 12: pushes the second value read divided by the first, so reads of 4
		/// then 10 give 2.5. A zero divisor pushes 0 instead of an infinity.
		/// </summary>
		private void ReplaceComponent(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			if (x == 0.0)
			{
				generator.OpenAssistant(0.0);
				return;
			}
			double y = x2 / x;
			generator.OpenAssistant(y);
		}

		private void NavigateTeltanex(ComponentFactory generator)
		{
			double y = generator.RemoveStream();
			generator.OpenAssistant(0.0 - y);
		}

		/// <summary>
		/// Pushes a random value narrowed to float, with 0 replaced by 1, so the result is above 0
		/// and at most 1. A new Random is created on each call.
		/// </summary>
		private void SelectNetwork(ComponentFactory generator)
		{
			double num = (float)new Random().NextDouble();
			if (num == 0.0)
			{
				num = 1.0;
			}
			generator.OpenAssistant(num);
		}

		private void UncheckControl(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double y = generator.RemoveStream();
			double y2 = y * x;
			generator.OpenAssistant(y2);
		}

		/// <summary>
		/// Pushes the square root, with negatives clamped to 0 and the result narrowed to float.
		/// For example, -4 gives 0 and 2 gives about 1.4142135.
		/// </summary>
		private void CheckRegistry(ComponentFactory generator)
		{
			double num = generator.RemoveStream();
			if (num < 0.0)
			{
				num = 0.0;
			}
			double y = (float)Math.Sqrt(num);
			generator.OpenAssistant(y);
		}

		/// <summary>
		/// Discards one operand.
		/// </summary>
		private void QuoteSymbol(ComponentFactory generator)
		{
			generator.RemoveStream();
		}

		/// <summary>
		/// Pushes the two values back in the order they were read, which exchanges them.
		/// </summary>
		private void FreeStub(ComponentFactory generator)
		{
			double x = generator.RemoveStream();
			double x2 = generator.RemoveStream();
			generator.OpenAssistant(x);
			generator.OpenAssistant(x2);
		}

		/// <summary>
		/// Reads an index n and pushes a copy of the entry n places before the last one. An index
		/// that is negative or not below the remaining count becomes 0, which copies the last
		/// entry.
		/// </summary>
		private void FormatFunction(ComponentFactory generator)
		{
			int num = (int)generator.RemoveStream();
			if (num < 0 || num >= generator.FindVector)
			{
				num = 0;
			}
			generator.OpenAssistant(generator[generator.FindVector - num - 1]);
		}

		/// <summary>
		/// Passes two integers to ShowIcon in reverse read order. When the second value read is 0
		/// or less, nothing happens apart from the two reads.
		/// </summary>
		private void ExtractView(ComponentFactory generator)
		{
			int num = (int)generator.RemoveStream();
			int num2 = (int)generator.RemoveStream();
			if (num2 > 0)
			{
				generator.ShowIcon(num2, num);
			}
		}

		private void GenerateForm(ComponentFactory generator)
		{
			generator.OpenAssistant(generator.RegisterSymbol());
		}
	}
}
