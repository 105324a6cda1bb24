/*
 * Interprets Type 2 charstring programs, the glyph outline format of CFF fonts, and replays their
 * drawing operators onto an ExtensibleGraphicPath. IncreaseXmlFile resolves a glyph number,
 * fetches its program bytes from the EditorInvoker given at construction, runs RebuildFile over
 * them and adds the transformed path to a GlyphDefinition. RebuildFile decodes inline operands
 * onto a VectorToken and sends each operator byte to a private handler: path handlers read
 * operands and draw, while arithmetic handlers push results back. Subroutine calls and the accent
 * form of operator 14 re-enter RebuildFile and share the operand stack, the stem count utc and the
 * callDepth limit.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class ImageSettings
	{
		private byte[] tableHeader;
		private EditorInvoker perform;
		/// <summary>
		/// Storage for the put and get escape operators (PrintPage, ResolveProject); 64 slots, kept
		/// for the life of this instance, so values put while drawing one glyph are still there for
		/// the next.
		/// </summary>
		private double[] blockParentRow;
		/// <summary>
		/// Current nesting of RebuildFile; compared with MaxCallDepth so that subroutines calling
		/// each other stop after twelve levels instead of recursing without end.
		/// </summary>
		private int callDepth;
		private const int MaxCallDepth = 12;

		internal ImageSettings(EditorInvoker stub)
		{
			perform = stub;
			this.tableHeader = new byte[32];
			blockParentRow = new double[64];
		}

		/// <summary>
		/// Builds the outline for one glyph number. If the number is not accepted, no program bytes
		/// are found, or an exception is thrown while interpreting, the returned GlyphDefinition
		/// has nothing added to DeployAspect.
		/// </summary>
		internal GlyphDefinition IncreaseXmlFile(
			int xhrCollection,
			ExtensibleGraphicPath @override)
		{
			GlyphDefinition definition = new GlyphDefinition();
			bool found;
			// When lastMessage is not 0xffff and OpenProcess.parentCaption is set, the number is
			// cut to 16 bits and mapped through OpenProcess.NavigateSelection (70000 becomes 4464
			// first); 0 is accepted as is, any other number is replaced by its mapped value and
			// accepted only if that is non-zero. Otherwise the number must be below DisposePlugin.
			if (perform.SplitTextFile.lastMessage != 0xffff &&
				perform.OpenProcess.parentCaption != null)
			{
				found = xhrCollection == 0 ||
					(xhrCollection = perform.OpenProcess.NavigateSelection(
					(UInt16)xhrCollection)) != 0;
			}
			else
			{
				found = xhrCollection < perform.DisposePlugin;
			}

			if (found)
			{
				byte[] program = perform.ReduceDatabase(xhrCollection);
				if (program != null)
				{
					// refresh is passed unchanged into every subroutine lookup made while
					// interpreting this glyph.
					int refresh = perform.AttachPane(xhrCollection);
					int utc = 0;
					VectorToken vector = new VectorToken();
					@override.ClearEditor();
					// Exceptions thrown anywhere in this block are caught below and ignored, so a
					// malformed program yields an empty definition rather than an error.
					try
					{
						// Reset for every glyph: if an exception escaped a nested RebuildFile its
						// decrement was skipped, and without this reset the leftover depth would
						// cut later glyphs short.
						callDepth = 0;
						this.RebuildFile(program, refresh, vector, ref utc, @override);
						// Starts from SplitTextFile.childId; when the first OrderPath entry has
						// its own matrix, lastHandler decides whether that matrix is multiplied
						// onto a new matrix built from the base one or replaces it.
						var matrix = perform.SplitTextFile.childId;
						if (perform.OrderPath != null  &&
							perform.OrderPath.Count > 0  &&
							perform.OrderPath[0] != null &&
							perform.OrderPath[0].childId != null)
						{
							var plugin = perform.OrderPath[0];
							if (perform.SplitTextFile.lastHandler)
							{
								matrix = new MivaFen.Graphics.PdfMatrix(matrix);
								matrix.Multiply(plugin.childId);
							}
							else
							{
								matrix = plugin.childId;
							}
						}

						MivaFen.Graphics.PdfMatrix newMatrix = 
								new MivaFen.Graphics.PdfMatrix(matrix);
						@override.ListProject(newMatrix);
						definition.DeployAspect.Add(@override.FormatConfig());
					}
					catch{;}
				}
			}

			return definition;
		}

		/// <summary>
		/// Runs one program byte by byte. Operand bytes become numbers pushed with
		/// vector.GenerateTreeNode; operator bytes go to handlers that work on the same vector, so
		/// operands pushed by a caller can be consumed by a subroutine's operators and the reverse.
		/// </summary>
		private void RebuildFile(
			byte[] text,
			int refresh,
			VectorToken vector,
			ref int utc,
			ExtensibleGraphicPath identify)
		{
			// True until a stem, mask or move handler has checked for the optional leading width;
			// passed by ref so the first such handler turns it off for the rest of this program.
			bool filePosition = true;
			int opacity = 0;
			double tokenSet = 0;

			// Past the limit the program is skipped entirely and callDepth is left unchanged.
			if (callDepth >= MaxCallDepth)
				return;
			callDepth++;

			for (int i = 0; i < text.Length; ++i)
			{
				opacity = text[i];
				// Single-byte operand: the value is the byte minus 139, so 32 gives -107, 139
				// gives 0 and 246 gives 107.
				if (opacity >= 32 && opacity <= 246)
				{
					tokenSet = opacity - 139;
					vector.GenerateTreeNode(tokenSet);
				}
				else if (opacity >= 247 && opacity <= 250)
				{
					// Two-byte positive operand covering 108 to 1131: 247 followed by 0 gives 108,
					// and 250 followed by 255 gives 3*256+255+108 = 1131. The i++ consumes the
					// second byte.
					int data = text[i + 1];
					tokenSet = (opacity - 247) * 256 + data + 108;
					vector.GenerateTreeNode(tokenSet);
					i++;
				}
				else if (opacity >= 251 && opacity <= 254)
				{
					// Mirror of the range above for negatives: 251,0 gives -108 and 254,255 gives
					// -1131.
					int data = text[i + 1];
					tokenSet = -(opacity - 251) * 256 - data - 108;
					vector.GenerateTreeNode(tokenSet);
					i++;
				}

				else if (opacity == 2) continue;
				else if (opacity == 9) continue;
				else if (opacity == 11) continue;
				else if (opacity == 13) continue;
				else if (opacity == 15) continue;
				else if (opacity == 16) continue;
				else if (opacity == 17) continue;
				else
				{
					// Bytes 2, 9, 11, 13, 15, 16 and 17 were passed over above without touching
					// the stack; operator bytes that match no case here are ignored the same way.
					switch (opacity)
					{
						case 255:
							{
								// Fixed-point operand: a signed 16-bit integer part from the next
								// two bytes plus an unsigned 16-bit fraction over 65536. Bytes 00
								// 01 80 00 give 1.5, and FF FF 80 00 give -1 + 0.5 = -0.5; i += 4
								// skips all four.
								short Sign = (Int16)((text[i + 1] << 8) + text[i + 2]);
								int bits = (text[i + 3] << 8) + text[i + 4];
								tokenSet = Sign + bits / 65536.0f;
								vector.GenerateTreeNode(tokenSet);
								i += 4;
								break;
							}

						case 28:
							// Signed 16-bit operand from the next two bytes, high byte first: FF
							// 38 gives -200.
							tokenSet = (short)((text[i + 1] << 8) + text[i + 2]);
							vector.GenerateTreeNode(tokenSet);
							i += 2;
							break;

						// Stem operators (1, 3, 18, 23) draw nothing; they count stems into utc,
						// and that count later sizes the hint and counter masks.
						case 1:
							this.GenerateTreeNode(vector, ref utc, ref filePosition);
							break;

						case 3:
							this.OrderStub(vector, ref utc, ref filePosition);
							break;

						case 4:
							this.DeployAction(vector, identify, ref filePosition);
							break;

						case 5:
							this.TestEmulator(vector, identify);
							break;

						case 6:
							this.ClearEditor(vector, identify);
							break;

						case 7:
							this.JoinActivity(vector, identify);
							break;

						case 8:
							this.BuildTextFile(vector, identify);
							break;

						// Subroutine calls (10 and 29) run the fetched program with this same
						// vector and utc, so stems declared inside a subroutine count toward masks
						// in the caller.
						case 10:
							this.FormatConfig(refresh, vector, ref utc, identify);
							break;

						case 12:
							// Two-byte operator: the next byte picks the handler and is skipped by
							// the i++ below whether or not a case matches.
							int flags = text[i + 1];
							switch (flags)
							{
								case 3: this.SearchXmlFile(vector); break;
								case 4: this.ListServer(vector); break;
								case 5: this.RebuildFile(vector); break;
								case 9: this.UnregisterConnection(vector); break;
								case 10: this.ViewMethod(vector); break;
								case 11: this.UpdateAspect(vector); break;
								case 12: this.HideIcon(vector); break;
								case 14: this.QuoteStore(vector); break;
								case 15: this.DeleteDrive(vector); break;
								case 18: this.SelectBuilder(vector); break;
								case 20: this.PrintPage(vector); break;
								case 21: this.ResolveProject(vector); break;
								case 22: this.CleanBuilder(vector); break;
								case 23: this.ResolveStub(vector); break;
								case 24: this.AddControl(vector); break;
								case 26: this.SelectView(vector); break;
								case 27: this.CheckForm(vector); break;
								case 28: this.OrderTemplate(vector); break;
								case 29: this.FindWindow(vector); break;
								case 30: this.ToggleTemplate(vector); break;
								case 34: this.DisconnectOutline(vector, identify); break;
								case 35: this.ViewView(vector, identify); break;
								case 36: this.SaveMenu(vector, identify); break;
								case 37: this.DeployTeltanex(vector, identify); break;
							}
							i++;
							break;

						case 14:
							this.CheckTeltanex(refresh, vector, ref utc, identify);
							break;

						case 18:
							this.GenerateTreeNode(vector, ref utc, ref filePosition);
							break;

						// Mask operators are followed by mask bytes inside the program; the
						// handler returns how many there are so the loop steps over them.
						case 19:
							i += this.HideBuilder(vector, ref utc, ref filePosition);
							break;

						case 20:
							i += this.ListProject(vector, ref utc, ref filePosition);
							break;

						case 21:
							this.FormatBookmark(vector, identify, ref filePosition);
							break;

						case 22:
							this.SaveNode(vector, identify, ref filePosition);
							break;

						case 23:
							this.OrderStub(vector, ref utc, ref filePosition);
							break;

						case 24:
							this.JoinSelection(vector, identify);
							break;

						case 25:
							this.OrderView(vector, identify);
							break;

						case 26:
							this.QuoteNode(vector, identify);
							break;

						case 27:
							this.NavigateAspect(vector, identify);
							break;

						case 29:
							this.InsertControl(refresh, vector, ref utc, identify);
							break;

						case 30:
							this.OrderImage(vector, identify);
							break;

						case 31:
							this.ShowDevice(vector, identify);
							break;
					}
				}
			}
			callDepth--;
		}

		/// <summary>
		/// An odd operand count while the width is still pending means a leading width, which is
		/// read and discarded. Each remaining pair then adds one stem to utc, so operands 10 20 30
		/// 40 add 2.
		/// </summary>
		private void GenerateTreeNode(
			VectorToken vector,
			ref int utc,
			ref bool cometId)
		{
			if (cometId && vector.NavigateSelection % 2 == 1)
			{
				double num = vector.ListProject();
				cometId = false;
			}
			while (vector.NavigateSelection > 0)
			{
				utc = utc + 1;
				vector.HideBuilder();
				double item2 = vector.HideBuilder();
			}
		}


		/// <summary>
		/// Same stem counting as GenerateTreeNode, also used for stems left on the stack before a
		/// mask operator.
		/// </summary>
		private void OrderStub(
			VectorToken vector,
			ref int utc,
			ref bool cometId)
		{
			if (cometId && vector.NavigateSelection % 2 == 1)
			{
				double num = vector.ListProject();
				cometId = false;
			}
			while (vector.NavigateSelection > 0)
			{
				utc = utc + 1;
				double item1 = vector.HideBuilder();
				double item2 = vector.HideBuilder();
			}
		}

		/// <summary>
		/// Operands still on the stack are counted as stems first. The mask then needs one bit per
		/// stem rounded up to whole bytes: utc 10 gives (10-1)/8+1 = 2, utc 8 gives 1, and utc 0
		/// gives 0.
		/// </summary>
		private int HideBuilder(
			VectorToken vector,
			ref int utc,
			ref bool cometId)
		{
			int arrayIndex = 0;
			if (vector.NavigateSelection > 0)
				this.OrderStub(vector, ref utc, ref cometId);

			if (utc > 0)
				arrayIndex = (utc - 1) / 8 + 1;

			vector.FormatBookmark();
			return arrayIndex;
		}

		/// <summary>
		/// Counter mask, sized exactly like the hint mask in HideBuilder.
		/// </summary>
		private int ListProject(
			VectorToken vector,
			ref int utc,
			ref bool cometId)
		{
			int arrayIndex = 0;
			if (vector.NavigateSelection > 0)
				this.OrderStub(vector, ref utc, ref cometId);

			if (utc > 0)
				arrayIndex = (utc - 1) / 8 + 1;

			vector.FormatBookmark();
			return arrayIndex;
		}

		/// <summary>
		/// Relative move taking two operands; when three are present and the width is still
		/// pending, the first is the width and is read off before dx and dy.
		/// </summary>
		private void FormatBookmark(
			VectorToken vector,
			ExtensibleGraphicPath locator,
			ref bool cometId)
		{
			if (cometId)
			{
				if (vector.NavigateSelection % 2 == 1)
				{
					vector.ListProject();
					cometId = false;
				}
			}
			double item1 = vector.ListProject();
			double item2 = vector.ListProject();
			locator.OrderImage(item1, item2);
			vector.FormatBookmark();
		}

		/// <summary>
		/// Move with one operand, passed as (dx, 0); here an even count such as 2 is what signals a
		/// leading width.
		/// </summary>
		private void SaveNode(
			VectorToken vector,
			ExtensibleGraphicPath locator,
			ref bool cometId)
		{
			if (cometId)
			{
				if (vector.NavigateSelection % 2 == 0)
				{
					vector.ListProject();
					cometId = false;
				}
			}
			double item1 = vector.ListProject();
			locator.OrderImage(item1, 0);
			vector.FormatBookmark();
		}

		/// <summary>
		/// Move with one operand, passed as (0, dy); an even count again means a leading width.
		/// </summary>
		private void DeployAction(
			VectorToken vector,
			ExtensibleGraphicPath locator,
			ref bool cometId)
		{
			if (cometId)
			{
				if (vector.NavigateSelection % 2 == 0)
				{
					double num = vector.ListProject();
					cometId = false;
				}
			}
			double item2 = vector.ListProject();
			locator.OrderImage(0, item2);
			vector.FormatBookmark();
		}

		/// <summary>
		/// Draws one line per pair of operands; a single leftover value is not drawn.
		/// </summary>
		private void TestEmulator(VectorToken vector, ExtensibleGraphicPath locator)
		{
			while (vector.NavigateSelection >= 2)
			{
				double item1 = vector.ListProject();
				double item2 = vector.ListProject();
				locator.ViewView(item1, item2);
			}
			vector.FormatBookmark();
		}

		/// <summary>
		/// Lines alternate, with ViewView(value, 0) and ViewView(0, value) taking turns, starting
		/// on x. With an odd count the first value is a lone x line and the rest come in y-then-x
		/// pairs: 10 20 30 moves x by 10, y by 20, then x by 30.
		/// </summary>
		private void ClearEditor(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			if (vector.NavigateSelection % 2 == 1)
			{
				double horzY = vector.ListProject();
				locator.ViewView(horzY, 0);
				while (vector.NavigateSelection > 0)
				{
					double vertX = vector.ListProject();
					locator.ViewView(0, vertX);
					horzY = vector.ListProject();
					locator.ViewView(horzY, 0);
				}
			}
			else
			{
				while (vector.NavigateSelection > 0)
				{
					double horzY = vector.ListProject();
					locator.ViewView(horzY, 0);
					double vertX = vector.ListProject();
					locator.ViewView(0, vertX);
				}
			}
		}

		/// <summary>
		/// Same alternation as ClearEditor but starting with a y line.
		/// </summary>
		private void JoinActivity(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			if (vector.NavigateSelection % 2 == 1)
			{
				double vertX = vector.ListProject();
				locator.ViewView(0, vertX);
				while (vector.NavigateSelection > 0)
				{
					double horzY = vector.ListProject();
					locator.ViewView(horzY, 0);
					vertX = vector.ListProject();
					locator.ViewView(0, vertX);
				}
			}
			else
			{
				while (vector.NavigateSelection > 0)
				{
					double vertX = vector.ListProject();
					locator.ViewView(0, vertX);
					double horzY = vector.ListProject();
					locator.ViewView(horzY, 0);
				}
			}
		}

		/// <summary>
		/// Relative curves, six values each, given to CheckTeltanex as (dx1, dy1, dx2, dy2, dx3,
		/// dy3).
		/// </summary>
		private void BuildTextFile(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			while (vector.NavigateSelection >= 6)
			{
				double item1 = vector.ListProject();
				double item2 = vector.ListProject();
				double item3 = vector.ListProject();
				double item4 = vector.ListProject();
				double item5 = vector.ListProject();
				double item6 = vector.ListProject();
				locator.CheckTeltanex(item1, item2, item3, item4, item5, item6);
			}
			vector.FormatBookmark();
		}

		/// <summary>
		/// Curves while at least eight values remain, then one line from the last two; 8 operands
		/// give one curve and one line.
		/// </summary>
		private void JoinSelection(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			while (vector.NavigateSelection >= 8)
			{
				double item1 = vector.ListProject();
				double item2 = vector.ListProject();
				double item3 = vector.ListProject();
				double item4 = vector.ListProject();
				double item5 = vector.ListProject();
				double item6 = vector.ListProject();
				locator.CheckTeltanex(item1, item2, item3, item4, item5, item6);
			}
			double item7 = vector.ListProject();
			double item8 = vector.ListProject();
			locator.ViewView(item7, item8);
			vector.FormatBookmark();
		}

		/// <summary>
		/// The reverse of JoinSelection: lines while eight or more values remain, then one curve
		/// from the last six; 10 operands give two lines and a curve.
		/// </summary>
		private void OrderView(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			while (vector.NavigateSelection >= 8)
			{
				double item1 = vector.ListProject();
				double item2 = vector.ListProject();
				locator.ViewView(item1, item2);
			}
			double item3 = vector.ListProject();
			double item4 = vector.ListProject();
			double item5 = vector.ListProject();
			double item6 = vector.ListProject();
			double item7 = vector.ListProject();
			double item8 = vector.ListProject();
			locator.CheckTeltanex(item3, item4, item5, item6, item7, item8);
			vector.FormatBookmark();
		}

		/// <summary>
		/// Curves whose ends run along y: dx3 is always 0, and dx1 is 0 except for the first curve,
		/// which takes an odd leading value; 5 operands give one curve with dx1 from the first
		/// value.
		/// </summary>
		private void QuoteNode(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double horizA = 0;
			if (vector.NavigateSelection % 2 == 1)
				horizA = vector.ListProject();

			while (vector.NavigateSelection >= 4)
			{
				double item2 = vector.ListProject();
				double item3 = vector.ListProject();
				double item4 = vector.ListProject();
				double item5 = vector.ListProject();
				locator.CheckTeltanex(horizA, item2, item3, item4, 0, item5);
				horizA = 0;
			}
			vector.FormatBookmark();
		}

		/// <summary>
		/// Curves whose ends run along x: dy3 is always 0, and an odd leading value becomes dy1 of
		/// the first curve only.
		/// </summary>
		private void NavigateAspect(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double vertA = 0;
			if (vector.NavigateSelection % 2 == 1)
				vertA = vector.ListProject();

			while (vector.NavigateSelection >= 4)
			{
				double item2 = vector.ListProject();
				double item3 = vector.ListProject();
				double item4 = vector.ListProject();
				double item5 = vector.ListProject();
				locator.CheckTeltanex(item2, vertA, item3, item4, item5, 0);
				vertA = 0;
			}
			vector.FormatBookmark();
		}

		/// <summary>
		/// Curves alternate between starting on y and ending on x, and the reverse. Counts of 8k+4
		/// or 8k+5 open with one curve that starts on y; counts of 8k or 8k+1 go straight to pairs.
		/// An odd final value becomes the last curve's otherwise zero end coordinate, taken with
		/// HideBuilder when exactly five values remain. Any other count, such as 6, draws nothing.
		/// </summary>
		private void OrderImage(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			int num1 = vector.NavigateSelection;
			if ((num1 - 4) % 8 == 0 || (num1 - 4) % 8 == 1)
			{
				double item5 = 0;
				// Only a total of exactly 5 gives this single curve an end value; for 13 the odd
				// value is picked up inside the loop instead.
				if (num1 == 5)
					item5 = vector.HideBuilder();

				locator.CheckTeltanex(
						0,
						vector.ListProject(),
						vector.ListProject(),
						vector.ListProject(),
						vector.ListProject(),
						item5);

				while (vector.NavigateSelection >= 8)
				{
					locator.CheckTeltanex(
							vector.ListProject(),
							0,
							vector.ListProject(),
							vector.ListProject(),
							0,
							vector.ListProject());
					if (vector.NavigateSelection == 5)
						item5 = vector.HideBuilder();
					else item5 = 0;
					locator.CheckTeltanex(
							0,
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							item5);
				}
			}
			else if (num1 % 8 == 0 || num1 % 8 == 1)
			{
				while (vector.NavigateSelection >= 8)
				{
					locator.CheckTeltanex(
							0,
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							0);

					double item5;
					if (vector.NavigateSelection == 5)
						item5 = vector.HideBuilder();
					else item5 = 0;

					locator.CheckTeltanex(
							vector.ListProject(),
							0,
							vector.ListProject(),
							vector.ListProject(),
							item5,
							vector.ListProject());
				}
			}

			vector.FormatBookmark();
		}

		/// <summary>
		/// Same as OrderImage with the start directions swapped, so the first curve starts on x.
		/// </summary>
		private void ShowDevice(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			int num1 = vector.NavigateSelection;
			if ((num1 - 4) % 8 == 0 || (num1 - 4) % 8 == 1)
			{
				double item5 = 0;
				if (num1 == 5)
					item5 = vector.HideBuilder();

				locator.CheckTeltanex(
						vector.ListProject(),
						0,
						vector.ListProject(),
						vector.ListProject(),
						item5,
						vector.ListProject());

				while (vector.NavigateSelection >= 8)
				{
					locator.CheckTeltanex(
							0,
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							0);

					if (vector.NavigateSelection == 5)
						item5 = vector.HideBuilder();
					else item5 = 0;

					locator.CheckTeltanex(
							vector.ListProject(),
							0,
							vector.ListProject(),
							vector.ListProject(),
							item5,
							vector.ListProject());
				}
			}
			else if (num1 % 8 == 0 || num1 % 8 == 1)
			{
				while (vector.NavigateSelection >= 8)
				{
					locator.CheckTeltanex(
							vector.ListProject(),
							0,
							vector.ListProject(),
							vector.ListProject(),
							0,
							vector.ListProject());

					double item5;
					if (vector.NavigateSelection == 5)
						item5 = vector.HideBuilder();
					else item5 = 0;

					locator.CheckTeltanex(
							0,
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							vector.ListProject(),
							item5);
				}
			}

			vector.FormatBookmark();
		}

		/// <summary>
		/// Two curves from the first twelve values; a thirteenth value, if present, is not drawn.
		/// </summary>
		private void ViewView(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double item1 = vector.ListProject();
			double item2 = vector.ListProject();
			double item3 = vector.ListProject();
			double item4 = vector.ListProject();
			double item5 = vector.ListProject();
			double item6 = vector.ListProject();
			locator.CheckTeltanex(item1, item2, item3, item4, item5, item6);
			item1 = vector.ListProject();
			item2 = vector.ListProject();
			item3 = vector.ListProject();
			item4 = vector.ListProject();
			item5 = vector.ListProject();
			item6 = vector.ListProject();
			locator.CheckTeltanex(item1, item2, item3, item4, item5, item6);
			vector.FormatBookmark();
		}

		private void DisconnectOutline(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double item1 = vector.ListProject();
			double item2 = vector.ListProject();
			double item3 = vector.ListProject();
			double item4 = vector.ListProject();
			double item5 = vector.ListProject();
			double item6 = vector.ListProject();
			double item7 = vector.ListProject();
			// Both halves share one y level, so every vertical delta is zero except dy2, which the
			// first curve's second control point adds and the second curve's takes back.
			locator.CheckTeltanex(item1, 0, item2, item3, item4, 0);
			locator.CheckTeltanex(item5, 0, item6, -item3, item7, 0);
			vector.FormatBookmark();
		}

		private void DeployTeltanex(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double item1 = vector.ListProject();
			double item2 = vector.ListProject();
			double item3 = vector.ListProject();
			double item4 = vector.ListProject();
			double item5 = vector.ListProject();
			double item6 = vector.ListProject();
			double item7 = vector.ListProject();
			double item8 = vector.ListProject();
			double item9 = vector.ListProject();
			double item10 = vector.ListProject();
			// The last value is placed on whichever axis moved further over the first five deltas.
			// The other axis of the end point returns to the starting level.
			double sumVar = item1 + item3 + item5 + item7 + item9;
			double sumCom = item2 + item4 + item6 + item8 + item10;
			double item11 = vector.ListProject();
			double item12 = -sumVar;
			double item13 = -sumCom;
			if (System.Math.Abs(sumVar) > System.Math.Abs(sumCom))
				item12 = item11;//x
			else item13 = item11;//y
			locator.CheckTeltanex(item1, item2, item3, item4, item5, item6);
			locator.CheckTeltanex(item7, item8, item9, item10, item12, item13);
			vector.FormatBookmark();
		}

		/// <summary>
		/// Two curves meeting at one y level: the first ends with dy3 = 0, and the second's last dy
		/// is -(dy1 + dy2 + dy5) so it ends on the starting y. For item2, item4 and item8 of 5, 3
		/// and 2 it is -10.
		/// </summary>
		private void SaveMenu(
			VectorToken vector,
			ExtensibleGraphicPath locator)
		{
			double item1 = vector.ListProject();
			double item2 = vector.ListProject();
			double item3 = vector.ListProject();
			double item4 = vector.ListProject();
			double item5 = vector.ListProject();
			double item6 = vector.ListProject();
			double item7 = vector.ListProject();
			double item8 = vector.ListProject();
			double item9 = vector.ListProject();
			locator.CheckTeltanex(item1, item2, item3, item4, item5, 0);
			locator.CheckTeltanex(item6, 0, item7, item8, item9, -(item2 + item4 + item8));
			vector.FormatBookmark();
		}

		/// <summary>
		/// With four or more operands a second glyph program is drawn on top: buffer2 runs first,
		/// QuoteNode gets the offset pair, utc is reset so the next program counts stems from zero,
		/// then buffer1 runs. If either buffer is null nothing is drawn.
		/// </summary>
		private void CheckTeltanex(
			int red,
			VectorToken vector,
			ref int utc,
			ExtensibleGraphicPath locator)
		{
			double width;
			double height;
			byte[] buffer1;
			byte[] buffer2;
			this.TogglePartition(vector, out buffer1, out buffer2, out width, out height);
			if (buffer1 != null &&
				buffer2 != null)
			{
				this.RebuildFile(buffer2, red, vector, ref utc, locator);
				locator.QuoteNode(width, height);
				utc = 0;
				this.RebuildFile(buffer1, red, vector, ref utc, locator);
			}
		}

		/// <summary>
		/// Drops all but the last four operands, then reads them in order as an offset pair and two
		/// codes. The third becomes comment and the fourth picture, each mapped through
		/// PublishVector and fetched with ReduceDatabase; with fewer than four operands every
		/// output stays null or zero.
		/// </summary>
		private void TogglePartition(
			VectorToken vector,
			out byte[] picture,
			out byte[] comment,
			out double top,
			out double left)
		{
			int spanMove = 0;
			int contacted = 0;
			picture = null;
			comment = null;
			top = 0;
			left = 0;
			if (vector.NavigateSelection >= 4)
			{
				while (vector.NavigateSelection >= 5)
				{
					double num = vector.ListProject();
				}
				top = vector.ListProject();
				left = vector.ListProject();
				contacted = (Int32)vector.ListProject();
				spanMove = (Int32)vector.ListProject();
				spanMove = perform.PublishVector(spanMove);
				picture = perform.ReduceDatabase(spanMove);
				contacted = perform.PublishVector(contacted);
				comment = perform.ReduceDatabase(contacted);
			}
		}

		/// <summary>
		/// The subroutine number is taken with HideBuilder, truncated to int and looked up with
		/// ClosePane together with red; a null result skips the call, but the number is already
		/// gone from the stack.
		/// </summary>
		private void FormatConfig(
			int red,
			VectorToken vector,
			ref int utc,
			ExtensibleGraphicPath locator)
		{
			var root = (Int32)vector.HideBuilder();
			byte[] program2 = perform.ClosePane(red, root, true);
			if (program2 != null)
				this.RebuildFile(
					program2,
					red,
					vector,
					ref utc,
					locator);
		}

		/// <summary>
		/// Same shape as FormatConfig, but the lookup goes through PublishTemplate and does not use
		/// red.
		/// </summary>
		private void InsertControl(
			int red,
			VectorToken vector,
			ref int utc,
			ExtensibleGraphicPath locator)
		{
			int triggerChar = (Int32)vector.HideBuilder();
			byte[] program = perform.PublishTemplate(triggerChar, true);
			if (program != null)
				this.RebuildFile(program, red, vector, ref utc, locator);
		}

		/// <summary>
		/// Logical and: pushes 1 only when both values are non-zero, else 0.
		/// </summary>
		private void SearchXmlFile(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			if (intB != 0 && intA != 0)
				vector.GenerateTreeNode(0x01);
			else vector.GenerateTreeNode(0);
		}

		/// <summary>
		/// Logical or: pushes 1 when either value is non-zero.
		/// </summary>
		private void ListServer(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			if (intB != 0 || intA != 0)
				vector.GenerateTreeNode(0x01);
			else vector.GenerateTreeNode(0);
		}

		/// <summary>
		/// Logical not: pushes 1 for zero and 0 for anything else.
		/// </summary>
		private void RebuildFile(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			if (intA != 0)
				vector.GenerateTreeNode(0);
			else vector.GenerateTreeNode(0x01);
		}

		/// <summary>
		/// Equality by exact double comparison, pushing 1 or 0.
		/// </summary>
		private void DeleteDrive(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			if (intB == intA)
				vector.GenerateTreeNode(0x01);
			else vector.GenerateTreeNode(0);
		}

		/// <summary>
		/// intA is the first value HideBuilder yields. If intB &lt;= intA it pushes intD, else
		/// intC: yields of 5, 3, 20, 10 push 10.
		/// </summary>
		private void CleanBuilder(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			double intC = vector.HideBuilder();
			double intD = vector.HideBuilder();
			if (intB <= intA)
				vector.GenerateTreeNode(intD);
			else vector.GenerateTreeNode(intC);
		}

		/// <summary>
		/// Stores the second value taken in the slot named by the first, truncated to int; slots
		/// outside 0 to 63 are ignored.
		/// </summary>
		private void PrintPage(VectorToken vector)
		{
			Int32 intA = (Int32)vector.HideBuilder();
			double intB = vector.HideBuilder();
			if (intA >= 0 && intA < blockParentRow.Length)
				blockParentRow[intA] = intB;
		}

		/// <summary>
		/// Pushes the stored slot; an out-of-range index pushes nothing, so the stack ends one
		/// value shorter.
		/// </summary>
		private void ResolveProject(VectorToken vector)
		{
			Int32 intA = (Int32)vector.HideBuilder();
			if (intA >= 0 && intA < blockParentRow.Length)
				vector.GenerateTreeNode(blockParentRow[intA]);
		}

		private void UnregisterConnection(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			vector.GenerateTreeNode(System.Math.Abs(intA));
		}

		private void ViewMethod(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			vector.GenerateTreeNode(intB + intA);
		}

		private void UpdateAspect(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			// The first value taken is subtracted from the second: yields of 2 then 7 push 5.
			vector.GenerateTreeNode(intB - intA);
		}

		/// <summary>
		/// Divides the second value taken by the first; a zero divisor pushes 0 instead of an
		/// infinity or NaN.
		/// </summary>
		private void HideIcon(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			if (intA == 0)
				vector.GenerateTreeNode(0);
			else vector.GenerateTreeNode(intB / intA);
		}

		private void QuoteStore(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			vector.GenerateTreeNode(-intA);
		}

		/// <summary>
		/// A new Random per call, narrowed to float, with 0 replaced by 1, so the pushed value is
		/// never zero.
		/// </summary>
		private void ResolveStub(VectorToken vector)
		{
			double intA = (Single)(new Random()).NextDouble();
			if (intA == 0) intA = 1.0;
			vector.GenerateTreeNode(intA);
		}

		private void AddControl(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			vector.GenerateTreeNode(intB * intA);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before the square root, and the result is narrowed to
		/// float.
		/// </summary>
		private void SelectView(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			if (intA < 0)
				intA = 0;
			vector.GenerateTreeNode((Single)System.Math.Sqrt(intA));
		}

		/// <summary>
		/// Discards one value.
		/// </summary>
		private void SelectBuilder(VectorToken vector)
		{
			double intA = vector.HideBuilder();
		}

		/// <summary>
		/// The two values are pushed back in the order they were taken, which swaps them.
		/// </summary>
		private void OrderTemplate(VectorToken vector)
		{
			double intA = vector.HideBuilder();
			double intB = vector.HideBuilder();
			vector.GenerateTreeNode(intA);
			vector.GenerateTreeNode(intB);
		}

		/// <summary>
		/// intA 0 selects vector[NavigateSelection - 1], and larger values count further down: with
		/// 5 entries and intA 2 it pushes vector[2]. Negative or too-large indexes fall back to 0.
		/// </summary>
		private void FindWindow(VectorToken vector)
		{
			Int32 intA = (Int32)vector.HideBuilder();
			if (intA < 0 || intA >= vector.NavigateSelection)
				intA = 0;
			vector.GenerateTreeNode(vector[vector.NavigateSelection - intA - 1]);
		}

		/// <summary>
		/// Passes count intB and shift intA to DeployAction; a count of zero or less does nothing.
		/// </summary>
		private void ToggleTemplate(VectorToken vector)
		{
			Int32 intA = (Int32)vector.HideBuilder();
			Int32 intB = (Int32)vector.HideBuilder();
			if (intB > 0)
				vector.DeployAction(intB, intA);
		}

		/// <summary>
		/// Pushes the value that OrderStub returns, a copy of an existing entry.
		/// </summary>
		private void CheckForm(VectorToken vector)
		{
			vector.GenerateTreeNode(vector.OrderStub());
		}
	}
}
