/*
 * Turns a glyph's byte program into path geometry. BatchBuildForm fetches the bytes for a glyph
 * index below 256 from the ClientOptions, resets the per-glyph state and hands them to Build.
 * Build walks the bytes and turns number encodings into values passed to the first NetworkSet with
 * ChangeGroup. Every other byte, or an escape pair starting with 12, goes to a handler that takes
 * its values back with HideActivity or BatchBuildForm and calls line, curve and move methods on
 * the ExtensibleGraphicPath. Bytes 10 and 12 6 fetch further byte arrays and re-enter Build with
 * the same two NetworkSets, so values carry across nested programs. A capture mode driven by 12 16
 * diverts moves into a seven-point buffer that can later be drawn as two curves, and the finished
 * path is scaled by the reciprocal of FormatIcon.
 */
#region

using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

#endregion

namespace SeldaZo
{
	internal class PathCollection
	{
		/// <summary>
		/// Indices whose byte arrays CleanBitmap is decoding right now; an index already present is
		/// not entered again, which stops a program from reaching itself.
		/// </summary>
		private readonly Dictionary<int, int> valuesEnabled;
		/// <summary>
		/// Nesting depth of CleanQueue; the Build parameter with the same name is an unrelated int,
		/// so this field is reached as this.optionsCollection.
		/// </summary>
		private int optionsCollection;
		private readonly byte[] currentMessage;
		/// <summary>
		/// Source of every byte array decoded here (CloseStore, CopyProject, FreeToolbox) and of
		/// the FormatIcon divisor used for final scaling.
		/// </summary>
		private readonly ClientOptions currentLog;
		/// <summary>
		/// Sixty-four stored values written by ReduceDevice and read by DisposeStore; indices
		/// outside 0..63 are ignored by both.
		/// </summary>
		private readonly double[] firstId;
		/// <summary>
		/// When true, moves from bytes 4, 21 and 22 are stored into colorHandle instead of reaching
		/// the path. The Build parameter of this name is the dictionary, not this flag.
		/// </summary>
		private bool parentFilter;
		/// <summary>
		/// Seven captured points; ProcessBookmark selector 0 draws them only when all seven slots
		/// were filled.
		/// </summary>
		private readonly PdfPoint[] colorHandle;
		/// <summary>
		/// Slot in colorHandle written by the next captured move; advanced by ProcessBookmark
		/// selector 2, set to 0 by selectors 0 and 1 and at the start of each glyph.
		/// </summary>
		private int fontInitialized;

		/// <summary>
		/// Only allocates buffers; the ClientOptions is kept for every later lookup.
		/// </summary>
		internal PathCollection(ClientOptions valuesEnabled)
		{
			currentLog = valuesEnabled;
			currentMessage = new byte[32];
			firstId = new double[64];
			colorHandle = new PdfPoint[7];
			this.valuesEnabled = new Dictionary<int, int>();
		}


		/// <summary>
		/// Returns a new GlyphDefinition, left empty when the index is 256 or more or when
		/// CloseStore yields null; otherwise its ViewDomain receives the path's JoinToolbox result.
		/// </summary>
		internal GlyphDefinition BatchBuildForm(int valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			GlyphDefinition converted = new GlyphDefinition();

			if (valuesEnabled >= 256)
			{
				return converted;
			}

			byte[] array = currentLog.CloseStore(valuesEnabled);

			if (array != null)
			{
				// Per-glyph state is reset here because a previous glyph may have left capture
				// mode on, a raised depth or stale indices.
				this.valuesEnabled.Clear();
				this.optionsCollection = 0;
				parentFilter = false;
				fontInitialized = 0;

				// Runs on the path before any handler adds to it.
				optionsCollection.OrderTreeNode();

				// The first set receives decoded numbers and is drained by handlers; the second
				// only carries values from ProcessBookmark to ReplaceAssistant.
				NetworkSet networkSet = new NetworkSet();
				NetworkSet nextSet = new NetworkSet();

				Build(array, 0, networkSet, nextSet, optionsCollection, this.valuesEnabled);

				// Uniform scale by 1/FormatIcon with no translation; with a FormatIcon of 1000, a
				// coordinate of 500 becomes 0.5.
				PdfMatrix matrix = new PdfMatrix(1d / currentLog.FormatIcon, 0d, 0d, 1d / currentLog.FormatIcon, 0d, 0d);

				optionsCollection.BatchBuildForm(matrix);

				converted.ViewDomain.Add(optionsCollection.JoinToolbox());
			}

			return converted;
		}

