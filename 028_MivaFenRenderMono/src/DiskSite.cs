/*
 * Interprets Type 2 (CFF) charstring bytecode for one glyph and replays its drawing operators onto
 * an ExtensibleGraphicPath. PublishTeltanex resolves the glyph's charstring bytes through the
 * MenuItemList, opens the path, runs the DisposeSelection decoder, applies the font transform and
 * returns the finished path inside a GlyphDefinition. DisposeSelection pushes decoded numbers onto
 * a ResourceEditor operand stack and sends each operator byte to a private handler. Subroutine
 * calls and accent composition recurse back into DisposeSelection, guarded by a nesting counter
 * and an accent flag held on the instance. The stem count and the width flag are passed by
 * reference so that hint masks know how many bytes to skip.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class DiskSite
	{
		private byte[] wrapper;

		private MenuItemList pathEnabled;

		/// <summary>
		/// Transient storage for the put and get operators. It is allocated once in the constructor
		/// and never cleared, so values stay for later glyphs interpreted by the same instance.
		/// </summary>
		private double[] sessionSet;

		private const int MaxSubrNesting = 10;

		/// <summary>
		/// Depth of nested subroutine calls. Local calls (byte 10) and global calls (byte 29) share
		/// it, so together they are cut off at MaxSubrNesting.
		/// </summary>
		private int subrDepth;

		/// <summary>
		/// Set while an accent's base and accent charstrings are being interpreted. GenerateWindow
		/// checks it so that a component cannot start another composition.
		/// </summary>
		private bool inAccent;

		internal DiskSite(MenuItemList wrapper)
		{
			pathEnabled = wrapper;
			this.wrapper = new byte[32];
			sessionSet = new double[64];
		}

		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition PublishTeltanex(int wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
			// With a map in UncheckBuilder and pathDisposed not 0xFFFF, a nonzero index is
			// translated through DisposeSelection, and a translated value of 0 yields an empty
			// definition. Without a map, indexes at or above GenerateBitmap are rejected the same
			// way.
			if (this.pathEnabled.ExitDomain.pathDisposed != 0xFFFF && this.pathEnabled.UncheckBuilder.sessionSet != null)
			{
				if (wrapper != 0)
				{
					wrapper = this.pathEnabled.UncheckBuilder.DisposeSelection((ushort)wrapper);
					if (wrapper == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (wrapper >= this.pathEnabled.GenerateBitmap)
			{
				return glyphDefinition;
			}
			byte[] array = this.pathEnabled.LoadContext(wrapper);
			if (array != null)
			{
				// This value is handed down through every DisposeSelection call and reaches
				// UncheckClient to pick the local subroutines.
				int num = this.pathEnabled.UncheckBitmap(wrapper);
				// Running stem count, raised by the hint operators and read by the hint-mask
				// operators to size their mask bytes.
				int managerHeader = 0;
				ResourceEditor resourceEditor = new ResourceEditor();
				// The path is opened before any drawing operator runs. SelectToolbox and
				// DeployPackage are called on it only after interpretation has finished.
				pathEnabled.IncreaseEmulator();
				try
				{
					// Any exception during decoding or drawing, such as an operand read past the
					// end of the bytes, is swallowed, and the definition is returned without a
					// path added.
					DisposeSelection(array, num, resourceEditor, ref managerHeader, pathEnabled);
					// The base matrix comes from ExitDomain. When SavePage's first entry has its
					// own matrix, sessionHandle decides whether that matrix is multiplied onto a
					// copy of the base or replaces it outright.
					MivaFen.Graphics.PdfMatrix pdfMatrix = this.pathEnabled.ExitDomain.lineCollection;
					if (this.pathEnabled.SavePage != null && this.pathEnabled.SavePage.Count > 0)
					{
						NetworkSite networkSite = this.pathEnabled.SavePage[0];
						if (networkSite != null && networkSite.lineCollection != null)
						{
							if (this.pathEnabled.ExitDomain.sessionHandle)
							{
								pdfMatrix = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
								pdfMatrix.Multiply(networkSite.lineCollection);
							}
							else
							{
								pdfMatrix = networkSite.lineCollection;
							}
						}
					}
					MivaFen.Graphics.PdfMatrix finalTransform = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
					pathEnabled.SelectToolbox(finalTransform);
					glyphDefinition.ProcessBookmark.Add(pathEnabled.DeployPackage());
				}
				catch
				{
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Main decoding loop. Bytes 32 to 255 and byte 28 become operands on sessionSet. The other
		/// bytes are operators that consume operands and usually clear the stack. Hint-mask
		/// handlers return how many extra bytes they occupy, which is added to i.
		/// </summary>
		private void DisposeSelection(byte[] wrapper, int pathEnabled, ResourceEditor sessionSet, ref int managerHeader, MivaFen.Rendering.Core.ExtensibleGraphicPath previousSession)
		{
			// True until the first hint or move operator has had the chance to discard a leading
			// width operand. Each call, nested ones included, starts with its own true value.
			bool pathDisposed = true;
			int num = 0;
			double num2 = 0.0;
			for (int i = 0; i < wrapper.Length; i++)
			{
				num = wrapper[i];
				// Single-byte integer. For example, 139 gives 0, 32 gives -107 and 246 gives 107.
				if (num >= 32 && num <= 246)
				{
					num2 = (double)num - 139.0;
					sessionSet.PublishBitmap(num2);
					continue;
				}
				// Two-byte positive integer. For example, 247 followed by 0 gives 108, and 250
				// followed by 255 gives 3*256+255+108 = 1131.
				if (num >= 247 && num <= 250)
				{
					int num3 = wrapper[i + 1];
					num2 = (double)(num - 247) * 256.0 + (double)num3 + 108.0;
					sessionSet.PublishBitmap(num2);
					i++;
					continue;
				}
				// Two-byte negative integer, mirroring the positive form. For example, 251
				// followed by 0 gives -108.
				if (num >= 251 && num <= 254)
				{
					int num4 = wrapper[i + 1];
					num2 = -(double)(num - 251) * 256.0 - (double)num4 - 108.0;
					sessionSet.PublishBitmap(num2);
					i++;
					continue;
				}
				// Bytes not listed below, including 0, fall into default and are ignored unless
				// they are 255.
				switch (num)
				{
				default:
					if (num != 255)
					{
						break;
					}
					// Byte 255 carries a 16.16 fixed-point number: a signed 16-bit integer part,
					// then an unsigned 16-bit fraction scaled by 1/65536. For example, 0x0001 and
					// 0x8000 give 1.5.
					int num5 = (short)((wrapper[i + 1] << 8) + wrapper[i + 2]);
					int num6 = (wrapper[i + 3] << 8) + wrapper[i + 4];
					num2 = (float)num5 + (float)num6 / 65536f;
					sessionSet.PublishBitmap(num2);
					i += 4;
					break;
				case 28:
					// Byte 28 carries a big-endian signed 16-bit integer. The cast to short makes
					// 0xFF 0xFF read as -1.
					num2 = (short)((wrapper[i + 1] << 8) + wrapper[i + 2]);
					sessionSet.PublishBitmap(num2);
					i += 2;
					break;
				case 1:
					PublishBitmap(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 3:
					SearchToolbox(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 4:
					ResolveAction(sessionSet, previousSession, ref pathDisposed);
					break;
				case 5:
					CopyPartition(sessionSet, previousSession);
					break;
				case 6:
					IncreaseEmulator(sessionSet, previousSession);
					break;
				case 7:
					CheckCommand(sessionSet, previousSession);
					break;
				case 8:
					CheckSelection(sessionSet, previousSession);
					break;
				case 10:
					DeployPackage(pathEnabled, sessionSet, ref managerHeader, previousSession);
					break;
				case 12:
					// Escape operators use the following byte as their code. Codes not listed do
					// nothing, but i still moves past the second byte.
					switch (wrapper[i + 1])
					{
					case 3:
						HideDockingPane(sessionSet);
						break;
					case 4:
						BuildNetwork(sessionSet);
						break;
					case 5:
						CopyConfig(sessionSet);
						break;
					case 9:
						ExitVector(sessionSet);
						break;
					case 10:
						HideAssembly(sessionSet);
						break;
					case 11:
						RebuildBitmap(sessionSet);
						break;
					case 12:
						CopyTeltanex(sessionSet);
						break;
					case 14:
						UncheckPage(sessionSet);
						break;
					case 15:
						CheckNetwork(sessionSet);
						break;
					case 18:
						NavigateProcess(sessionSet);
						break;
					case 20:
						ProcessOutline(sessionSet);
						break;
					case 21:
						FindIcon(sessionSet);
						break;
					case 22:
						DisconnectStub(sessionSet);
						break;
					case 23:
						AttachToolbox(sessionSet);
						break;
					case 24:
						Show(sessionSet);
						break;
					case 26:
						UncheckWindow(sessionSet);
						break;
					case 27:
						DeployPlugin(sessionSet);
						break;
					case 28:
						SaveDomain(sessionSet);
						break;
					case 29:
						DeployMemory(sessionSet);
						break;
					case 30:
						ResolvePartition(sessionSet);
						break;
					case 34:
						SelectSolution(sessionSet, previousSession);
						break;
					case 35:
						ProcessRegistry(sessionSet, previousSession);
						break;
					case 36:
						CloseServer(sessionSet, previousSession);
						break;
					case 37:
						UpdateNode(sessionSet, previousSession);
						break;
					}
					i++;
					break;
				case 14:
					GenerateWindow(pathEnabled, sessionSet, ref managerHeader, previousSession);
					break;
				case 18:
					PublishBitmap(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 19:
					// The hint-mask handlers return the number of mask bytes following the
					// operator, and the for loop's own i++ then steps past the last of them.
					i = i + ListActivity(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 20:
					i = i + SelectToolbox(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 21:
					FindConnection(sessionSet, previousSession, ref pathDisposed);
					break;
				case 22:
					SplitIcon(sessionSet, previousSession, ref pathDisposed);
					break;
				case 23:
					SearchToolbox(sessionSet, ref managerHeader, ref pathDisposed);
					break;
				case 24:
					RemoveDatabase(sessionSet, previousSession);
					break;
				case 25:
					AttachDialog(sessionSet, previousSession);
					break;
				case 26:
					SplitLine(sessionSet, previousSession);
					break;
				case 27:
					CloneAspect(sessionSet, previousSession);
					break;
				case 29:
					CheckToolbar(pathEnabled, sessionSet, ref managerHeader, previousSession);
					break;
				case 30:
					BatchBuildTemplate(sessionSet, previousSession);
					break;
				case 31:
					InsertStore(sessionSet, previousSession);
					break;
				// These operators are ignored. Byte 11 (return) needs no handling because a
				// subroutine ends when its byte array runs out.
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
					break;
				}
			}
		}

		/// <summary>
		/// Stem-hint operator. An odd operand count on the first such operator means a leading
		/// width, which is taken from the bottom and dropped. Each remaining pair counts as one
		/// stem in pathEnabled, and the pair is removed with two ListActivity calls.
		/// </summary>
		private void PublishBitmap(ResourceEditor wrapper, ref int pathEnabled, ref bool sessionSet)
		{
			if (sessionSet && wrapper.DisposeSelection % 2 == 1)
			{
				double num = wrapper.SelectToolbox();
				sessionSet = false;
			}
			for (; wrapper.DisposeSelection > 0; wrapper.ListActivity(), wrapper.ListActivity())
			{
				pathEnabled++;
			}
		}

		private void SearchToolbox(ResourceEditor wrapper, ref int pathEnabled, ref bool sessionSet)
		{
			if (sessionSet && wrapper.DisposeSelection % 2 == 1)
			{
				double num = wrapper.SelectToolbox();
				sessionSet = false;
			}
			for (; wrapper.DisposeSelection > 0; wrapper.ListActivity(), wrapper.ListActivity())
			{
				pathEnabled++;
			}
		}

		/// <summary>
		/// Hint mask. Operands still pending count as implicit stems first. The mask length is the
		/// stem count rounded up to whole bytes: 10 stems give (10-1)/8+1 = 2 bytes, and 0 stems
		/// give 0.
		/// </summary>
		private int ListActivity(ResourceEditor wrapper, ref int pathEnabled, ref bool sessionSet)
		{
			int num = 0;
			if (wrapper.DisposeSelection > 0)
			{
				SearchToolbox(wrapper, ref pathEnabled, ref sessionSet);
			}
			if (pathEnabled > 0)
			{
				num = (pathEnabled - 1) / 8 + 1;
			}
			wrapper.FindConnection();
			return num;
		}

		private int SelectToolbox(ResourceEditor wrapper, ref int pathEnabled, ref bool sessionSet)
		{
			int num = 0;
			if (wrapper.DisposeSelection > 0)
			{
				SearchToolbox(wrapper, ref pathEnabled, ref sessionSet);
			}
			if (pathEnabled > 0)
			{
				num = (pathEnabled - 1) / 8 + 1;
			}
			wrapper.FindConnection();
			return num;
		}

		/// <summary>
		/// Relative move. When it is the first operator, an odd count (three operands) means a
		/// leading width, which is discarded before dx and dy are read.
		/// </summary>
		private void FindConnection(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled, ref bool sessionSet)
		{
			double coordinate;
			double num;
			if (sessionSet)
			{
				if (wrapper.DisposeSelection % 2 == 1)
				{
					coordinate = wrapper.SelectToolbox();
					sessionSet = false;
				}
				coordinate = wrapper.SelectToolbox();
				num = wrapper.SelectToolbox();
			}
			else
			{
				coordinate = wrapper.SelectToolbox();
				num = wrapper.SelectToolbox();
			}
			pathEnabled.BatchBuildTemplate(coordinate, num);
			wrapper.FindConnection();
		}

		/// <summary>
		/// Horizontal move. With the width flag still set, an even count means width plus dx, so
		/// the first operand is dropped.
		/// </summary>
		private void SplitIcon(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled, ref bool sessionSet)
		{
			if (sessionSet)
			{
				if (wrapper.DisposeSelection % 2 == 0)
				{
					wrapper.SelectToolbox();
					sessionSet = false;
				}
			}
			double coordinate = wrapper.SelectToolbox();
			pathEnabled.BatchBuildTemplate(coordinate, 0.0);
			wrapper.FindConnection();
		}

		/// <summary>
		/// Vertical move, handled like the horizontal one, but the single operand becomes dy.
		/// </summary>
		private void ResolveAction(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled, ref bool sessionSet)
		{
			if (sessionSet)
			{
				if (wrapper.DisposeSelection % 2 == 0)
				{
					wrapper.SelectToolbox();
					sessionSet = false;
				}
			}
			double num = wrapper.SelectToolbox();
			pathEnabled.BatchBuildTemplate(0.0, num);
			wrapper.FindConnection();
		}

		/// <summary>
		/// Line segments from consecutive dx,dy pairs. A leftover odd operand is removed by the
		/// final clear.
		/// </summary>
		private void CopyPartition(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			while (wrapper.DisposeSelection >= 2)
			{
				double x = wrapper.SelectToolbox();
				double y = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(x, y);
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Lines that alternate between horizontal and vertical, always starting horizontal. An odd
		/// count begins with a single horizontal segment and is followed by vertical/horizontal
		/// pairs. An even count is consumed as horizontal/vertical pairs. Either way the loops use
		/// up every operand.
		/// </summary>
		private void IncreaseEmulator(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			if (wrapper.DisposeSelection % 2 == 1)
			{
				double x = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(x, 0.0);
				while (wrapper.DisposeSelection > 0)
				{
					double y = wrapper.SelectToolbox();
					pathEnabled.ProcessRegistry(0.0, y);
					x = wrapper.SelectToolbox();
					pathEnabled.ProcessRegistry(x, 0.0);
				}
				return;
			}
			while (wrapper.DisposeSelection > 0)
			{
				double x2 = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(x2, 0.0);
				double y = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(0.0, y);
			}
		}

		/// <summary>
		/// Same alternation as the horizontal form, but starting with a vertical segment.
		/// </summary>
		private void CheckCommand(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			if (wrapper.DisposeSelection % 2 == 1)
			{
				double x = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(0.0, x);
				while (wrapper.DisposeSelection > 0)
				{
					double y = wrapper.SelectToolbox();
					pathEnabled.ProcessRegistry(y, 0.0);
					x = wrapper.SelectToolbox();
					pathEnabled.ProcessRegistry(0.0, x);
				}
				return;
			}
			while (wrapper.DisposeSelection > 0)
			{
				double x2 = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(0.0, x2);
				double y = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(y, 0.0);
			}
		}

		/// <summary>
		/// Curves from groups of six relative values. Fewer than six leftovers are cleared.
		/// </summary>
		private void CheckSelection(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			while (wrapper.DisposeSelection >= 6)
			{
				double x = wrapper.SelectToolbox();
				double y = wrapper.SelectToolbox();
				double x2 = wrapper.SelectToolbox();
				double y2 = wrapper.SelectToolbox();
				double x3 = wrapper.SelectToolbox();
				double y3 = wrapper.SelectToolbox();
				pathEnabled.GenerateWindow(x, y, x2, y2, x3, y3);
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Curves while at least eight operands remain, then one closing line from the last two.
		/// For example, 14 operands give one curve and one line.
		/// </summary>
		private void RemoveDatabase(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			while (wrapper.DisposeSelection >= 8)
			{
				double x = wrapper.SelectToolbox();
				double y = wrapper.SelectToolbox();
				double x2 = wrapper.SelectToolbox();
				double y2 = wrapper.SelectToolbox();
				double x3 = wrapper.SelectToolbox();
				double y3 = wrapper.SelectToolbox();
				pathEnabled.GenerateWindow(x, y, x2, y2, x3, y3);
			}
			double x4 = wrapper.SelectToolbox();
			double y4 = wrapper.SelectToolbox();
			pathEnabled.ProcessRegistry(x4, y4);
			wrapper.FindConnection();
		}

		/// <summary>
		/// The mirror case: lines while at least eight remain, then one final curve from the last
		/// six.
		/// </summary>
		private void AttachDialog(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			while (wrapper.DisposeSelection >= 8)
			{
				double x = wrapper.SelectToolbox();
				double y = wrapper.SelectToolbox();
				pathEnabled.ProcessRegistry(x, y);
			}
			double x2 = wrapper.SelectToolbox();
			double y2 = wrapper.SelectToolbox();
			double x3 = wrapper.SelectToolbox();
			double y3 = wrapper.SelectToolbox();
			double x4 = wrapper.SelectToolbox();
			double y4 = wrapper.SelectToolbox();
			pathEnabled.GenerateWindow(x2, y2, x3, y3, x4, y4);
			wrapper.FindConnection();
		}

		/// <summary>
		/// Curves that start and end vertically. An odd count supplies an initial dx for the first
		/// curve only, and num is reset to 0 afterwards. Each group of four gives dy1, dx2, dy2 and
		/// dy3.
		/// </summary>
		private void SplitLine(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			double num = 0.0;
			if (wrapper.DisposeSelection % 2 == 1)
			{
				num = wrapper.SelectToolbox();
			}
			while (wrapper.DisposeSelection >= 4)
			{
				double y = wrapper.SelectToolbox();
				double x = wrapper.SelectToolbox();
				double y2 = wrapper.SelectToolbox();
				double y3 = wrapper.SelectToolbox();
				pathEnabled.GenerateWindow(num, y, x, y2, 0.0, y3);
				num = 0.0;
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Curves that start and end horizontally. An odd count supplies an initial dy for the
		/// first curve only. Each group of four gives dx1, dx2, dy2 and dx3.
		/// </summary>
		private void CloneAspect(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			double num = 0.0;
			if (wrapper.DisposeSelection % 2 == 1)
			{
				num = wrapper.SelectToolbox();
			}
			while (wrapper.DisposeSelection >= 4)
			{
				double x = wrapper.SelectToolbox();
				double x2 = wrapper.SelectToolbox();
				double y = wrapper.SelectToolbox();
				double y2 = wrapper.SelectToolbox();
				pathEnabled.GenerateWindow(x, num, x2, y, y2, 0.0);
				num = 0.0;
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Alternating curves that start vertical. Counts of 4, 5, 12, 13 and so on begin with a
		/// lone vertical-start curve, while counts of 8, 9, 16, 17 and so on use pairs. Exactly
		/// when five operands remain, the extra last value is popped from the top with ListActivity
		/// before the remaining four are shifted from the bottom. Other counts draw nothing and are
		/// only cleared.
		/// </summary>
		private void BatchBuildTemplate(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			int disposeSelection = wrapper.DisposeSelection;
			if ((disposeSelection - 4) % 8 == 0 || (disposeSelection - 4) % 8 == 1)
			{
				double num = 0.0;
				if (disposeSelection == 5)
				{
					num = wrapper.ListActivity();
				}
				// C# evaluates arguments left to right, so the four SelectToolbox calls take
				// operands in stack order.
				pathEnabled.GenerateWindow(0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), num);
				while (wrapper.DisposeSelection >= 8)
				{
					pathEnabled.GenerateWindow(wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox());
					num = ((wrapper.DisposeSelection != 5) ? 0.0 : wrapper.ListActivity());
					pathEnabled.GenerateWindow(0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), num);
				}
			}
			else if (disposeSelection % 8 == 0 || disposeSelection % 8 == 1)
			{
				while (wrapper.DisposeSelection >= 8)
				{
					pathEnabled.GenerateWindow(0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), 0.0);
					double num2 = ((wrapper.DisposeSelection != 5) ? 0.0 : wrapper.ListActivity());
					pathEnabled.GenerateWindow(wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), num2, wrapper.SelectToolbox());
				}
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Same count rules as BatchBuildTemplate, but the alternation starts with a
		/// horizontal-start curve.
		/// </summary>
		private void InsertStore(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			int disposeSelection = wrapper.DisposeSelection;
			if ((disposeSelection - 4) % 8 == 0 || (disposeSelection - 4) % 8 == 1)
			{
				double num = 0.0;
				if (disposeSelection == 5)
				{
					num = wrapper.ListActivity();
				}
				pathEnabled.GenerateWindow(wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), num, wrapper.SelectToolbox());
				while (wrapper.DisposeSelection >= 8)
				{
					pathEnabled.GenerateWindow(0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), 0.0);
					num = ((wrapper.DisposeSelection != 5) ? 0.0 : wrapper.ListActivity());
					pathEnabled.GenerateWindow(wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), num, wrapper.SelectToolbox());
				}
			}
			else if (disposeSelection % 8 == 0 || disposeSelection % 8 == 1)
			{
				while (wrapper.DisposeSelection >= 8)
				{
					pathEnabled.GenerateWindow(wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), 0.0, wrapper.SelectToolbox());
					double num2 = ((wrapper.DisposeSelection != 5) ? 0.0 : wrapper.ListActivity());
					pathEnabled.GenerateWindow(0.0, wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), wrapper.SelectToolbox(), num2);
				}
			}
			wrapper.FindConnection();
		}

		/// <summary>
		/// Reads twelve operands as two consecutive curves. A thirteenth operand, if present, is
		/// dropped by the clear.
		/// </summary>
		private void ProcessRegistry(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			double x = wrapper.SelectToolbox();
			double y = wrapper.SelectToolbox();
			double x2 = wrapper.SelectToolbox();
			double y2 = wrapper.SelectToolbox();
			double x3 = wrapper.SelectToolbox();
			double y3 = wrapper.SelectToolbox();
			pathEnabled.GenerateWindow(x, y, x2, y2, x3, y3);
			x = wrapper.SelectToolbox();
			y = wrapper.SelectToolbox();
			x2 = wrapper.SelectToolbox();
			y2 = wrapper.SelectToolbox();
			x3 = wrapper.SelectToolbox();
			y3 = wrapper.SelectToolbox();
			pathEnabled.GenerateWindow(x, y, x2, y2, x3, y3);
			wrapper.FindConnection();
		}

		/// <summary>
		/// Seven operands, all horizontal except one dy. The second curve uses the negated dy, so
		/// it ends at the starting height. For example, a dy of 20 gives 0, 20, 0, then -20, 0.
		/// </summary>
		private void SelectSolution(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			double x = wrapper.SelectToolbox();
			double y = wrapper.SelectToolbox();
			double x2 = wrapper.SelectToolbox();
			double y2 = wrapper.SelectToolbox();
			double x3 = wrapper.SelectToolbox();
			double y3 = wrapper.SelectToolbox();
			double x4 = wrapper.SelectToolbox();
			pathEnabled.GenerateWindow(x, 0.0, y, x2, y2, 0.0);
			pathEnabled.GenerateWindow(x3, 0.0, y3, -x2, x4, 0.0);
			wrapper.FindConnection();
		}

		private void UpdateNode(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			double x = wrapper.SelectToolbox();
			double y = wrapper.SelectToolbox();
			double x2 = wrapper.SelectToolbox();
			double y2 = wrapper.SelectToolbox();
			double x3 = wrapper.SelectToolbox();
			double y3 = wrapper.SelectToolbox();
			double x4 = wrapper.SelectToolbox();
			double y4 = wrapper.SelectToolbox();
			double x5 = wrapper.SelectToolbox();
			double y5 = wrapper.SelectToolbox();
			// The summed deltas decide which coordinate of the final point takes the last operand.
			// The other coordinate returns to that of the starting point.
			double num = x + x2 + x3 + x4 + x5;
			double num2 = y + y2 + y3 + y4 + y5;
			double x6 = wrapper.SelectToolbox();
			// For example, summed deltas of 50 and 10 take the horizontal branch: the last operand
			// becomes the final dx and the final dy is -10, so the y coordinate returns to its
			// start.
			double y6 = -num;
			double x7 = -num2;
			if (Math.Abs(num) > Math.Abs(num2))
			{
				y6 = x6;
			}
			else
			{
				x7 = x6;
			}
			pathEnabled.GenerateWindow(x, y, x2, y2, x3, y3);
			pathEnabled.GenerateWindow(x4, y4, x5, y5, y6, x7);
			wrapper.FindConnection();
		}

		private void CloseServer(ResourceEditor wrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath pathEnabled)
		{
			// Nine operands. The first curve ends level and the second returns to the starting height.
			double x = wrapper.SelectToolbox();
			double y = wrapper.SelectToolbox();
			double x2 = wrapper.SelectToolbox();
			double y2 = wrapper.SelectToolbox();
			double x3 = wrapper.SelectToolbox();
			double y3 = wrapper.SelectToolbox();
			double x4 = wrapper.SelectToolbox();
			double y4 = wrapper.SelectToolbox();
			double x5 = wrapper.SelectToolbox();
			pathEnabled.GenerateWindow(x, y, x2, y2, x3, 0.0);
			// For example, vertical deltas of 10, 5 and -3 make the last dy -12, so the four
			// vertical deltas sum to 0.
			pathEnabled.GenerateWindow(y3, 0.0, x4, y4, x5, -(y + y2 + y4));
			wrapper.FindConnection();
		}

		/// <summary>
		/// End of character. Four or more operands request an accented composite: the base
		/// charstring is drawn, the path is offset by the adx and ady operands, the stem count is
		/// reset, and then the accent is drawn. Without them, nothing is done here.
		/// </summary>
		private void GenerateWindow(int wrapper, ResourceEditor pathEnabled, ref int sessionSet, MivaFen.Rendering.Core.ExtensibleGraphicPath managerHeader)
		{
			SelectReference(pathEnabled, out byte[] array, out byte[] array2, out double managerHeader2, out double previousSession);
			if (array != null && array2 != null)
			{
				if (inAccent)
				{
					return;
				}
				// Nesting depth is reset so that each component gets the full subroutine budget.
				// The finally block restores the depth and clears the flag even if a component
				// throws.
				int savedDepth = subrDepth;
				inAccent = true;
				subrDepth = 0;
				try
				{
					DisposeSelection(array2, wrapper, pathEnabled, ref sessionSet, managerHeader);
					managerHeader.SplitLine(managerHeader2, previousSession);
					sessionSet = 0;
					DisposeSelection(array, wrapper, pathEnabled, ref sessionSet, managerHeader);
				}
				finally
				{
					inAccent = false;
					subrDepth = savedDepth;
				}
			}
		}

		/// <summary>
		/// Leaves both arrays null unless at least four operands exist. Extra leading operands,
		/// such as a width, are shifted off and dropped. The last four are read as adx, ady, base
		/// code and accent code, and each code is mapped through ReduceForm before its bytes are
		/// fetched with LoadContext.
		/// </summary>
		private void SelectReference(ResourceEditor wrapper, out byte[] pathEnabled, out byte[] sessionSet, out double managerHeader, out double previousSession)
		{
			int num = 0;
			int num2 = 0;
			pathEnabled = (sessionSet = null);
			managerHeader = (previousSession = 0.0);
			if (wrapper.DisposeSelection >= 4)
			{
				while (wrapper.DisposeSelection >= 5)
				{
					double num3 = wrapper.SelectToolbox();
				}
				managerHeader = wrapper.SelectToolbox();
				previousSession = wrapper.SelectToolbox();
				num2 = (int)wrapper.SelectToolbox();
				num = (int)wrapper.SelectToolbox();
				num = this.pathEnabled.ReduceForm(num);
				pathEnabled = this.pathEnabled.LoadContext(num);
				num2 = this.pathEnabled.ReduceForm(num2);
				sessionSet = this.pathEnabled.LoadContext(num2);
			}
		}

		/// <summary>
		/// Local subroutine call. The index is popped from the top, and wrapper selects the
		/// subroutine set. Beyond ten levels, or when no bytes are returned, the call is skipped
		/// silently. The subroutine shares the operand stack and stem count with its caller.
		/// </summary>
		private void DeployPackage(int wrapper, ResourceEditor pathEnabled, ref int sessionSet, MivaFen.Rendering.Core.ExtensibleGraphicPath managerHeader)
		{
			int index = (int)pathEnabled.ListActivity();
			byte[] array = this.pathEnabled.UncheckClient(wrapper, index, true);
			if (array != null && subrDepth < MaxSubrNesting)
			{
				subrDepth++;
				try
				{
					DisposeSelection(array, wrapper, pathEnabled, ref sessionSet, managerHeader);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		/// <summary>
		/// Global subroutine call with the same depth limit. Its bytes come from EditBuilder
		/// instead.
		/// </summary>
		private void CheckToolbar(int wrapper, ResourceEditor pathEnabled, ref int sessionSet, MivaFen.Rendering.Core.ExtensibleGraphicPath managerHeader)
		{
			int index = (int)pathEnabled.ListActivity();
			byte[] array = this.pathEnabled.EditBuilder(index, true);
			if (array != null && subrDepth < MaxSubrNesting)
			{
				subrDepth++;
				try
				{
					DisposeSelection(array, wrapper, pathEnabled, ref sessionSet, managerHeader);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		/// <summary>
		/// Logical and: pushes 1 only when both popped values are nonzero, otherwise 0.
		/// </summary>
		private void HideDockingPane(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			if (num != 0.0 && managerHeader != 0.0)
			{
				wrapper.PublishBitmap(1.0);
			}
			else
			{
				wrapper.PublishBitmap(0.0);
			}
		}

		/// <summary>
		/// Logical or: pushes 1 if either popped value is nonzero.
		/// </summary>
		private void BuildNetwork(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			if (num != 0.0 || managerHeader != 0.0)
			{
				wrapper.PublishBitmap(1.0);
			}
			else
			{
				wrapper.PublishBitmap(0.0);
			}
		}

		/// <summary>
		/// Logical not: pushes 1 for a zero operand and 0 otherwise.
		/// </summary>
		private void CopyConfig(ResourceEditor wrapper)
		{
			if (wrapper.ListActivity() != 0.0)
			{
				wrapper.PublishBitmap(0.0);
			}
			else
			{
				wrapper.PublishBitmap(1.0);
			}
		}

		private void CheckNetwork(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			if (num == managerHeader)
			{
				wrapper.PublishBitmap(1.0);
			}
			else
			{
				wrapper.PublishBitmap(0.0);
			}
		}

		/// <summary>
		/// Popped from the top as v2, v1, s2 and s1. Pushes s1 when v1 is less than or equal to v2,
		/// and s2 otherwise.
		/// </summary>
		private void DisconnectStub(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			double num2 = wrapper.ListActivity();
			double num3 = wrapper.ListActivity();
			if (num <= managerHeader)
			{
				wrapper.PublishBitmap(num3);
			}
			else
			{
				wrapper.PublishBitmap(num2);
			}
		}

		/// <summary>
		/// The index is on top, with the value below it. An index outside 0 to 63 discards both.
		/// </summary>
		private void ProcessOutline(ResourceEditor wrapper)
		{
			int num = (int)wrapper.ListActivity();
			double num2 = wrapper.ListActivity();
			if (num >= 0 && num < sessionSet.Length)
			{
				sessionSet[num] = num2;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, leaving the stack one shorter.
		/// </summary>
		private void FindIcon(ResourceEditor wrapper)
		{
			int num = (int)wrapper.ListActivity();
			if (num >= 0 && num < sessionSet.Length)
			{
				wrapper.PublishBitmap(sessionSet[num]);
			}
		}

		private void ExitVector(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			wrapper.PublishBitmap(Math.Abs(managerHeader));
		}

		private void HideAssembly(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			wrapper.PublishBitmap(num + managerHeader);
		}

		/// <summary>
		/// The top value is subtracted from the one below it. For example, a stack of 10 then 3
		/// pushes 7.
		/// </summary>
		private void RebuildBitmap(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			wrapper.PublishBitmap(num - managerHeader);
		}

		/// <summary>
		/// The value below the top is divided by the top. A zero divisor pushes 0 instead of an
		/// infinity.
		/// </summary>
		private void CopyTeltanex(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			if (managerHeader != 0.0)
			{
				wrapper.PublishBitmap(num / managerHeader);
			}
			else
			{
				wrapper.PublishBitmap(0.0);
			}
		}

		private void UncheckPage(ResourceEditor wrapper)
		{
			double x = wrapper.ListActivity();
			wrapper.PublishBitmap(-x);
		}

		/// <summary>
		/// Pushes a pseudo-random value that is never zero. A zero draw is replaced by 1.
		/// </summary>
		private void AttachToolbox(ResourceEditor wrapper)
		{
			double num = (float)new Random().NextDouble();
			if (num == 0.0)
			{
				num = 1.0;
			}
			wrapper.PublishBitmap(num);
		}

		private void Show(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			double num = wrapper.ListActivity();
			wrapper.PublishBitmap(num * managerHeader);
		}

		/// <summary>
		/// A negative operand is clamped to 0 before the square root. The result passes through
		/// float precision.
		/// </summary>
		private void UncheckWindow(ResourceEditor wrapper)
		{
			double managerHeader = wrapper.ListActivity();
			if (managerHeader < 0.0)
			{
				managerHeader = 0.0;
			}
			wrapper.PublishBitmap((float)Math.Sqrt(managerHeader));
		}

		private void NavigateProcess(ResourceEditor wrapper)
		{
			wrapper.ListActivity();
		}

		/// <summary>
		/// Swaps the top two values. For example, a then b becomes b then a.
		/// </summary>
		private void SaveDomain(ResourceEditor wrapper)
		{
			double x = wrapper.ListActivity();
			double x2 = wrapper.ListActivity();
			wrapper.PublishBitmap(x);
			wrapper.PublishBitmap(x2);
		}

		/// <summary>
		/// Index from the top, counted after the index itself has been popped: 0 copies the top
		/// value. An out-of-range index falls back to 0.
		/// </summary>
		private void DeployMemory(ResourceEditor wrapper)
		{
			int num = (int)wrapper.ListActivity();
			if (num < 0 || num >= wrapper.DisposeSelection)
			{
				num = 0;
			}
			wrapper.PublishBitmap(wrapper[wrapper.DisposeSelection - num - 1]);
		}

		/// <summary>
		/// The shift amount is on top, with the element count below it. Counts of zero or less do
		/// nothing.
		/// </summary>
		private void ResolvePartition(ResourceEditor wrapper)
		{
			int managerHeader = (int)wrapper.ListActivity();
			int num = (int)wrapper.ListActivity();
			if (num > 0)
			{
				wrapper.ResolveAction(num, managerHeader);
			}
		}

		private void DeployPlugin(ResourceEditor wrapper)
		{
			wrapper.PublishBitmap(wrapper.SearchToolbox());
		}
	}
}
