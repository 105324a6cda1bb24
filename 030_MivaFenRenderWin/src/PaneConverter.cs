/*
 * Turns a glyph's charstring bytes into a path. CloneStore fetches the glyph's bytes through the
 * ToolboxSite, prepares the path and runs SearchQueue. SearchQueue decodes operand bytes onto a
 * DeviceHelper stack and sends each operator byte to a handler. Drawing handlers consume operands
 * and call ListFile, FormatDisk or ProcessDockingPane on the ExtensibleGraphicPath, while handlers
 * reached through escape byte 12 do stack arithmetic. A hint count passed by reference decides how
 * many mask bytes operators 19 and 20 skip. Subroutine and accent calls re-enter SearchQueue,
 * limited by the shared callDepth field.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// callDepth and queryID belong to the instance, so every CloneStore call on one instance
	/// shares them, and queryID is never reset between glyphs.
	/// </summary>
	internal class PaneConverter
	{

		private byte[] reasonSet;

		/// <summary>
		/// Source of glyph and subroutine charstrings, code mapping, glyph count and matrices.
		/// Several methods have a parameter with the same name that hides it, so they reach it
		/// through this.wrapperSet.
		/// </summary>
		private ToolboxSite wrapperSet;

		/// <summary>
		/// Transient store for escape 20 (store) and escape 21 (fetch): 64 slots, and indexes
		/// outside 0..63 are ignored. It is allocated once, so stored values survive into later
		/// glyphs.
		/// </summary>
		private double[] queryID;

		/// <summary>
		/// Deepest allowed nesting of subroutine and accent calls. A call found at depth 10 is
		/// skipped without running, so a charstring that keeps calling itself stops.
		/// </summary>
		private const int MaxCallDepth = 10;

		/// <summary>
		/// Raised before each recursive SearchQueue and lowered in a finally block, so an exception
		/// still leaves it balanced.
		/// </summary>
		private int callDepth;

		/// <summary>
		/// The site argument goes into the wrapperSet field despite the parameter's name.
		/// </summary>
		internal PaneConverter(ToolboxSite reasonSet)
		{
			wrapperSet = reasonSet;
			this.reasonSet = new byte[32];
			queryID = new double[64];
		}

		/// <summary>
		/// Builds a GlyphDefinition for glyph number reasonSet, drawing into the supplied path. If
		/// the lookup fails or any step throws, the definition comes back with nothing added to
		/// JoinLine.
		/// </summary>
		internal MivaFen.Rendering.Core.Fonts.GlyphDefinition CloneStore(int reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
			// When AllocateFile.lastNode is not 65535 and ConnectDomain has a table, a nonzero
			// number is first translated through ConnectDomain.SearchQueue, and a translation
			// giving 0 returns an empty definition. Otherwise the number must be below Show.
			if (this.wrapperSet.AllocateFile.lastNode != 65535 && this.wrapperSet.ConnectDomain.queryID != null)
			{
				if (reasonSet != 0)
				{
					reasonSet = this.wrapperSet.ConnectDomain.SearchQueue((ushort)reasonSet);
					if (reasonSet == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (reasonSet >= this.wrapperSet.Show)
			{
				return glyphDefinition;
			}
			byte[] charString = this.wrapperSet.DisposeDrive(reasonSet);
			if (charString != null)
			{
				// Passed down to every local subroutine lookup (operator 10) made while this glyph
				// runs.
				int fontIndex = this.wrapperSet.SearchXmlFile(reasonSet);
				// Running hint count for the glyph. It starts at 0 and is shared by reference with
				// nested calls.
				int containerHeader = 0;
				// A fresh operand stack per glyph, so nothing left by an earlier glyph carries
				// over; nested calls share this same stack.
				DeviceHelper deviceHelper = new DeviceHelper();
				// Called on the path parameter, which hides the field, before any drawing starts.
				wrapperSet.ShowStore();
				try
				{
					SearchQueue(charString, fontIndex, deviceHelper, ref containerHeader, wrapperSet);
					// Starts from AllocateFile.session. If the first JoinImage entry has its own
					// session, it is either multiplied onto a new matrix built from this one (when
					// versionList is true) or used alone.
					MivaFen.Graphics.PdfMatrix pdfMatrix = this.wrapperSet.AllocateFile.session;
					if (this.wrapperSet.JoinImage != null && this.wrapperSet.JoinImage.Count > 0)
					{
						FileConverter fileConverter = this.wrapperSet.JoinImage[0];
						if (fileConverter != null && !ReferenceEquals(fileConverter.session, null))
						{
							if (this.wrapperSet.AllocateFile.versionList)
							{
								pdfMatrix = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
								pdfMatrix.Multiply(fileConverter.session);
							}
							else
							{
								pdfMatrix = fileConverter.session;
							}
						}
					}
					// The path receives a new matrix built from the chosen one.
					MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(pdfMatrix);
					wrapperSet.DetachPane(matrix);
					// The path's GeneratePackage result is the only entry added. If anything above
					// throws, the empty catch leaves JoinLine without it.
					glyphDefinition.JoinLine.Add(wrapperSet.GeneratePackage());
				}
				catch
				{
				}
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Runs one charstring. reasonSet holds the bytes, wrapperSet the font index for local
		/// subroutines, queryID the operand stack, containerHeader the hint count and valuesSet the
		/// path. Operand bytes push numbers, and operator bytes call handlers that consume them.
		/// </summary>
		private void SearchQueue(byte[] reasonSet, int wrapperSet, DeviceHelper queryID, ref int containerHeader, MivaFen.Rendering.Core.ExtensibleGraphicPath valuesSet)
		{
			// True until the first operator that may carry a leading width operand has checked the
			// stack's parity. Each SearchQueue call, nested ones included, starts with its own
			// true value.
			bool widthPending = true;
			int code = 0;
			double value = 0.0;
			for (int i = 0; i < reasonSet.Length; i++)
			{
				code = reasonSet[i];
				// One-byte operand: the byte minus 139, covering -107..107. Byte 139 gives 0 and
				// byte 32 gives -107.
				if (code >= 32 && code <= 246)
				{
					value = (double)code - 139.0;
					queryID.InsertOutline(value);
					continue;
				}
				// Two-byte positive operand: (b0-247)*256 + b1 + 108, covering 108..1131. Bytes
				// 250,255 give 3*256+255+108 = 1131.
				if (code >= 247 && code <= 250)
				{
					int next = reasonSet[i + 1];
					value = (double)(code - 247) * 256.0 + (double)next + 108.0;
					queryID.InsertOutline(value);
					i++;
					continue;
				}
				// Two-byte negative operand mirroring the one above: bytes 251,0 give -108 and
				// bytes 254,255 give -1131.
				if (code >= 251 && code <= 254)
				{
					int next = reasonSet[i + 1];
					value = (double)(-(code - 251)) * 256.0 - (double)next - 108.0;
					queryID.InsertOutline(value);
					i++;
					continue;
				}
				switch (code)
				{
				// These operator bytes are passed over and leave the stack untouched.
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
					continue;
				// Five-byte operand: a signed 16-bit integer part, then a 16-bit fraction over
				// 65536. Bytes 0,1,128,0 give 1 + 32768/65536 = 1.5.
				case 255:
				{
					short integerPart = (short)((reasonSet[i + 1] << 8) + reasonSet[i + 2]);
					int fractionPart = (reasonSet[i + 3] << 8) + reasonSet[i + 4];
					value = integerPart + (float)fractionPart / 65536f;
					queryID.InsertOutline(value);
					i += 4;
					continue;
				}
				// Three-byte operand: a signed big-endian 16-bit integer. Bytes 255,254 give -2.
				case 28:
					value = (short)((reasonSet[i + 1] << 8) + reasonSet[i + 2]);
					queryID.InsertOutline(value);
					i += 2;
					continue;
				// Operators 1, 3, 18 and 23 all count operand pairs into the hint count.
				case 1:
					InsertOutline(queryID, ref containerHeader, ref widthPending);
					continue;
				case 3:
					IncreaseStream(queryID, ref containerHeader, ref widthPending);
					continue;
				case 4:
					PublishDatabase(queryID, valuesSet, ref widthPending);
					continue;
				case 5:
					SaveTreeNode(queryID, valuesSet);
					continue;
				case 6:
					ShowStore(queryID, valuesSet);
					continue;
				case 7:
					DisconnectView(queryID, valuesSet);
					continue;
				case 8:
					DisconnectClient(queryID, valuesSet);
					continue;
				case 10:
					GeneratePackage(wrapperSet, queryID, ref containerHeader, valuesSet);
					continue;
				// Escape: the next byte picks the operator, and the i++ after the switch skips it.
				// An unknown second byte does nothing and leaves the stack as it is.
				case 12:
					switch (reasonSet[i + 1])
					{
					case 3:
						FormatOutline(queryID);
						break;
					case 4:
						RegisterMethod(queryID);
						break;
					case 5:
						NavigateView(queryID);
						break;
					case 9:
						CloneClient(queryID);
						break;
					case 10:
						LoadPartition(queryID);
						break;
					case 11:
						ShowDockingPane(queryID);
						break;
					case 12:
						DisposeFile(queryID);
						break;
					case 14:
						ExtractOptions(queryID);
						break;
					case 15:
						PrintMenu(queryID);
						break;
					case 18:
						DeployBuilder(queryID);
						break;
					case 20:
						ClearTemplate(queryID);
						break;
					case 21:
						AttachPage(queryID);
						break;
					case 22:
						InsertBookmark(queryID);
						break;
					case 23:
						QuoteWindow(queryID);
						break;
					case 24:
						FreeDatabase(queryID);
						break;
					case 26:
						DetachCondition(queryID);
						break;
					case 27:
						BatchBuildMemory(queryID);
						break;
					case 28:
						FindFunction(queryID);
						break;
					case 29:
						GenerateResource(queryID);
						break;
					case 30:
						InsertConnection(queryID);
						break;
					case 34:
						ListClient(queryID, valuesSet);
						break;
					case 35:
						FormatDisk(queryID, valuesSet);
						break;
					case 36:
						CleanDialog(queryID, valuesSet);
						break;
					case 37:
						ResolveTeltanex(queryID, valuesSet);
						break;
					}
					i++;
					continue;
				// Operator 14 may build an accented glyph from the charstrings of two other
				// glyphs.
				case 14:
					ProcessDockingPane(wrapperSet, queryID, ref containerHeader, valuesSet);
					continue;
				case 18:
					InsertOutline(queryID, ref containerHeader, ref widthPending);
					continue;
				// Operators 19 and 20 return how many mask bytes follow. Adding that count to i
				// lands on the last mask byte, and the loop's own increment moves past it.
				case 19:
					i += ProcessResource(queryID, ref containerHeader, ref widthPending);
					continue;
				case 20:
					i += DetachPane(queryID, ref containerHeader, ref widthPending);
					continue;
				case 21:
					ReplaceEmulator(queryID, valuesSet, ref widthPending);
					continue;
				case 22:
					ReplaceMenuItem(queryID, valuesSet, ref widthPending);
					continue;
				case 23:
					IncreaseStream(queryID, ref containerHeader, ref widthPending);
					continue;
				case 24:
					ExtractConfig(queryID, valuesSet);
					continue;
				case 25:
					NavigateMemory(queryID, valuesSet);
					continue;
				case 26:
					IncreaseControl(queryID, valuesSet);
					continue;
				case 27:
					OrderOptions(queryID, valuesSet);
					continue;
				// Operator 29 calls a global subroutine; operator 10 calls a local one using the
				// font index.
				case 29:
					AddVector(wrapperSet, queryID, ref containerHeader, valuesSet);
					continue;
				case 30:
					ListFile(queryID, valuesSet);
					continue;
				case 31:
					ResolveConfig(queryID, valuesSet);
					continue;
				default:
					continue;
				}
			}
		}

		/// <summary>
		/// Stem handler. With the width still pending and an odd count, the first operand is
		/// dropped. The rest are taken two at a time, adding one to the hint count per pair. For
		/// example, 5 operands with the width pending drop 1 and count 2 stems.
		/// </summary>
		private void InsertOutline(DeviceHelper reasonSet, ref int wrapperSet, ref bool queryID)
		{
			if (queryID && reasonSet.SearchQueue % 2 == 1)
			{
				reasonSet.DetachPane();
				queryID = false;
			}
			while (reasonSet.SearchQueue > 0)
			{
				wrapperSet++;
				reasonSet.ProcessResource();
				reasonSet.ProcessResource();
			}
		}

		/// <summary>
		/// Same steps as InsertOutline. Used for operators 3 and 23 and for stems left on the stack
		/// before a mask.
		/// </summary>
		private void IncreaseStream(DeviceHelper reasonSet, ref int wrapperSet, ref bool queryID)
		{
			if (queryID && reasonSet.SearchQueue % 2 == 1)
			{
				reasonSet.DetachPane();
				queryID = false;
			}
			while (reasonSet.SearchQueue > 0)
			{
				wrapperSet++;
				reasonSet.ProcessResource();
				reasonSet.ProcessResource();
			}
		}

		/// <summary>
		/// Mask operator 19. Operands still on the stack are counted as stems first. The mask
		/// length is the hint count divided by 8, rounded up: 9 stems give (9-1)/8+1 = 2 bytes, and
		/// 0 stems give 0. The stack is then cleared.
		/// </summary>
		private int ProcessResource(DeviceHelper reasonSet, ref int wrapperSet, ref bool queryID)
		{
			int result = 0;
			if (reasonSet.SearchQueue > 0)
			{
				IncreaseStream(reasonSet, ref wrapperSet, ref queryID);
			}
			if (wrapperSet > 0)
			{
				result = (wrapperSet - 1) / 8 + 1;
			}
			reasonSet.ReplaceEmulator();
			return result;
		}

		/// <summary>
		/// Same steps as ProcessResource, used for operator 20.
		/// </summary>
		private int DetachPane(DeviceHelper reasonSet, ref int wrapperSet, ref bool queryID)
		{
			int result = 0;
			if (reasonSet.SearchQueue > 0)
			{
				IncreaseStream(reasonSet, ref wrapperSet, ref queryID);
			}
			if (wrapperSet > 0)
			{
				result = (wrapperSet - 1) / 8 + 1;
			}
			reasonSet.ReplaceEmulator();
			return result;
		}

		/// <summary>
		/// Two-operand move. An odd count means a leading width operand, which is removed before dx
		/// and dy are read. The stack is cleared afterwards.
		/// </summary>
		private void ReplaceEmulator(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet, ref bool queryID)
		{
			if (queryID && reasonSet.SearchQueue % 2 == 1)
			{
				reasonSet.DetachPane();
				queryID = false;
			}
			double dx = reasonSet.DetachPane();
			double dy = reasonSet.DetachPane();
			wrapperSet.ListFile(dx, dy);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// One-operand horizontal move, so here an even count signals the leading width operand.
		/// </summary>
		private void ReplaceMenuItem(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet, ref bool queryID)
		{
			if (queryID && reasonSet.SearchQueue % 2 == 0)
			{
				reasonSet.DetachPane();
				queryID = false;
			}
			double dx = reasonSet.DetachPane();
			wrapperSet.ListFile(dx, 0.0);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// One-operand vertical move. It follows the same parity rule as ReplaceMenuItem, with the
		/// delta on y.
		/// </summary>
		private void PublishDatabase(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet, ref bool queryID)
		{
			if (queryID && reasonSet.SearchQueue % 2 == 0)
			{
				reasonSet.DetachPane();
				queryID = false;
			}
			double dy = reasonSet.DetachPane();
			wrapperSet.ListFile(0.0, dy);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// One line per dx,dy pair. A single leftover operand is discarded by the final clear.
		/// </summary>
		private void SaveTreeNode(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			while (reasonSet.SearchQueue >= 2)
			{
				double dx = reasonSet.DetachPane();
				double dy = reasonSet.DetachPane();
				wrapperSet.FormatDisk(dx, dy);
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Lines alternate between axes. With an odd count the first line is horizontal, then pairs
		/// go vertical, horizontal. With an even count pairs go horizontal, vertical. Operands
		/// a,b,c give lines (a,0), (0,b), (c,0).
		/// </summary>
		private void ShowStore(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			if (reasonSet.SearchQueue % 2 == 1)
			{
				double dx = reasonSet.DetachPane();
				wrapperSet.FormatDisk(dx, 0.0);
				while (reasonSet.SearchQueue > 0)
				{
					double dy = reasonSet.DetachPane();
					wrapperSet.FormatDisk(0.0, dy);
					dx = reasonSet.DetachPane();
					wrapperSet.FormatDisk(dx, 0.0);
				}
				return;
			}
			while (reasonSet.SearchQueue > 0)
			{
				double dx = reasonSet.DetachPane();
				wrapperSet.FormatDisk(dx, 0.0);
				double dy = reasonSet.DetachPane();
				wrapperSet.FormatDisk(0.0, dy);
			}
		}

		/// <summary>
		/// Mirror of ShowStore whose first line is vertical.
		/// </summary>
		private void DisconnectView(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			if (reasonSet.SearchQueue % 2 == 1)
			{
				double dy = reasonSet.DetachPane();
				wrapperSet.FormatDisk(0.0, dy);
				while (reasonSet.SearchQueue > 0)
				{
					double dx = reasonSet.DetachPane();
					wrapperSet.FormatDisk(dx, 0.0);
					dy = reasonSet.DetachPane();
					wrapperSet.FormatDisk(0.0, dy);
				}
				return;
			}
			while (reasonSet.SearchQueue > 0)
			{
				double dy = reasonSet.DetachPane();
				wrapperSet.FormatDisk(0.0, dy);
				double dx = reasonSet.DetachPane();
				wrapperSet.FormatDisk(dx, 0.0);
			}
		}

		/// <summary>
		/// Every six operands make one relative curve; any leftovers are cleared.
		/// </summary>
		private void DisconnectClient(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			while (reasonSet.SearchQueue >= 6)
			{
				double dx1 = reasonSet.DetachPane();
				double dy1 = reasonSet.DetachPane();
				double dx2 = reasonSet.DetachPane();
				double dy2 = reasonSet.DetachPane();
				double dx3 = reasonSet.DetachPane();
				double dy3 = reasonSet.DetachPane();
				wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Curves while at least 8 operands remain, then one line from the last two. For example,
		/// 14 operands give two curves and a line.
		/// </summary>
		private void ExtractConfig(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			while (reasonSet.SearchQueue >= 8)
			{
				double dx1 = reasonSet.DetachPane();
				double dy1 = reasonSet.DetachPane();
				double dx2 = reasonSet.DetachPane();
				double dy2 = reasonSet.DetachPane();
				double dx3 = reasonSet.DetachPane();
				double dy3 = reasonSet.DetachPane();
				wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = reasonSet.DetachPane();
			double dy = reasonSet.DetachPane();
			wrapperSet.FormatDisk(dx, dy);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Lines while at least 8 operands remain, then one curve from the last six. For example,
		/// 10 operands give two lines and a curve.
		/// </summary>
		private void NavigateMemory(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			while (reasonSet.SearchQueue >= 8)
			{
				double dx = reasonSet.DetachPane();
				double dy = reasonSet.DetachPane();
				wrapperSet.FormatDisk(dx, dy);
			}
			double dx1 = reasonSet.DetachPane();
			double dy1 = reasonSet.DetachPane();
			double dx2 = reasonSet.DetachPane();
			double dy2 = reasonSet.DetachPane();
			double dx3 = reasonSet.DetachPane();
			double dy3 = reasonSet.DetachPane();
			wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Curves that start vertically, four operands each. An odd count adds a leading dx that
		/// only the first curve uses; after that it is reset to 0.
		/// </summary>
		private void IncreaseControl(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dx1 = 0.0;
			if (reasonSet.SearchQueue % 2 == 1)
			{
				dx1 = reasonSet.DetachPane();
			}
			while (reasonSet.SearchQueue >= 4)
			{
				double dy1 = reasonSet.DetachPane();
				double dx2 = reasonSet.DetachPane();
				double dy2 = reasonSet.DetachPane();
				double dy3 = reasonSet.DetachPane();
				wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Horizontal counterpart of IncreaseControl. An odd count adds a leading dy for the first
		/// curve only, and each group is read as dxa, dxb, dyb, dxc.
		/// </summary>
		private void OrderOptions(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dy1 = 0.0;
			if (reasonSet.SearchQueue % 2 == 1)
			{
				dy1 = reasonSet.DetachPane();
			}
			while (reasonSet.SearchQueue >= 4)
			{
				double dx1 = reasonSet.DetachPane();
				double dx2 = reasonSet.DetachPane();
				double dy2 = reasonSet.DetachPane();
				double dx3 = reasonSet.DetachPane();
				wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Curves alternating a vertical and a horizontal start, beginning vertical. Counts of 4 or
		/// 5 mod 8 draw one curve before the paired loop; 0 or 1 mod 8 go straight to the loop. Any
		/// other count draws nothing and only clears. When exactly five operands remain for a
		/// curve, the last one is taken off first with ProcessResource and used as the extra final
		/// delta. For example, operands a..e give the curve (0,a,b,c,d,e).
		/// </summary>
		private void ListFile(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			int searchQueue = reasonSet.SearchQueue;
			if ((searchQueue - 4) % 8 == 0 || (searchQueue - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (searchQueue == 5)
				{
					lastDelta = reasonSet.ProcessResource();
				}
				wrapperSet.ProcessDockingPane(0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), lastDelta);
				while (reasonSet.SearchQueue >= 8)
				{
					wrapperSet.ProcessDockingPane(reasonSet.DetachPane(), 0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), 0.0, reasonSet.DetachPane());
					lastDelta = ((reasonSet.SearchQueue == 5) ? reasonSet.ProcessResource() : 0.0);
					wrapperSet.ProcessDockingPane(0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), lastDelta);
				}
			}
			else if (searchQueue % 8 == 0 || searchQueue % 8 == 1)
			{
				while (reasonSet.SearchQueue >= 8)
				{
					wrapperSet.ProcessDockingPane(0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), 0.0);
					double finalDelta = (reasonSet.SearchQueue == 5) ? reasonSet.ProcessResource() : 0.0;
					wrapperSet.ProcessDockingPane(reasonSet.DetachPane(), 0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), finalDelta, reasonSet.DetachPane());
				}
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Same shape as ListFile with the axes swapped, so the first curve starts horizontal.
		/// </summary>
		private void ResolveConfig(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			int searchQueue = reasonSet.SearchQueue;
			if ((searchQueue - 4) % 8 == 0 || (searchQueue - 4) % 8 == 1)
			{
				double lastDelta = 0.0;
				if (searchQueue == 5)
				{
					lastDelta = reasonSet.ProcessResource();
				}
				wrapperSet.ProcessDockingPane(reasonSet.DetachPane(), 0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), lastDelta, reasonSet.DetachPane());
				while (reasonSet.SearchQueue >= 8)
				{
					wrapperSet.ProcessDockingPane(0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), 0.0);
					lastDelta = ((reasonSet.SearchQueue == 5) ? reasonSet.ProcessResource() : 0.0);
					wrapperSet.ProcessDockingPane(reasonSet.DetachPane(), 0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), lastDelta, reasonSet.DetachPane());
				}
			}
			else if (searchQueue % 8 == 0 || searchQueue % 8 == 1)
			{
				while (reasonSet.SearchQueue >= 8)
				{
					wrapperSet.ProcessDockingPane(reasonSet.DetachPane(), 0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), 0.0, reasonSet.DetachPane());
					double finalDelta = (reasonSet.SearchQueue == 5) ? reasonSet.ProcessResource() : 0.0;
					wrapperSet.ProcessDockingPane(0.0, reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), reasonSet.DetachPane(), finalDelta);
				}
			}
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Two curves from twelve operands; a thirteenth, if present, is removed by the clear.
		/// </summary>
		private void FormatDisk(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dx1 = reasonSet.DetachPane();
			double dy1 = reasonSet.DetachPane();
			double dx2 = reasonSet.DetachPane();
			double dy2 = reasonSet.DetachPane();
			double dx3 = reasonSet.DetachPane();
			double dy3 = reasonSet.DetachPane();
			wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = reasonSet.DetachPane();
			dy1 = reasonSet.DetachPane();
			dx2 = reasonSet.DetachPane();
			dy2 = reasonSet.DetachPane();
			dx3 = reasonSet.DetachPane();
			dy3 = reasonSet.DetachPane();
			wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Seven operands. The first curve rises by dy2 and the second falls by the same amount, so
		/// the pair ends at the starting height.
		/// </summary>
		private void ListClient(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dx1 = reasonSet.DetachPane();
			double dx2 = reasonSet.DetachPane();
			double dy2 = reasonSet.DetachPane();
			double dx3 = reasonSet.DetachPane();
			double dx4 = reasonSet.DetachPane();
			double dx5 = reasonSet.DetachPane();
			double dx6 = reasonSet.DetachPane();
			wrapperSet.ProcessDockingPane(dx1, 0.0, dx2, dy2, dx3, 0.0);
			wrapperSet.ProcessDockingPane(dx4, 0.0, dx5, -dy2, dx6, 0.0);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Flex1 gives only one coordinate for the last point. It goes on the axis whose total
		/// displacement over the first five points is larger, and the other axis returns to the
		/// start.
		/// </summary>
		private void ResolveTeltanex(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dx1 = reasonSet.DetachPane();
			double dy1 = reasonSet.DetachPane();
			double dx2 = reasonSet.DetachPane();
			double dy2 = reasonSet.DetachPane();
			double dx3 = reasonSet.DetachPane();
			double dy3 = reasonSet.DetachPane();
			double dx4 = reasonSet.DetachPane();
			double dy4 = reasonSet.DetachPane();
			double dx5 = reasonSet.DetachPane();
			double dy5 = reasonSet.DetachPane();
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
			double last = reasonSet.DetachPane();
			double dx6 = 0.0;
			double dy6 = 0.0;
			// A tie goes to the else branch. For example, sumX 10 with sumY -3 puts last on x and
			// gives dy6 = 3, while sumX 3 with sumY -3 puts last on y and gives dx6 = -3.
			if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
			{
				dx6 = last;
				dy6 = -sumY;
			}
			else
			{
				dx6 = -sumX;
				dy6 = last;
			}
			wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, dy3);
			wrapperSet.ProcessDockingPane(dx4, dy4, dx5, dy5, dx6, dy6);
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// Nine operands. The final y delta is -(dy1+dy2+dy5), so the pair returns to the starting
		/// height; with dy1=2, dy2=3 and dy5=-1 it is -4.
		/// </summary>
		private void CleanDialog(DeviceHelper reasonSet, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperSet)
		{
			double dx1 = reasonSet.DetachPane();
			double dy1 = reasonSet.DetachPane();
			double dx2 = reasonSet.DetachPane();
			double dy2 = reasonSet.DetachPane();
			double dx3 = reasonSet.DetachPane();
			double dx4 = reasonSet.DetachPane();
			double dx5 = reasonSet.DetachPane();
			double dy5 = reasonSet.DetachPane();
			double dx6 = reasonSet.DetachPane();
			wrapperSet.ProcessDockingPane(dx1, dy1, dx2, dy2, dx3, 0.0);
			wrapperSet.ProcessDockingPane(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
			reasonSet.ReplaceEmulator();
		}

		/// <summary>
		/// When both charstrings are found, runs the base glyph, shifts the path by the offsets
		/// with IncreaseControl, resets the hint count, then runs the accent into the same path.
		/// Both runs count as a single level of callDepth.
		/// </summary>
		private void ProcessDockingPane(int reasonSet, DeviceHelper wrapperSet, ref int queryID, MivaFen.Rendering.Core.ExtensibleGraphicPath containerHeader)
		{
			byte[] accentData;
			byte[] baseData;
			double offsetX;
			double offsetY;
			DeleteMenu(wrapperSet, out accentData, out baseData, out offsetX, out offsetY);
			if (accentData != null && baseData != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					SearchQueue(baseData, reasonSet, wrapperSet, ref queryID, containerHeader);
					containerHeader.IncreaseControl(offsetX, offsetY);
					queryID = 0;
					SearchQueue(accentData, reasonSet, wrapperSet, ref queryID, containerHeader);
				}
				finally
				{
					callDepth--;
				}
			}
		}

		/// <summary>
		/// Needs at least four operands. Operands beyond four are discarded first, then offset x,
		/// offset y, base code and accent code are read in that order. Each code goes through
		/// PrintControl and DisposeDrive. With fewer than four operands, both byte arrays stay null
		/// and both offsets stay 0.
		/// </summary>
		private void DeleteMenu(DeviceHelper reasonSet, out byte[] wrapperSet, out byte[] queryID, out double containerHeader, out double valuesSet)
		{
			int accentCode = 0;
			int baseCode = 0;
			wrapperSet = (queryID = null);
			containerHeader = (valuesSet = 0.0);
			if (reasonSet.SearchQueue >= 4)
			{
				while (reasonSet.SearchQueue >= 5)
				{
					reasonSet.DetachPane();
				}
				containerHeader = reasonSet.DetachPane();
				valuesSet = reasonSet.DetachPane();
				baseCode = (int)reasonSet.DetachPane();
				accentCode = (int)reasonSet.DetachPane();
				accentCode = this.wrapperSet.PrintControl(accentCode);
				wrapperSet = this.wrapperSet.DisposeDrive(accentCode);
				baseCode = this.wrapperSet.PrintControl(baseCode);
				queryID = this.wrapperSet.DisposeDrive(baseCode);
			}
		}

		/// <summary>
		/// Local subroutine call. The index comes off the stack, the bytes are fetched with the
		/// font index, and the subroutine runs on the same stack, hint count and path. A missing
		/// subroutine, or depth 10, skips the call.
		/// </summary>
		private void GeneratePackage(int reasonSet, DeviceHelper wrapperSet, ref int queryID, MivaFen.Rendering.Core.ExtensibleGraphicPath containerHeader)
		{
			int subroutineIndex = (int)wrapperSet.ProcessResource();
			byte[] subroutine = this.wrapperSet.BuildFunction(reasonSet, subroutineIndex, true);
			if (subroutine != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					SearchQueue(subroutine, reasonSet, wrapperSet, ref queryID, containerHeader);
				}
				finally
				{
					callDepth--;
				}
			}
		}

		/// <summary>
		/// Global subroutine call: works like GeneratePackage but looks up the index without the
		/// font index.
		/// </summary>
		private void AddVector(int reasonSet, DeviceHelper wrapperSet, ref int queryID, MivaFen.Rendering.Core.ExtensibleGraphicPath containerHeader)
		{
			int subroutineIndex = (int)wrapperSet.ProcessResource();
			byte[] subroutine = this.wrapperSet.CopyOutline(subroutineIndex, true);
			if (subroutine != null && callDepth < MaxCallDepth)
			{
				callDepth++;
				try
				{
					SearchQueue(subroutine, reasonSet, wrapperSet, ref queryID, containerHeader);
				}
				finally
				{
					callDepth--;
				}
			}
		}

		/// <summary>
		/// Pushes 1 when both popped values are nonzero. Both pops always happen, because the pop
		/// in the condition is the left operand of &amp;&amp;.
		/// </summary>
		private void FormatOutline(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			if (reasonSet.ProcessResource() != 0.0 && second != 0.0)
			{
				reasonSet.InsertOutline(1.0);
			}
			else
			{
				reasonSet.InsertOutline(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 when either value is nonzero. The pop on the left of || always runs, so two
		/// values are consumed either way.
		/// </summary>
		private void RegisterMethod(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			if (reasonSet.ProcessResource() != 0.0 || second != 0.0)
			{
				reasonSet.InsertOutline(1.0);
			}
			else
			{
				reasonSet.InsertOutline(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 for a popped 0 and 0 for any other value.
		/// </summary>
		private void NavigateView(DeviceHelper reasonSet)
		{
			if (reasonSet.ProcessResource() != 0.0)
			{
				reasonSet.InsertOutline(0.0);
			}
			else
			{
				reasonSet.InsertOutline(1.0);
			}
		}

		/// <summary>
		/// Pushes 1 only when the two popped values are exactly equal.
		/// </summary>
		private void PrintMenu(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			if (reasonSet.ProcessResource() == second)
			{
				reasonSet.InsertOutline(1.0);
			}
			else
			{
				reasonSet.InsertOutline(0.0);
			}
		}

		/// <summary>
		/// Pops four values, top first, and pushes s1 when v1 &lt;= v2, otherwise s2. With s1=5,
		/// s2=7, v1=1 and v2=2 it pushes 5.
		/// </summary>
		private void InsertBookmark(DeviceHelper reasonSet)
		{
			double v2 = reasonSet.ProcessResource();
			double v1 = reasonSet.ProcessResource();
			double s2 = reasonSet.ProcessResource();
			double s1 = reasonSet.ProcessResource();
			if (v1 <= v2)
			{
				reasonSet.InsertOutline(s1);
			}
			else
			{
				reasonSet.InsertOutline(s2);
			}
		}

		/// <summary>
		/// The index is popped before the value. An out-of-range index drops both without storing
		/// anything.
		/// </summary>
		private void ClearTemplate(DeviceHelper reasonSet)
		{
			int index = (int)reasonSet.ProcessResource();
			double value = reasonSet.ProcessResource();
			if (index >= 0 && index < queryID.Length)
			{
				queryID[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack ends one entry shorter.
		/// </summary>
		private void AttachPage(DeviceHelper reasonSet)
		{
			int index = (int)reasonSet.ProcessResource();
			if (index >= 0 && index < queryID.Length)
			{
				reasonSet.InsertOutline(queryID[index]);
			}
		}

		private void CloneClient(DeviceHelper reasonSet)
		{
			double value = reasonSet.ProcessResource();
			reasonSet.InsertOutline(System.Math.Abs(value));
		}

		private void LoadPartition(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			double first = reasonSet.ProcessResource();
			reasonSet.InsertOutline(first + second);
		}

		/// <summary>
		/// The value popped first is subtracted: with 10 then 3 pushed, the result is 7.
		/// </summary>
		private void ShowDockingPane(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			double first = reasonSet.ProcessResource();
			reasonSet.InsertOutline(first - second);
		}

		/// <summary>
		/// Divides the earlier value by the top one, so 10 then 2 gives 5. A zero divisor pushes 0
		/// instead.
		/// </summary>
		private void DisposeFile(DeviceHelper reasonSet)
		{
			double divisor = reasonSet.ProcessResource();
			double dividend = reasonSet.ProcessResource();
			if (divisor == 0.0)
			{
				reasonSet.InsertOutline(0.0);
			}
			else
			{
				reasonSet.InsertOutline(dividend / divisor);
			}
		}

		private void ExtractOptions(DeviceHelper reasonSet)
		{
			double value = reasonSet.ProcessResource();
			reasonSet.InsertOutline(-value);
		}

		/// <summary>
		/// Pushes a value in (0,1], because a 0 result is replaced by 1. A new Random is created on
		/// every call.
		/// </summary>
		private void QuoteWindow(DeviceHelper reasonSet)
		{
			double value = (float)new System.Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			reasonSet.InsertOutline(value);
		}

		private void FreeDatabase(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			double first = reasonSet.ProcessResource();
			reasonSet.InsertOutline(first * second);
		}

		/// <summary>
		/// Negative input is clamped to 0, and the root is narrowed to float precision before it is
		/// pushed.
		/// </summary>
		private void DetachCondition(DeviceHelper reasonSet)
		{
			double value = reasonSet.ProcessResource();
			if (value < 0.0)
			{
				value = 0.0;
			}
			reasonSet.InsertOutline((float)System.Math.Sqrt(value));
		}

		/// <summary>
		/// Discards the top value.
		/// </summary>
		private void DeployBuilder(DeviceHelper reasonSet)
		{
			reasonSet.ProcessResource();
		}

		/// <summary>
		/// Pushes the two popped values back in swapped order.
		/// </summary>
		private void FindFunction(DeviceHelper reasonSet)
		{
			double second = reasonSet.ProcessResource();
			double first = reasonSet.ProcessResource();
			reasonSet.InsertOutline(second);
			reasonSet.InsertOutline(first);
		}

		/// <summary>
		/// Pops n and pushes the stack entry at index SearchQueue - n - 1. An n that is negative or
		/// not below the remaining count becomes 0, which reads index SearchQueue - 1.
		/// </summary>
		private void GenerateResource(DeviceHelper reasonSet)
		{
			int num = (int)reasonSet.ProcessResource();
			if (num < 0 || num >= reasonSet.SearchQueue)
			{
				num = 0;
			}
			reasonSet.InsertOutline(reasonSet[reasonSet.SearchQueue - num - 1]);
		}

		/// <summary>
		/// Pops shift, then count. Both go to PublishDatabase only when count is positive;
		/// otherwise they are simply discarded.
		/// </summary>
		private void InsertConnection(DeviceHelper reasonSet)
		{
			int shift = (int)reasonSet.ProcessResource();
			int count = (int)reasonSet.ProcessResource();
			if (count > 0)
			{
				reasonSet.PublishDatabase(count, shift);
			}
		}

		/// <summary>
		/// Pushes the value IncreaseStream returns.
		/// </summary>
		private void BatchBuildMemory(DeviceHelper reasonSet)
		{
			reasonSet.InsertOutline(reasonSet.IncreaseStream());
		}
	}
}