		/// <summary>
		/// Walks the whole array from index 0, one number or operator at a time, and returns early
		/// only when a two-byte number led by 247 to 254 is cut off at the end.
		/// </summary>
		private void Build(byte[] valuesEnabled, int optionsCollection, NetworkSet currentMessage,
						   NetworkSet currentLog, ExtensibleGraphicPath firstId,
						   Dictionary<int, int> parentFilter)
		{
			bool firstStack = true;
			double num = 0;

			for (int i = 0; i < valuesEnabled.Length; i++)
			{
				int num2 = valuesEnabled[i];

				// Single-byte numbers: the value is the byte minus 139, so 32 gives -107, 139
				// gives 0 and 246 gives 107.
				if (num2 >= 32 && num2 <= 246)
				{
					num = num2 - 139;
					currentMessage.ChangeGroup(num);

					continue;
				}

				// Two-byte positive numbers from 108 to 1131: bytes 247 and 0 give 0*256+0+108 =
				// 108; bytes 250 and 255 give 3*256+255+108 = 1131.
				if (num2 >= 247 && num2 <= 250)
				{
					if (i + 1 < valuesEnabled.Length)
					{
						int num3 = valuesEnabled[i + 1];
						num = (num2 - 247) * 256 + num3 + 108;
						currentMessage.ChangeGroup(num);

						// Skips the second byte so it is not decoded again as an operator.
						i++;

						continue;
					}

					// A lead byte at the very end has no second byte; Build is called on the
					// operand set and decoding of this array stops.
					currentMessage.Build();

					return;
				}

				// Two-byte negative numbers mirroring the range above: 251 and 0 give -108, 254
				// and 255 give -3*256-255-108 = -1131.
				if (num2 >= 251 && num2 <= 254)
				{
					if (i + 1 < valuesEnabled.Length)
					{
						int num4 = valuesEnabled[i + 1];
						num = -(num2 - 251) * 256 - num4 - 108;
						currentMessage.ChangeGroup(num);

						i++;

						continue;
					}

					currentMessage.Build();

					return;

				}

				// A byte not listed, such as 0, 2 or 15, matches no case and is passed over
				// without touching the operand set.
				switch (num2)
				{
					// Bytes 1 and 18 share a handler.
					case 1:
					case 18:
						{
							ExitView(currentMessage);

							continue;
						}

					case 3:
						{
							ToggleStore(currentMessage);

							continue;
						}

					case 4:
						{
							ShowLine(currentMessage, firstId, ref firstStack);

							continue;
						}

					case 5:
						{
							ReplaceProcess(currentMessage, firstId);

							continue;
						}

					case 6:
						{
							TestCommand(currentMessage, firstId);

							continue;
						}

					case 7:
						{
							FreeMemory(currentMessage, firstId);

							continue;
						}

					case 8:
						{
							ShowComponent(currentMessage, firstId);

							continue;
						}

					case 9:
						{
							DisposeSelection(currentMessage, firstId);

							continue;
						}

					case 10:
						{
							CleanBitmap(optionsCollection, currentMessage, currentLog, firstId, parentFilter);

							continue;
						}

					case 11:
						{
							DisposeForm();

							continue;
						}

					// Byte 12 is an escape: the following byte picks the handler, and both bytes
					// are consumed even when the second byte matches no case.
					case 12:
						{
							if (i + 1 < valuesEnabled.Length)
							{
								switch (valuesEnabled[i + 1])
								{
									case 1:
										{
											OrderTreeNode(currentMessage);

											break;
										}
									case 2:
										{
											SelectGroup(currentMessage);

											break;
										}
									case 6:
										{
											CleanQueue(currentMessage, currentLog, firstId, parentFilter);

											break;
										}
									case 7:
										{
											ExitLine(currentMessage, firstId);

											break;
										}
									case 12:
										{
											CleanStore(currentMessage);

											break;
										}
									case 16:
										{
											ProcessBookmark(currentMessage, currentLog, firstId);

											break;
										}
									case 17:
										{
											ReplaceAssistant(currentMessage, currentLog);

											break;
										}
									case 33:
										{
											ProcessPane(currentMessage, firstId);

											break;
										}
								}

								i++;

								continue;
							}

							// A trailing 12 with nothing after it only calls Build on the operand
							// set; the loop then ends.
							currentMessage.Build();

							continue;
						}

					case 13:
						{
							DetachDomain(currentMessage, firstId);

							continue;
						}

					case 14:
						{
							EnableClient(currentMessage, firstId);

							continue;
						}

					case 21:
						{
							ExtractPath(currentMessage, firstId, ref firstStack);

							continue;
						}

					case 22:
						{
							SortBuilder(currentMessage, firstId, ref firstStack);

							continue;
						}

					case 30:
						{
							PrintNode(currentMessage, firstId);

							continue;
						}

					case 31:
						{
							TestProcess(currentMessage, firstId);

							continue;
						}



					// Byte 28 introduces a signed 16-bit big-endian number; the cast to short
					// makes 0xFF 0x38 read as -200 rather than 65336.
					case 28:
						{
							if (i + 2 < valuesEnabled.Length)
							{
								num = (short)((valuesEnabled[i + 1] << 8) + valuesEnabled[i + 2]);
								currentMessage.ChangeGroup(num);

								i += 2;

								continue;
							}

							currentMessage.Build();

							continue;
						}

					// Byte 255 introduces a 32-bit big-endian integer used as is, with no
					// fractional scaling; 0x00 0x01 0x00 0x00 gives 65536.
					case 255:
						{
							if (i + 4 < valuesEnabled.Length)
							{
								num = (valuesEnabled[i + 1] << 24) + (valuesEnabled[i + 2] << 16) + (valuesEnabled[i + 3] << 8) + valuesEnabled[i + 4];

							}
							else
							{
								currentMessage.Build();

								continue;
							}

							currentMessage.ChangeGroup(num);

							i += 4;

							continue;
						}
				}
			}
		}

