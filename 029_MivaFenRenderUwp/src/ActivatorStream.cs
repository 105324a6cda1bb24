/*
 * Turns a glyph's byte program into path commands. JoinToolbox gets the bytes for a glyph index
 * from the LineHelper and resets the per-glyph state. It then runs CopyImage over them with two
 * new ProcessProvider operand holders and scales the finished path by 1/NavigateDockingPane.
 * CopyImage decodes numbers by byte range and hands the other bytes to small handlers, which take
 * their operands from the first ProcessProvider and add lines and curves to the
 * ExtensibleGraphicPath. Subroutine bytes recurse into CopyImage, and the captionMap, lastReason
 * and idAvailable fields carry a seven-point collection from the point handlers to DeployGroup.
 */
using MivaFen;
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal class ActivatorStream
	{
		/// <summary>
		/// Keys of the subroutines that BatchBuildDevice is running right now, so a program that
		/// calls itself again returns at once instead of looping; it is cleared for each glyph.
		/// </summary>
		private Dictionary<int, int> activeCategory;
		/// <summary>
		/// Nesting depth of ResolveAction; at 8 it stops recursing.
		/// </summary>
		private int nextLine;
		private byte[] manager;
		private LineHelper idToken;
		/// <summary>
		/// Sixty-four slots written by EditPackage and read by ViewFunction; indexes outside 0..63
		/// are ignored by both.
		/// </summary>
		private double[] userDataToken;
		/// <summary>
		/// While true, BuildActivator, UpdateFile and SelectFile store their point in captionMap
		/// instead of drawing it.
		/// </summary>
		private bool lastReason;
		/// <summary>
		/// Seven collected points; DeployGroup draws them as two curves only when idAvailable has
		/// reached 7.
		/// </summary>
		private PdfPoint[] captionMap;
		private int idAvailable;

		internal ActivatorStream(LineHelper activeCategory)
		{
			idToken = activeCategory;
			manager = new byte[32];
			userDataToken = new double[64];
			captionMap = new PdfPoint[7];
			this.activeCategory = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns an empty GlyphDefinition when the index is 256 or more or when the LineHelper
		/// has no bytes for it; otherwise the definition holds the one path built from those bytes.
		/// </summary>
		internal GlyphDefinition JoinToolbox(int activeCategory, ExtensibleGraphicPath nextLine)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			if (activeCategory >= 256)
			{
				return glyphDefinition;
			}
			int locations = activeCategory;
			byte[] array = idToken.UnregisterSolution(locations);
			if (null != array)
			{
				// Resetting recursion keys, depth and point collection here stops state left by
				// the previous glyph from changing this one.
				this.activeCategory.Clear();
				this.nextLine = 0;
				lastReason = false;
				idAvailable = 0;
				nextLine.SplitTemplate();
				ProcessProvider computeStack = new ProcessProvider();
				ProcessProvider i = new ProcessProvider();
				CopyImage(array, 0, computeStack, i, nextLine, this.activeCategory);
				// Uniform scale with no offset; if NavigateDockingPane were 1000, a coordinate of
				// 500 would become 0.5.
				PdfMatrix registerAttribute = new PdfMatrix(1.0 / idToken.NavigateDockingPane, 0.0, 0.0, 1.0 / idToken.NavigateDockingPane, 0.0, 0.0);
				nextLine.JoinToolbox(registerAttribute);
				glyphDefinition.LoadDrive.Add(nextLine.ConnectAspect());
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Each byte is either part of a number, which is added to the operand holder, or an
		/// operator, which calls a handler; the loop index is advanced past any extra bytes a
		/// number or escape uses.
		/// </summary>
		private void CopyImage(byte[] activeCategory, int nextLine, ProcessProvider manager, ProcessProvider idToken, ExtensibleGraphicPath userDataToken, Dictionary<int, int> lastReason)
		{
			bool flag = true;
			int num = 0;
			double num2 = 0.0;
			for (int i = 0; i < activeCategory.Length; i++)
			{
				num = activeCategory[i];
				// A single byte stands for a small integer: 139 gives 0, 32 gives -107 and 246
				// gives 107.
				if (32 <= num && 246 >= num)
				{
					num2 = (double)(num - 139);
					manager.DeleteNetwork(num2);
					continue;
				}
				if (247 <= num && 250 >= num)
				{
					// A two-byte number cut short by the end of the data clears the operands and
					// ends decoding.
					if (i + 1 >= activeCategory.Length)
					{
						manager.CopyImage();
						return;
					}
					int num3 = activeCategory[i + 1];
					// Positive range from 108 upward: bytes 247,0 give 108 and bytes 250,255 give
					// 3*256+255+108 = 1131.
					num2 = (double)((num - 247) * 256 + num3 + 108);
					manager.DeleteNetwork(num2);
					i++;
					continue;
				}
				if (251 <= num && 254 >= num)
				{
					if (i + 1 >= activeCategory.Length)
					{
						manager.CopyImage();
						return;
					}
					int num3 = activeCategory[i + 1];
					// Mirror of the positive range: bytes 251,0 give -108 and bytes 254,255 give
					// -1131.
					num2 = (double)(-(num - 251) * 256 - num3) - 108.0;
					manager.DeleteNetwork(num2);
					i++;
					continue;
				}
				// These operator bytes are passed over without touching the operands.
				switch (num)
				{
				case 0:
				case 2:
				case 15:
				case 16:
				case 17:
				case 19:
				case 20:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 29:
					continue;
				}
				if (255 == num)
				{
					if (i + 4 >= activeCategory.Length)
					{
						manager.CopyImage();
						continue;
					}
					// The next four bytes are read as a big-endian integer; for example 0,0,1,0
					// gives 256.
					num2 = (double)((activeCategory[i + 1] << 24) + (activeCategory[i + 2] << 16) + (activeCategory[i + 3] << 8) + activeCategory[i + 4]);
					manager.DeleteNetwork(num2);
					i += 4;
					continue;
				}
				if (28 == num)
				{
					if (i + 2 >= activeCategory.Length)
					{
						manager.CopyImage();
						continue;
					}
					// Only the high byte goes through the short cast, so bytes 255,56 give -256 +
					// 56 = -200.
					num2 = (double)((short)(activeCategory[i + 1] << 8) + activeCategory[i + 2]);
					manager.DeleteNetwork(num2);
					i += 2;
					continue;
				}
				if (1 == num)
				{
					CheckEmulator(manager);
					continue;
				}
				if (3 == num)
				{
					DeployAddin(manager);
					continue;
				}
				if (4 == num)
				{
					SelectFile(manager, userDataToken, ref flag);
					continue;
				}
				if (5 == num)
				{
					DisposeClient(manager, userDataToken);
					continue;
				}
				if (6 == num)
				{
					OrderDevice(manager, userDataToken);
					continue;
				}
				if (7 == num)
				{
					SelectEmulator(manager, userDataToken);
					continue;
				}
				if (8 == num)
				{
					OrderReference(manager, userDataToken);
					continue;
				}
				if (9 == num)
				{
					DeployActivity(manager, userDataToken);
					continue;
				}
				if (10 == num)
				{
					BatchBuildDevice(nextLine, manager, idToken, userDataToken, lastReason);
					continue;
				}
				if (11 == num)
				{
					RegisterPath();
					continue;
				}
				// Escape byte: the following byte chooses the handler and is always consumed, even
				// when no case matches it.
				if (12 == num)
				{
					if (i + 1 >= activeCategory.Length)
					{
						manager.CopyImage();
						continue;
					}
					switch (activeCategory[i + 1])
					{
					case 1:
						SplitTemplate(manager);
						break;
					case 2:
						ExtractSelection(manager);
						break;
					case 6:
						ResolveAction(manager, idToken, userDataToken, lastReason);
						break;
					case 7:
						SearchPlugin(manager, userDataToken);
						break;
					case 12:
						RegisterDrive(manager);
						break;
					case 16:
						DeployGroup(manager, idToken, userDataToken);
						break;
					case 17:
						DisconnectIcon(manager, idToken);
						break;
					case 33:
						BatchBuildComponent(manager, userDataToken);
						break;
					}
					i++;
					continue;
				}
				if (13 == num)
				{
					OrderPage(manager, userDataToken);
					continue;
				}
				if (14 == num)
				{
					DetachActivator(manager, userDataToken);
					continue;
				}
				if (18 == num)
				{
					CheckEmulator(manager);
					continue;
				}
				if (21 == num)
				{
					BuildActivator(manager, userDataToken, ref flag);
					continue;
				}
				if (22 == num)
				{
					UpdateFile(manager, userDataToken, ref flag);
					continue;
				}
				if (30 == num)
				{
					SortAssembly(manager, userDataToken);
					continue;
				}
				if (31 == num)
				{
					ClearControl(manager, userDataToken);
				}
			}
		}

		/// <summary>
		/// Takes two values and drops them, then clears the operands; bytes 1 and 18 both land
		/// here.
		/// </summary>
		private void CheckEmulator(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Drops six values and clears.
		/// </summary>
		private void ExtractSelection(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			double third = activeCategory.FreeQueue();
			double a = activeCategory.FreeQueue();
			double b = activeCategory.FreeQueue();
			double c = activeCategory.FreeQueue();
			activeCategory.CopyImage();
		}

		private void DeployAddin(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double x = activeCategory.FreeQueue();
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Drops six values and clears.
		/// </summary>
		private void SplitTemplate(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			activeCategory.FreeQueue();
			double c = activeCategory.FreeQueue();
			double d = activeCategory.FreeQueue();
			double e = activeCategory.FreeQueue();
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Drops two values if any are held, clears, and returns the byte count needed for nextLine
		/// bits, (n-1)/8+1: 8 gives 1, 9 gives 2, and 0 or less gives 0.
		/// </summary>
		private int UncheckNetwork(ProcessProvider activeCategory, ref int nextLine, ref bool manager)
		{
			int num = 0;
			bool flag = 0 < activeCategory.SaveIcon;
			if (flag)
			{
				DeployAddin(activeCategory);
			}
			bool flag2 = 0 < nextLine;
			if (flag2)
			{
				num = (nextLine - 1) / 8 + 1;
			}
			activeCategory.CopyImage();
			return num;
		}

		/// <summary>
		/// Same as UncheckNetwork: the rounded-up byte count for nextLine bits.
		/// </summary>
		private int QuoteResource(ProcessProvider activeCategory, ref int nextLine, ref bool manager)
		{
			int num = 0;
			bool flag = 0 < activeCategory.SaveIcon;
			if (flag)
			{
				DeployAddin(activeCategory);
			}
			bool flag2 = 0 < nextLine;
			if (flag2)
			{
				num = (nextLine - 1) / 8 + 1;
			}
			activeCategory.CopyImage();
			return num;
		}

		private void BatchBuildComponent(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double a = activeCategory.FreeQueue();
			double b = activeCategory.FreeQueue();
			activeCategory.CopyImage();
		}

		/// <summary>
		/// The first value taken is dropped; the second becomes the x argument with y fixed at 0.
		/// </summary>
		private void OrderPage(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			activeCategory.FreeQueue();
			double num = activeCategory.FreeQueue();
			nextLine.OrderPage(num, 0.0);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// The first two values taken are dropped, and the next two go to OrderPage in reverse
		/// order of taking.
		/// </summary>
		private void SearchPlugin(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double z = activeCategory.FreeQueue();
			activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			double num3 = activeCategory.FreeQueue();
			nextLine.OrderPage(num3, num2);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// When collecting and the slot index is within 0..6, the point (second taken, first taken)
		/// fills that slot; otherwise the same pair goes to UpdateFile.
		/// </summary>
		private void BuildActivator(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine, ref bool manager)
		{
			double num = activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			if (true == lastReason && (0 <= idAvailable && 7 > idAvailable))
			{
				captionMap[idAvailable] = new PdfPoint();
				captionMap[idAvailable].X = num2;
				captionMap[idAvailable].Y = num;
			}
			else
			{
				nextLine.UpdateFile(num2, num);
			}
			activeCategory.CopyImage();
		}

		/// <summary>
		/// The stored X passes through float, so it keeps only single precision, while the direct
		/// path call gets the full double.
		/// </summary>
		private void UpdateFile(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine, ref bool manager)
		{
			double num = activeCategory.FreeQueue();
			if (true == lastReason && (0 <= idAvailable && 7 > idAvailable))
			{
				captionMap[idAvailable] = new PdfPoint();
				captionMap[idAvailable].X = (double)((float)num);
				captionMap[idAvailable].Y = 0.0;
			}
			else
			{
				nextLine.UpdateFile(num, 0.0);
			}
			activeCategory.CopyImage();
		}

		/// <summary>
		/// One value used as y with x fixed at 0, stored or drawn under the same rule as
		/// BuildActivator.
		/// </summary>
		private void SelectFile(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine, ref bool manager)
		{
			double num = activeCategory.FreeQueue();
			if (true == lastReason && (0 <= idAvailable && 7 > idAvailable))
			{
				captionMap[idAvailable] = new PdfPoint();
				captionMap[idAvailable].X = 0.0;
				captionMap[idAvailable].Y = num;
			}
			else
			{
				nextLine.UpdateFile(0.0, num);
			}
			activeCategory.CopyImage();
		}

		private void DisposeClient(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double num = activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			nextLine.DisposeClient(num2, num);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// One value as x with y at 0.
		/// </summary>
		private void OrderDevice(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double dx = activeCategory.FreeQueue();
			nextLine.DisposeClient(dx, 0.0);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// One value as y with x at 0; unlike its neighbours it leaves the operands in place.
		/// </summary>
		private void SelectEmulator(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double dy = activeCategory.FreeQueue();
			nextLine.DisposeClient(0.0, dy);
		}

		/// <summary>
		/// Six values are taken and passed in reverse, so the last one taken becomes the first
		/// argument.
		/// </summary>
		private void OrderReference(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double f = activeCategory.FreeQueue();
			double e = activeCategory.FreeQueue();
			double num = activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			double num3 = activeCategory.FreeQueue();
			double num4 = activeCategory.FreeQueue();
			nextLine.ChangeView(num4, num3, num2, num, e, f);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Reads six values per curve while at least eight remain, then ends with one two-value
		/// line; for example, eight values give one curve and then a line.
		/// </summary>
		private void ChangeView(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			while (8 <= activeCategory.SaveIcon)
			{
				double x1 = activeCategory.JoinToolbox();
				double y1 = activeCategory.JoinToolbox();
				double x2 = activeCategory.JoinToolbox();
				double y2 = activeCategory.JoinToolbox();
				double x3 = activeCategory.JoinToolbox();
				double y3 = activeCategory.JoinToolbox();
				nextLine.ChangeView(x1, y1, x2, y2, x3, y3);
			}
			double num = activeCategory.JoinToolbox();
			double num2 = activeCategory.JoinToolbox();
			nextLine.DisposeClient(num, num2);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// The reverse pairing: lines of two values while at least eight remain, then one six-value
		/// curve; ten values give two lines and a curve.
		/// </summary>
		private void OpenMemory(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			while (8 <= activeCategory.SaveIcon)
			{
				double num = activeCategory.JoinToolbox();
				double num2 = activeCategory.JoinToolbox();
				nextLine.DisposeClient(num, num2);
			}
			double a = activeCategory.JoinToolbox();
			double b = activeCategory.JoinToolbox();
			double c = activeCategory.JoinToolbox();
			double d = activeCategory.JoinToolbox();
			double e = activeCategory.JoinToolbox();
			double f = activeCategory.JoinToolbox();
			nextLine.ChangeView(a, b, c, d, e, f);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// An odd count means the first value is an extra leading argument, used for the first
		/// curve only and then reset to 0; nine values give that value plus two curves.
		/// </summary>
		private void ConnectAspect(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double leading = 0.0;
			if (1 == activeCategory.SaveIcon % 2)
			{
				leading = activeCategory.JoinToolbox();
			}
			while (4 <= activeCategory.SaveIcon)
			{
				double p1 = activeCategory.JoinToolbox();
				double p2 = activeCategory.JoinToolbox();
				double p3 = activeCategory.JoinToolbox();
				double p4 = activeCategory.JoinToolbox();
				nextLine.ChangeView(leading, p1, p2, p3, 0.0, p4);
				leading = 0.0;
			}
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Same layout as ConnectAspect, but the extra odd value goes into the second argument of
		/// the first curve.
		/// </summary>
		private void SortPackage(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double h = 0.0;
			if (1 == activeCategory.SaveIcon % 2)
			{
				h = activeCategory.JoinToolbox();
			}
			while (4 <= activeCategory.SaveIcon)
			{
				double p1 = activeCategory.JoinToolbox();
				double p2 = activeCategory.JoinToolbox();
				double p3 = activeCategory.JoinToolbox();
				double p4 = activeCategory.JoinToolbox();
				nextLine.ChangeView(p1, h, p2, p3, p4, 0.0);
				h = 0.0;
			}
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Four values taken in reverse fill slots two to five of one curve, with zeros at both
		/// ends.
		/// </summary>
		private void SortAssembly(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double c = activeCategory.FreeQueue();
			double d = activeCategory.FreeQueue();
			double e = activeCategory.FreeQueue();
			double a = activeCategory.FreeQueue();
			nextLine.ChangeView(0.0, a, e, d, c, 0.0);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// The first value taken goes last, and zeros fill the second and fifth slots.
		/// </summary>
		private void ClearControl(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double u = activeCategory.FreeQueue();
			double num = activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			double num3 = activeCategory.FreeQueue();
			nextLine.ChangeView(num3, 0.0, num2, num, 0.0, u);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Twelve values read in order as two six-value curves.
		/// </summary>
		private void ListFile(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double c = activeCategory.JoinToolbox();
			double d = activeCategory.JoinToolbox();
			double e = activeCategory.JoinToolbox();
			double f = activeCategory.JoinToolbox();
			double s = activeCategory.JoinToolbox();
			double t = activeCategory.JoinToolbox();
			nextLine.ChangeView(c, d, e, f, s, t);
			c = activeCategory.JoinToolbox();
			d = activeCategory.JoinToolbox();
			e = activeCategory.JoinToolbox();
			f = activeCategory.JoinToolbox();
			s = activeCategory.JoinToolbox();
			t = activeCategory.JoinToolbox();
			nextLine.ChangeView(c, d, e, f, s, t);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Seven values make two curves whose third arguments are e and -e, so those two add to
		/// zero.
		/// </summary>
		private void SearchAddin(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double a = activeCategory.JoinToolbox();
			double c = activeCategory.JoinToolbox();
			double e = activeCategory.JoinToolbox();
			double locations = activeCategory.JoinToolbox();
			double t = activeCategory.JoinToolbox();
			double u = activeCategory.JoinToolbox();
			double v = activeCategory.JoinToolbox();
			nextLine.ChangeView(a, 0.0, c, e, locations, 0.0);
			nextLine.ChangeView(t, 0.0, u, -e, v, 0.0);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Eleven values make two curves. The two sums decide which end value the last value fills:
		/// if the x sum is larger, it becomes the x and y is -sum; else it becomes the y and x is
		/// -sum. With sums 10 and 3 and last value 5, the end is (5, -3).
		/// </summary>
		private void ExtractDrive(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double c = activeCategory.JoinToolbox();
			double d = activeCategory.JoinToolbox();
			double e = activeCategory.JoinToolbox();
			double f = activeCategory.JoinToolbox();
			double h = activeCategory.JoinToolbox();
			double t = activeCategory.JoinToolbox();
			double v = activeCategory.JoinToolbox();
			double i = activeCategory.JoinToolbox();
			double j = activeCategory.JoinToolbox();
			double k = activeCategory.JoinToolbox();
			double num = c + e + h + v + j;
			double num2 = d + f + t + i + k;
			double num3 = activeCategory.JoinToolbox();
			double num4 = 0.0;
			double num5 = 0.0;
			if (Math.Abs(num) > Math.Abs(num2))
			{
				num4 = num3;
				num5 = -num2;
			}
			else
			{
				num4 = -num;
				num5 = num3;
			}
			nextLine.ChangeView(c, d, e, f, h, t);
			nextLine.ChangeView(v, i, j, k, num4, num5);
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Nine values make two curves; the final y is -(d+f+num4), so d, f, num4 and that value
		/// total zero.
		/// </summary>
		private void DetachDirectory(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			double c = activeCategory.JoinToolbox();
			double d = activeCategory.JoinToolbox();
			double e = activeCategory.JoinToolbox();
			double f = activeCategory.JoinToolbox();
			double z = activeCategory.JoinToolbox();
			double num2 = activeCategory.JoinToolbox();
			double num3 = activeCategory.JoinToolbox();
			double num4 = activeCategory.JoinToolbox();
			double num5 = activeCategory.JoinToolbox();
			nextLine.ChangeView(c, d, e, f, z, 0.0);
			nextLine.ChangeView(num2, 0.0, num3, num4, num5, -(d + f + num4));
			activeCategory.CopyImage();
		}

		/// <summary>
		/// Ends with NavigateEditor on the path and leaves the operands as they are.
		/// </summary>
		private void DeployActivity(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			nextLine.NavigateEditor();
		}

		private void DetachActivator(ProcessProvider activeCategory, ExtensibleGraphicPath nextLine)
		{
			nextLine.NavigateEditor();
		}

		/// <summary>
		/// Each call raises the depth and lowers it on the way out, so no more than seven levels
		/// nest; the second program runs, the path is offset by the two values, then the first
		/// program runs on the same operands and path.
		/// </summary>
		private void ResolveAction(ProcessProvider activeCategory, ProcessProvider nextLine, ExtensibleGraphicPath manager, Dictionary<int, int> idToken)
		{
			this.nextLine++;
			if (8 <= this.nextLine)
			{
				return;
			}
			DeleteEditor(activeCategory, out byte[] array, out byte[] array2, out double num, out double num2);
			if (null != array && null != array2)
			{
				CopyImage(array2, 0, activeCategory, nextLine, manager, idToken);
				manager.SearchPlugin(num, num2);
				CopyImage(array, 0, activeCategory, nextLine, manager, idToken);
			}
			this.nextLine--;
		}

		/// <summary>
		/// Needs at least four values, otherwise both arrays stay null; extra values are read off
		/// until four remain, giving two numbers and two indexes that DetachAssembly turns into
		/// byte arrays.
		/// </summary>
		private void DeleteEditor(ProcessProvider activeCategory, out byte[] nextLine, out byte[] manager, out double idToken, out double userDataToken)
		{
			int num = 0;
			int num2 = 0;
			idToken = (userDataToken = 0.0);
			nextLine = (manager = null);
			if (4 <= activeCategory.SaveIcon)
			{
				while (5 <= activeCategory.SaveIcon)
				{
					double k = activeCategory.JoinToolbox();
				}
				idToken = activeCategory.JoinToolbox();
				userDataToken = activeCategory.JoinToolbox();
				num2 = (int)activeCategory.JoinToolbox();
				num = (int)activeCategory.JoinToolbox();
				manager = this.idToken.DetachAssembly(num2);
				nextLine = this.idToken.DetachAssembly(num);
			}
		}

		private void RegisterPath()
		{
		}

		/// <summary>
		/// The index is marked in the shared dictionary before recursion and removed after it, so a
		/// program that reaches itself again returns at once, while a later separate call still
		/// runs.
		/// </summary>
		private void BatchBuildDevice(int activeCategory, ProcessProvider nextLine, ProcessProvider manager, ExtensibleGraphicPath idToken, Dictionary<int, int> userDataToken)
		{
			int key = (int)nextLine.FreeQueue();
			bool flag = userDataToken.ContainsKey(key);
			if (flag)
			{
				return;
			}
			userDataToken[key] = key;
			byte[] array = this.idToken.UnregisterImage(key);
			bool flag2 = null != array;
			if (flag2)
			{
				CopyImage(array, activeCategory, nextLine, manager, idToken, userDataToken);
			}
			bool flag3 = userDataToken.Remove(key);
		}

		/// <summary>
		/// Takes a selector and one discarded value. 0 draws the seven collected points if all are
		/// present, with the first point's offset added to the second, then ends collection and
		/// adds two of the values back. 1 starts collecting, 2 moves to the next slot, 3 adds 3.
		/// </summary>
		private void DeployGroup(ProcessProvider activeCategory, ProcessProvider nextLine, ExtensibleGraphicPath manager)
		{
			int num = (int)activeCategory.FreeQueue();
			activeCategory.FreeQueue();
			switch (num)
			{
			case 0:
			{
				int num2 = (int)activeCategory.FreeQueue();
				int num3 = (int)activeCategory.FreeQueue();
				activeCategory.FreeQueue();
				bool flag2 = 7 == idAvailable;
				if (flag2)
				{
					double baseX = captionMap[0].X;
					double baseY = captionMap[0].Y;
					double x1 = baseX + captionMap[1].X;
					double y1 = baseY + captionMap[1].Y;
					double x2 = captionMap[2].X;
					double y2 = captionMap[2].Y;
					double x3 = captionMap[3].X;
					double y3 = captionMap[3].Y;
					manager.ChangeView(x1, y1, x2, y2, x3, y3);
					x1 = captionMap[4].X;
					y1 = captionMap[4].Y;
					x2 = captionMap[5].X;
					y2 = captionMap[5].Y;
					x3 = captionMap[6].X;
					y3 = captionMap[6].Y;
					manager.ChangeView(x1, y1, x2, y2, x3, y3);
				}
				lastReason = false;
				idAvailable = 0;
				nextLine.DeleteNetwork(num2);
				nextLine.DeleteNetwork(num3);
				break;
			}
			case 1:
				lastReason = true;
				idAvailable = 0;
				break;
			case 2:
				idAvailable++;
				break;
			case 3:
				nextLine.DeleteNetwork(3.0);
				break;
			}
		}

		/// <summary>
		/// Moves one value from the second holder to the first, or adds 0 when the second is empty.
		/// </summary>
		private void DisconnectIcon(ProcessProvider activeCategory, ProcessProvider nextLine)
		{
			bool flag = 0 < nextLine.SaveIcon;
			if (flag)
			{
				double value = nextLine.FreeQueue();
				activeCategory.DeleteNetwork(value);
			}
			else
			{
				activeCategory.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// Adds 1 only when both values are non-zero, otherwise 0.
		/// </summary>
		private void EnablePane(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			bool flag = 0.0 != second;
			if (flag)
			{
				bool flag2 = 0.0 != first;
				if (flag2)
				{
					activeCategory.DeleteNetwork(1.0);
				}
				else
				{
					activeCategory.DeleteNetwork(0.0);
				}
			}
			else
			{
				activeCategory.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// Adds 1 when either value is non-zero, otherwise 0.
		/// </summary>
		private void SortOptions(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			bool flag = 0.0 != second || 0.0 != first;
			if (flag)
			{
				activeCategory.DeleteNetwork(1.0);
			}
			else
			{
				activeCategory.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// Adds 1 for a zero value and 0 for anything else.
		/// </summary>
		private void ExtractProject(ProcessProvider activeCategory)
		{
			bool flag = 0.0 != activeCategory.FreeQueue();
			if (flag)
			{
				activeCategory.DeleteNetwork(0.0);
			}
			else
			{
				activeCategory.DeleteNetwork(1.0);
			}
		}

		/// <summary>
		/// Adds 1 when the two values are equal, otherwise 0.
		/// </summary>
		private void ToggleBuilder(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			bool num = activeCategory.FreeQueue() == first;
			if (num)
			{
				activeCategory.DeleteNetwork(1.0);
			}
			else
			{
				activeCategory.DeleteNetwork(0.0);
			}
		}

		/// <summary>
		/// Adds the fourth value taken when the second is at most the first, and the third
		/// otherwise.
		/// </summary>
		private void DisconnectDomain(ProcessProvider activeCategory)
		{
			double first = activeCategory.FreeQueue();
			double second = activeCategory.FreeQueue();
			double third = activeCategory.FreeQueue();
			double fourth = activeCategory.FreeQueue();
			if (second <= first)
			{
				activeCategory.DeleteNetwork(fourth);
			}
			else
			{
				activeCategory.DeleteNetwork(third);
			}
		}

		/// <summary>
		/// The first value taken is the slot index and the second the value; an index outside the
		/// array leaves it unchanged.
		/// </summary>
		private void EditPackage(ProcessProvider activeCategory)
		{
			int num = (int)activeCategory.FreeQueue();
			double num2 = activeCategory.FreeQueue();
			bool flag = 0 <= num;
			if (flag)
			{
				bool flag2 = num < userDataToken.Length;
				if (flag2)
				{
					userDataToken[num] = num2;
				}
			}
		}

		/// <summary>
		/// Adds the value of the indexed slot; an index outside the array adds nothing.
		/// </summary>
		private void ViewFunction(ProcessProvider activeCategory)
		{
			int num = (int)activeCategory.FreeQueue();
			bool flag = 0 <= num;
			if (flag)
			{
				bool flag2 = num < userDataToken.Length;
				if (flag2)
				{
					activeCategory.DeleteNetwork(userDataToken[num]);
				}
			}
		}

		private void IncreaseGroup(ProcessProvider activeCategory)
		{
			double value = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(Math.Abs(value));
		}

		/// <summary>
		/// Adds the sum of the two values taken.
		/// </summary>
		private void SelectBookmark(ProcessProvider activeCategory)
		{
			double top = activeCategory.FreeQueue();
			double below = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(below + top);
		}

		/// <summary>
		/// Adds the second value taken minus the first.
		/// </summary>
		private void ChangeMethod(ProcessProvider activeCategory)
		{
			double top = activeCategory.FreeQueue();
			double below = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(below - top);
		}

		/// <summary>
		/// A zero divisor gives 0 instead of an infinity or NaN.
		/// </summary>
		private void RegisterDrive(ProcessProvider activeCategory)
		{
			double divisor = activeCategory.FreeQueue();
			double dividend = activeCategory.FreeQueue();
			bool flag = 0.0 == divisor;
			if (flag)
			{
				activeCategory.DeleteNetwork(0.0);
			}
			else
			{
				activeCategory.DeleteNetwork(dividend / divisor);
			}
		}

		private void UpdatePackage(ProcessProvider activeCategory)
		{
			double value = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(-value);
		}

		/// <summary>
		/// The random number is narrowed to float and swapped to 1 when it is 0, so the value added
		/// is never zero.
		/// </summary>
		private void ChangeIcon(ProcessProvider activeCategory)
		{
			double num = (float)new Random().NextDouble();
			bool flag = 0.0 == num;
			if (flag)
			{
				num = 1.0;
			}
			activeCategory.DeleteNetwork(num);
		}

		private void EditBitmap(ProcessProvider activeCategory)
		{
			double top = activeCategory.FreeQueue();
			double below = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(below * top);
		}

		/// <summary>
		/// Negative values are clamped to 0 before the square root, so the result is never NaN.
		/// </summary>
		private void EnableCondition(ProcessProvider activeCategory)
		{
			double value = activeCategory.FreeQueue();
			bool flag = 0.0 > value;
			if (flag)
			{
				value = 0.0;
			}
			activeCategory.DeleteNetwork((float)Math.Sqrt(value));
		}

		private void DeleteToolbox(ProcessProvider activeCategory)
		{
			activeCategory.FreeQueue();
		}

		/// <summary>
		/// Adds the two values back in the order they were taken.
		/// </summary>
		private void FindDisk(ProcessProvider activeCategory)
		{
			double top = activeCategory.FreeQueue();
			double below = activeCategory.FreeQueue();
			activeCategory.DeleteNetwork(top);
			activeCategory.DeleteNetwork(below);
		}

		/// <summary>
		/// An index outside 0..count-1 becomes 0; with five values and index 1, position 3 is read
		/// and added.
		/// </summary>
		private void SearchResource(ProcessProvider activeCategory)
		{
			int num = (int)activeCategory.FreeQueue();
			bool flag = 0 > num || num >= activeCategory.SaveIcon;
			if (flag)
			{
				num = 0;
			}
			int num2 = activeCategory.SaveIcon - num - 1;
			double item = activeCategory[num2];
			activeCategory.DeleteNetwork(item);
		}

		/// <summary>
		/// The first value taken is passed as the second argument and the second as the first, and
		/// only when that second value is positive.
		/// </summary>
		private void AddStore(ProcessProvider activeCategory)
		{
			int num = (int)activeCategory.FreeQueue();
			int num2 = (int)activeCategory.FreeQueue();
			bool flag = 0 < num2;
			if (flag)
			{
				activeCategory.ExtractSelection(num2, num);
			}
		}

		private void FindAction(ProcessProvider activeCategory)
		{
			activeCategory.DeleteNetwork(activeCategory.NavigateEditor());
		}
	}
}
