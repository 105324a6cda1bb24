/*
 * Turns one glyph's byte program into a path scaled down by a divisor taken from the same
 * FunctionSettings source; the program's operand encoding follows Type 1 font charstrings.
 * DetachActivator fetches the bytes, resets the per-glyph state and runs IncreaseStub.
 * IncreaseStub decodes numbers onto one NetworkLayout and sends each operator byte to a handler,
 * which reads values back, may draw on the ExtensibleGraphicPath, and usually clears the values. A
 * second NetworkLayout carries results from ChangeNode to DeleteTemplate. Subroutine and component
 * calls re-enter IncreaseStub with the same layouts and path, guarded by a dictionary of active
 * indexes and a nesting counter.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// An instance keeps state in its fields between glyphs, so DetachActivator resets that state
	/// before each run, and two runs at once on one instance would share these fields.
	/// </summary>
	internal class ComponentManager
	{
		/// <summary>
		/// Indexes of the subroutines DeleteWindow is running now; an index found here is not
		/// entered again, which stops direct or indirect self-calls.
		/// </summary>
		private Dictionary<int, int> parentLine;

		/// <summary>
		/// Nesting depth of LoadPackage calls; component programs run only while this stays below
		/// 8.
		/// </summary>
		private int childLock;

		private byte[] currentUrl;

		/// <summary>
		/// Source of glyph programs (OpenBookmark), subroutines (LoadComponent), component programs
		/// (DisposeRegistry) and the scale divisor (ReplaceBookmark).
		/// </summary>
		private FunctionSettings filterSet;

		/// <summary>
		/// Sixty-four slots written by InsertRegistry and read by ChangeBuilder; indexes outside
		/// 0..63 are ignored by both.
		/// </summary>
		private double[] nextName;

		/// <summary>
		/// Set by ChangeNode index 1 and cleared by index 0; while it is set, the three move
		/// handlers store points in optionsCache instead of moving the path.
		/// </summary>
		private bool nextReason;

		/// <summary>
		/// Up to seven points gathered while nextReason is set; ChangeNode index 0 turns a full set
		/// into two curves.
		/// </summary>
		private PdfPoint[] optionsCache;

		/// <summary>
		/// Slot in optionsCache for the next stored point; ChangeNode index 2 advances it, and
		/// points are stored only while it is 0..6.
		/// </summary>
		private int managerCollection;

		internal ComponentManager(FunctionSettings parentLine)
		{
			filterSet = parentLine;
			currentUrl = new byte[32];
			nextName = new double[64];
			optionsCache = new PdfPoint[7];
			this.parentLine = new Dictionary<int, int>();
		}

		/// <summary>
		/// Builds a GlyphDefinition for glyph code parentLine; codes of 256 or more, and codes with
		/// no program, give an empty definition. The path parameter childLock hides the int field
		/// of the same name, so this.childLock is the nesting counter and childLock is the path.
		/// </summary>
		internal GlyphDefinition DetachActivator(int parentLine, ExtensibleGraphicPath childLock)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			if (parentLine >= 256)
			{
				return glyphDefinition;
			}
			byte[] array = filterSet.OpenBookmark(parentLine);
			if (array != null)
			{
				// Reset before each glyph so guards, nesting depth and flex state left by an
				// earlier glyph, even one cut short, do not carry over.
				this.parentLine.Clear();
				this.childLock = 0;
				nextReason = false;
				managerCollection = 0;
				childLock.TestProcess();
				NetworkLayout parentLine2 = new NetworkLayout();
				NetworkLayout networkLayout = new NetworkLayout();
				// The first layout takes the decoded numbers; the second only receives values
				// pushed by ChangeNode and hands them back through DeleteTemplate.
				IncreaseStub(array, 0, parentLine2, networkLayout, childLock, this.parentLine);
				// Both axes are divided by ReplaceBookmark with no offset, so with a divisor of
				// 1000 a coordinate of 500 becomes 0.5.
				PdfMatrix nextName = new PdfMatrix(1.0 / (double)filterSet.ReplaceBookmark, 0.0, 0.0, 1.0 / (double)filterSet.ReplaceBookmark, 0.0, 0.0);
				childLock.DetachActivator(nextName);
				glyphDefinition.ConnectView.Add(childLock.AddEmulator());
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Walks the bytes once, passing decoded numbers to currentUrl.ReduceOptions and operator
		/// bytes to handlers. Recursion through DeleteWindow and LoadPackage reuses the same
		/// layouts, path and guard dictionary, so values left by a subroutine stay for the caller.
		/// The childLock argument is only passed on to DeleteWindow; the scan always starts at
		/// index 0.
		/// </summary>
		private void IncreaseStub(byte[] parentLine, int childLock, NetworkLayout currentUrl, NetworkLayout filterSet, ExtensibleGraphicPath nextName, Dictionary<int, int> nextReason)
		{
			bool flag = true;
			int num = 0;
			double value = 0.0;
			for (int i = 0; i < parentLine.Length; i++)
			{
				num = parentLine[i];
				// One-byte numbers: 32 gives -107, 139 gives 0, 246 gives 107.
				if (num >= 32 && num <= 246)
				{
					value = num - 139;
					currentUrl.ReduceOptions(value);
					continue;
				}
				if (num >= 247 && num <= 250)
				{
					if (i + 1 < parentLine.Length)
					{
						int num2 = parentLine[i + 1];
						// Two-byte positive numbers: 247 then 0 gives 108; 250 then 255 gives
						// 3*256+255+108 = 1131.
						value = (num - 247) * 256 + num2 + 108;
						currentUrl.ReduceOptions(value);
						i++;
						continue;
					}
					// A missing second byte clears the values and ends decoding of this program.
					currentUrl.DetachActivator();
					break;
				}
				if (num >= 251 && num <= 254)
				{
					if (i + 1 < parentLine.Length)
					{
						int num3 = parentLine[i + 1];
						// Two-byte negative numbers mirror the positive ones: 251 then 0 gives
						// -108, 254 then 255 gives -1131.
						value = -(num - 251) * 256 - num3 - 108;
						currentUrl.ReduceOptions(value);
						i++;
						continue;
					}
					currentUrl.DetachActivator();
					break;
				}
				// Bytes 0 to 31 are operators; the ones with no handler here (0, 2, 15 to 17, 19,
				// 20, 23 to 27, 29) leave the values as they are.
				switch (num)
				{
				case 1:
					AddContext(currentUrl);
					continue;
				case 2:
					continue;
				case 3:
					BuildTemplate(currentUrl);
					continue;
				case 4:
					RegisterAssistant(currentUrl, nextName, ref flag);
					continue;
				case 5:
					CheckNode(currentUrl, nextName);
					continue;
				case 6:
					ViewRegistry(currentUrl, nextName);
					continue;
				case 7:
					ViewPartition(currentUrl, nextName);
					continue;
				case 8:
					JoinTextFile(currentUrl, nextName);
					continue;
				case 9:
					CleanSymbol(currentUrl, nextName);
					continue;
				// Calls a subroutine by the index on top of the values; see DeleteWindow for the
				// guard.
				case 10:
					DeleteWindow(childLock, currentUrl, filterSet, nextName, nextReason);
					continue;
				case 11:
					DisableConfig();
					continue;
				case 12:
					// 12 is a two-byte operator: the next byte picks the handler and is skipped
					// with i++, and second bytes with no handler are skipped without touching the
					// values.
					if (i + 1 < parentLine.Length)
					{
						switch (parentLine[i + 1])
						{
						case 1:
							TestProcess(currentUrl);
							break;
						case 2:
							OpenDrive(currentUrl);
							break;
						case 3:
						case 4:
						case 5:
						case 8:
						case 9:
						case 10:
						case 11:
						case 13:
						case 14:
						case 15:
						case 18:
							break;
						case 6:
							LoadPackage(currentUrl, filterSet, nextName, nextReason);
							break;
						case 7:
							FreeReference(currentUrl, nextName);
							break;
						case 12:
							QuoteSolution(currentUrl);
							break;
						case 16:
							ChangeNode(currentUrl, filterSet, nextName);
							break;
						case 17:
							DeleteTemplate(currentUrl, filterSet);
							break;
						case 33:
							SplitCondition(currentUrl, nextName);
							break;
						}
						i++;
						continue;
					}
					// A 12 that is the last byte only clears the values.
					currentUrl.DetachActivator();
					continue;
				case 13:
					RebuildSymbol(currentUrl, nextName);
					continue;
				case 14:
					RemoveBuilder(currentUrl, nextName);
					continue;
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
				case 18:
					AddContext(currentUrl);
					continue;
				case 21:
					CleanXmlFile(currentUrl, nextName, ref flag);
					continue;
				case 22:
					GenerateAddin(currentUrl, nextName, ref flag);
					continue;
				case 28:
					if (i + 2 < parentLine.Length)
					{
						// Big-endian 16-bit signed value: bytes 0xFF, 0xFE make 65534, which the
						// short cast turns into -2.
						value = (short)((parentLine[i + 1] << 8) + parentLine[i + 2]);
						currentUrl.ReduceOptions(value);
						i += 2;
					}
					else
					{
						// With fewer than two bytes after the 28, the values are cleared and the
						// loop goes on, so any remaining byte is read as its own instruction.
						currentUrl.DetachActivator();
					}
					continue;
				case 30:
					FreeTemplate(currentUrl, nextName);
					continue;
				case 31:
					ListVector(currentUrl, nextName);
					continue;
				}
				if (num == 255)
				{
					if (i + 4 < parentLine.Length)
					{
						// Big-endian 32-bit value: 255 followed by 0, 0, 1, 0 gives 256. Under
						// C#'s default unchecked arithmetic, a first byte of 128 or more shifts
						// into the sign bit and gives a negative value.
						value = (parentLine[i + 1] << 24) + (parentLine[i + 2] << 16) + (parentLine[i + 3] << 8) + parentLine[i + 4];
					}
					else
					{
						currentUrl.DetachActivator();
						continue;
					}
					currentUrl.ReduceOptions(value);
					i += 4;
					continue;
				}
			}
		}

		/// <summary>
		/// Used for bytes 1 and 18: reads two values and clears all of them without drawing.
		/// </summary>
		private void AddContext(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for 12 2: reads six values, draws nothing, then clears.
		/// </summary>
		private void OpenDrive(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 3 and by BatchBuildBitmap and SortConfig: reads two values and clears all
		/// of them.
		/// </summary>
		private void BuildTemplate(NetworkLayout parentLine)
		{
			parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for 12 1; like OpenDrive, it reads six values and draws nothing.
		/// </summary>
		private void TestProcess(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			parentLine.DisposeOutline();
			parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Returns childLock rounded up to whole groups of 8: 1 to 8 give 1, 9 gives 2, and 0 or
		/// less gives 0. The values are cleared in every case, and the two ref flags are never
		/// changed.
		/// </summary>
		private int BatchBuildBitmap(NetworkLayout parentLine, ref int childLock, ref bool currentUrl)
		{
			int result = 0;
			if (parentLine.RegisterMemory > 0)
			{
				BuildTemplate(parentLine);
			}
			if (childLock > 0)
			{
				result = (childLock - 1) / 8 + 1;
			}
			parentLine.DetachActivator();
			return result;
		}

		/// <summary>
		/// Same computation as BatchBuildBitmap: 16 gives 2, 17 gives 3.
		/// </summary>
		private int SortConfig(NetworkLayout parentLine, ref int childLock, ref bool currentUrl)
		{
			int result = 0;
			if (parentLine.RegisterMemory > 0)
			{
				BuildTemplate(parentLine);
			}
			if (childLock > 0)
			{
				result = (childLock - 1) / 8 + 1;
			}
			parentLine.DetachActivator();
			return result;
		}

		/// <summary>
		/// Used for 12 33: reads two values and clears them; the path is not touched.
		/// </summary>
		private void SplitCondition(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 13: drops the first value read and passes the second to the path's
		/// RebuildSymbol as x, with 0 as y.
		/// </summary>
		private void RebuildSymbol(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			childLock.RebuildSymbol(value, 0.0);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for 12 7: of the four values read, the fourth and third go to RebuildSymbol in that
		/// order and the first two are dropped.
		/// </summary>
		private void FreeReference(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			childLock.RebuildSymbol(value3, value2);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 21: the second value read is x and the first is y. While a flex run is
		/// open and the slot is 0..6, the point overwrites that slot; if the slot is outside that
		/// range, the path is moved as usual.
		/// </summary>
		private void CleanXmlFile(NetworkLayout parentLine, ExtensibleGraphicPath childLock, ref bool currentUrl)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			if (nextReason && managerCollection >= 0 && managerCollection < 7)
			{
				optionsCache[managerCollection] = new PdfPoint();
				optionsCache[managerCollection].X = value2;
				optionsCache[managerCollection].Y = value;
			}
			else
			{
				childLock.GenerateAddin(value2, value);
			}
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 22: one value as x with y 0; when cached, x is narrowed to float first.
		/// </summary>
		private void GenerateAddin(NetworkLayout parentLine, ExtensibleGraphicPath childLock, ref bool currentUrl)
		{
			double num = parentLine.DisposeOutline();
			if (nextReason && managerCollection >= 0 && managerCollection < 7)
			{
				optionsCache[managerCollection] = new PdfPoint();
				optionsCache[managerCollection].X = (float)num;
				optionsCache[managerCollection].Y = 0.0;
			}
			else
			{
				childLock.GenerateAddin(num, 0.0);
			}
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 4: one value as y with x 0, cached or applied by the same rule as
		/// CleanXmlFile.
		/// </summary>
		private void RegisterAssistant(NetworkLayout parentLine, ExtensibleGraphicPath childLock, ref bool currentUrl)
		{
			double value = parentLine.DisposeOutline();
			if (nextReason && managerCollection >= 0 && managerCollection < 7)
			{
				optionsCache[managerCollection] = new PdfPoint();
				optionsCache[managerCollection].X = 0.0;
				optionsCache[managerCollection].Y = value;
			}
			else
			{
				childLock.GenerateAddin(0.0, value);
			}
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 5: the second value read is x, the first is y.
		/// </summary>
		private void CheckNode(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			childLock.CheckNode(value2, value);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 6: a line along x only.
		/// </summary>
		private void ViewRegistry(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			childLock.CheckNode(value, 0.0);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 7: a line along y only.
		/// </summary>
		private void ViewPartition(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			childLock.CheckNode(0.0, value);
		}

		/// <summary>
		/// Used for byte 8: the six values go to DisableActivator in the reverse of the order they
		/// were read.
		/// </summary>
		private void JoinTextFile(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			double value5 = parentLine.DisposeOutline();
			double value6 = parentLine.DisposeOutline();
			childLock.DisableActivator(value6, value5, value4, value3, value2, value);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Reads groups of six for curves while RegisterMemory is at least 8, then one last pair
		/// for a line through CheckNode.
		/// </summary>
		private void DisableActivator(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			while (parentLine.RegisterMemory >= 8)
			{
				double value = parentLine.RegisterConnection();
				double value2 = parentLine.RegisterConnection();
				double value3 = parentLine.RegisterConnection();
				double value4 = parentLine.RegisterConnection();
				double value5 = parentLine.RegisterConnection();
				double value6 = parentLine.RegisterConnection();
				childLock.DisableActivator(value, value2, value3, value4, value5, value6);
			}
			double value7 = parentLine.RegisterConnection();
			double value8 = parentLine.RegisterConnection();
			childLock.CheckNode(value7, value8);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// The mirror of DisableActivator: pairs become lines while RegisterMemory is at least 8,
		/// then six values make one final curve.
		/// </summary>
		private void InsertBitmap(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			while (parentLine.RegisterMemory >= 8)
			{
				double value = parentLine.RegisterConnection();
				double value2 = parentLine.RegisterConnection();
				childLock.CheckNode(value, value2);
			}
			double value3 = parentLine.RegisterConnection();
			double value4 = parentLine.RegisterConnection();
			double value5 = parentLine.RegisterConnection();
			double value6 = parentLine.RegisterConnection();
			double value7 = parentLine.RegisterConnection();
			double value8 = parentLine.RegisterConnection();
			childLock.DisableActivator(value3, value4, value5, value6, value7, value8);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// An odd count means a leading value, used as the first argument of the first curve only;
		/// each later group of four gives a curve with 0 as its fifth argument. With 9 values, that
		/// is one leading value and two curves.
		/// </summary>
		private void AddEmulator(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double num = 0.0;
			if (parentLine.RegisterMemory % 2 == 1)
			{
				num = parentLine.RegisterConnection();
			}
			while (parentLine.RegisterMemory >= 4)
			{
				double value = parentLine.RegisterConnection();
				double value2 = parentLine.RegisterConnection();
				double value3 = parentLine.RegisterConnection();
				double value4 = parentLine.RegisterConnection();
				childLock.DisableActivator(num, value, value2, value3, 0.0, value4);
				num = 0.0;
			}
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Like AddEmulator, but the leading value goes in the second argument and each curve gets
		/// 0 as its sixth.
		/// </summary>
		private void JoinImage(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double num = 0.0;
			if (parentLine.RegisterMemory % 2 == 1)
			{
				num = parentLine.RegisterConnection();
			}
			while (parentLine.RegisterMemory >= 4)
			{
				double value = parentLine.RegisterConnection();
				double value2 = parentLine.RegisterConnection();
				double value3 = parentLine.RegisterConnection();
				double value4 = parentLine.RegisterConnection();
				childLock.DisableActivator(value, num, value2, value3, value4, 0.0);
				num = 0.0;
			}
			parentLine.DetachActivator();
		}

		private void FreeTemplate(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			childLock.DisableActivator(0.0, value4, value3, value2, value, 0.0);
			parentLine.DetachActivator();
		}

		private void ListVector(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			childLock.DisableActivator(value4, 0.0, value3, value2, 0.0, value);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Twelve values in order make two curves of six.
		/// </summary>
		private void AddDomain(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.RegisterConnection();
			double value2 = parentLine.RegisterConnection();
			double value3 = parentLine.RegisterConnection();
			double value4 = parentLine.RegisterConnection();
			double value5 = parentLine.RegisterConnection();
			double value6 = parentLine.RegisterConnection();
			childLock.DisableActivator(value, value2, value3, value4, value5, value6);
			value = parentLine.RegisterConnection();
			value2 = parentLine.RegisterConnection();
			value3 = parentLine.RegisterConnection();
			value4 = parentLine.RegisterConnection();
			value5 = parentLine.RegisterConnection();
			value6 = parentLine.RegisterConnection();
			childLock.DisableActivator(value, value2, value3, value4, value5, value6);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Seven values make two curves with 0 as the second and sixth arguments; the second
		/// curve's fourth argument is -value3, which undoes the first curve's value3.
		/// </summary>
		private void DeployIcon(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.RegisterConnection();
			double value2 = parentLine.RegisterConnection();
			double value3 = parentLine.RegisterConnection();
			double value4 = parentLine.RegisterConnection();
			double value5 = parentLine.RegisterConnection();
			double value6 = parentLine.RegisterConnection();
			double value7 = parentLine.RegisterConnection();
			childLock.DisableActivator(value, 0.0, value2, value3, value4, 0.0);
			childLock.DisableActivator(value5, 0.0, value6, -value3, value7, 0.0);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Reads eleven values: five pairs and a final one. If the absolute sum of the pairs' first
		/// members is larger than that of their second members, the last point is (value12, -sumY);
		/// otherwise it is (-sumX, value12). So the other axis ends where it started. Example: pair
		/// sums x 30 and y 5 with a final value of 10 give (10, -5).
		/// </summary>
		private void ListStream(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.RegisterConnection();
			double value2 = parentLine.RegisterConnection();
			double value3 = parentLine.RegisterConnection();
			double value4 = parentLine.RegisterConnection();
			double value5 = parentLine.RegisterConnection();
			double value6 = parentLine.RegisterConnection();
			double value7 = parentLine.RegisterConnection();
			double value8 = parentLine.RegisterConnection();
			double value9 = parentLine.RegisterConnection();
			double value10 = parentLine.RegisterConnection();
			double num = value + value3 + value5 + value7 + value9;
			double value11 = value2 + value4 + value6 + value8 + value10;
			double value12 = parentLine.RegisterConnection();
			double value13 = 0.0;
			double value14 = 0.0;
			if (Math.Abs(num) > Math.Abs(value11))
			{
				value13 = value12;
				value14 = -value11;
			}
			else
			{
				value13 = -num;
				value14 = value12;
			}
			childLock.DisableActivator(value, value2, value3, value4, value5, value6);
			childLock.DisableActivator(value7, value8, value9, value10, value13, value14);
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Nine values make two curves; the last argument, -(value2 + value4 + value8), brings the
		/// net change on that axis back to zero. For example, 2, 3 and 4 give -9.
		/// </summary>
		private void UpdateControl(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			double value = parentLine.RegisterConnection();
			double value2 = parentLine.RegisterConnection();
			double value3 = parentLine.RegisterConnection();
			double value4 = parentLine.RegisterConnection();
			double value5 = parentLine.RegisterConnection();
			double value6 = parentLine.RegisterConnection();
			double value7 = parentLine.RegisterConnection();
			double value8 = parentLine.RegisterConnection();
			double value9 = parentLine.RegisterConnection();
			childLock.DisableActivator(value, value2, value3, value4, value5, 0.0);
			childLock.DisableActivator(value6, 0.0, value7, value8, value9, -(value2 + value4 + value8));
			parentLine.DetachActivator();
		}

		/// <summary>
		/// Used for byte 9: calls the path's DisposeOutline and leaves the values untouched.
		/// </summary>
		private void CleanSymbol(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			childLock.DisposeOutline();
		}

		/// <summary>
		/// Used for byte 14: same call as CleanSymbol; the values are neither read nor cleared.
		/// </summary>
		private void RemoveBuilder(NetworkLayout parentLine, ExtensibleGraphicPath childLock)
		{
			childLock.DisposeOutline();
		}

		/// <summary>
		/// Used for 12 6: runs the component program named by the third value read, applies
		/// FreeReference with the first two values, then runs the program named by the fourth
		/// value. Nothing runs when either program is missing or the depth reaches 8.
		/// </summary>
		private void LoadPackage(NetworkLayout parentLine, NetworkLayout childLock, ExtensibleGraphicPath currentUrl, Dictionary<int, int> filterSet)
		{
			// The counter is raised before the check, so a call that would reach depth 8 is
			// refused.
			this.childLock++;
			if (this.childLock < 8)
			{
				TestDockingPane(parentLine, out var environment, out var environment2, out var currentTool, out var binding);
				if (environment != null && environment2 != null)
				{
					IncreaseStub(environment2, 0, parentLine, childLock, currentUrl, filterSet);
					currentUrl.FreeReference(currentTool, binding);
					IncreaseStub(environment, 0, parentLine, childLock, currentUrl, filterSet);
				}
				this.childLock--;
			}
		}

		/// <summary>
		/// With at least four values, drops values until four remain, then reads the two offsets
		/// and the two component codes in that order. With fewer than four values, the outputs stay
		/// 0 and null.
		/// </summary>
		private void TestDockingPane(NetworkLayout parentLine, out byte[] childLock, out byte[] currentUrl, out double filterSet, out double nextName)
		{
			int num = 0;
			int num2 = 0;
			filterSet = (nextName = 0.0);
			childLock = (currentUrl = null);
			if (parentLine.RegisterMemory >= 4)
			{
				while (parentLine.RegisterMemory >= 5)
				{
					double num3 = parentLine.RegisterConnection();
				}
				filterSet = parentLine.RegisterConnection();
				nextName = parentLine.RegisterConnection();
				num2 = (int)parentLine.RegisterConnection();
				num = (int)parentLine.RegisterConnection();
				currentUrl = this.filterSet.DisposeRegistry(num2);
				childLock = this.filterSet.DisposeRegistry(num);
			}
		}

		private void DisableConfig()
		{
		}

		/// <summary>
		/// Used for byte 10: reads an index and, if it is not already active, marks it, runs its
		/// program with the same layouts, path and start index, then unmarks it. The unmarking lets
		/// later calls that are not nested run the subroutine again; a subroutine 5 that calls 5
		/// runs only once per outer call.
		/// </summary>
		private void DeleteWindow(int parentLine, NetworkLayout childLock, NetworkLayout currentUrl, ExtensibleGraphicPath filterSet, Dictionary<int, int> nextName)
		{
			int num = (int)childLock.DisposeOutline();
			if (!nextName.ContainsKey(num))
			{
				nextName[num] = num;
				byte[] array = this.filterSet.LoadComponent(num);
				if (array != null)
				{
					IncreaseStub(array, parentLine, childLock, currentUrl, filterSet, nextName);
				}
				bool flag = nextName.Remove(num);
			}
		}

		private void ChangeNode(NetworkLayout parentLine, NetworkLayout childLock, ExtensibleGraphicPath currentUrl)
		{
			// Reads an index and a count, then picks the action by index: 0 closes a flex run, 1
			// opens one, 2 advances the slot, 3 pushes 3 onto the second layout. Any other index
			// does nothing more.
			int num = (int)parentLine.DisposeOutline();
			double num2 = parentLine.DisposeOutline();
			switch (num)
			{
			case 0:
			{
				// Three more values are read; the first two are pushed onto the second layout
				// after any curves are drawn, and the third is dropped.
				int num3 = (int)parentLine.DisposeOutline();
				int num4 = (int)parentLine.DisposeOutline();
				parentLine.DisposeOutline();
				// Curves are drawn only for a complete run of seven points; with fewer, the cached
				// points are simply dropped.
				if (managerCollection == 7)
				{
					double x = optionsCache[0].X;
					double y = optionsCache[0].Y;
					// The first curve starts from optionsCache[0] plus optionsCache[1], so (10, 0)
					// and (5, 2) give (15, 2); the other five points are used as stored.
					double x2 = x + optionsCache[1].X;
					double y2 = y + optionsCache[1].Y;
					double x3 = optionsCache[2].X;
					double y3 = optionsCache[2].Y;
					double x4 = optionsCache[3].X;
					double y4 = optionsCache[3].Y;
					currentUrl.DisableActivator(x2, y2, x3, y3, x4, y4);
					x2 = optionsCache[4].X;
					y2 = optionsCache[4].Y;
					x3 = optionsCache[5].X;
					y3 = optionsCache[5].Y;
					x4 = optionsCache[6].X;
					y4 = optionsCache[6].Y;
					currentUrl.DisableActivator(x2, y2, x3, y3, x4, y4);
				}
				// Flag and slot are reset even when no curves were drawn, so the next run starts
				// from slot 0.
				nextReason = false;
				managerCollection = 0;
				childLock.ReduceOptions(num3);
				childLock.ReduceOptions(num4);
				break;
			}
			case 1:
				nextReason = true;
				managerCollection = 0;
				break;
			case 2:
				managerCollection++;
				break;
			case 3:
				childLock.ReduceOptions(3.0);
				break;
			}
		}

		/// <summary>
		/// Used for 12 17: moves one value from the second layout to the first, or pushes 0 when
		/// the second is empty, so a following instruction always finds a value.
		/// </summary>
		private void DeleteTemplate(NetworkLayout parentLine, NetworkLayout childLock)
		{
			if (childLock.RegisterMemory > 0)
			{
				double value = childLock.DisposeOutline();
				parentLine.ReduceOptions(value);
			}
			else
			{
				parentLine.ReduceOptions(0.0);
			}
		}

		/// <summary>
		/// Pushes 1 only when both values read are nonzero, otherwise 0.
		/// </summary>
		private void DisposePath(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			double num2 = parentLine.DisposeOutline();
			if (num2 != 0.0 && num != 0.0)
			{
				parentLine.ReduceOptions(1.0);
			}
			else
			{
				parentLine.ReduceOptions(0.0);
			}
		}

		/// <summary>
		/// Pushes 0 only when both values read are zero, otherwise 1.
		/// </summary>
		private void SaveDirectory(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			double num2 = parentLine.DisposeOutline();
			if (num2 == 0.0 && num == 0.0)
			{
				parentLine.ReduceOptions(0.0);
			}
			else
			{
				parentLine.ReduceOptions(1.0);
			}
		}

		/// <summary>
		/// Pushes 1 for a zero value and 0 for any other.
		/// </summary>
		private void FindXmlFile(NetworkLayout parentLine)
		{
			if (parentLine.DisposeOutline() != 0.0)
			{
				parentLine.ReduceOptions(0.0);
			}
			else
			{
				parentLine.ReduceOptions(1.0);
			}
		}

		/// <summary>
		/// Pushes 1 when the two values read are exactly equal as doubles, otherwise 0.
		/// </summary>
		private void TestXmlFile(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			if (parentLine.DisposeOutline() == num)
			{
				parentLine.ReduceOptions(1.0);
			}
			else
			{
				parentLine.ReduceOptions(0.0);
			}
		}

		/// <summary>
		/// Of four values read, pushes the fourth if the second is at most the first, else the
		/// third; reads 5, 3, 7, 9 push 9 because 3 &lt;= 5.
		/// </summary>
		private void OrderComponent(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			double value3 = parentLine.DisposeOutline();
			double value4 = parentLine.DisposeOutline();
			if (value2 <= value)
			{
				parentLine.ReduceOptions(value4);
			}
			else
			{
				parentLine.ReduceOptions(value3);
			}
		}

		/// <summary>
		/// The first value read, truncated by the int cast, is the slot and the second is the value
		/// to store; an index out of range drops both.
		/// </summary>
		private void InsertRegistry(NetworkLayout parentLine)
		{
			int num = (int)parentLine.DisposeOutline();
			double num2 = parentLine.DisposeOutline();
			if (num >= 0 && num < nextName.Length)
			{
				nextName[num] = num2;
			}
		}

		/// <summary>
		/// An index out of range pushes nothing, so the value count drops by one.
		/// </summary>
		private void ChangeBuilder(NetworkLayout parentLine)
		{
			int num = (int)parentLine.DisposeOutline();
			if (num >= 0 && num < nextName.Length)
			{
				parentLine.ReduceOptions(nextName[num]);
			}
		}

		private void EnableDirectory(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			parentLine.ReduceOptions(Math.Abs(value));
		}

		/// <summary>
		/// Pushes the sum of the two values read.
		/// </summary>
		private void SearchForm(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			parentLine.ReduceOptions(value2 + value);
		}

		/// <summary>
		/// Pushes the second value read minus the first: reads 3 then 10 push 7.
		/// </summary>
		private void RemoveImage(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			parentLine.ReduceOptions(value2 - value);
		}

		/// <summary>
		/// Used for 12 12: pushes the second value read divided by the first, so reads 4 then 10
		/// push 2.5; a zero divisor pushes 0 instead.
		/// </summary>
		private void QuoteSolution(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			if (num == 0.0)
			{
				parentLine.ReduceOptions(0.0);
			}
			else
			{
				parentLine.ReduceOptions(value / num);
			}
		}

		private void BuildStore(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			parentLine.ReduceOptions(-value);
		}

		/// <summary>
		/// Pushes a value in (0, 1]: NextDouble's result is narrowed to float, and an exact 0
		/// becomes 1. A new Random is created on every call.
		/// </summary>
		private void NavigateBookmark(NetworkLayout parentLine)
		{
			Random random = new Random();
			double num = (float)random.NextDouble();
			if (num == 0.0)
			{
				num = 1.0;
			}
			parentLine.ReduceOptions(num);
		}

		private void EnableVector(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			double value = parentLine.DisposeOutline();
			parentLine.ReduceOptions(value * num);
		}

		/// <summary>
		/// Negative input is treated as 0, so the pushed square root is never NaN; the result is
		/// narrowed to float.
		/// </summary>
		private void DisconnectNetwork(NetworkLayout parentLine)
		{
			double num = parentLine.DisposeOutline();
			if (num < 0.0)
			{
				num = 0.0;
			}
			parentLine.ReduceOptions((float)Math.Sqrt(num));
		}

		/// <summary>
		/// Reads one value and discards it.
		/// </summary>
		private void CloneServer(NetworkLayout parentLine)
		{
			parentLine.DisposeOutline();
		}

		/// <summary>
		/// Pushes the two values back in the order they were read.
		/// </summary>
		private void SplitTreeNode(NetworkLayout parentLine)
		{
			double value = parentLine.DisposeOutline();
			double value2 = parentLine.DisposeOutline();
			parentLine.ReduceOptions(value);
			parentLine.ReduceOptions(value2);
		}

		/// <summary>
		/// Reads an index n and pushes the entry at RegisterMemory - n - 1; an n out of range
		/// becomes 0. With 5 values left and n = 1, entry 3 is pushed.
		/// </summary>
		private void EditDisk(NetworkLayout parentLine)
		{
			int num = (int)parentLine.DisposeOutline();
			if (num < 0 || num >= parentLine.RegisterMemory)
			{
				num = 0;
			}
			parentLine.ReduceOptions(parentLine[parentLine.RegisterMemory - num - 1]);
		}

		/// <summary>
		/// Reads num then num2 and passes (num2, num) to AddContext only when num2 is positive;
		/// otherwise both are dropped.
		/// </summary>
		private void RemoveConnection(NetworkLayout parentLine)
		{
			int num = (int)parentLine.DisposeOutline();
			int num2 = (int)parentLine.DisposeOutline();
			if (num2 > 0)
			{
				parentLine.AddContext(num2, num);
			}
		}

		private void JoinDatabase(NetworkLayout parentLine)
		{
			parentLine.ReduceOptions(parentLine.OpenCondition());
		}
	}
}