		/// <summary>
		/// Takes two values and discards them, then calls Build on the set; nothing reaches the
		/// path.
		/// </summary>
		private void ExitView(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.Build();
		}

		/// <summary>
		/// Takes six values without using them and calls Build.
		/// </summary>
		private void SelectGroup(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();
			double num5 = valuesEnabled.HideActivity();
			double num6 = valuesEnabled.HideActivity();

			valuesEnabled.Build();
		}

		/// <summary>
		/// Takes two values and discards them; OpenAspect and ListCondition also call it when the
		/// set holds any value.
		/// </summary>
		private void ToggleStore(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			valuesEnabled.HideActivity();

			valuesEnabled.Build();
		}

		private void OrderTreeNode(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();
			double num5 = valuesEnabled.HideActivity();
			double num6 = valuesEnabled.HideActivity();

			valuesEnabled.Build();
		}


		/// <summary>
		/// Returns how many bytes hold one bit per counted item: 9 gives (9-1)/8+1 = 2, and a count
		/// of 0 or less gives 0.
		/// </summary>
		private int OpenAspect(NetworkSet valuesEnabled, ref int optionsCollection, ref bool currentMessage)
		{
			int num = 0;

			if (valuesEnabled.AddDatabase > 0)
			{
				ToggleStore(valuesEnabled);
			}

			if (optionsCollection > 0)
			{
				num = (optionsCollection - 1) / 8 + 1;
			}

			valuesEnabled.Build();

			return num;
		}

		/// <summary>
		/// Same computation as OpenAspect: 16 gives (16-1)/8+1 = 2.
		/// </summary>
		private int ListCondition(NetworkSet valuesEnabled, ref int optionsCollection, ref bool currentMessage)
		{
			int num = 0;

			if (valuesEnabled.AddDatabase > 0)
			{
				ToggleStore(valuesEnabled);
			}

			if (optionsCollection > 0)
			{
				num = (optionsCollection - 1) / 8 + 1;
			}

			valuesEnabled.Build();

			return num;
		}



		private void ProcessPane(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.Build();
		}

		/// <summary>
		/// Of the two values taken, the second goes to DetachDomain as the first argument with 0 as
		/// the second; the first taken is dropped.
		/// </summary>
		private void DetachDomain(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num2 = valuesEnabled.HideActivity();
			double num = valuesEnabled.HideActivity();

			optionsCollection.DetachDomain(num, 0d);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Four values are taken; the first two are dropped and the last two reach DetachDomain
		/// with the fourth taken passed first.
		/// </summary>
		private void ExitLine(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();

			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			optionsCollection.DetachDomain(num2, num);

			valuesEnabled.Build();
		}

		/// <summary>
		/// The second value taken is X and the first Y. In capture mode with a slot below 7 the
		/// point is stored instead of drawn; once the slot reaches 7, moves go to the path even
		/// while capture mode is on.
		/// </summary>
		private void ExtractPath(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection, ref bool currentMessage)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if ((parentFilter) && (fontInitialized >= 0 && fontInitialized < 7))
			{
				colorHandle[fontInitialized] = new PdfPoint();

				colorHandle[fontInitialized].X = num2;
				colorHandle[fontInitialized].Y = num;
			}
			else
			{
				optionsCollection.SortBuilder(num2, num);
			}

			valuesEnabled.Build();
		}

