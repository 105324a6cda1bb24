/*
 * Turns a glyph's charstring bytes, in the compact Type 2 charstring bytecode, into outlines on an
 * ExtensibleGraphicPath. InsertBookmark finds the glyph's bytes through the MethodSettings and
 * runs them through CloneClient. CloneClient decodes number operands onto an ImageService operand
 * holder and sends known operator bytes to private handlers, which take operands and add moves,
 * lines or curves to the path. Subroutine calls and four-operand endchar call back into
 * CloneClient, limited by the shared nestingDepth counter, while a hint count and a width-pending
 * flag travel by ref. Afterwards the font matrix, optionally combined with the first HidePage
 * entry's matrix, goes to the path, and the path's CloneStub output is added to the returned
 * GlyphDefinition.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Calls on one instance share the put/get storage array and the nesting counter; the counter
	/// returns to its old value after each nested call.
	/// </summary>
	internal class ConfigStack
	{
		#region Private fields

		private byte[] keywordsAvailable;
		/// <summary>
		/// Font settings that supply glyph bytes, subroutine lookups, the glyph-count bound and
		/// matrices. Several parameters also named lastUserData are other values, so the this.
		/// prefix marks this field.
		/// </summary>
		private MethodSettings lastUserData;

		/// <summary>
		/// Storage for the put and get escape operators, 64 slots; stored values stay between
		/// glyphs run on the same instance.
		/// </summary>
		private double[] namesCount;

		/// <summary>
		/// Limit on nested subroutine and accent calls; once the depth reaches 10, a further call
		/// is skipped instead of run.
		/// </summary>
		private const int MaxNestingDepth = 10;
		private int nestingDepth;
		#endregion


		#region Constructors

		/// <summary>
		/// The parameter called keywordsAvailable here is the MethodSettings, not the byte array
		/// field of the same name.
		/// </summary>
		internal ConfigStack(MethodSettings keywordsAvailable)
		{
			lastUserData = keywordsAvailable;
			this.keywordsAvailable = new byte[32];
			namesCount = new double[64];

		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Builds a GlyphDefinition for one glyph. The int is a code or glyph index and the path
		/// parameter receives the outlines. The result stays empty when the lookup gives nothing or
		/// interpretation throws.
		/// </summary>
		internal GlyphDefinition InsertBookmark(int keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var result = new GlyphDefinition();

			// When PrintSelection.parentColor is not 0xFFFF and the DisableTeltanex mapping
			// exists, a nonzero input is mapped through DisableTeltanex.CloneClient and a mapped 0
			// gives the empty result. Otherwise the input is used as it is and must be below
			// ToggleEditor.
			if ((this.lastUserData.PrintSelection.parentColor != 0xFFFF) && (this.lastUserData.DisableTeltanex.namesCount != null))
			{
				if (keywordsAvailable != 0)
				{
					keywordsAvailable = this.lastUserData.DisableTeltanex.CloneClient((ushort)keywordsAvailable);

					if (keywordsAvailable == 0)
					{
						return result;
					}
				}
			}
			else if (keywordsAvailable >= this.lastUserData.ToggleEditor)
			{
				return result;
			}

			// Charstring bytes for the glyph; null leaves the result empty.
			var charStrings = this.lastUserData.ConnectView(keywordsAvailable);

			if (charStrings != null)
			{                
				// Forwarded unchanged through CloneClient to ProcessPage for every callsubr lookup
				// in this glyph.
				var index = this.lastUserData.DeleteResource(keywordsAvailable);

				// Hint count, passed by ref through all handlers and nested calls so hintmask and
				// cntrmask can size their masks.
				var i = 0;
				// New operand holder for this glyph. Subroutines get the same holder, so operands
				// they leave stay for the caller.
				var reader = new ImageService();
				lastUserData.SortDevice();

				// Exceptions inside are swallowed, so malformed bytes, such as a number or escape
				// cut off at the array's end (IndexOutOfRangeException), return the result with no
				// entry added.
				try
				{
					CloneClient(charStrings, index, reader, ref i, lastUserData);

					// Starts as the font matrix. A first HidePage entry with a matrix is
					// multiplied into a new PdfMatrix built from it when lastManager is set, and
					// otherwise replaces it.
					var matrix = this.lastUserData.PrintSelection.fontAvailable;

					if (this.lastUserData.HidePage != null)
					{
						if (this.lastUserData.HidePage.Count > 0)
						{
							var row = this.lastUserData.HidePage[0];

							if (row != null && row.fontAvailable != null)
							{
								if (this.lastUserData.PrintSelection.lastManager)
								{
									matrix = new PdfMatrix(matrix);
									matrix.Multiply(row.fontAvailable);
								}
								else
								{
									matrix = row.fontAvailable;
								}
							}
						}
					}

					// The path gets a new PdfMatrix built from the chosen one, and its CloneStub
					// output becomes the only entry added to FreeControl.
					var newMatrix = new PdfMatrix(matrix);
					lastUserData.ToggleToolbox(newMatrix);

					result.FreeControl.Add(lastUserData.CloneStub());                   
				}
				catch
				{

				}
			}

			return result;
		}
        #endregion

		#region Private methods

		/// <summary>
		/// Walks a charstring byte array once. Number encodings are decoded and pushed with
		/// SortVector, and other bytes select an operator handler. The arguments are the bytes, the
		/// value forwarded to callsubr lookups, the operand holder, the ref hint count and the
		/// target path. Unlisted operator bytes are ignored.
		/// </summary>
		private void CloneClient(byte[] keywordsAvailable, int lastUserData, ImageService namesCount, ref int handlerCollection, ExtensibleGraphicPath propStoreHeader)
		{
			// True until a handler has taken the optional leading width; every call, nested ones
			// included, starts its own flag at true.
			bool log = true;
			var b0 = 0;
			double val = 0;

			for (int i = 0; i < keywordsAvailable.Length; i++)
			{
				b0 = keywordsAvailable[i];

				// One-byte operand in -107..107: byte 139 gives 0, 32 gives -107 and 246 gives
				// 107.
				if (b0 >= 32 && b0 <= 246)
				{
					val = b0 - 139;
					namesCount.SortVector(val);
				}
				else
				if (b0 >= 247 && b0 <= 250)
				{
					// Two-byte positive operand in 108..1131: bytes 247,0 give 108 and 250,255
					// give 3*256+255+108 = 1131. The i++ skips the second byte.
					var b1 = keywordsAvailable[i + 1];
					val = (b0 - 247) * 256 + b1 + 108;
					namesCount.SortVector(val);
					i++;
				}
				else
				if (b0 >= 251 && b0 <= 254)
				{
					// Mirror of the previous case for -1131..-108: bytes 251,0 give -108.
					var b1 = keywordsAvailable[i + 1];
					val = -(b0 - 251) * 256 - b1 - 108;
					namesCount.SortVector(val);
					i++;
				}
				else
				{
					// Operators 2, 9, 11, 13, 15, 16 and 17 take no operands and do nothing, so
					// operands before them stay in the holder. A subroutine ends simply when its
					// bytes run out.
					switch (b0)
					{
						case 2:
							break;

						case 9: //closepath
							break;

						case 11: //return
							break;

						case 13: //hsbw
							break;

						case 15:
							break;

						case 16:
							break;

						case 17:
							break;

						case 255:
							// Fixed-point operand: a signed 16-bit integer part plus a 16-bit
							// fraction over 65536. Bytes 0,1,128,0 give 1 + 32768/65536 = 1.5, and
							// i += 4 skips the four data bytes.
							var int32 = (short)((keywordsAvailable[i + 1] << 8) + keywordsAvailable[i + 2]);
							var rationalpart = (keywordsAvailable[i + 3] << 8) + keywordsAvailable[i + 4];
							val = int32 + rationalpart / 65536.0f;
							namesCount.SortVector(val);
							i += 4;
							break;

						case 28:
							// Signed 16-bit operand from the next two bytes: 0xFF,0xFF gives -1
							// and 0x01,0x00 gives 256.
							val = (short)((keywordsAvailable[i + 1] << 8) + keywordsAvailable[i + 2]);
							namesCount.SortVector(val);
							i += 2;
							break;

						case 1:
							// Operators 1 and 18 count stems through SortVector, and 3 and 23
							// through AddIcon, whose body is the same.
							SortVector(namesCount, ref handlerCollection, ref log);
							break;

						case 3:
							AddIcon(namesCount, ref handlerCollection, ref log);
							break;

						case 4:
							CleanTemplate(namesCount, propStoreHeader, ref log);
							break;

						case 5:
							PublishBitmap(namesCount, propStoreHeader);
							break;

						case 6: //hlineto 
							SortDevice(namesCount, propStoreHeader);
							break;

						case 7: //vlineto 
							FormatBookmark(namesCount, propStoreHeader);
							break;

						case 8: //rrcurveto 
							ClearTextFile(namesCount, propStoreHeader);
							break;

						case 10: //callsubr 
							CloneStub(lastUserData, namesCount, ref handlerCollection, propStoreHeader);
							break;

						case 12: //esc. chars.
							// The next byte picks the escape operator, and the i++ below skips it
							// even for codes not listed, which are ignored.
							switch (keywordsAvailable[i + 1])
							{
								case 3: //and 
									OrderVector(namesCount);
									break;

								case 4: //or 
									SelectTextFile(namesCount);
									break;

								case 5: //not 
									SelectPath(namesCount);
									break;
								case 9: //abs 
									ExitAddin(namesCount);
									break;

								case 10: //add 
									BuildDockingPane(namesCount);
									break;

								case 11: //sub 
									DeleteSelection(namesCount);
									break;

								case 12: //div 
									ToggleTemplate(namesCount);
									break;

								case 14: //neg 
									AllocateMenu(namesCount);
									break;

								case 15: //eq 
									BuildStub(namesCount);
									break;

								case 18: //drop 
									ExtractRegistry(namesCount);
									break;

								case 20: //put 
									AttachMenu(namesCount);
									break;

								case 21: //get 
									ConnectMethod(namesCount);
									break;

								case 22: //ifelse 
									PublishCondition(namesCount);
									break;

								case 23: //random 
									SearchPath(namesCount);
									break;

								case 24: //mul
									NavigateMemory(namesCount);
									break;

								case 26: //sqrt 
									ConnectDeployment(namesCount);
									break;

								case 27: //dup 
									ReduceImage(namesCount);
									break;

								case 28: //exch 
									CopyCommand(namesCount);
									break;

								case 29: //index 
									CloseFile(namesCount);
									break;

								case 30: //roll 
									ReplaceBookmark(namesCount);
									break;

								case 34: //hflex 
									HideReference(namesCount, propStoreHeader);
									break;

								case 35: //flex 
									DeleteXmlFile(namesCount, propStoreHeader);
									break;

								case 36:    // hflex1
									ResolveDirectory(namesCount, propStoreHeader);
									break;

								case 37: // flex1
									AttachStub(namesCount, propStoreHeader);
									break;
							}

							i++;
							break;

						case 14: //endchar
							// With four or more operands this draws two glyphs (see DetachDialog).
							// Otherwise nothing is drawn, and the loop goes on with any bytes
							// left.
							DetachDialog(lastUserData, namesCount, ref handlerCollection, propStoreHeader);
							break;

						case 18: //hstemhm
							SortVector(namesCount, ref handlerCollection, ref log);
							break;

						case 19: //hintmask
							// The returned count of mask bytes is added to i, so those bytes are
							// skipped without being read.
							i += InsertMenu(namesCount, ref handlerCollection, ref log);
							break;

						case 20: //cntrmask
							i += ToggleToolbox(namesCount, ref handlerCollection, ref log);
							break;

						case 21: //rmoveto 
							DisableTemplate(namesCount, propStoreHeader, ref log);
							break;

						case 22: //hmoveto 
							FreeDomain(namesCount, propStoreHeader, ref log);
							break;

						case 23: //vstemhm
							AddIcon(namesCount, ref handlerCollection, ref log);
							break;

						case 24: //rcurveline 
							DeployIcon(namesCount, propStoreHeader);
							break;

						case 25: //rlinecurve 
							EnableXmlFile(namesCount, propStoreHeader);
							break;

						case 26: //vvcurveto 
							FindQueue(namesCount, propStoreHeader);
							break;

						case 27: //hhcurveto 
							DisposeTextFile(namesCount, propStoreHeader);
							break;

						case 29: //callgsubr 
							SplitDisk(lastUserData, namesCount, ref handlerCollection, propStoreHeader);
							break;

						case 30: //vhcurveto 
							DetachTemplate(namesCount, propStoreHeader);
							break;

						case 31: //hvcurveto 
							UpdateIcon(namesCount, propStoreHeader);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Stem operator. If the width is still pending and the count is odd, the first operand is
		/// taken as width and dropped. Operands are then removed two at a time, adding one hint per
		/// pair. Example: 5 operands with the width pending leave 4, adding 2 hints.
		/// </summary>
		private void SortVector(ImageService keywordsAvailable, ref int lastUserData, ref bool namesCount)
		{
			if (namesCount)
			{
				if (keywordsAvailable.CloneClient % 2 == 1)
				{
					var width = keywordsAvailable.ToggleToolbox();
					namesCount = false;
				}
			}

			for (; keywordsAvailable.CloneClient > 0; lastUserData += 1)
			{
				var y = keywordsAvailable.InsertMenu();
				var dy = keywordsAvailable.InsertMenu();
			}
		}

		/// <summary>
		/// Same steps as SortVector, used for vertical stems and for the implied stems before a
		/// mask.
		/// </summary>
		private void AddIcon(ImageService keywordsAvailable, ref int lastUserData, ref bool namesCount)
		{
			if (namesCount)
			{
				if (keywordsAvailable.CloneClient % 2 == 1)
				{
					var width = keywordsAvailable.ToggleToolbox();

					namesCount = false;
				}
			}

			for (; keywordsAvailable.CloneClient > 0; lastUserData += 1)
			{
				var dx = keywordsAvailable.InsertMenu();
				var dy = keywordsAvailable.InsertMenu();
			}
		}

		/// <summary>
		/// Operands left before the mask are first counted as stems through AddIcon. The mask
		/// length is one byte per 8 hints rounded up: 10 hints give (10-1)/8+1 = 2 bytes, and 0
		/// hints give 0. Then DisableTemplate is called on the holder, as at the end of every path
		/// operator.
		/// </summary>
		private int InsertMenu(ImageService keywordsAvailable, ref int lastUserData, ref bool namesCount)
		{
			var num = 0;

			if (keywordsAvailable.CloneClient > 0)
			{
				AddIcon(keywordsAvailable, ref lastUserData, ref namesCount);
			}

			if (lastUserData > 0)
			{
				num = (lastUserData - 1) / 8 + 1;
			}

			keywordsAvailable.DisableTemplate();
			return num;
		}

		/// <summary>
		/// Same as InsertMenu, used for cntrmask; the caller adds the returned byte count to its
		/// loop index.
		/// </summary>
		private int ToggleToolbox(ImageService keywordsAvailable, ref int lastUserData, ref bool namesCount)
		{
			var num = 0;

			if (keywordsAvailable.CloneClient > 0)
			{
				AddIcon(keywordsAvailable, ref lastUserData, ref namesCount);
			}

			if (lastUserData > 0)
			{
				num = (lastUserData - 1) / 8 + 1;
			}

			keywordsAvailable.DisableTemplate();
			return num;
		}

		/// <summary>
		/// rmoveto. With the width pending, an odd count means a leading width, so with 3 operands
		/// the first is dropped. The next two operands go to the path's DetachTemplate in the order
		/// taken.
		/// </summary>
		void DisableTemplate(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData, ref bool namesCount)
		{
			if (namesCount)
			{
				if ((keywordsAvailable.CloneClient % 2) == 1)
				{
					var width = keywordsAvailable.ToggleToolbox();
					namesCount = false;
				}
			}
			var dy = keywordsAvailable.ToggleToolbox();
			var dx = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachTemplate(dy, dx);

			keywordsAvailable.DisableTemplate();

		}

		/// <summary>
		/// hmoveto takes one operand, so an even count with the width pending means a width is
		/// present, and with 2 operands the first is dropped. The remaining operand is the
		/// horizontal offset, with 0 vertical.
		/// </summary>
		private void FreeDomain(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData, ref bool namesCount)
		{
			if (namesCount)
			{
				if ((keywordsAvailable.CloneClient % 2) == 0)
				{
					var width = keywordsAvailable.ToggleToolbox();
					namesCount = false;
				}
			}

			var dy = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachTemplate(dy, 0);

			keywordsAvailable.DisableTemplate();

		}

		/// <summary>
		/// vmoveto: same width rule as hmoveto, but the single operand goes into DetachTemplate's
		/// second argument.
		/// </summary>
		private void CleanTemplate(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData, ref bool namesCount)
		{
			if (namesCount)
			{
				if ((keywordsAvailable.CloneClient % 2) == 0)
				{
					var width = keywordsAvailable.ToggleToolbox();
					namesCount = false;
				}
			}
			var dx = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachTemplate(0, dx);

			keywordsAvailable.DisableTemplate();

		}
		/// <summary>
		/// Pairs become relative lines through DeleteXmlFile; an odd leftover is removed by the
		/// closing DisableTemplate.
		/// </summary>
		private void PublishBitmap(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			while (keywordsAvailable.CloneClient >= 2)
			{
				var dx1 = keywordsAvailable.ToggleToolbox();
				var dy1 = keywordsAvailable.ToggleToolbox();

				lastUserData.DeleteXmlFile(dx1, dy1);

			}

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Lines alternate, starting horizontal. An odd count starts with a lone horizontal and
		/// then takes (vertical, horizontal) pairs; an even count takes (horizontal, vertical)
		/// pairs. Example: a, b, c give (a,0), (0,b), (c,0).
		/// </summary>
		private void SortDevice(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			if (keywordsAvailable.CloneClient % 2 == 1)
			{
				var width = keywordsAvailable.ToggleToolbox();

				lastUserData.DeleteXmlFile(width, 0);

				while (keywordsAvailable.CloneClient > 0)
				{
					var height = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(0, height);

					width = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(width, 0);
				}
			}
			else
			{
				while (keywordsAvailable.CloneClient > 0)
				{
					var dx = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(dx, 0);

					var dy = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(0, dy);
				}
			}
		}

		/// <summary>
		/// Same as SortDevice but starting vertical: a, b, c give (0,a), (b,0), (0,c).
		/// </summary>
		private void FormatBookmark(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			if (keywordsAvailable.CloneClient % 2 == 1)
			{
				var height = keywordsAvailable.ToggleToolbox();

				lastUserData.DeleteXmlFile(0, height);

				while (keywordsAvailable.CloneClient > 0)
				{
					var width = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(width, 0);

					height = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(0, height);
				}
			}
			else
			{
				while (keywordsAvailable.CloneClient > 0)
				{
					var dy = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(0, dy);

					var dx = keywordsAvailable.ToggleToolbox();
					lastUserData.DeleteXmlFile(dx, 0);
				}
			}
		}

		/// <summary>
		/// Each group of six operands becomes one curve through DetachDialog; fewer than six left
		/// over are discarded.
		/// </summary>
		private void ClearTextFile(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			while (keywordsAvailable.CloneClient >= 6)
			{
				var dx1 = keywordsAvailable.ToggleToolbox();
				var dy1 = keywordsAvailable.ToggleToolbox();
				var dx2 = keywordsAvailable.ToggleToolbox();
				var dy2 = keywordsAvailable.ToggleToolbox();
				var dx3 = keywordsAvailable.ToggleToolbox();
				var dy3 = keywordsAvailable.ToggleToolbox();

				lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Curves are drawn while at least 8 operands remain, then the last two form a line, so 8
		/// operands give one curve and one line.
		/// </summary>
		private void DeployIcon(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			while (keywordsAvailable.CloneClient >= 8)
			{
				var dx1 = keywordsAvailable.ToggleToolbox();
				var dy1 = keywordsAvailable.ToggleToolbox();
				var dx2 = keywordsAvailable.ToggleToolbox();
				var dy2 = keywordsAvailable.ToggleToolbox();
				var dx3 = keywordsAvailable.ToggleToolbox();
				var dy3 = keywordsAvailable.ToggleToolbox();

				lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			var dx = keywordsAvailable.ToggleToolbox();
			var dy = keywordsAvailable.ToggleToolbox();

			lastUserData.DeleteXmlFile(dx, dy);

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Lines are drawn while at least 8 operands remain, then the last six form a curve: 10
		/// operands give two lines and one curve.
		/// </summary>
		private void EnableXmlFile(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			while (keywordsAvailable.CloneClient >= 8)
			{
				var dx1 = keywordsAvailable.ToggleToolbox();
				var dy1 = keywordsAvailable.ToggleToolbox();

				lastUserData.DeleteXmlFile(dx1, dy1);
			}

			var dx2 = keywordsAvailable.ToggleToolbox();
			var dy2 = keywordsAvailable.ToggleToolbox();
			var dx3 = keywordsAvailable.ToggleToolbox();
			var dy3 = keywordsAvailable.ToggleToolbox();
			var dx4 = keywordsAvailable.ToggleToolbox();
			var dy4 = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachDialog(dx2, dy2, dx3, dy3, dx4, dy4);

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// An odd count gives the first curve a leading start offset, and it is reset to 0 for
		/// later curves. Each group of four fills the rest, with the fourth value as DetachDialog's
		/// last argument and 0 as its fifth. Example: a, b, c, d, e give (a, b, c, d, 0, e).
		/// </summary>
		private void FindQueue(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			double dx1 = 0;

			if (keywordsAvailable.CloneClient % 2 == 1)
			{
				dx1 = keywordsAvailable.ToggleToolbox();
			}

			while (keywordsAvailable.CloneClient >= 4)
			{
				var dy1 = keywordsAvailable.ToggleToolbox();
				var dx2 = keywordsAvailable.ToggleToolbox();
				var dy2 = keywordsAvailable.ToggleToolbox();
				var dx3 = keywordsAvailable.ToggleToolbox();

				lastUserData.DetachDialog(dx1, dy1, dx2, dy2, 0, dx3);

				dx1 = 0;
			}

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// An odd count gives the first curve a leading second argument: a, b, c, d, e give (b, a,
		/// c, d, e, 0), and later curves use 0 there.
		/// </summary>
		private void DisposeTextFile(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			double dy1 = 0;

			if (keywordsAvailable.CloneClient % 2 == 1)
			{
				dy1 = keywordsAvailable.ToggleToolbox();
			}

			while (keywordsAvailable.CloneClient >= 4)
			{
				var dx1 = keywordsAvailable.ToggleToolbox();
				var dx2 = keywordsAvailable.ToggleToolbox();
				var dy2 = keywordsAvailable.ToggleToolbox();
				var dx3 = keywordsAvailable.ToggleToolbox();

				lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, 0);

				dy1 = 0;
			}

			keywordsAvailable.DisableTemplate();
		}
		/// <summary>
		/// vhcurveto. Counts of 4 or 5 mod 8 start with a vertical-start curve; counts of 0 or 1
		/// mod 8 start with a horizontal-start pair inside the loop. Other counts draw nothing.
		/// When exactly five remain, the top value is popped first as the last curve's extra
		/// offset. Example: a, b, c, d give (0,a,b,c,d,0), and five operands put e last.
		/// </summary>
		private void DetachTemplate(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var count = keywordsAvailable.CloneClient;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double dy3 = 0;

				if (count == 5)
				{
					dy3 = keywordsAvailable.InsertMenu();
				}

				lastUserData.DetachDialog(0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3);

				while (keywordsAvailable.CloneClient >= 8)
				{
					lastUserData.DetachDialog(keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox());

					dy3 = keywordsAvailable.CloneClient == 5 ? keywordsAvailable.InsertMenu() : 0;

					lastUserData.DetachDialog(0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (keywordsAvailable.CloneClient >= 8)
				{
					lastUserData.DetachDialog(0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), 0);

					var dy3 = keywordsAvailable.CloneClient == 5 ? keywordsAvailable.InsertMenu() : 0;

					lastUserData.DetachDialog(keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3, keywordsAvailable.ToggleToolbox());
				}
			}

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// hvcurveto: same counting as DetachTemplate with the roles swapped. a, b, c, d give
		/// (a,0,b,c,0,d), and with five the popped value becomes the fifth argument.
		/// </summary>
		private void UpdateIcon(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var count = keywordsAvailable.CloneClient;

			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double dy3 = 0;

				if (count == 5)
				{
					dy3 = keywordsAvailable.InsertMenu();
				}

				lastUserData.DetachDialog(keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3, keywordsAvailable.ToggleToolbox());

				while (keywordsAvailable.CloneClient >= 8)
				{
					lastUserData.DetachDialog(0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), 0);

					dy3 = keywordsAvailable.CloneClient == 5 ? keywordsAvailable.InsertMenu() : 0;

					lastUserData.DetachDialog(keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3, keywordsAvailable.ToggleToolbox());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (keywordsAvailable.CloneClient >= 8)
				{
					lastUserData.DetachDialog(keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), 0, keywordsAvailable.ToggleToolbox());

					var dy3 = keywordsAvailable.CloneClient == 5 ? keywordsAvailable.InsertMenu() : 0;

					lastUserData.DetachDialog(0, keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), keywordsAvailable.ToggleToolbox(), dy3);
				}
			}

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Twelve operands form two curves in a row; any operand left after them is removed by the
		/// closing DisableTemplate.
		/// </summary>
		private void DeleteXmlFile(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var dx1 = keywordsAvailable.ToggleToolbox();
			var dy1 = keywordsAvailable.ToggleToolbox();
			var dx2 = keywordsAvailable.ToggleToolbox();
			var dy2 = keywordsAvailable.ToggleToolbox();
			var dx3 = keywordsAvailable.ToggleToolbox();
			var dy3 = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = keywordsAvailable.ToggleToolbox();
			dy1 = keywordsAvailable.ToggleToolbox();
			dx2 = keywordsAvailable.ToggleToolbox();
			dy2 = keywordsAvailable.ToggleToolbox();
			dx3 = keywordsAvailable.ToggleToolbox();
			dy3 = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, dy3);

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Seven operands give two curves with no vertical motion except dy2. The second curve uses
		/// -dy2, so a rise of 5 is followed by -5 and the end returns to the start's vertical
		/// position.
		/// </summary>
		private void HideReference(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var dx1 = keywordsAvailable.ToggleToolbox();
			var dx2 = keywordsAvailable.ToggleToolbox();
			var dy2 = keywordsAvailable.ToggleToolbox();
			var dx3 = keywordsAvailable.ToggleToolbox();
			var dx4 = keywordsAvailable.ToggleToolbox();
			var dx5 = keywordsAvailable.ToggleToolbox();
			var dx6 = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachDialog(dx1, 0, dx2, dy2, dx3, 0);
			lastUserData.DetachDialog(dx4, 0, dx5, -dy2, dx6, 0);

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Ten operands give five control offsets, and the eleventh, d, is the last offset along
		/// the larger axis. If the summed x motion outweighs the summed y motion, the end moves d
		/// horizontally and -sum2 vertically; otherwise it moves -sum1 and d. Example: sums 30 and
		/// 4 with d = 5 give (5, -4).
		/// </summary>
		private void AttachStub(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{

			var dx1 = keywordsAvailable.ToggleToolbox();
			var dy1 = keywordsAvailable.ToggleToolbox();
			var dx2 = keywordsAvailable.ToggleToolbox();
			var dy2 = keywordsAvailable.ToggleToolbox();
			var dx3 = keywordsAvailable.ToggleToolbox();
			var dy3 = keywordsAvailable.ToggleToolbox();
			var dx4 = keywordsAvailable.ToggleToolbox();
			var dy4 = keywordsAvailable.ToggleToolbox();
			var dx5 = keywordsAvailable.ToggleToolbox();
			var dy5 = keywordsAvailable.ToggleToolbox();
			double dx6, dy6;

			var sum1 = dx1 + dx2 + dx3 + dx4 + dx5;
			var sum2 = dy1 + dy2 + dy3 + dy4 + dy5;
			var d = keywordsAvailable.ToggleToolbox();
			dx6 = dy6 = 0;

			if (Math.Abs(sum1) > Math.Abs(sum2))
			{
				dx6 = d;
				dy6 = -sum2;
			}
			else
			{
				dx6 = -sum1;
				dy6 = d;
			}

			lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, dy3);
			lastUserData.DetachDialog(dx4, dy4, dx5, dy5, dx6, dy6);

			keywordsAvailable.DisableTemplate();

		}

		/// <summary>
		/// Nine operands give two curves. The last vertical offset is -(dy1+dy2+dy5), so vertical
		/// offsets 2, 3 and 4 end with -9 and the end point returns to the start's vertical
		/// position.
		/// </summary>
		private void ResolveDirectory(ImageService keywordsAvailable, ExtensibleGraphicPath lastUserData)
		{
			var dx1 = keywordsAvailable.ToggleToolbox();
			var dy1 = keywordsAvailable.ToggleToolbox();
			var dx2 = keywordsAvailable.ToggleToolbox();
			var dy2 = keywordsAvailable.ToggleToolbox();
			var dx3 = keywordsAvailable.ToggleToolbox();
			var dx4 = keywordsAvailable.ToggleToolbox();
			var dx5 = keywordsAvailable.ToggleToolbox();
			var dy5 = keywordsAvailable.ToggleToolbox();
			var dx6 = keywordsAvailable.ToggleToolbox();

			lastUserData.DetachDialog(dx1, dy1, dx2, dy2, dx3, 0);
			lastUserData.DetachDialog(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

			keywordsAvailable.DisableTemplate();
		}

		/// <summary>
		/// Composes two glyphs. LoadDevice fetches two charstrings and an offset. The glyph named
		/// by the third operand is drawn first, then the path's FindQueue gets the offset, the hint
		/// count is reset to 0, and the glyph named by the fourth operand is drawn. Nothing happens
		/// if either lookup is null or the depth limit is reached.
		/// </summary>
		void DetachDialog(int keywordsAvailable, ImageService lastUserData, ref int namesCount, ExtensibleGraphicPath handlerCollection)
		{
			byte[] charStrings, subrs;
			double dx, dy;

			LoadDevice(lastUserData, out charStrings, out subrs, out dx, out dy);

			if (charStrings != null && subrs != null && nestingDepth < MaxNestingDepth)
			{
				// Depth is raised before and lowered in finally, so an exception from nested
				// interpretation still restores it.
				nestingDepth++;

				try
				{
					CloneClient(subrs, keywordsAvailable, lastUserData, ref namesCount, handlerCollection);

					handlerCollection.FindQueue(dx, dy);

					namesCount = 0;

					CloneClient(charStrings, keywordsAvailable, lastUserData, ref namesCount, handlerCollection);
				}
				finally
				{
					nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Needs at least four operands. Extras are removed until four remain, which are read as
		/// horizontal offset, vertical offset and two codes. Each code is mapped by JoinServer and
		/// its charstring fetched by ConnectView; the first out array holds the fourth operand's
		/// charstring. With fewer than four operands, both arrays are null and both offsets 0.
		/// </summary>
		void LoadDevice(ImageService keywordsAvailable, out byte[] lastUserData, out byte[] namesCount, out double handlerCollection, out double propStoreHeader)
		{
			var c1 = 0;
			var c = 0;

			lastUserData = namesCount = null;

			handlerCollection = propStoreHeader = 0;

			if (keywordsAvailable.CloneClient >= 4)
			{
				while (keywordsAvailable.CloneClient >= 5)
				{
					var temp = keywordsAvailable.ToggleToolbox();
				}
				handlerCollection = keywordsAvailable.ToggleToolbox();
				propStoreHeader = keywordsAvailable.ToggleToolbox();
				c = (int)keywordsAvailable.ToggleToolbox();
				c1 = (int)keywordsAvailable.ToggleToolbox();

				c1 = this.lastUserData.JoinServer(c1);

				lastUserData = this.lastUserData.ConnectView(c1);
				c = this.lastUserData.JoinServer(c);

				namesCount = this.lastUserData.ConnectView(c);

			}
		}

		/// <summary>
		/// Pops the subroutine number from the top and fetches bytes through ProcessPage with the
		/// forwarded value. It runs them with the same holder, hint count and path, so what they
		/// leave flows back to the caller. A null lookup or the depth limit skips the call, and the
		/// number stays consumed.
		/// </summary>
		private void CloneStub(int keywordsAvailable, ImageService lastUserData, ref int namesCount, ExtensibleGraphicPath handlerCollection)
		{
			var subrnumber = (int)lastUserData.InsertMenu();

			var subrs = this.lastUserData.ProcessPage(keywordsAvailable, subrnumber,true);

			if (subrs != null && nestingDepth < MaxNestingDepth)
			{
				nestingDepth++;

				try
				{
					CloneClient(subrs, keywordsAvailable, lastUserData, ref namesCount, handlerCollection);
				}
				finally
				{
					nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Same as CloneStub, but the bytes come from InsertCondition and the forwarded value is
		/// not used in the lookup.
		/// </summary>
		private void SplitDisk(int keywordsAvailable, ImageService lastUserData, ref int namesCount, ExtensibleGraphicPath handlerCollection)
		{
			var subrnumber = (int)lastUserData.InsertMenu();

			var gsubrs = this.lastUserData.InsertCondition(subrnumber,true);

			if (gsubrs != null && nestingDepth < MaxNestingDepth)
			{
				nestingDepth++;

				try
				{
					CloneClient(gsubrs, keywordsAvailable, lastUserData, ref namesCount, handlerCollection);
				}
				finally
				{
					nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Pushes 1 only when both popped values are nonzero, otherwise 0.
		/// </summary>
		private void OrderVector(ImageService keywordsAvailable)
		{
			var first = keywordsAvailable.InsertMenu();
			if (keywordsAvailable.InsertMenu() != 0 && first != 0)
			{
				keywordsAvailable.SortVector(1);

			}
			else
			{
				keywordsAvailable.SortVector(0);
			}
		}
		/// <summary>
		/// Pushes 1 when either popped value is nonzero.
		/// </summary>
		private void SelectTextFile(ImageService keywordsAvailable)
		{

			var first = keywordsAvailable.InsertMenu();
			if (keywordsAvailable.InsertMenu() != 0 || first != 0)
			{
				keywordsAvailable.SortVector(1);
			}
			else
			{
				keywordsAvailable.SortVector(0);
			}

		}
		/// <summary>
		/// Pushes 1 for a zero top value, 0 otherwise.
		/// </summary>
		private void SelectPath(ImageService keywordsAvailable)
		{
			if (keywordsAvailable.InsertMenu() != 0)
			{
				keywordsAvailable.SortVector(0);
			}
			else
			{
				keywordsAvailable.SortVector(1);
			}

		}
		/// <summary>
		/// Pushes 1 when the two popped values are exactly equal as doubles.
		/// </summary>
		private void BuildStub(ImageService keywordsAvailable)
		{
			var first = keywordsAvailable.InsertMenu();

			if (keywordsAvailable.InsertMenu() == first)
			{
				keywordsAvailable.SortVector(1);
			}
			else
			{
				keywordsAvailable.SortVector(0);
			}


		}
		/// <summary>
		/// Pops four values, top first. If the second is at most the top, it pushes the fourth,
		/// otherwise the third. Example: stack 10, 20, 3, 5 (5 on top) pops 5, 3, 20, 10; since 3
		/// &lt;= 5 it pushes 10.
		/// </summary>
		private void PublishCondition(ImageService keywordsAvailable)
		{

			var v1 = keywordsAvailable.InsertMenu();
			double s1 = keywordsAvailable.InsertMenu();
            var v2 = keywordsAvailable.InsertMenu();
			double s2 = keywordsAvailable.InsertMenu();

			if (s1 <= v1)
			{
				keywordsAvailable.SortVector(s2);
			}
			else
			{
				keywordsAvailable.SortVector(v2);
			}


		}
		/// <summary>
		/// The top value is the slot index, truncated toward zero (2.7 becomes 2), and the value
		/// under it is stored. An index outside 0..63 pops both and stores nothing.
		/// </summary>
		private void AttachMenu(ImageService keywordsAvailable)
		{
			var index = (int)keywordsAvailable.InsertMenu();
			var val = keywordsAvailable.InsertMenu();

			if (index >= 0 && index < namesCount.Length)
			{
				namesCount[index] = val;

			}


		}
		/// <summary>
		/// An out-of-range index pushes nothing, so the holder ends one value shorter.
		/// </summary>
		private void ConnectMethod(ImageService keywordsAvailable)
		{
			var index = (int)keywordsAvailable.InsertMenu();

			if (index >= 0 && index < namesCount.Length)
			{
				keywordsAvailable.SortVector(namesCount[index]);
			}


		}
		/// <summary>
		/// Replaces the top value with its absolute value.
		/// </summary>
		private void ExitAddin(ImageService keywordsAvailable)
		{
			var v1 = keywordsAvailable.InsertMenu();

			keywordsAvailable.SortVector(Math.Abs(v1));

		}
		/// <summary>
		/// Pushes the sum of the top two values.
		/// </summary>
		private void BuildDockingPane(ImageService keywordsAvailable)
		{
			var v1 = keywordsAvailable.InsertMenu();
			var v2 = keywordsAvailable.InsertMenu();

			keywordsAvailable.SortVector(v2 + v1);

		}
		/// <summary>
		/// Pushes second-from-top minus top: stack 7, 2 gives 5.
		/// </summary>
		private void DeleteSelection(ImageService keywordsAvailable)
		{
			var v1 = keywordsAvailable.InsertMenu();
			var v2 = keywordsAvailable.InsertMenu();

			keywordsAvailable.SortVector(v2 - v1);

		}
		/// <summary>
		/// Divides second-from-top by top: 6, 3 gives 2, and a zero divisor pushes 0 instead of an
		/// infinity.
		/// </summary>
		private void ToggleTemplate(ImageService keywordsAvailable)
		{
			var v1 = keywordsAvailable.InsertMenu();
			double v2 = keywordsAvailable.InsertMenu();

			if (v1 == 0)
			{
				keywordsAvailable.SortVector(0);
			}
			else
			{
				keywordsAvailable.SortVector(v2 / v1);
			}

		}
		/// <summary>
		/// Replaces the top value with its negation.
		/// </summary>
		private void AllocateMenu(ImageService keywordsAvailable)
		{
			var v1 = keywordsAvailable.InsertMenu();
			keywordsAvailable.SortVector(-v1);

		}
		/// <summary>
		/// NextDouble lies in [0,1); after the float cast a zero becomes 1, so the pushed value
		/// lies in (0,1].
		/// </summary>
		private void SearchPath(ImageService keywordsAvailable)
		{
			double rand = (float)(new Random().NextDouble());

			if (rand == 0)
			{
				rand = 1;
			}
			keywordsAvailable.SortVector(rand);
		}
		/// <summary>
		/// Pushes the product of the top two values.
		/// </summary>
		private void NavigateMemory(ImageService keywordsAvailable)
		{

			var v1 = keywordsAvailable.InsertMenu();
			var v2 = keywordsAvailable.InsertMenu();

			keywordsAvailable.SortVector(v2 * v1);

		}
		/// <summary>
		/// A negative input is clamped to 0, so -4 gives 0; the root is rounded to float before
		/// being pushed.
		/// </summary>
		private void ConnectDeployment(ImageService keywordsAvailable)
		{

			double val = keywordsAvailable.InsertMenu();

			if (val < 0)
			{
				val = 0;
			}

			keywordsAvailable.SortVector((float)Math.Sqrt(val));
		}
		/// <summary>
		/// Discards the top value.
		/// </summary>
		private void ExtractRegistry(ImageService keywordsAvailable)
		{
			var val = keywordsAvailable.InsertMenu();

		}
		/// <summary>
		/// Pops the top and then the next and pushes them in that order, so stack a, b becomes b,
		/// a.
		/// </summary>
		private void CopyCommand(ImageService keywordsAvailable)
		{
			var val = keywordsAvailable.InsertMenu();
			var val2 = keywordsAvailable.InsertMenu();

			keywordsAvailable.SortVector(val);
			keywordsAvailable.SortVector(val2);

		}
		/// <summary>
		/// Pops i, and an i outside 0..count-1 becomes 0, which repeats the top. Pushes the element
		/// at position CloneClient - i - 1: with a, b, c left and i = 1, that is position 1, b.
		/// </summary>
		private void CloseFile(ImageService keywordsAvailable)
		{

			var val = (int)keywordsAvailable.InsertMenu();

			if (val < 0 || val >= keywordsAvailable.CloneClient)
			{
				val = 0;
			}

			keywordsAvailable.SortVector(keywordsAvailable[keywordsAvailable.CloneClient - val - 1]);

		}
		/// <summary>
		/// Pops the shift (top) and then the element count; only a positive count reaches
		/// CleanTemplate, count first and shift second.
		/// </summary>
		private void ReplaceBookmark(ImageService keywordsAvailable)
		{
			var val1 = (int)keywordsAvailable.InsertMenu();
			var val2 = (int)keywordsAvailable.InsertMenu();

			if (val2 > 0)
			{
				keywordsAvailable.CleanTemplate(val2, val1);
			}

		}
		/// <summary>
		/// Pushes the value returned by the holder's AddIcon.
		/// </summary>
		private void ReduceImage(ImageService keywordsAvailable)
		{
			keywordsAvailable.SortVector(keywordsAvailable.AddIcon());
		}
		#endregion
	}
}
