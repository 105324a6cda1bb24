/*
 * Interprets glyph programs written in the Type 2 charstring byte encoding and turns them into
 * calls on an ExtensibleGraphicPath. SaveMethod resolves a glyph number through the ReferenceQueue
 * in nextSession, fetches the glyph's byte program, and hands it to DisableForm. DisableForm
 * decodes operands into an AspectManager and sends each operator byte to a private handler. Path
 * handlers read operands and call DeployVector, ChangeStub, PublishAddin or OrderFile on the path,
 * hint handlers count hints so that mask bytes can be skipped, and arithmetic handlers replace
 * operands with results. Subroutine and composite calls re-enter DisableForm through RunNested,
 * sharing callDepth, the hint count and the same AspectManager across levels.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Many parameters reuse the field names lineMap, nextSession and nextAddress with unrelated
	/// types. Inside methods, a plain name means the parameter and this.name means the field, so
	/// check which one is meant before editing any line.
	/// </summary>
	internal class PartitionSettings
	{
		#region Fields

		private byte[] lineMap;

		/// <summary>
		/// Supplies every lookup the interpreter makes: glyph programs, their lengths, subroutines,
		/// the glyph number mapping and the matrices used in SaveMethod.
		/// </summary>
		private ReferenceQueue nextSession;

		/// <summary>
		/// Transient store for the put and get operators (escape codes 20 and 21), with 64 slots.
		/// Nothing in this class resets it, so values stay between SaveMethod calls on the same
		/// instance.
		/// </summary>
		private double[] nextAddress;

		/// <summary>
		/// Upper bound on nested subroutine and composite runs. RunNested silently skips any call
		/// that would go deeper than 10 levels.
		/// </summary>
		private const int MaxCallDepth = 10;

		/// <summary>
		/// Current nesting level, raised and lowered only in RunNested. It is instance state, so it
		/// is shared by every program run on this object.
		/// </summary>
		private int callDepth;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// The queue passed in here is what every later lookup depends on. The two arrays are
		/// allocated once and reused for the object's lifetime.
		/// </summary>
		internal PartitionSettings(ReferenceQueue lineMap)
		{
			this.nextSession = lineMap;
			this.lineMap = new byte[32];
			this.nextAddress = new double[64];
		}

		#endregion

		#region Methods

		/// <summary>
		/// lineMap is the requested glyph number and nextSession is the path that receives the
		/// outline. An empty GlyphDefinition is returned when the number cannot be resolved or has
		/// no program.
		/// </summary>
		internal GlyphDefinition SaveMethod(int lineMap, ExtensibleGraphicPath nextSession)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			// When uriAvailable holds UInt16.MaxValue, or CopyPage has no nextAddress table, the
			// number is used directly as an index and is only range-checked against ListDrive.
			// Otherwise, it is mapped through CopyPage.DisableForm.
			if (this.nextSession.ShowRegistry.uriAvailable == UInt16.MaxValue || this.nextSession.CopyPage.nextAddress == null)
			{
				if (lineMap >= this.nextSession.ListDrive)
				{
					return glyphDefinition;
				}
			}
			else if (lineMap != 0)
			{
				// Glyph 0 skips the mapping and is used as is. For any other number, a mapped
				// result of 0 means there is no glyph, so the empty definition is returned.
				if ((lineMap = this.nextSession.CopyPage.DisableForm((UInt16)lineMap)) == 0)
				{
					return glyphDefinition;
				}
			}

			// A null program is not an error. The method falls through and returns the definition
			// without a path entry.
			byte[] methodDefinition = this.nextSession.ViewEmulator(lineMap);
			if (methodDefinition != null)
			{
				// The length from CleanBookmark is passed down through DisableForm to ChangeForm,
				// which gives it to ExitAssembly when it looks up local subroutines.
				int methodDefinitionLength = this.nextSession.CleanBookmark(lineMap);
				int num = 0;
				AspectManager stack = new AspectManager();

				// Without this., nextSession here is the path parameter, not the queue field. The
				// path is prepared before any operator can add to it.
				nextSession.JoinTextFile();
				// The catch-all swallows any failure during interpretation or matrix setup. If one
				// happens before the Add below, the caller gets a definition with no path entry.
				try
				{
					// num is the shared hint counter. It starts at 0 for the glyph and is passed
					// by reference so that nested subroutines keep adding to the same count.
					DisableForm(methodDefinition, methodDefinitionLength, stack, ref num, nextSession);

					// The registry matrix is the default. The first CleanResource entry can
					// replace it or be combined with it.
					PdfMatrix matrix = this.nextSession.ShowRegistry.colorCount;

					if (this.nextSession.CleanResource != null)
					{
						if (this.nextSession.CleanResource.Count > 0)
						{
							ReferenceTree fontData = this.nextSession.CleanResource[0];

							if (fontData != null && fontData.colorCount != null)
							{
								// When nextFont is false, the entry's matrix is used alone. When
								// it is true, the entry's matrix is multiplied onto a new
								// PdfMatrix built from the registry matrix, so the registry's own
								// instance is not passed to Multiply.
								if (this.nextSession.ShowRegistry.nextFont == false)
								{
									matrix = fontData.colorCount;
								}
								else
								{
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(fontData.colorCount);
								}
							}
						}
					}

					// The path gets its own PdfMatrix built from the chosen one, rather than the
					// instance held by the registry or the resource entry.
					PdfMatrix fontMatrix = new PdfMatrix(matrix);

					nextSession.DisconnectDevice(fontMatrix);

					// The path's ChangeForm result is the single entry this method adds to
					// CloneDialog.
					glyphDefinition.CloneDialog.Add(nextSession.ChangeForm());
				}
				catch { }
			}

			return glyphDefinition;
		}

		/// <summary>
		/// Walks the program byte by byte. Operand bytes add a number to nextAddress, and other
		/// bytes choose an operator. The nextSession int is only forwarded to ChangeForm,
		/// PublishAddin and ReduceTextFile. A truncated multi-byte operand ends the walk quietly.
		/// </summary>
		private void DisableForm(byte[] lineMap, int nextSession, AspectManager nextAddress, ref int rootOutput, ExtensibleGraphicPath querySet)
		{
			// Width flag: true until the first stem or move operator has checked for, and dropped,
			// an extra leading operand. It is local, so each call, including nested ones through
			// RunNested, starts with it set.
			bool num = true;
			int methodByte = 0;
			double val = 0;

			for (int i = 0; i < lineMap.Length; i++)
			{
				methodByte = lineMap[i];
				// Single-byte operand: the byte minus 139. For example, 139 gives 0, 32 gives -107
				// and 246 gives 107.
				if (methodByte >= 32 && methodByte <= 246)
				{
					val = methodByte - 139;

					nextAddress.RebuildNode(val);
				}
				else if (methodByte >= 247 && methodByte <= 250)
				{
					// Two-byte forms need one more byte. If the program ends here, the rest is
					// ignored.
					if (i + 1 >= lineMap.Length)
					{
						return;
					}

					int rootByte = lineMap[i + 1];

					// Positive two-byte operand. For example, bytes 247,0 give 108, and bytes
					// 250,255 give 3*256+255+108 = 1131.
					val = ((methodByte - 247) * 256) + rootByte + 108;

					nextAddress.RebuildNode(val);

					i++;
				}
				else if (methodByte >= 251 && methodByte <= 254)
				{
					if (i + 1 >= lineMap.Length)
					{
						return;
					}

					int rootByte = lineMap[i + 1];

					// Negative counterpart of the above. For example, bytes 251,0 give -108, and
					// bytes 254,255 give -1131.
					val = -((methodByte - 251) * 256) - rootByte - 108;

					nextAddress.RebuildNode(val);

					i++;
				}
				else if (methodByte == 28)
				{
					if (i + 2 >= lineMap.Length)
					{
						return;
					}

					// Big-endian signed 16-bit operand. The Int16 cast makes bytes 0xFF,0xFF come
					// out as -1 rather than 65535.
					val = (Int16)((lineMap[i + 1] << 8) + (lineMap[i + 2]));

					nextAddress.RebuildNode(val);

					i+=2;
				}
				else if (methodByte == 255)
				{
					if (i + 4 >= lineMap.Length)
					{
						return;
					}

					Int16 rootByte = (Int16)((lineMap[i + 1] << 8) + lineMap[i + 2]);
					int intValue = (lineMap[i + 3] << 8) + lineMap[i + 4];
					// 16.16 fixed-point operand: a signed integer part plus a fraction over 65536.
					// For example, bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
					val = rootByte + (intValue / 65536f);

					nextAddress.RebuildNode(val);

					i+=4;
				}
				else
				{
					// Operator bytes not listed in this switch (for example 0, 2, 9, 11, 13,
					// 15–17) are skipped, and their operands stay in nextAddress.
					switch (methodByte)
					{
						case 1:
							RebuildNode(nextAddress, ref rootOutput, ref num);
							break;
						case 3:
							NavigateBitmap(nextAddress, ref rootOutput, ref num);
							break;
						case 4:
							ExtractProcess(nextAddress, querySet, ref num);
							break;
						case 5:
							NavigateStore(nextAddress, querySet);
							break;
						case 6:
							JoinTextFile(nextAddress, querySet);
							break;
						case 7:
							UnregisterStub(nextAddress, querySet);
							break;
						case 8:
							InsertProject(nextAddress, querySet);
							break;
						case 10:
							ChangeForm(nextSession, nextAddress, ref rootOutput, querySet);
							break;
						case 12:
							// Escape operator: the following byte picks an arithmetic, stack or
							// flex operation. An unknown second byte does nothing, but it is still
							// consumed by the i++ below.
							if (i + 1 >= lineMap.Length)
							{
								return;
							}

							byte rootByte = lineMap[i + 1];

							switch (rootByte)
							{
								case 3:
									ToggleWindow(nextAddress);
									break;
								case 4:
									RegisterSolution(nextAddress);
									break;
								case 5:
									ExitFile(nextAddress);
									break;
								case 9:
									DisconnectAssistant(nextAddress);
									break;
								case 10:
									AttachDialog(nextAddress);
									break;
								case 11:
									RebuildDialog(nextAddress);
									break;
								case 12:
									SplitVector(nextAddress);
									break;
								case 14:
									CloneTreeNode(nextAddress);
									break;
								case 15:
									PrintFile(nextAddress);
									break;
								case 18:
									CopyPane(nextAddress);
									break;
								case 20:
									CopyAssistant(nextAddress);
									break;
								case 21:
									PublishClient(nextAddress);
									break;
								case 22:
									UpdateActivator(nextAddress);
									break;
								case 23:
									CleanPane(nextAddress);
									break;
								case 24:
									ViewControl(nextAddress);
									break;
								case 26:
									DisableEmulator(nextAddress);
									break;
								case 27:
									FreeDevice(nextAddress);
									break;
								case 28:
									ClearActivity(nextAddress);
									break;
								case 29:
									DisposeView(nextAddress);
									break;
								case 30:
									EditVector(nextAddress);
									break;
								// Type 2 Charstring Format
								case 34:
									FormatToolbar(nextAddress, querySet);
									break;
								case 35:
									ChangeStub(nextAddress, querySet);
									break;
								case 36:
									ProcessRegistry(nextAddress, querySet);
									break;
								case 37:
									ReplacePartition(nextAddress, querySet);
									break;
							}

							// Skips the second byte of the escape pair in addition to the loop's
							// own increment.
							i++;

							break;
						case 14:
							PublishAddin(nextSession, nextAddress, ref rootOutput, querySet);
							break;
						case 18:
							RebuildNode(nextAddress, ref rootOutput, ref num);
							break;
						case 19:
							// Codes 19 and 20 are followed by inline mask bytes. The returned byte
							// count is added to i so those bytes are not decoded as operands.
							i += DisconnectQueue(nextAddress, ref rootOutput, ref num);
							break;
						case 20:
							i += DisconnectDevice(nextAddress, ref rootOutput, ref num);
							break;
						case 21:
							TestQueue(nextAddress, querySet, ref num);
							break;
						case 22:
							PublishView(nextAddress, querySet, ref num);
							break;
						case 23:
							NavigateBitmap(nextAddress, ref rootOutput, ref num);
							break;
						case 24:
							JoinAspect(nextAddress, querySet);
							break;
						case 25:
							ToggleCommand(nextAddress, querySet);
							break;
						case 26:
							OrderFile(nextAddress, querySet);
							break;
						case 27:
							TestImage(nextAddress, querySet);
							break;
						case 29:
							// Does not exist in T1
							ReduceTextFile(nextSession, nextAddress, ref rootOutput, querySet);
							break;
						case 30:
							DeployVector(nextAddress, querySet);
							break;
						case 31:
							DisableDisk(nextAddress, querySet);
							break;
					}
				}
			}
		}

		#region Operators

		/// <summary>
		/// Stem hint operator (codes 1 and 18): there are no drawing calls, only counting. An odd
		/// operand count on the first such operator means an extra leading value, which is dropped.
		/// Each remaining pair counts as one hint in nextSession. For example, 7 operands drop one
		/// value and add 3 hints.
		/// </summary>
		private void RebuildNode(AspectManager lineMap, ref int nextSession, ref bool nextAddress)
		{
			if ((nextAddress == true) && (lineMap.DisableForm % 2) == 1)
			{
				lineMap.DisconnectDevice();
				nextAddress = false;
			}

			while (lineMap.DisableForm > 0)
			{
				nextSession++;
				#pragma warning disable 219
				double val = lineMap.DisconnectQueue();
				#pragma warning restore 219
				lineMap.DisconnectQueue();
			}
		}

		/// <summary>
		/// Same counting as RebuildNode, used for codes 3 and 23 and before mask operators, where
		/// stems may be left implicit.
		/// </summary>
		private void NavigateBitmap(AspectManager lineMap, ref int nextSession, ref bool nextAddress)
		{
			if ((nextAddress == true) && (lineMap.DisableForm % 2) == 1)
			{
				#pragma warning disable 219
				double result = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextAddress = false;
			}

			while (lineMap.DisableForm > 0)
			{
				nextSession++;
				#pragma warning disable 219
				double val = lineMap.DisconnectQueue();
				#pragma warning restore 219
				#pragma warning disable 219
				double num2 = lineMap.DisconnectQueue();
				#pragma warning restore 219
			}
		}

		/// <summary>
		/// Mask operator (code 19). Any pending operands are first counted as stems. The mask size
		/// in bytes is ceil(hints/8), computed as ((hints-1)/8)+1. For example, 10 hints give 9/8+1
		/// = 2 bytes and 8 hints give 1. With no hints, the result is 0.
		/// </summary>
		private int DisconnectQueue(AspectManager lineMap, ref int nextSession, ref bool nextAddress)
		{
			int num = 0;

			if (lineMap.DisableForm > 0)
			{
				NavigateBitmap(lineMap, ref nextSession, ref nextAddress);
			}

			if (nextSession > 0)
			{
				num = ((nextSession - 1) / 8) + 1;
			}

			lineMap.TestQueue();

			return num;
		}

		/// <summary>
		/// Code 20 counterpart of DisconnectQueue, with identical counting and byte-size logic.
		/// </summary>
		private int DisconnectDevice(AspectManager lineMap, ref int nextSession, ref bool nextAddress)
		{
			int num = 0;

			if (lineMap.DisableForm > 0)
			{
				NavigateBitmap(lineMap, ref nextSession, ref nextAddress);
			}

			if (nextSession > 0)
			{
				num = ((nextSession - 1) / 8) + 1;
			}

			lineMap.TestQueue();

			return num;
		}

		/// <summary>
		/// Code 21 move with an x and a y operand. An odd count on the first stem or move operator
		/// carries an extra leading value, which is dropped first.
		/// </summary>
		private void TestQueue(AspectManager lineMap, ExtensibleGraphicPath nextSession, ref bool nextAddress)
		{
			if (nextAddress == true)
			{
				if ((lineMap.DisableForm % 2) == 1)
				{
					#pragma warning disable 219
					double result = lineMap.DisconnectDevice();
					#pragma warning restore 219
					nextAddress = false;
				}
			}

			#pragma warning disable 219
			double dX = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dY = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.DeployVector(dX, dY);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 22 move with one operand, which becomes the x offset. Because the move needs only
		/// one operand, an even count signals the extra leading value, so the parity test is
		/// reversed from TestQueue.
		/// </summary>
		private void PublishView(AspectManager lineMap, ExtensibleGraphicPath nextSession, ref bool nextAddress)
		{
			if (nextAddress == true)
			{
				if ((lineMap.DisableForm % 2) == 0)
				{
					#pragma warning disable 219
					double result = lineMap.DisconnectDevice();
					#pragma warning restore 219
					nextAddress = false;
				}
			}

			#pragma warning disable 219
			double dY = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.DeployVector(dY, 0);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 4 move: the single operand becomes the y offset. It uses the same even-count width
		/// check as PublishView.
		/// </summary>
		private void ExtractProcess(AspectManager lineMap, ExtensibleGraphicPath nextSession, ref bool nextAddress)
		{
			if (nextAddress == true)
			{
				if ((lineMap.DisableForm % 2) == 0)
				{
					#pragma warning disable 219
					double result = lineMap.DisconnectDevice();
					#pragma warning restore 219
					nextAddress = false;
				}
			}

			#pragma warning disable 219
			double dX = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.DeployVector(0, dX);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 5: each pair of operands becomes one ChangeStub call. A final unpaired operand is
		/// left for TestQueue.
		/// </summary>
		private void NavigateStore(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			while (lineMap.DisableForm >= 2)
			{
				#pragma warning disable 219
				double dX = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(dX, dY);
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 6: offsets alternate starting with a horizontal one. With an odd count, the first
		/// value is a lone horizontal step, followed by vertical-horizontal pairs. With an even
		/// count, the pairs run horizontal then vertical. For example, 3 operands give (a,0),
		/// (0,b), (c,0).
		/// </summary>
		private void JoinTextFile(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			if ((lineMap.DisableForm % 2) == 1)
			{
				#pragma warning disable 219
				double dX = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(dX, 0);
				#pragma warning disable 219
				double dY;
				#pragma warning restore 219

				while (lineMap.DisableForm > 0)
				{
					dY = lineMap.DisconnectDevice();
					nextSession.ChangeStub(0, dY);
					dX = lineMap.DisconnectDevice();
					nextSession.ChangeStub(dX, 0);
				}

				return;
			}

			while (lineMap.DisableForm > 0)
			{
				#pragma warning disable 219
				double dX = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(dX, 0);
				#pragma warning disable 219
				double dY = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(0, dY);
			}
		}

		/// <summary>
		/// Code 7: mirror image of JoinTextFile, starting with a vertical offset instead of a
		/// horizontal one.
		/// </summary>
		private void UnregisterStub(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			if ((lineMap.DisableForm % 2) == 1)
			{
				#pragma warning disable 219
				double dY = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(0, dY);
				#pragma warning disable 219
				double dX;
				#pragma warning restore 219

				while (lineMap.DisableForm > 0)
				{
					dX = lineMap.DisconnectDevice();
					nextSession.ChangeStub(dX, 0);
					dY = lineMap.DisconnectDevice();
					nextSession.ChangeStub(0, dY);
				}

				return;
			}

			while (lineMap.DisableForm > 0)
			{
				#pragma warning disable 219
				double dY = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(0, dY);
				#pragma warning disable 219
				double dX = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(dX, 0);
			}
		}

		/// <summary>
		/// Code 8: every six operands make one PublishAddin call. Leftovers fewer than six are not
		/// drawn.
		/// </summary>
		private void InsertProject(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			while (lineMap.DisableForm >= 6)
			{
				#pragma warning disable 219
				double dX1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX3 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY3 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.PublishAddin(dX1, dY1, dX2, dY2, dX3, dY3);
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 24: six-operand curves while at least eight operands remain, then the last two
		/// operands become one ChangeStub call. For example, 14 operands give two curves and one
		/// line.
		/// </summary>
		private void JoinAspect(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			while (lineMap.DisableForm >= 8)
			{
				#pragma warning disable 219
				double dX1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX3 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY3 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.PublishAddin(dX1, dY1, dX2, dY2, dX3, dY3);
			}

			#pragma warning disable 219
			double dXm = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dYm = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.ChangeStub(dXm, dYm);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 25: two-operand ChangeStub calls while at least eight operands remain, then the
		/// final six become one PublishAddin call. For example, 10 operands give two lines and one
		/// curve.
		/// </summary>
		private void ToggleCommand(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			while (lineMap.DisableForm >= 8)
			{
				#pragma warning disable 219
				double dX1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.ChangeStub(dX1, dY1);
			}

			#pragma warning disable 219
			double dX = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dY = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dX2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dY2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dX3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dY3 = lineMap.DisconnectDevice();
			#pragma warning restore 219

			nextSession.PublishAddin(dX, dY, dX2, dY2, dX3, dY3);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 26: an odd count supplies a leading value used as the first argument of the first
		/// curve only, and it is reset to 0 afterwards. Each group of four fills the other slots,
		/// with the fifth argument fixed at 0.
		/// </summary>
		private void OrderFile(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dX = 0;
			#pragma warning restore 219

			if ((lineMap.DisableForm % 2) == 1)
			{
				dX = lineMap.DisconnectDevice();
			}

			while (lineMap.DisableForm >= 4)
			{
				#pragma warning disable 219
				double dX1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				// Argument order here is (lead, a, b, c, 0, d): the lead value and the third group
				// value land in the first and fifth slots, and the rest keep the vertical
				// positions.
				nextSession.PublishAddin(dX, dX1, dY1, dX2, 0, dY2);
				dX = 0;
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 27: like OrderFile with the axes swapped. The leading value goes in the second
		/// argument slot, and the sixth slot is 0.
		/// </summary>
		private void TestImage(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dX = 0;
			#pragma warning restore 219

			if ((lineMap.DisableForm % 2) == 1)
			{
				dX = lineMap.DisconnectDevice();
			}

			while (lineMap.DisableForm >= 4)
			{
				#pragma warning disable 219
				double dX1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY1 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dX2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				#pragma warning disable 219
				double dY2 = lineMap.DisconnectDevice();
				#pragma warning restore 219
				nextSession.PublishAddin(dX1, dX, dY1, dX2, dY2, 0);
				dX = 0;
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 30: curves whose zero slots alternate between the two axes. The count decides the
		/// pattern. 4 or 5 mod 8 starts with a single curve, and 0 or 1 mod 8 uses pairs only.
		/// Other counts draw nothing. Because C# % keeps the sign, counts under 4 give negative
		/// remainders and fall to the second branch.
		/// </summary>
		private void DeployVector(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			int depth = lineMap.DisableForm;

			// Worked trace for 13 operands: (13-4)%8 = 1, so this branch runs with dX = 0. Four
			// operands are taken (9 left). The loop takes four (5 left), sees 5, takes the last
			// one with DisconnectQueue as the final offset, then takes four more.
			if ((((depth - 4) % 8) == 0) || (((depth - 4) % 8) == 1))
			{
				#pragma warning disable 219
				double dX = 0;
				#pragma warning restore 219

				// Only an initial count of exactly 5 has a trailing extra value before the first
				// curve. Larger counts pick theirs up inside the loop.
				if (depth == 5)
				{
					dX = lineMap.DisconnectQueue();
				}

				double dY1 = lineMap.DisconnectDevice();
				double dX2 = lineMap.DisconnectDevice();
				double dY2 = lineMap.DisconnectDevice();
				double dX3 = lineMap.DisconnectDevice();

				nextSession.PublishAddin(0, dY1, dX2, dY2, dX3, dX);

				while (lineMap.DisableForm >= 8)
				{
					double dXa = lineMap.DisconnectDevice();
					double dX2a = lineMap.DisconnectDevice();
					double dY2a = lineMap.DisconnectDevice();
					double dY3a = lineMap.DisconnectDevice();
					nextSession.PublishAddin(dXa, 0, dX2a, dY2a, 0, dY3a);
					// The extra final value appears only when exactly five operands remain, that
					// is, on the last curve of the run. It is taken with DisconnectQueue rather
					// than DisconnectDevice.
					dX = (lineMap.DisableForm == 5) ? lineMap.DisconnectQueue() : 0;
					double dYb = lineMap.DisconnectDevice();
					double dX2b = lineMap.DisconnectDevice();
					double dY2b = lineMap.DisconnectDevice();
					double dX3b = lineMap.DisconnectDevice();
					nextSession.PublishAddin(0, dYb, dX2b, dY2b, dX3b, dX);
				}
			}
			else if (((depth % 8) == 0) || ((depth % 8) == 1))
			{
				// Pairs-only form: each pass draws one curve of each orientation. The extra value
				// for the second curve is taken only when five operands are left at that point.
				while (lineMap.DisableForm >= 8)
				{
					double dY1 = lineMap.DisconnectDevice();
					double dX2 = lineMap.DisconnectDevice();
					double dY2 = lineMap.DisconnectDevice();
					double dX3 = lineMap.DisconnectDevice();
					nextSession.PublishAddin(0, dY1, dX2, dY2, dX3, 0);
					double dYn = (lineMap.DisableForm == 5) ? lineMap.DisconnectQueue() : 0;
					double dXa = lineMap.DisconnectDevice();
					double dX2a = lineMap.DisconnectDevice();
					double dY2a = lineMap.DisconnectDevice();
					double dY3a = lineMap.DisconnectDevice();
					nextSession.PublishAddin(dXa, 0, dX2a, dY2a, dYn, dY3a);
				}
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 31: the same count rules and branches as DeployVector, but the first curve starts
		/// with the other zero slot, so the orientations alternate in the opposite order.
		/// </summary>
		private void DisableDisk(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			int depth = lineMap.DisableForm;

			if ((((depth - 4) % 8) == 0) || (((depth - 4) % 8) == 1))
			{
				#pragma warning disable 219
				double dX = 0;
				#pragma warning restore 219

				if (depth == 5)
				{
					dX = lineMap.DisconnectQueue();
				}

				double dX1 = lineMap.DisconnectDevice();
				double dX2 = lineMap.DisconnectDevice();
				double dY2 = lineMap.DisconnectDevice();
				double dY3 = lineMap.DisconnectDevice();

				nextSession.PublishAddin(dX1, 0, dX2, dY2, dX, dY3);

				while (lineMap.DisableForm >= 8)
				{
					double dYa = lineMap.DisconnectDevice();
					double dX2a = lineMap.DisconnectDevice();
					double dY2a = lineMap.DisconnectDevice();
					double dX3a = lineMap.DisconnectDevice();
					nextSession.PublishAddin(0, dYa, dX2a, dY2a, dX3a, 0);
					dX = (lineMap.DisableForm == 5) ? lineMap.DisconnectQueue() : 0;
					double dXb = lineMap.DisconnectDevice();
					double dX2b = lineMap.DisconnectDevice();
					double dY2b = lineMap.DisconnectDevice();
					double dY3b = lineMap.DisconnectDevice();
					nextSession.PublishAddin(dXb, 0, dX2b, dY2b, dX, dY3b);
				}
			}
			else if (((depth % 8) == 0) || ((depth % 8) == 1))
			{
				while (lineMap.DisableForm >= 8)
				{
					double dX1 = lineMap.DisconnectDevice();
					double dX2 = lineMap.DisconnectDevice();
					double dY2 = lineMap.DisconnectDevice();
					double dY3 = lineMap.DisconnectDevice();
					nextSession.PublishAddin(dX1, 0, dX2, dY2, 0, dY3);
					double dXn = (lineMap.DisableForm == 5) ? lineMap.DisconnectQueue() : 0;
					double dYa = lineMap.DisconnectDevice();
					double dX2a = lineMap.DisconnectDevice();
					double dY2a = lineMap.DisconnectDevice();
					double dX3a = lineMap.DisconnectDevice();
					nextSession.PublishAddin(0, dYa, dX2a, dY2a, dX3a, dXn);
				}
			}

			lineMap.TestQueue();
		}

		/// <summary>
		/// Escape code 35: twelve operands form two six-argument curves, read in order and passed
		/// straight through.
		/// </summary>
		private void ChangeStub(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = lineMap.DisconnectDevice();
			dy1 = lineMap.DisconnectDevice();
			dx2 = lineMap.DisconnectDevice();
			dy2 = lineMap.DisconnectDevice();
			dx3 = lineMap.DisconnectDevice();
			dy3 = lineMap.DisconnectDevice();
			nextSession.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Escape code 34: seven operands make two curves. The third operand read is the only
		/// vertical offset, and the second curve uses its negation, so the path ends at the height
		/// where it started.
		/// </summary>
		private void FormatToolbar(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx5 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx6 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy6 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.PublishAddin(dx1, 0, dx2, dx3, dy2, 0);
			nextSession.PublishAddin(dx5, 0, dx6, -dx3, dy6, 0);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Escape code 37: ten operands give five offset pairs, and an eleventh value completes the
		/// sixth point on whichever axis moved more. The other axis is chosen to cancel the sum.
		/// </summary>
		private void ReplacePartition(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx4 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy4 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx5 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy5 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			double sumX3X5 = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY3Y5 = dy1 + dy2 + dy3 + dy4 + dy5;
			#pragma warning disable 219
			double dp6 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			double dx6 = 0;
			double dy6 = 0;

			// For example, with sums x = 10 and y = 3 and a last value of 5, the sixth pair
			// becomes (5, -3), returning to the start height. With sums x = 2 and y = 9, it
			// becomes (-2, 5).
			if (Math.Abs(sumX3X5) > Math.Abs(sumY3Y5))
			{
				dx6 = dp6;
				dy6 = -sumY3Y5;
			}
			else
			{
				dx6 = -sumX3X5;
				dy6 = dp6;
			}

			nextSession.PublishAddin(dx1, dy1, dx2, dy2, dx3, dy3);
			nextSession.PublishAddin(dx4, dy4, dx5, dy5, dx6, dy6);

			lineMap.TestQueue();
		}

		/// <summary>
		/// Escape code 36: nine operands make two curves. The last y offset is minus the sum of the
		/// other three y offsets, so the end point is level with the start.
		/// </summary>
		private void ProcessRegistry(AspectManager lineMap, ExtensibleGraphicPath nextSession)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy1 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy2 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx3 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx4 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx5 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy5 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			#pragma warning disable 219
			double dy6 = lineMap.DisconnectDevice();
			#pragma warning restore 219
			nextSession.PublishAddin(dx1, dy1, dx2, dy2, dx3, 0);
			nextSession.PublishAddin(dx4, 0, dx5, dy5, dy6, -(dy1 + dy2 + dy5));

			lineMap.TestQueue();
		}

		/// <summary>
		/// Code 14 with four trailing operands builds a composite. The program named by the second
		/// code runs first, then the path receives the offset through OrderFile, the hint count
		/// resets, and the first program runs. If either program is missing, nothing happens.
		/// </summary>
		private void PublishAddin(int lineMap, AspectManager nextSession, ref int nextAddress, ExtensibleGraphicPath rootOutput)
		{
			byte[] flexMethodDefinition;
			byte[] secondFlexMethodDefinition;
			double flexX;
			double flexY;

			// With fewer than four operands, RebuildSymbol leaves both programs null, so the check
			// below skips all drawing.
			RebuildSymbol(nextSession, out flexMethodDefinition, out secondFlexMethodDefinition, out flexX, out flexY);

			if (flexMethodDefinition != null && secondFlexMethodDefinition != null)
			{
				RunNested(secondFlexMethodDefinition, lineMap, nextSession, ref nextAddress, rootOutput);
				rootOutput.OrderFile(flexX, flexY);
				// The second program declares its own hints, so the count from the first one must
				// not affect its mask byte sizes.
				nextAddress = 0;
				RunNested(flexMethodDefinition, lineMap, nextSession, ref nextAddress, rootOutput);
			}
		}

		/// <summary>
		/// Runs a nested program on the same operands, path and hint counter. Once callDepth
		/// reaches MaxCallDepth, the call returns without running.
		/// </summary>
		private void RunNested(byte[] definition, int lineMap, AspectManager nextSession, ref int nextAddress, ExtensibleGraphicPath rootOutput)
		{
			if (this.callDepth >= MaxCallDepth)
			{
				return;
			}

			// The finally block restores the depth even if the nested run throws, so later calls
			// on this object are not blocked.
			this.callDepth++;
			try
			{
				DisableForm(definition, lineMap, nextSession, ref nextAddress, rootOutput);
			}
			finally
			{
				this.callDepth--;
			}
		}

		/// <summary>
		/// Reads the composite operands and resolves both glyph codes to programs through
		/// ReplaceMenuItem and ViewEmulator. Out values stay null and 0 when fewer than four
		/// operands are present.
		/// </summary>
		private void RebuildSymbol(AspectManager lineMap, out byte[] nextSession, out byte[] nextAddress, out double rootOutput, out double querySet)
		{
			int num = 0;
			int num2 = 0;
			nextSession = nextAddress = null;
			rootOutput = querySet = 0;

			if (lineMap.DisableForm >= 4)
			{
				// Anything beyond the last four operands is discarded first, so the four reads
				// below see only the offset pair and the two codes.
				while (lineMap.DisableForm >= 5)
				{
					#pragma warning disable 219
					double result = lineMap.DisconnectDevice();
					#pragma warning restore 219
				}

				// The read order is x offset, y offset, the code stored in num2 (second out
				// array), then the code stored in num (first out array).
				rootOutput = lineMap.DisconnectDevice();
				querySet = lineMap.DisconnectDevice();
				num2 = (int)lineMap.DisconnectDevice();
				num = (int)lineMap.DisconnectDevice();
				num = this.nextSession.ReplaceMenuItem(num);
				nextSession = this.nextSession.ViewEmulator(num);
				num2 = this.nextSession.ReplaceMenuItem(num2);
				nextAddress = this.nextSession.ViewEmulator(num2);
			}
		}

		/// <summary>
		/// Code 10: the subroutine index is taken with DisconnectQueue and looked up through
		/// ExitAssembly together with the program length. A null lookup is ignored.
		/// </summary>
		private void ChangeForm(int lineMap, AspectManager nextSession, ref int nextAddress, ExtensibleGraphicPath rootOutput)
		{
			int subrIndex = (int)nextSession.DisconnectQueue();

			byte[] subrDefinition = this.nextSession.ExitAssembly(lineMap, subrIndex, true);

			if (subrDefinition != null)
			{
				RunNested(subrDefinition, lineMap, nextSession, ref nextAddress, rootOutput);
			}
		}

		/// <summary>
		/// Code 29: like ChangeForm, but the index is looked up through PrintEditor without the
		/// program length.
		/// </summary>
		private void ReduceTextFile(int lineMap, AspectManager nextSession, ref int nextAddress, ExtensibleGraphicPath rootOutput)
		{
			int subrIndex = (int)nextSession.DisconnectQueue();

			byte[] subrDefinition = this.nextSession.PrintEditor(subrIndex, true);

			if (subrDefinition != null)
			{
				RunNested(subrDefinition, lineMap, nextSession, ref nextAddress, rootOutput);
			}
		}

		#region Arithmetic Operator Methods

		/// <summary>
		/// Escape code 3: adds 1 when both operands are nonzero, otherwise 0.
		/// </summary>
		private void ToggleWindow(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if ((dx2 != 0) && (dx1 != 0))
			{
				lineMap.RebuildNode(1);
			}
			else
			{
				lineMap.RebuildNode(0);
			}
		}

		/// <summary>
		/// Escape code 4: adds 1 when either operand is nonzero, otherwise 0.
		/// </summary>
		private void RegisterSolution(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if ((dx2 != 0) || (dx1 != 0))
			{
				lineMap.RebuildNode(1);
			}
			else
			{
				lineMap.RebuildNode(0);
			}
		}

		/// <summary>
		/// Escape code 5: adds 1 for a zero operand and 0 for any other value.
		/// </summary>
		private void ExitFile(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if (dx1 != 0)
			{
				lineMap.RebuildNode(0);
			}
			else
			{
				lineMap.RebuildNode(1);
			}
		}

		/// <summary>
		/// Escape code 15: adds 1 when the two operands are exactly equal as doubles, otherwise 0.
		/// </summary>
		private void PrintFile(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if (dx2 == dx1)
			{
				lineMap.RebuildNode(1);
			}
			else
			{
				lineMap.RebuildNode(0);
			}
		}

		/// <summary>
		/// Escape code 22: four values are taken. The later-taken one of the first two is compared
		/// to the first. For example, taking 1, 2, 10, 20 gives 2 &lt;= 1 as false, so 10 is added.
		/// </summary>
		private void UpdateActivator(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double num = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double num2 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if (dx2 <= dx1)
			{
				lineMap.RebuildNode(num2);
			}
			else
			{
				lineMap.RebuildNode(num);
			}
		}

		/// <summary>
		/// Escape code 20: stores the second value taken at the index given by the first. Indexes
		/// outside 0–63 are ignored, and both values are still consumed.
		/// </summary>
		private void CopyAssistant(AspectManager lineMap)
		{
			int num = (int)lineMap.DisconnectQueue();
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if (num >= 0 && num < nextAddress.Length)
			{
				nextAddress[num] = dx1;
			}
		}

		/// <summary>
		/// Escape code 21: adds the stored value at the index. If the index is out of range,
		/// nothing is added.
		/// </summary>
		private void PublishClient(AspectManager lineMap)
		{
			int num = (int)lineMap.DisconnectQueue();

			if (num >= 0 && num < nextAddress.Length)
			{
				lineMap.RebuildNode(nextAddress[num]);
			}
		}

		/// <summary>
		/// Escape code 9: replaces the operand with its absolute value.
		/// </summary>
		private void DisconnectAssistant(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(Math.Abs(dx1));
		}

		/// <summary>
		/// Escape code 10: adds the sum of the two operands.
		/// </summary>
		private void AttachDialog(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(dx1 + dx2);
		}

		/// <summary>
		/// Escape code 11: subtracts the first-taken operand from the second-taken. For example, if
		/// 3 is taken first and then 10, the result is 7.
		/// </summary>
		private void RebuildDialog(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(dx1 - dx2);
		}

		/// <summary>
		/// Escape code 12: divides the second-taken operand by the first-taken.
		/// </summary>
		private void SplitVector(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			// Division by zero yields 0 instead of infinity or NaN, so later path values stay
			// finite.
			if (dx2 == 0)
			{
				lineMap.RebuildNode(0);
			}
			else
			{
				lineMap.RebuildNode(dx1 / dx2);
			}
		}

		/// <summary>
		/// Escape code 14: negates the operand.
		/// </summary>
		private void CloneTreeNode(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(-dx1);
		}

		/// <summary>
		/// Escape code 23: adds a pseudo-random value from a new Random, narrowed to float.
		/// </summary>
		private void CleanPane(AspectManager lineMap)
		{
			double dpResult = (float)new System.Random().NextDouble();

			// A result of 0 is replaced by 1, so the added value is nonzero.
			if (dpResult == 0)
			{
				dpResult = 1;
			}

			lineMap.RebuildNode(dpResult);
		}

		/// <summary>
		/// Escape code 24: adds the product of the two operands.
		/// </summary>
		private void ViewControl(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(dx1 * dx2);
		}

		/// <summary>
		/// Escape code 26: square root, with negative inputs clamped to 0 so the result is not NaN.
		/// The result is narrowed to float.
		/// </summary>
		private void DisableEmulator(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			if (dx1 < 0)
			{
				dx1 = 0;
			}

			lineMap.RebuildNode((float)Math.Sqrt(dx1));
		}

		/// <summary>
		/// Escape code 18: takes one operand and discards it.
		/// </summary>
		private void CopyPane(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
		}

		/// <summary>
		/// Escape code 27: takes two operands and adds them back in the order taken, which flips
		/// their order.
		/// </summary>
		private void ClearActivity(AspectManager lineMap)
		{
			#pragma warning disable 219
			double dx2 = lineMap.DisconnectQueue();
			#pragma warning restore 219
			#pragma warning disable 219
			double dx1 = lineMap.DisconnectQueue();
			#pragma warning restore 219

			lineMap.RebuildNode(dx2);
			lineMap.RebuildNode(dx1);
		}

		/// <summary>
		/// Escape code 29: copies the operand that is val places below the top (read through the
		/// indexer) and adds it. An index that is negative or beyond the current count falls back
		/// to 0, which copies the top value.
		/// </summary>
		private void DisposeView(AspectManager lineMap)
		{
			int val = (int)lineMap.DisconnectQueue();

			// The count used here is measured after the index itself has been taken, so val must
			// be smaller than the number of remaining operands.
			if (val < 0 || val >= lineMap.DisableForm)
			{
				val = 0;
			}

			lineMap.RebuildNode(lineMap[lineMap.DisableForm - val - 1]);
		}

		/// <summary>
		/// Escape code 30: the shift amount j is taken first, then the count i. Both go to
		/// ExtractProcess on the operands.
		/// </summary>
		private void EditVector(AspectManager lineMap)
		{
			int j = (int)lineMap.DisconnectQueue();
			int i = (int)lineMap.DisconnectQueue();

			// A count of zero or less skips the call, and both values are still consumed.
			if (i > 0)
			{
				lineMap.ExtractProcess(i, j);
			}
		}

		/// <summary>
		/// Escape code 28: adds the value returned by NavigateBitmap on the operands.
		/// </summary>
		private void FreeDevice(AspectManager lineMap)
		{
			lineMap.RebuildNode(lineMap.NavigateBitmap());
		}

		#endregion

		#endregion
		#endregion
	}
}