		/// <summary>
		/// Horizontal-only variant: the single value is X and Y is 0, whether stored or drawn.
		/// </summary>
		private void SortBuilder(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection, ref bool currentMessage)
		{
			double num = valuesEnabled.HideActivity();

			if ((parentFilter) && (fontInitialized >= 0 && fontInitialized < 7))
			{
				colorHandle[fontInitialized] = new PdfPoint();

				colorHandle[fontInitialized].X = (float)num;
				colorHandle[fontInitialized].Y = 0;
			}
			else
			{
				optionsCollection.SortBuilder(num, 0);
			}

			valuesEnabled.Build();
		}

		/// <summary>
		/// Vertical-only variant: X is 0 and the single value is Y.
		/// </summary>
		private void ShowLine(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection, ref bool currentMessage)
		{
			double num = valuesEnabled.HideActivity();

			if ((parentFilter) && (fontInitialized >= 0 && fontInitialized < 7))
			{
				colorHandle[fontInitialized] = new PdfPoint();

				colorHandle[fontInitialized].X = 0;
				colorHandle[fontInitialized].Y = num;
			}
			else
			{
				optionsCollection.SortBuilder(0, num);
			}

			valuesEnabled.Build();
		}

		/// <summary>
		/// Draws with the second value taken as X and the first as Y.
		/// </summary>
		private void ReplaceProcess(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			optionsCollection.ReplaceProcess(num2, num);

			valuesEnabled.Build();
		}

