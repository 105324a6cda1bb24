/*
 * Turns a byte program, fetched from a ConnectionSet by glyph index, into drawing calls on an
 * ExtensibleGraphicPath and returns the resulting path inside a GlyphDefinition. RegisterQueue
 * resets the per-glyph state, runs ProcessBuilder over the bytes, then hands the path a scale
 * matrix built from ConnectLine before collecting it. ProcessBuilder walks the bytes one at a
 * time. Bytes 28 and 32 to 255 decode numbers into a DirectoryDictionary of operands. The other
 * bytes pick handlers that read those operands and draw, or that decode further byte programs from
 * the same ConnectionSet into the same holders and path. The handlers share a recursion guard, a
 * nesting counter and a seven-point capture buffer kept in fields, and RegisterQueue clears these
 * at the start of each glyph.
 */
namespace SeldaZo
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Graphics;
	
	
	/// <summary>
	/// Holds per-glyph decode state in fields; build it with the ConnectionSet that supplies the
	/// glyph programs and the subroutine programs.
	/// </summary>
	internal class BitmapOptions
	{
		/// <summary>
		/// Ids of subroutines that OrderEmulator is expanding right now. ProcessBuilder receives
		/// this dictionary and passes it down, so a subroutine that reaches its own id again,
		/// directly or through others, is skipped instead of recursing.
		/// </summary>
		private Dictionary<int, int> userDataAvailable;
		/// <summary>
		/// Nesting depth of UncheckSymbol calls. RegisterQueue resets it to 0 before each glyph,
		/// and once it reaches 8 UncheckSymbol returns without decoding.
		/// </summary>
		private int userDataInitialized;
		private byte[] valuesAvailable;
		/// <summary>
		/// Source of every byte program: GeneratePane by glyph index, UncheckSolution by subroutine
		/// id, and FreeContext by the codes that UncheckSymbol reads. Its ConnectLine sets the
		/// output scale.
		/// </summary>
		private ConnectionSet colorHandle;
		/// <summary>
		/// A 64-slot store written by EnableTreeNode and read by TestMemory; both ignore indexes
		/// outside 0..63.
		/// </summary>
		private double[] timerDisposed;
		/// <summary>
		/// While true, the one-value and two-value point handlers record into rootHandler instead
		/// of calling the path. RemoveResource selector 1 sets it, and selector 0 or a new glyph
		/// clears it.
		/// </summary>
		private bool activePath = false;
		/// <summary>
		/// Seven captured points, each written at slot urlMap. RemoveResource selector 0 turns them
		/// into two IncreaseFunction segments, but only once urlMap has reached 7.
		/// </summary>
		private PdfPoint[] rootHandler;
		/// <summary>
		/// Current capture slot, advanced by RemoveResource selector 2; points are stored only
		/// while it lies in 0..6.
		/// </summary>
		private int urlMap;
		
		/// <summary>
		/// Keeps the ConnectionSet and allocates fixed-size buffers; the capture array has exactly
		/// the seven slots that RemoveResource reads back.
		/// </summary>
		internal BitmapOptions(ConnectionSet userDataAvailable)
		{
			this.colorHandle = userDataAvailable;
			this.valuesAvailable = new byte[32];
			this.timerDisposed = new double[64];
			this.rootHandler = new PdfPoint[7];
			this.userDataAvailable = new Dictionary<int, int>();
		}
		
		/// <summary>
		/// An index of 256 or more returns an empty GlyphDefinition without asking the
		/// ConnectionSet, and so does a null byte program; otherwise the definition receives the
		/// single path decoded from the program.
		/// </summary>
		internal GlyphDefinition RegisterQueue(int userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			GlyphDefinition resultOption = new GlyphDefinition();
			
			if (userDataAvailable >= 256)
			{
				return resultOption;
			}
			
			byte[] resultBuilder = this.colorHandle.GeneratePane(userDataAvailable);
			if (resultBuilder != null)
			{
				// The fields persist across calls, so the recursion guard, the nesting counter and
				// the capture state are cleared here. Without this, a capture mode left on by the
				// previous glyph would swallow the first points of this one.
				this.userDataAvailable.Clear();
				this.userDataInitialized = 0;
				this.activePath = false;
				this.urlMap = 0;
				userDataInitialized.UncheckStore();
				// Each glyph gets two fresh holders. The first receives decoded numbers and feeds
				// the handlers; the second carries values that RemoveResource selectors 0 and 3
				// leave behind for QuoteBitmap to bring back.
				DirectoryDictionary resultTree = new DirectoryDictionary();
				DirectoryDictionary resultDynamicUri = new DirectoryDictionary();
				this.ProcessBuilder(resultBuilder, 0, resultTree, resultDynamicUri, userDataInitialized, this.userDataAvailable);
				// Both scale entries are 1/ConnectLine, for example 0.001 when ConnectLine is
				// 1000. The matrix reaches the path only after decoding, so the handlers pass
				// unscaled values.
				PdfMatrix resultTable = new PdfMatrix(1d / this.colorHandle.ConnectLine, 0, 0, 1d / this.colorHandle.ConnectLine, 0, 0);
				userDataInitialized.RegisterQueue(resultTable);
				resultOption.CloneMenu.Add(userDataInitialized.InsertAction());
			}
			return resultOption;
		}
		
		/// <summary>
		/// Decodes one byte program into the shared holders and path. The loop index starts at 0
		/// whatever the second argument is; that argument is only passed on to OrderEmulator.
		/// Multi-byte numbers and two-byte operators move the index past the bytes they consume, so
		/// an operand byte is read as an opcode only when a program is truncated.
		/// </summary>
		private void ProcessBuilder(byte[] userDataAvailable, int userDataInitialized, DirectoryDictionary valuesAvailable, DirectoryDictionary colorHandle, ExtensibleGraphicPath timerDisposed, Dictionary<int, int> activePath)
		{
			bool resultClick = true;
			int resultCanvas = 0;
			double resultCommandCenter = 0;
			
			for (int resultPadding = 0; resultPadding < userDataAvailable.Length; resultPadding++)
			{
				resultCanvas = userDataAvailable[resultPadding];
				
				// One-byte numbers are the byte minus 139: 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (resultCanvas >= 32 && resultCanvas <= 246)
				{
					resultCommandCenter = resultCanvas - 139;
					valuesAvailable.EnableNetwork(resultCommandCenter);
					continue;
				}
				else if (resultCanvas >= 247 && resultCanvas <= 250)
				{
					// Two-byte positive numbers cover 108 to 1131. Lead byte 247 with 0 gives 108;
					// lead 250 with 255 gives 3*256+255+108 = 1131. A lead byte with nothing after
					// it clears the operands and stops decoding this program.
					if (resultPadding + 1 < userDataAvailable.Length)
					{
						int resultFormatter = userDataAvailable[resultPadding + 1];
						resultCommandCenter = ((resultCanvas - 247) * 256) + resultFormatter + 108;
						valuesAvailable.EnableNetwork(resultCommandCenter);
						resultPadding++;
						continue;
					}
					else
					{
						valuesAvailable.ProcessBuilder();
						return;
					}
				}
				else if (resultCanvas >= 251 && resultCanvas <= 254)
				{
					// This mirrors the positive range: lead 251 with 0 gives -108, and lead 254
					// with 255 gives -1131. A truncated pair again clears the operands and ends
					// this program.
					if (resultPadding + 1 < userDataAvailable.Length)
					{
						int resultTitle = userDataAvailable[resultPadding + 1];
						resultCommandCenter = -(resultCanvas - 251) * 256 - resultTitle - 108;
						valuesAvailable.EnableNetwork(resultCommandCenter);
						resultPadding++;
						continue;
					}
					else
					{
						valuesAvailable.ProcessBuilder();
						return;
					}
				}
				else
				{
					switch (resultCanvas)
					{
						// These codes are skipped without touching the operands. Byte 0 has no
						// case and is passed over the same way.
						case 2:
							continue;
						case 15:
							continue;
						case 16:
							continue;
						case 17:
							continue;
						case 19:
							continue;
						case 20:
							continue;
						case 23:
							continue;
						case 24:
							continue;
						case 25:
							continue;
						case 26:
							continue;
						case 27:
							continue;
						case 29:
							continue;
						case 255:
							// The four following bytes form a big-endian int: 0,1,0,0 gives 65536.
							// The sum is computed in int, so a first byte of 128 or more yields a
							// negative value. If too few bytes remain, the operands are cleared
							// and the remaining bytes are then decoded as ordinary bytes.
							if (resultPadding + 4 < userDataAvailable.Length)
							{
								resultCommandCenter = (userDataAvailable[resultPadding + 1] << 24) + (userDataAvailable[resultPadding + 2] << 16) + (userDataAvailable[resultPadding + 3] << 8) + userDataAvailable[resultPadding + 4];
							}
							else
							{
								valuesAvailable.ProcessBuilder();
								continue;
							}
							
							valuesAvailable.EnableNetwork(resultCommandCenter);
							resultPadding += 4;
							continue;
						case 28:
							// The two following bytes form a signed 16-bit value through the short
							// cast: 0x01,0x00 gives 256 and 0xFF,0xFE gives -2. If fewer remain,
							// the operands are cleared and decoding moves on.
							if (resultPadding + 2 < userDataAvailable.Length)
							{
								resultCommandCenter = (short)((userDataAvailable[resultPadding + 1] << 8) + userDataAvailable[resultPadding + 2]);
								valuesAvailable.EnableNetwork(resultCommandCenter);
								resultPadding += 2;
								continue;
							}
							else
							{
								valuesAvailable.ProcessBuilder();
								continue;
							}
						// Reads two operands and clears the holder without any path call; code 18
						// does the same.
						case 1:
							this.JoinReference(valuesAvailable);
							continue;
						case 3:
							this.EnableMethod(valuesAvailable);
							continue;
						// One operand becomes the point (0, v). It is recorded in capture mode or
						// sent to the path's TestContext otherwise.
						case 4:
							this.PrintToolbar(valuesAvailable, timerDisposed, ref resultClick);
							continue;
						case 5:
							this.SortAction(valuesAvailable, timerDisposed);
							continue;
						case 6:
							this.ReplaceBuilder(valuesAvailable, timerDisposed);
							continue;
						case 7:
							this.FormatQueue(valuesAvailable, timerDisposed);
							continue;
						case 8:
							this.SortPackage(valuesAvailable, timerDisposed);
							continue;
						case 9:
							this.HideServer(valuesAvailable, timerDisposed);
							continue;
						// Subroutine call. OrderEmulator reads the id from the operands and
						// decodes the fetched program into the same holders and path, so operands
						// left on the holder stay visible inside it.
						case 10:
							this.OrderEmulator(userDataInitialized, valuesAvailable, colorHandle, timerDisposed, activePath);
							continue;
						// Has no effect; nothing is read or cleared.
						case 11:
							this.DeleteBookmark();
							continue;
						// The next byte picks the handler and is consumed even when no case
						// matches, so an unknown second byte makes the pair a two-byte no-op.
						case 12:
							if (resultPadding + 1 < userDataAvailable.Length)
							{
								switch (userDataAvailable[resultPadding + 1])
								{
									case 1:
										this.UncheckStore(valuesAvailable);
										break;
									case 2:
										this.OpenAddin(valuesAvailable);
										break;
									// Decodes two further programs chosen by operand codes; see
									// UncheckSymbol.
									case 6:
										this.UncheckSymbol(valuesAvailable, colorHandle, timerDisposed, activePath);
										break;
									case 7:
										this.PrintPage(valuesAvailable, timerDisposed);
										break;
									case 12:
										this.EnableGroup(valuesAvailable);
										break;
									case 16:
										this.RemoveResource(valuesAvailable, colorHandle, timerDisposed);
										break;
									// Moves one value from the second holder onto the operands, or
									// pushes 0 when the second holder is empty.
									case 17:
										this.QuoteBitmap(valuesAvailable, colorHandle);
										break;
									case 33:
										this.DisposePane(valuesAvailable, timerDisposed);
										break;
								}
								
								resultPadding++;
								continue;
							}
							else
							{
								valuesAvailable.ProcessBuilder();
								continue;
							}
						case 13:
							this.SortEditor(valuesAvailable, timerDisposed);
							continue;
						case 14:
							this.ChangeFunction(valuesAvailable, timerDisposed);
							continue;
						case 18:
							this.JoinReference(valuesAvailable);
							continue;
						// Code 21 takes two operands as a point and code 22 takes one as the first
						// coordinate; together with code 4 above, all three honour capture mode.
						case 21:
							this.UncheckDatabase(valuesAvailable, timerDisposed, ref resultClick);
							continue;
						case 22:
							this.TestContext(valuesAvailable, timerDisposed, ref resultClick);
							continue;
						case 30:
							this.SortTextFile(valuesAvailable, timerDisposed);
							continue;
						case 31:
							this.TestPackage(valuesAvailable, timerDisposed);
							continue;
					}
				}
			}
		}
		
		private void JoinReference(DirectoryDictionary userDataAvailable)
		{
			userDataAvailable.LoadDomain();
			double resultInput = userDataAvailable.LoadDomain();
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Reached through code 12 then 2; it reads six operands and clears the holder without
		/// drawing.
		/// </summary>
		private void OpenAddin(DirectoryDictionary userDataAvailable)
		{
			userDataAvailable.LoadDomain();
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			double resultUnparsed = userDataAvailable.LoadDomain();
			double resultStartline = userDataAvailable.LoadDomain();
			double resultEndline = userDataAvailable.LoadDomain();
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Reads two operands and clears the holder. ReplaceForm and InsertForm also call it when
		/// the holder is not empty.
		/// </summary>
		private void EnableMethod(DirectoryDictionary userDataAvailable)
		{
			userDataAvailable.LoadDomain();
			userDataAvailable.LoadDomain();
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Reached through code 12 then 1; six reads and a clear, and none of the values reach the
		/// path.
		/// </summary>
		private void UncheckStore(DirectoryDictionary userDataAvailable)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			userDataAvailable.LoadDomain();
			double resultBottom = userDataAvailable.LoadDomain();
			userDataAvailable.LoadDomain();
			double resultElement = userDataAvailable.LoadDomain();
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Returns the count argument rounded up to whole groups of 8: 1..8 give 1, 9 gives 2, and
		/// 0 or less gives 0. If operands are present, EnableMethod consumes some of them first,
		/// and the holder is cleared before returning.
		/// </summary>
		private int ReplaceForm(DirectoryDictionary userDataAvailable, ref int userDataInitialized, ref bool valuesAvailable)
		{
			int userDataInitialized1 = 0;
			if (userDataAvailable.FindView > 0)
			{
				this.EnableMethod(userDataAvailable);
			}
			if (userDataInitialized > 0)
			{
				userDataInitialized1 = ((userDataInitialized - 1) / 8) + 1;
			}
			userDataAvailable.ProcessBuilder();
			return userDataInitialized1;
		}
		
		/// <summary>
		/// Same computation as ReplaceForm; for example 17 gives (16/8)+1 = 3.
		/// </summary>
		private int InsertForm(DirectoryDictionary userDataAvailable, ref int userDataInitialized, ref bool valuesAvailable)
		{
			int userDataInitialized1 = 0;
			if (userDataAvailable.FindView > 0)
			{
				this.EnableMethod(userDataAvailable);
			}
			if (userDataInitialized > 0)
			{
				userDataInitialized1 = ((userDataInitialized - 1) / 8) + 1;
			}
			userDataAvailable.ProcessBuilder();
			return userDataInitialized1;
		}
		
		/// <summary>
		/// Reached through code 12 then 33; two reads and a clear, with no drawing.
		/// </summary>
		private void DisposePane(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// The first value read is discarded. The second is passed as the first argument of the
		/// path's SortEditor, with 0 as the second.
		/// </summary>
		private void SortEditor(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultOutput = userDataAvailable.LoadDomain();
			double resultInput = userDataAvailable.LoadDomain();
			userDataInitialized.SortEditor(resultInput, 0);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Reached through code 12 then 7. Of four reads, the first two are dropped, and the last
		/// two go to SortEditor in reverse reading order (fourth, third).
		/// </summary>
		private void PrintPage(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultUsageHttp = userDataAvailable.LoadDomain();
			userDataAvailable.LoadDomain();
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			userDataInitialized.SortEditor(resultOutput, resultInput);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// The two reads form a point whose X is the second value read and whose Y is the first. In
		/// capture mode with urlMap in 0..6 the point replaces that slot; otherwise it goes to the
		/// path's TestContext.
		/// </summary>
		private void UncheckDatabase(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized, ref bool valuesAvailable)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			
			if (this.activePath && this.urlMap >= 0 && this.urlMap < 7)
			{
				this.rootHandler[this.urlMap] = new PdfPoint();
				this.rootHandler[this.urlMap].X = resultOutput;
				this.rootHandler[this.urlMap].Y = resultInput;
			}
			else
			{
				userDataInitialized.TestContext(resultOutput, resultInput);
			}
			
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// One value becomes (v, 0). In capture mode the X is narrowed through float before
		/// storage, so it keeps about seven significant digits.
		/// </summary>
		private void TestContext(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized, ref bool valuesAvailable)
		{
			double resultInput = userDataAvailable.LoadDomain();
			
			if (this.activePath && this.urlMap >= 0 && this.urlMap < 7)
			{
				this.rootHandler[this.urlMap] = new PdfPoint();
				this.rootHandler[this.urlMap].X = (float)resultInput;
				this.rootHandler[this.urlMap].Y = 0;
			}
			else
			{
				userDataInitialized.TestContext(resultInput, 0);
			}
			
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// One value becomes (0, v), captured or sent to TestContext like the two-value form.
		/// </summary>
		private void PrintToolbar(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized, ref bool valuesAvailable)
		{
			double resultInput = userDataAvailable.LoadDomain();
			
			if (this.activePath && this.urlMap >= 0 && this.urlMap < 7)
			{
				this.rootHandler[this.urlMap] = new PdfPoint();
				this.rootHandler[this.urlMap].X = 0;
				this.rootHandler[this.urlMap].Y = resultInput;
			}
			else
			{
				userDataInitialized.TestContext(0, resultInput);
			}
			
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// The two reads go to the path's SortAction in reverse reading order.
		/// </summary>
		private void SortAction(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			userDataInitialized.SortAction(resultOutput, resultInput);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// One value is sent to SortAction as (v, 0).
		/// </summary>
		private void ReplaceBuilder(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			userDataInitialized.SortAction(resultInput, 0);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// One value is sent to SortAction as (0, v); the holder is left as it is after the read.
		/// </summary>
		private void FormatQueue(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			userDataInitialized.SortAction(0, resultInput);
		}
		
		/// <summary>
		/// Six reads are passed to IncreaseFunction in reverse reading order: the sixth value read
		/// comes first and the first comes last.
		/// </summary>
		private void SortPackage(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			double resultUnparsed = userDataAvailable.LoadDomain();
			double resultStartline = userDataAvailable.LoadDomain();
			double resultEndline = userDataAvailable.LoadDomain();
			double resultBottom = userDataAvailable.LoadDomain();
			userDataInitialized.IncreaseFunction(resultBottom, resultEndline, resultStartline, resultUnparsed, resultOutput, resultInput);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Drains the holder with RegisterQueue. While 8 or more values remain, six go to each
		/// IncreaseFunction segment; then two go to a SortAction. The loop ends only if each
		/// RegisterQueue lowers FindView. With 8 values this gives one segment, then the last two.
		/// </summary>
		private void IncreaseFunction(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			while (userDataAvailable.FindView >= 8)
			{
				double input = userDataAvailable.RegisterQueue();
				double output = userDataAvailable.RegisterQueue();
				double unparsedLine = userDataAvailable.RegisterQueue();
				double startline = userDataAvailable.RegisterQueue();
				double endline = userDataAvailable.RegisterQueue();
				double element = userDataAvailable.RegisterQueue();
				userDataInitialized.IncreaseFunction(input, output, unparsedLine, startline, endline, element);
			}
			
			double resultInput = userDataAvailable.RegisterQueue();
			double resultOutput = userDataAvailable.RegisterQueue();
			userDataInitialized.SortAction(resultInput, resultOutput);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// The reverse layout of IncreaseFunction: pairs go to SortAction while 8 or more remain,
		/// then a final six-value segment. With 10 values this gives two pairs, then six.
		/// </summary>
		private void BuildBuilder(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			while (userDataAvailable.FindView >= 8)
			{
				double input = userDataAvailable.RegisterQueue();
				double output = userDataAvailable.RegisterQueue();
				userDataInitialized.SortAction(input, output);
			}
			
			double resultInput = userDataAvailable.RegisterQueue();
			double resultOutput = userDataAvailable.RegisterQueue();
			double resultUnparsed = userDataAvailable.RegisterQueue();
			double resultStartline = userDataAvailable.RegisterQueue();
			double resultEndline = userDataAvailable.RegisterQueue();
			double resultBottom = userDataAvailable.RegisterQueue();
			userDataInitialized.IncreaseFunction(resultInput, resultOutput, resultUnparsed, resultStartline, resultEndline, resultBottom);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// An odd count means an extra leading value h, used as the first argument of the first
		/// segment only. Each following group of four becomes a segment with 0 in the fifth slot.
		/// With 5 values the result is one segment (h, a, b, c, 0, d).
		/// </summary>
		private void InsertAction(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double header = 0;
			
			if (userDataAvailable.FindView % 2 == 1)
			{
				header = userDataAvailable.RegisterQueue();
			}
			
			while (userDataAvailable.FindView >= 4)
			{
				double output = userDataAvailable.RegisterQueue();
				double unparsedLine = userDataAvailable.RegisterQueue();
				double startline = userDataAvailable.RegisterQueue();
				double endline = userDataAvailable.RegisterQueue();
				userDataInitialized.IncreaseFunction(header, output, unparsedLine, startline, 0, endline);
				header = 0;
			}
			
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Works like InsertAction, but the leading odd value lands in the second argument and the
		/// 0 in the sixth: (a, h, b, c, d, 0).
		/// </summary>
		private void CloneNetwork(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double input = 0;
			
			if (userDataAvailable.FindView % 2 == 1)
			{
				input = userDataAvailable.RegisterQueue();
			}
			
			while (userDataAvailable.FindView >= 4)
			{
				double output = userDataAvailable.RegisterQueue();
				double unparsedLine = userDataAvailable.RegisterQueue();
				double startline = userDataAvailable.RegisterQueue();
				double endline = userDataAvailable.RegisterQueue();
				userDataInitialized.IncreaseFunction(output, input, unparsedLine, startline, endline, 0);
				input = 0;
			}
			
			userDataAvailable.ProcessBuilder();
		}
		
		private void SortTextFile(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			double resultUnparsed = userDataAvailable.LoadDomain();
			double resultStartline = userDataAvailable.LoadDomain();
			userDataInitialized.IncreaseFunction(0, resultStartline, resultUnparsed, resultOutput, resultInput, 0);
			userDataAvailable.ProcessBuilder();
		}
		
		private void TestPackage(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double resultInput = userDataAvailable.LoadDomain();
			double resultOutput = userDataAvailable.LoadDomain();
			double resultUnparsed = userDataAvailable.LoadDomain();
			double resultStartline = userDataAvailable.LoadDomain();
			userDataInitialized.IncreaseFunction(resultStartline, 0, resultUnparsed, resultOutput, 0, resultInput);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Makes exactly twelve reads as two consecutive six-value segments, then clears the
		/// holder; it does not check FindView.
		/// </summary>
		private void DeployTreeNode(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double input;
			double output;
			double unparsedLine;
			double startline;
			double endline;
			double bottom;
			
			input = userDataAvailable.RegisterQueue();
			output = userDataAvailable.RegisterQueue();
			unparsedLine = userDataAvailable.RegisterQueue();
			startline = userDataAvailable.RegisterQueue();
			endline = userDataAvailable.RegisterQueue();
			bottom = userDataAvailable.RegisterQueue();
			userDataInitialized.IncreaseFunction(input, output, unparsedLine, startline, endline, bottom);
			input = userDataAvailable.RegisterQueue();
			output = userDataAvailable.RegisterQueue();
			unparsedLine = userDataAvailable.RegisterQueue();
			startline = userDataAvailable.RegisterQueue();
			endline = userDataAvailable.RegisterQueue();
			bottom = userDataAvailable.RegisterQueue();
			userDataInitialized.IncreaseFunction(input, output, unparsedLine, startline, endline, bottom);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Seven reads are spread over two segments with zeros filling the gaps: (s1, 0, t1, s2,
		/// t2, 0), then (s3, 0, t3, 0, f, 0).
		/// </summary>
		private void RebuildPartition(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double firstSource = userDataAvailable.RegisterQueue();
			double firstTarget = userDataAvailable.RegisterQueue();
			double secondSource = userDataAvailable.RegisterQueue();
			double secondTarget = userDataAvailable.RegisterQueue();
			double thirdSource = userDataAvailable.RegisterQueue();
			double thirdTarget = userDataAvailable.RegisterQueue();
			double finalPosition = userDataAvailable.RegisterQueue();
			userDataInitialized.IncreaseFunction(firstSource, 0, firstTarget, secondSource, secondTarget, 0);
			userDataInitialized.IncreaseFunction(thirdSource, 0, thirdTarget, 0, finalPosition, 0);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Ten reads form five pairs, followed by one final value. The final value becomes the
		/// fifth argument of the second segment when the first members sum to more in absolute
		/// value than the second members; otherwise it becomes the sixth. Sums of 10 and -3 pick
		/// the fifth, and equal magnitudes pick the sixth.
		/// </summary>
		private void UncheckAddin(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double firstSource = userDataAvailable.RegisterQueue();
			double firstTarget = userDataAvailable.RegisterQueue();
			double secondSource = userDataAvailable.RegisterQueue();
			double secondTarget = userDataAvailable.RegisterQueue();
			double thirdSource = userDataAvailable.RegisterQueue();
			double thirdTarget = userDataAvailable.RegisterQueue();
			double fourthSource = userDataAvailable.RegisterQueue();
			double fourthTarget = userDataAvailable.RegisterQueue();
			double fifthSource = userDataAvailable.RegisterQueue();
			double fifthTarget = userDataAvailable.RegisterQueue();
			double sumX = firstSource + secondSource + thirdSource + fourthSource + fifthSource;
			double sumY = firstTarget + secondTarget + thirdTarget + fourthTarget + fifthTarget;
			double translationOffset = userDataAvailable.RegisterQueue();
			double normalizedOffsetX = 0;
			double normalizedOffsetY = 0;
			
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				normalizedOffsetX = translationOffset;
			}
			else
			{
				normalizedOffsetY = translationOffset;
			}
			
			userDataInitialized.IncreaseFunction(firstSource, firstTarget, secondSource, secondTarget, thirdSource, thirdTarget);
			userDataInitialized.IncreaseFunction(fourthSource, fourthTarget, fifthSource, fifthTarget, normalizedOffsetX, normalizedOffsetY);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Nine reads over two segments. The third pair's second member starts the second segment,
		/// and zeros fill the sixth slots and the second slot of the second segment.
		/// </summary>
		private void OpenMenu(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			double firstSource = userDataAvailable.RegisterQueue();
			double firstTarget = userDataAvailable.RegisterQueue();
			double secondSource = userDataAvailable.RegisterQueue();
			double secondTarget = userDataAvailable.RegisterQueue();
			double thirdSource = userDataAvailable.RegisterQueue();
			double thirdTarget = userDataAvailable.RegisterQueue();
			double fourthSource = userDataAvailable.RegisterQueue();
			double fourthTarget = userDataAvailable.RegisterQueue();
			double fifthSource = userDataAvailable.RegisterQueue();
			userDataInitialized.IncreaseFunction(firstSource, firstTarget, secondSource, secondTarget, thirdSource, 0);
			userDataInitialized.IncreaseFunction(thirdTarget, 0, fourthSource, fourthTarget, fifthSource, 0);
			userDataAvailable.ProcessBuilder();
		}
		
		/// <summary>
		/// Codes 9 and 14 both call the path's TestAssembly and leave the operands untouched.
		/// </summary>
		private void HideServer(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			userDataInitialized.TestAssembly();
		}
		
		private void ChangeFunction(DirectoryDictionary userDataAvailable, ExtensibleGraphicPath userDataInitialized)
		{
			userDataInitialized.TestAssembly();
		}
		
		/// <summary>
		/// Reached through code 12 then 6. After GenerateComponent yields two programs, the program
		/// picked by the third of its four values is decoded first, then PrintPage gets the first
		/// two values, and finally the program picked by the fourth value is decoded. Both programs
		/// must be non-null, or nothing is drawn. The nested decodes share this depth field.
		/// </summary>
		private void UncheckSymbol(DirectoryDictionary userDataAvailable, DirectoryDictionary userDataInitialized, ExtensibleGraphicPath valuesAvailable, Dictionary<int, int> colorHandle)
		{
			this.userDataInitialized++;
			if (this.userDataInitialized >= 8)
			{
				return;
			}
			
			byte[] resultCondition;
			byte[] resultContent;
			double resultP;
			double resultA;
			this.GenerateComponent(userDataAvailable, out resultCondition, out resultContent, out resultP, out resultA);
			if (resultCondition != null)
			{
				if (resultContent != null)
				{
					this.ProcessBuilder(resultContent, 0, userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
					valuesAvailable.PrintPage(resultP, resultA);
					this.ProcessBuilder(resultCondition, 0, userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
				}
			}
			
			this.userDataInitialized--;
		}
		
		/// <summary>
		/// With fewer than four operands, the outputs stay null and 0. Otherwise, values are read
		/// and discarded with RegisterQueue while five or more are counted. The last four are then
		/// read as two numbers and two codes, truncated by the int cast, that pick programs from
		/// the ConnectionSet.
		/// </summary>
		private void GenerateComponent(DirectoryDictionary userDataAvailable, out byte[] userDataInitialized, out byte[] valuesAvailable, out double colorHandle, out double timerDisposed)
		{
			int resultAssembly = 0;
			int resultModule = 0;
			colorHandle = timerDisposed = 0;
			userDataInitialized = valuesAvailable = null;
			if (userDataAvailable.FindView >= 4)
			{
				while (userDataAvailable.FindView >= 5)
				{
					double userData = userDataAvailable.RegisterQueue();
				}
				
				colorHandle = userDataAvailable.RegisterQueue();
				timerDisposed = userDataAvailable.RegisterQueue();
				resultModule = (int)userDataAvailable.RegisterQueue();
				resultAssembly = (int)userDataAvailable.RegisterQueue();
				valuesAvailable = this.colorHandle.FreeContext(resultModule);
				userDataInitialized = this.colorHandle.FreeContext(resultAssembly);
			}
		}
		
		private void DeleteBookmark()
		{
		}
		
		/// <summary>
		/// The id read is truncated to int and recorded before decoding, so a program that reaches
		/// its own id again is skipped. Removing the id afterwards lets later, non-nested calls to
		/// the same id run. A null program draws nothing, but the id has still been consumed from
		/// the operands.
		/// </summary>
		private void OrderEmulator(int userDataAvailable, DirectoryDictionary userDataInitialized, DirectoryDictionary valuesAvailable, ExtensibleGraphicPath colorHandle, Dictionary<int, int> timerDisposed)
		{
			int resultNamespace = (int)userDataInitialized.LoadDomain();
			if (timerDisposed.ContainsKey(resultNamespace))
			{
				return;
			}
			
			timerDisposed[resultNamespace] = resultNamespace;
			byte[] resultBuilder = this.colorHandle.UncheckSolution(resultNamespace);
			if (resultBuilder != null)
			{
				this.ProcessBuilder(resultBuilder, userDataAvailable, userDataInitialized, valuesAvailable, colorHandle, timerDisposed);
			}
			
			bool resultLine = timerDisposed.Remove(resultNamespace);
		}
		
		/// <summary>
		/// The first value read picks the action and the second is dropped. Selector 0 reads three
		/// more, emits the capture buffer if urlMap reached 7, ends capture, and leaves the first
		/// two of those three values, as ints, on the second holder. Selector 1 starts capture at
		/// slot 0, selector 2 advances the slot, and selector 3 leaves 3 on the second holder.
		/// Other selectors stop after the two reads.
		/// </summary>
		private void RemoveResource(DirectoryDictionary userDataAvailable, DirectoryDictionary userDataInitialized, ExtensibleGraphicPath valuesAvailable)
		{
			int resultGenerator = (int)userDataAvailable.LoadDomain();
			double resultObject = userDataAvailable.LoadDomain();
			switch (resultGenerator)
			{
				case 0:
					int resultData = (int)userDataAvailable.LoadDomain();
					int resultDatabase = (int)userDataAvailable.LoadDomain();
					double resultValue = userDataAvailable.LoadDomain();
					// Point 0 offsets point 1, so slots (10,0) and (5,5) give (15,5) as the first
					// pair of the first segment; slots 2 to 6 are passed as stored.
					if (this.urlMap == 7)
					{
						double companyX = this.rootHandler[0].X;
						double hookY = this.rootHandler[0].Y;
						double midpointX = companyX + this.rootHandler[1].X;
						double midpointY = hookY + this.rootHandler[1].Y;
						double adjustedX = this.rootHandler[2].X;
						double adjustedY = this.rootHandler[2].Y;
						double adjustedMidpointX = this.rootHandler[3].X;
						double adjustedMidpointY = this.rootHandler[3].Y;
						valuesAvailable.IncreaseFunction(midpointX, midpointY, adjustedX, adjustedY, adjustedMidpointX, adjustedMidpointY);
						midpointX = this.rootHandler[4].X;
						midpointY = this.rootHandler[4].Y;
						adjustedX = this.rootHandler[5].X;
						adjustedY = this.rootHandler[5].Y;
						adjustedMidpointX = this.rootHandler[6].X;
						adjustedMidpointY = this.rootHandler[6].Y;
						valuesAvailable.IncreaseFunction(midpointX, midpointY, adjustedX, adjustedY, adjustedMidpointX, adjustedMidpointY);
					}
					
					this.activePath = false;
					this.urlMap = 0;
					userDataInitialized.EnableNetwork(resultData);
					userDataInitialized.EnableNetwork(resultDatabase);
					break;
				case 1:
					this.activePath = true;
					this.urlMap = 0;
					break;
				case 2:
					this.urlMap++;
					break;
				case 3:
					userDataInitialized.EnableNetwork(3);
					break;
			}
		}
		
		private void QuoteBitmap(DirectoryDictionary userDataAvailable, DirectoryDictionary userDataInitialized)
		{
			if (userDataInitialized.FindView > 0)
			{
				double resultValue = userDataInitialized.LoadDomain();
				userDataAvailable.EnableNetwork(resultValue);
			}
			else
			{
				userDataAvailable.EnableNetwork(0);
			}
		}
		
		/// <summary>
		/// Logical and: gives 1 only when both values read are non-zero, else 0.
		/// </summary>
		private void LoadView(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			if (resultValue2 != 0 && resultValue1 != 0)
			{
				userDataAvailable.EnableNetwork(1);
			}
			else
			{
				userDataAvailable.EnableNetwork(0);
			}
		}
		
		/// <summary>
		/// Logical or: gives 1 when either value read is non-zero, else 0.
		/// </summary>
		private void CloseBuilder(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			if (resultValue2 != 0 || resultValue1 != 0)
			{
				userDataAvailable.EnableNetwork(1);
			}
			else
			{
				userDataAvailable.EnableNetwork(0);
			}
		}
		
		/// <summary>
		/// Logical not: gives 0 for any non-zero value and 1 for 0.
		/// </summary>
		private void OrderMenu(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			if (resultValue1 != 0)
			{
				userDataAvailable.EnableNetwork(0);
			}
			else
			{
				userDataAvailable.EnableNetwork(1);
			}
		}
		
		/// <summary>
		/// Gives 1 when the two values are exactly equal as doubles, else 0.
		/// </summary>
		private void EditSolution(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			if (resultValue2 == resultValue1)
			{
				userDataAvailable.EnableNetwork(1);
			}
			else
			{
				userDataAvailable.EnableNetwork(0);
			}
		}
		
		/// <summary>
		/// Reads a, b, c, d in that order and gives back d when b &lt;= a, else c; with a=3 and b=5
		/// the result is c.
		/// </summary>
		private void UncheckMenu(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			double resultValue3 = userDataAvailable.LoadDomain();
			double resultValue4 = userDataAvailable.LoadDomain();
			if (resultValue2 <= resultValue1)
			{
				userDataAvailable.EnableNetwork(resultValue4);
			}
			else
			{
				userDataAvailable.EnableNetwork(resultValue3);
			}
		}
		
		/// <summary>
		/// Stores the second value at the slot named by the first, truncated to int, so 2.9 writes
		/// slot 2. Slots outside 0..63 are dropped silently.
		/// </summary>
		private void EnableTreeNode(DirectoryDictionary userDataAvailable)
		{
			int resultMember = (int)userDataAvailable.LoadDomain();
			double resultClassMetadata = userDataAvailable.LoadDomain();
			if (resultMember >= 0)
			{
				if (resultMember < this.timerDisposed.Length)
				{
					this.timerDisposed[resultMember] = resultClassMetadata;
				}
			}
		}
		
		/// <summary>
		/// Gives back the value stored at the slot read. For an out-of-range slot nothing takes the
		/// place of the value read.
		/// </summary>
		private void TestMemory(DirectoryDictionary userDataAvailable)
		{
			int resultMember = (int)userDataAvailable.LoadDomain();
			if (resultMember >= 0)
			{
				if (resultMember < this.timerDisposed.Length)
				{
					userDataAvailable.EnableNetwork(this.timerDisposed[resultMember]);
				}
			}
		}
		
		/// <summary>
		/// Absolute value of the one value read.
		/// </summary>
		private void GenerateRegistry(DirectoryDictionary userDataAvailable)
		{
			double resultValue = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(Math.Abs(resultValue));
		}
		
		/// <summary>
		/// Sum of the two values read.
		/// </summary>
		private void SelectToolbox(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(resultValue2 + resultValue1);
		}
		
		/// <summary>
		/// The second value read minus the first; reads of 2 then 7 give 5.
		/// </summary>
		private void PublishForm(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(resultValue2 - resultValue1);
		}
		
		/// <summary>
		/// The second value read divided by the first, with a zero divisor giving 0 instead of
		/// infinity; reads of 4 then 10 give 2.5.
		/// </summary>
		private void EnableGroup(DirectoryDictionary userDataAvailable)
		{
			double resultValue1 = userDataAvailable.LoadDomain();
			double resultValue2 = userDataAvailable.LoadDomain();
			if (resultValue1 == 0)
			{
				userDataAvailable.EnableNetwork(0);
				return;
			}
			else
			{
				userDataAvailable.EnableNetwork(resultValue2 / resultValue1);
				return;
			}
		}
		
		/// <summary>
		/// Negation of the value read.
		/// </summary>
		private void ClearQueue(DirectoryDictionary userDataAvailable)
		{
			double resultValue = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(-resultValue);
		}
		
		/// <summary>
		/// Creates a new Random on each call. NextDouble stays below 1, and a zero result is
		/// replaced by 1, so the value handed back lies in (0, 1].
		/// </summary>
		private void DetachReference(DirectoryDictionary userDataAvailable)
		{
			float value = (float)new Random().NextDouble();
			if (value == 0)
			{
				value = 1f;
			}
			
			userDataAvailable.EnableNetwork(value);
		}
		
		/// <summary>
		/// Product of the two values read.
		/// </summary>
		private void UncheckToolbar(DirectoryDictionary userDataAvailable)
		{
			double resultCollection = userDataAvailable.LoadDomain();
			double resultEntry = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(resultEntry * resultCollection);
		}
		
		/// <summary>
		/// Negative inputs are clamped to 0 before the square root, so the result is never NaN. The
		/// result is narrowed to float, so 2 gives about 1.4142135.
		/// </summary>
		private void BatchBuildConnection(DirectoryDictionary userDataAvailable)
		{
			double resultValue = userDataAvailable.LoadDomain();
			if (resultValue < 0)
			{
				resultValue = 0;
			}
			
			userDataAvailable.EnableNetwork((float)Math.Sqrt(resultValue));
		}
		
		/// <summary>
		/// Reads one value and discards it.
		/// </summary>
		private void ExitVector(DirectoryDictionary userDataAvailable)
		{
			double resultValue = userDataAvailable.LoadDomain();
		}
		
		/// <summary>
		/// Reads two values and hands them back in reading order, the first value read before the
		/// second.
		/// </summary>
		private void FreeCondition(DirectoryDictionary userDataAvailable)
		{
			double resultValue = userDataAvailable.LoadDomain();
			double value1 = userDataAvailable.LoadDomain();
			userDataAvailable.EnableNetwork(resultValue);
			userDataAvailable.EnableNetwork(value1);
		}
		
		/// <summary>
		/// The index is truncated to int and counted back from the end using FindView after the
		/// read; out-of-range indexes become 0. With FindView 5 and index 1, the element at
		/// position 3 is handed back.
		/// </summary>
		private void ProcessVector(DirectoryDictionary userDataAvailable)
		{
			int resultValue = (int)userDataAvailable.LoadDomain();
			if (resultValue < 0 || resultValue >= userDataAvailable.FindView)
			{
				resultValue = 0;
			}
			
			userDataAvailable.EnableNetwork(userDataAvailable[userDataAvailable.FindView - resultValue - 1]);
		}
		
		/// <summary>
		/// Reads a value, then a count. The holder's OpenAddin gets the count first and runs only
		/// when the count is positive.
		/// </summary>
		private void DisconnectSelection(DirectoryDictionary userDataAvailable)
		{
			int resultValue = (int)userDataAvailable.LoadDomain();
			int resultData = (int)userDataAvailable.LoadDomain();
			if (resultData > 0)
			{
				userDataAvailable.OpenAddin(resultData, resultValue);
			}
		}
		
		/// <summary>
		/// Whatever the holder's TestAssembly returns is handed back through EnableNetwork.
		/// </summary>
		private void BatchBuildStore(DirectoryDictionary userDataAvailable)
		{
			userDataAvailable.EnableNetwork(userDataAvailable.TestAssembly());
		}
	}
}