		/// <summary>
		/// X only, with 0 for Y.
		/// </summary>
		private void TestCommand(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();

			optionsCollection.ReplaceProcess(num, 0d);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Y only, with 0 for X.
		/// </summary>
		private void FreeMemory(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();

			optionsCollection.ReplaceProcess(0d, num);
		}

		/// <summary>
		/// Six values are handed to ListDevice in reverse of the order taken, so the last taken
		/// becomes the first argument.
		/// </summary>
		private void ShowComponent(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();
			double num5 = valuesEnabled.HideActivity();
			double num6 = valuesEnabled.HideActivity();

			optionsCollection.ListDevice(num6, num5, num4, num3, num2, num);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Reads with BatchBuildForm rather than HideActivity. While eight or more values remain,
		/// six go to one ListDevice call; the final two go to ReplaceProcess. With 14 values:
		/// curves at 14 and 8, then a line from the last 2.
		/// </summary>
		private void ListDevice(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			while (valuesEnabled.AddDatabase >= 8)
			{
				double dx0 = valuesEnabled.BatchBuildForm();
				double dy0 = valuesEnabled.BatchBuildForm();
				double dx1 = valuesEnabled.BatchBuildForm();
				double dy1 = valuesEnabled.BatchBuildForm();
				double dx2 = valuesEnabled.BatchBuildForm();
				double dy2 = valuesEnabled.BatchBuildForm();

				optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, dy2);
			}

			double dx3 = valuesEnabled.BatchBuildForm();
			double dy3 = valuesEnabled.BatchBuildForm();

			optionsCollection.ReplaceProcess(dx3, dy3);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Mirror of ListDevice: pairs go to ReplaceProcess while eight or more remain, then six
		/// finish with one ListDevice call. With 10 values: lines at 10 and 8, then the curve from
		/// the last 6.
		/// </summary>
		private void ShowDomain(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			while (valuesEnabled.AddDatabase >= 8)
			{
				double dx = valuesEnabled.BatchBuildForm();
				double dy = valuesEnabled.BatchBuildForm();

				optionsCollection.ReplaceProcess(dx, dy);
			}

			double dx0 = valuesEnabled.BatchBuildForm();
			double dy0 = valuesEnabled.BatchBuildForm();
			double dx1 = valuesEnabled.BatchBuildForm();
			double dy1 = valuesEnabled.BatchBuildForm();
			double dx2 = valuesEnabled.BatchBuildForm();
			double dy2 = valuesEnabled.BatchBuildForm();

			optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, dy2);

			valuesEnabled.Build();
		}

		/// <summary>
		/// An odd count means one extra leading value, used as the first argument of the first
		/// group only; each group of four fills ListDevice with 0 in the fifth slot. With 5 values:
		/// the extra one, then one group.
		/// </summary>
		private void JoinToolbox(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dx = 0;

			if (valuesEnabled.AddDatabase % 2 == 1)
			{
				dx = valuesEnabled.BatchBuildForm();
			}

			while (valuesEnabled.AddDatabase >= 4)
			{
				double dy0 = valuesEnabled.BatchBuildForm();
				double dx1 = valuesEnabled.BatchBuildForm();
				double dy1 = valuesEnabled.BatchBuildForm();
				double dx2 = valuesEnabled.BatchBuildForm();

				optionsCollection.ListDevice(dx, dy0, dx1, dy1, 0, dx2);

				dx = 0;
			}

			valuesEnabled.Build();
		}

		/// <summary>
		/// Same layout as JoinToolbox, but the extra leading value becomes the second argument and
		/// each group puts 0 in the sixth slot.
		/// </summary>
		private void ExitProject(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dy = 0;

			if (valuesEnabled.AddDatabase % 2 == 1)
			{
				dy = valuesEnabled.BatchBuildForm();
			}

			while (valuesEnabled.AddDatabase >= 4)
			{
				double dx0 = valuesEnabled.BatchBuildForm();
				double dx1 = valuesEnabled.BatchBuildForm();
				double dy1 = valuesEnabled.BatchBuildForm();
				double dx2 = valuesEnabled.BatchBuildForm();

				optionsCollection.ListDevice(dx0, dy, dx1, dy1, dx2, 0);

				dy = 0;
			}

			valuesEnabled.Build();
		}

		/// <summary>
		/// Four values taken in reverse are placed between two zeros: ListDevice(0, fourth, third,
		/// second, first, 0).
		/// </summary>
		private void PrintNode(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();

			optionsCollection.ListDevice(0, num4, num3, num2, num, 0);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Four values with zeros in the second and fifth slots: ListDevice(fourth, 0, third,
		/// second, 0, first).
		/// </summary>
		private void TestProcess(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();

			optionsCollection.ListDevice(num4, 0d, num3, num2, 0d, num);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Twelve values read in order, six per ListDevice call, giving two consecutive curves.
		/// </summary>
		private void ClearConnection(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dx0 = valuesEnabled.BatchBuildForm();
			double dy0 = valuesEnabled.BatchBuildForm();
			double dx1 = valuesEnabled.BatchBuildForm();
			double dy1 = valuesEnabled.BatchBuildForm();
			double dx2 = valuesEnabled.BatchBuildForm();
			double dy2 = valuesEnabled.BatchBuildForm();

			optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, dy2);


			dx0 = valuesEnabled.BatchBuildForm();
			dy0 = valuesEnabled.BatchBuildForm();
			dx1 = valuesEnabled.BatchBuildForm();
			dy1 = valuesEnabled.BatchBuildForm();
			dx2 = valuesEnabled.BatchBuildForm();
			dy2 = valuesEnabled.BatchBuildForm();


			optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, dy2);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Seven values spread over two curves with zeros filled in; the fourth value read is the
		/// fifth argument of the first call.
		/// </summary>
		private void AddToolbar(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dx1 = valuesEnabled.BatchBuildForm();
			double dx2 = valuesEnabled.BatchBuildForm();
			double dx3 = valuesEnabled.BatchBuildForm();
			double dy1 = valuesEnabled.BatchBuildForm();
			double dy2 = valuesEnabled.BatchBuildForm();
			double dy3 = valuesEnabled.BatchBuildForm();
			double dy4 = valuesEnabled.BatchBuildForm();

			optionsCollection.ListDevice(dx1, 0, dx2, dx3, dy1, 0);
			optionsCollection.ListDevice(dy2, 0, dy3, 0, dy4, 0);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Eleven values: the first ten form two curves and the eleventh goes to X or Y of the last
		/// point, whichever axis has the larger absolute sum of the five pairs. An X sum of 30 and
		/// Y sum of -10 put it in X; equal sums put it in Y.
		/// </summary>
		private void EditRegistry(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dx0 = valuesEnabled.BatchBuildForm();
			double dy0 = valuesEnabled.BatchBuildForm();
			double dx1 = valuesEnabled.BatchBuildForm();
			double dy1 = valuesEnabled.BatchBuildForm();
			double dx2 = valuesEnabled.BatchBuildForm();
			double dy2 = valuesEnabled.BatchBuildForm();
			double dx3 = valuesEnabled.BatchBuildForm();
			double dy3 = valuesEnabled.BatchBuildForm();
			double dx4 = valuesEnabled.BatchBuildForm();
			double dy4 = valuesEnabled.BatchBuildForm();

			double sumX = dx0 + dx1 + dx2 + dx3 + dx4;
			double sumY = dy0 + dy1 + dy2 + dy3 + dy4;
			double f = valuesEnabled.BatchBuildForm();

			double final4X = 0; double final4Y = 0;

			if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
			{
				final4X = f;
			}
			else
			{
				final4Y = f;
			}

			optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, dy2);
			optionsCollection.ListDevice(dx3, dy3, dx4, dy4, final4X, final4Y);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Nine values into two curves; the sixth value read opens the second call, and zeros fill
		/// the slots no value covers.
		/// </summary>
		private void SearchTemplate(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			double dx0 = valuesEnabled.BatchBuildForm();
			double dy0 = valuesEnabled.BatchBuildForm();
			double dx1 = valuesEnabled.BatchBuildForm();
			double dy1 = valuesEnabled.BatchBuildForm();
			double dx2 = valuesEnabled.BatchBuildForm();
			double dy2 = valuesEnabled.BatchBuildForm();
			double dx3 = valuesEnabled.BatchBuildForm();
			double dy3 = valuesEnabled.BatchBuildForm();
			double dx4 = valuesEnabled.BatchBuildForm();

			optionsCollection.ListDevice(dx0, dy0, dx1, dy1, dx2, 0);
			optionsCollection.ListDevice(dy2, 0, dx3, dy3, dx4, 0);

			valuesEnabled.Build();
		}

		/// <summary>
		/// Does not read the operand set; it only calls CloneXmlFile on the path, as EnableClient
		/// does.
		/// </summary>
		private void DisposeSelection(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			optionsCollection.CloneXmlFile();
		}

		private void EnableClient(NetworkSet valuesEnabled, ExtensibleGraphicPath optionsCollection)
		{
			optionsCollection.CloneXmlFile();
		}

		/// <summary>
		/// Handler for 12 6: gets x, y and two arrays via UpdateReference, decodes the array for
		/// the third value, calls ExitLine(x, y) on the path, then decodes the array for the fourth
		/// value, all with the caller's sets, dictionary and path.
		/// </summary>
		private void CleanQueue(NetworkSet valuesEnabled, NetworkSet optionsCollection, ExtensibleGraphicPath currentMessage, Dictionary<int, int> currentLog)
		{
			// The depth counter limits how deeply these calls nest; at a depth of 8 or more
			// nothing is decoded.
			this.optionsCollection++;

			if (this.optionsCollection >= 8)
			{
				return;
			}

			byte[] array, spcArray;
			double x, y;

			UpdateReference(valuesEnabled, out array, out spcArray, out x, out y);

			if (array != null && spcArray != null)
			{
				Build(spcArray, 0, valuesEnabled, optionsCollection, currentMessage, currentLog);

				currentMessage.ExitLine(x, y);


				Build(array, 0, valuesEnabled, optionsCollection, currentMessage, currentLog);
			}

			this.optionsCollection--;
		}

		/// <summary>
		/// Yields zeros and nulls unless at least four values are present; extra leading values are
		/// read and dropped until four remain, then x, y and the two indices are read in that
		/// order. If either array is null, CleanQueue decodes nothing.
		/// </summary>
		private void UpdateReference(NetworkSet valuesEnabled, out byte[] optionsCollection, out byte[] currentMessage,
									 out double currentLog, out double firstId)
		{
			int num = 0;
			int num2 = 0;
			currentLog = firstId = 0;
			optionsCollection = currentMessage = null;

			if (valuesEnabled.AddDatabase >= 4)
			{
				while (valuesEnabled.AddDatabase >= 5)
				{
					double num3 = valuesEnabled.BatchBuildForm();
				}

				currentLog = valuesEnabled.BatchBuildForm();
				firstId = valuesEnabled.BatchBuildForm();
				num2 = (int)valuesEnabled.BatchBuildForm();
				num = (int)valuesEnabled.BatchBuildForm();
				currentMessage = this.currentLog.CopyProject(num2);
				optionsCollection = this.currentLog.CopyProject(num);
			}
		}

		private void DisposeForm()
		{

		}


		/// <summary>
		/// Handler for byte 10: takes one value as an index, fetches its array with FreeToolbox and
		/// decodes it into the same sets and path. The index is recorded only during the call, so
		/// array 5 reaching index 5 again, directly or through others, is skipped there, yet a
		/// later separate call with 5 decodes it.
		/// </summary>
		private void CleanBitmap(int valuesEnabled, NetworkSet optionsCollection, NetworkSet currentMessage, ExtensibleGraphicPath currentLog, Dictionary<int, int> firstId)
		{
			// The cast truncates, so 5.9 becomes key 5.
			int num = (int)optionsCollection.HideActivity();

			if (firstId.ContainsKey(num))
			{
				return;
			}

			firstId[num] = num;

			byte[] array = this.currentLog.FreeToolbox(num);

			if (array != null)
			{
				Build(array, valuesEnabled, optionsCollection, currentMessage, currentLog, firstId);
			}

			bool flag = firstId.Remove(num);
		}

		/// <summary>
		/// Handler for 12 16. The first value taken selects the action and the second is dropped.
		/// Selector 1 starts capture mode at slot 0, selector 2 advances the slot, selector 3
		/// passes 3 to the second set, and selector 0 ends capture mode after drawing and passes
		/// two values on.
		/// </summary>
		private void ProcessBookmark(NetworkSet valuesEnabled, NetworkSet optionsCollection, ExtensibleGraphicPath currentMessage)
		{
			int num = (int)valuesEnabled.HideActivity();
			double num9 = valuesEnabled.HideActivity();

			switch (num)
			{
				case 0:
					{
						int num2 = (int)valuesEnabled.HideActivity();
						int num3 = (int)valuesEnabled.HideActivity();

						double num8 = valuesEnabled.HideActivity();

						// Draws only when seven points were captured: the first curve starts at
						// point 0 plus point 1, followed by points 2 and 3, then points 4, 5 and 6
						// form a second curve. With fewer, the points are not drawn.
						if (fontInitialized == 7)
						{
							double num4 = colorHandle[0].X;
							double num5 = colorHandle[0].Y;
							double dx1 = num4 + colorHandle[1].X;
							double dy1 = num5 + colorHandle[1].Y;
							double dx2 = colorHandle[2].X;
							double dy2 = colorHandle[2].Y;
							double dx3 = colorHandle[3].X;
							double dy3 = colorHandle[3].Y;

							currentMessage.ListDevice(dx1, dy1, dx2, dy2, dx3, dy3);

							dx1 = colorHandle[4].X;
							dy1 = colorHandle[4].Y;
							dx2 = colorHandle[5].X;
							dy2 = colorHandle[5].Y;
							dx3 = colorHandle[6].X;
							dy3 = colorHandle[6].Y;

							currentMessage.ListDevice(dx1, dy1, dx2, dy2, dx3, dy3);
						}

						parentFilter = false;
						fontInitialized = 0;

						// These values are taken back one at a time by ReplaceAssistant.
						optionsCollection.ChangeGroup(num2);
						optionsCollection.ChangeGroup(num3);

						break;
					}
				case 1:
					{
						parentFilter = true;
						fontInitialized = 0;

						break;
					}
				case 2:
					{
						fontInitialized++;

						break;
					}
				case 3:
					{
						optionsCollection.ChangeGroup(3);

						break;
					}
			}
		}

		/// <summary>
		/// Handler for 12 17: moves one value from the second set into the first, or passes 0 when
		/// the second set holds none.
		/// </summary>
		private void ReplaceAssistant(NetworkSet valuesEnabled, NetworkSet optionsCollection)
		{
			if (optionsCollection.AddDatabase > 0)
			{
				double num = optionsCollection.HideActivity();

				valuesEnabled.ChangeGroup(num);
			}
			else
			{
				valuesEnabled.ChangeGroup(0);
			}
		}

		/// <summary>
		/// Passes 1 only when both values are nonzero, otherwise 0.
		/// </summary>
		private void SplitDirectory(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if (num2 == 0 || num == 0)
			{
				valuesEnabled.ChangeGroup(0);
			}
			else
			{
				valuesEnabled.ChangeGroup(1);
			}
		}

		/// <summary>
		/// Passes 0 only when both values are zero, otherwise 1.
		/// </summary>
		private void ChangeResource(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if (num2 == 0 && num == 0)
			{
				valuesEnabled.ChangeGroup(0);
			}
			else
			{
				valuesEnabled.ChangeGroup(1);
			}
		}

		/// <summary>
		/// Passes 1 for a zero value and 0 otherwise.
		/// </summary>
		private void SelectStub(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();

			if (num != 0)
			{
				valuesEnabled.ChangeGroup(0);
			}
			else
			{
				valuesEnabled.ChangeGroup(1);
			}
		}

		/// <summary>
		/// Passes 1 when the two values are equal, otherwise 0.
		/// </summary>
		private void ResolveStream(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if (num2 == num)
			{
				valuesEnabled.ChangeGroup(1);
			}
			else
			{
				valuesEnabled.ChangeGroup(0);

			}
		}

		/// <summary>
		/// Of four values, passes the fourth taken when the second taken is less than or equal to
		/// the first, otherwise the third. Taking 2, 5, 7, 9 passes 7 because 5 is greater than 2.
		/// </summary>
		private void SaveLine(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num4 = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();
			double num3 = valuesEnabled.HideActivity();

			if (num4 <= num)
			{
				valuesEnabled.ChangeGroup(num3);
			}
			else
			{
				valuesEnabled.ChangeGroup(num2);
			}
		}

		/// <summary>
		/// The first value taken is the slot and the second the value to store; slots outside 0..63
		/// are ignored.
		/// </summary>
		private void ReduceDevice(NetworkSet valuesEnabled)
		{
			int num = (int)valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if (num >= 0 && num < firstId.Length)
			{
				firstId[num] = num2;
			}
		}

		/// <summary>
		/// Passes the stored value back for a slot in range; an out-of-range slot passes nothing.
		/// </summary>
		private void DisposeStore(NetworkSet valuesEnabled)
		{
			int num = (int)valuesEnabled.HideActivity();

			if (num >= 0 && num < firstId.Length)
			{
				valuesEnabled.ChangeGroup(firstId[num]);
			}
		}

		private void DisableConnection(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(System.Math.Abs(num));
		}

		/// <summary>
		/// Passes the sum of the two values.
		/// </summary>
		private void EnableDockingPane(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(num2 + num);
		}

		/// <summary>
		/// Second taken minus first taken: taking 3 then 10 passes 7.
		/// </summary>
		private void BuildReference(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(num2 - num);
		}

		/// <summary>
		/// Handler for 12 12: second taken divided by first taken, with a zero divisor giving 0
		/// instead of infinity. Taking 4 then 10 passes 2.5.
		/// </summary>
		private void CleanStore(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			if (num == 0)
			{
				valuesEnabled.ChangeGroup(0);

				return;
			}

			valuesEnabled.ChangeGroup(num2 / num);
		}

		private void HideControl(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(-num);
		}

		/// <summary>
		/// NextDouble is in [0,1); the cast to float can round, and a zero is replaced by 1, so the
		/// value passed is above 0 and at most 1. A new Random is made on every call.
		/// </summary>
		private void AddSymbol(NetworkSet valuesEnabled)
		{
			var random = new System.Random();
			double num = (float)random.NextDouble();

			if (num == 0)
			{
				num = 1;
			}

			valuesEnabled.ChangeGroup(num);
		}

		private void ResolveAction(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(num2 * num);
		}

		/// <summary>
		/// A negative input is clamped to 0 so it gives 0 rather than NaN; the root is narrowed to
		/// float precision.
		/// </summary>
		private void UpdateProject(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();

			if (num < 0)
			{
				num = 0;
			}

			valuesEnabled.ChangeGroup((float)System.Math.Sqrt(num));
		}

		private void JoinDatabase(NetworkSet valuesEnabled)
		{
			valuesEnabled.HideActivity();
		}

		/// <summary>
		/// Hands the two values back in the order they were taken.
		/// </summary>
		private void ProcessTreeNode(NetworkSet valuesEnabled)
		{
			double num = valuesEnabled.HideActivity();
			double num2 = valuesEnabled.HideActivity();

			valuesEnabled.ChangeGroup(num);
			valuesEnabled.ChangeGroup(num2);
		}

		/// <summary>
		/// Counts from the far end: with five values remaining and an index of 0, element 4 is
		/// passed; an index outside 0..count-1 is treated as 0. The count is read after the index
		/// itself was taken.
		/// </summary>
		private void DisableXmlFile(NetworkSet valuesEnabled)
		{
			int num = (int)valuesEnabled.HideActivity();

			if (num < 0 || num >= valuesEnabled.AddDatabase)
			{
				num = 0;
			}

			valuesEnabled.ChangeGroup(valuesEnabled[valuesEnabled.AddDatabase - num - 1]);
		}

		/// <summary>
		/// The first value taken becomes the second argument of SelectGroup; a second value of zero
		/// or less does nothing.
		/// </summary>
		private void DisableCondition(NetworkSet valuesEnabled)
		{
			int num = (int)valuesEnabled.HideActivity();
			int num2 = (int)valuesEnabled.HideActivity();

			if (num2 > 0)
			{
				valuesEnabled.SelectGroup(num2, num);
			}
		}

		/// <summary>
		/// Passes whatever CloneXmlFile returns back into the set.
		/// </summary>
		private void CleanDeployment(NetworkSet valuesEnabled)
		{
			valuesEnabled.ChangeGroup(valuesEnabled.CloneXmlFile());
		}
	}
}
