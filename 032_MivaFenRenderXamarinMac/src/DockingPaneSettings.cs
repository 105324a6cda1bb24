/*
 * Turns a glyph's byte program into an outline path for rendering. AllocateTeltanex fetches the
 * bytes for a character code from the MenuSet and resets the per-glyph fields. It runs DisableDisk
 * with two fresh ServerInvoker stacks and a path that starts with a MoveTo item, then scales the
 * path and wraps it in a GlyphDefinition. DisableDisk decodes number bytes into values handed to
 * the operand stack with BuildTemplate, and sends operator bytes to private handlers that take
 * their arguments with SaveCommand or AllocateTeltanex and extend the path. Subroutine calls and
 * accent composition call DisableDisk again on other byte arrays, sharing the same stacks, path
 * and dictionary of running subroutine indices. Point recording through firstCancel, timerMap and
 * logInstance spans several operators and is driven by ExitComponent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DockingPaneSettings
	{
		/// <summary>
		/// Indices of subroutines now running; OrderProject adds an index before running it and
		/// removes it afterwards, and AllocateTeltanex clears it per glyph.
		/// </summary>
		Dictionary<int, int> lineInstance;
		/// <summary>
		/// Counter of nested accent compositions in DisconnectDomain, which stops recursing once it
		/// reaches 8.
		/// </summary>
		int sessionMap;
		byte[] versionInitialized;
		/// <summary>
		/// Source of every byte program: CleanBuilder for glyphs, DeployVector for subroutines,
		/// ConnectImage for accent components, and FindMethod as the units-per-glyph divisor.
		/// </summary>
		MenuSet messageLength;
		/// <summary>
		/// Sixty-four slots written by EditMenu and read by PrintOutline, both of which ignore
		/// indices outside 0..63.
		/// </summary>
		double[] uriCount;
		/// <summary>
		/// While true, the relative-move handlers store their offset in logInstance[timerMap]
		/// instead of adding it to the path; ExitComponent switches it on and off.
		/// </summary>
		bool firstCancel;
		/// <summary>
		/// Up to seven recorded points; ExitComponent turns them into two curves only when timerMap
		/// has reached exactly 7.
		/// </summary>
		PdfPoint[] logInstance;
		/// <summary>
		/// Current slot in logInstance; ExitComponent case 2 advances it, so repeated moves before
		/// that overwrite the same slot.
		/// </summary>
		int timerMap;

		internal DockingPaneSettings(MenuSet lineInstance) 
		{
			this.messageLength = lineInstance;

			this.versionInitialized = new byte[32];
			this.uriCount = new double[64];

			this.logInstance = new PdfPoint[7];
			this.lineInstance = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns a GlyphDefinition holding one path, or an empty one when the code is 256 or more
		/// or CleanBuilder returns null.
		/// </summary>
		internal GlyphDefinition AllocateTeltanex(int lineInstance)
		{
			GlyphDefinition gnp = new GlyphDefinition();

			if(lineInstance >= 256)
			{
				return gnp;
			}

			byte[] pictureData = this.messageLength.CleanBuilder(lineInstance);

			if(pictureData != null)
			{
				// Resets shared state so recording, nesting or subroutine indices left over from
				// an earlier glyph cannot affect this one.
				this.lineInstance.Clear();
				this.sessionMap = 0;

				this.firstCancel = false;
				this.timerMap = 0;

				// The path's first item is a MoveTo whose two coordinates keep the array default
				// of zero, so drawing starts at the origin.
				GraphicPathItem actionItem = new GraphicPathItem();
				actionItem.ItemCommand = GraphicPathCommand.MoveTo;
				actionItem.Points = new double[2];

				GraphicPath path = new GraphicPath(actionItem);

				// The first stack holds operands; the second receives values from ExitComponent
				// that PrintAspect later moves back onto the first.
				ServerInvoker operandStack = new ServerInvoker();
				ServerInvoker transientDictionary = new ServerInvoker();

				this.DisableDisk(pictureData, 0, operandStack, transientDictionary, path, this.lineInstance);

				// Glyphs are defined in font units. Need to normalize these.
				PdfMatrix normalMatrix = new PdfMatrix(1.0 / this.messageLength.FindMethod, 0.0, 0.0, 1.0 / this.messageLength.FindMethod, 0.0, 0.0);
				// With FindMethod at 1000 the factor is 0.001, so a coordinate of 500 font units
				// becomes 0.5.
				path.SearchConnection(normalMatrix);

				gnp.SaveOptions.Add(path);
			}

			return gnp;
		}

		/// <summary>
		/// Interprets one byte program; subroutine calls and accent composition call it again with
		/// other bytes and the same stacks, path and dictionary.
		/// </summary>
		private void DisableDisk(byte[] lineInstance, int sessionMap, ServerInvoker versionInitialized, ServerInvoker messageLength, GraphicPath uriCount, Dictionary<int, int> firstCancel)
		{
			bool firstMove = true;
			int code = 0;
			double operand = 0.0;

			// Operand bytes that follow a code advance i inside the branches, so every byte is
			// read once as a code or as data.
			for(int i = 0; i < lineInstance.Length; i++)
			{
				code = lineInstance[i];

				if(code >= 32 && code <= 246)
				{
					// Single-byte values: 139 gives 0, 32 gives -107 and 246 gives 107.
					operand = (double)(code - 139);
					versionInitialized.BuildTemplate(operand);
				}
				else if(code >= 247 && code <= 250)
				{
					if(i + 1 < lineInstance.Length)
					{
						int next = lineInstance[i + 1];
						// Code 247 with next byte 0 gives 108; code 250 with next byte 255 gives
						// 3*256+255+108 = 1131.
						operand = (double)((code - 247) * 256 + next + 108);
						versionInitialized.BuildTemplate(operand);
						i++;
						continue;
					}
					// The second byte is missing, so the stack is cleared and this whole program
					// ends.
					versionInitialized.DisableDisk();
					return;
				}
				else if(code >= 251 && code <= 254)
				{
					if(i + 1 < lineInstance.Length)
					{
						int next = lineInstance[i + 1];
						// Mirror of the positive form: 251 with 0 gives -108, and 254 with 255
						// gives -1131.
						operand = (double)(-(code - 251) * 256 - next - 108);
						versionInitialized.BuildTemplate(operand);
						i++;
						continue;
					}
					versionInitialized.DisableDisk();
					return;
				}
				else
				{
					// Bytes 0..31 and 255 are operators or longer numbers; handlers that draw take
					// their operands from the stack and most clear it afterwards.
					switch(code)
					{
						case 1:
							// Codes 1 and 18 both take two values and clear the stack without
							// drawing.
							this.ListImage(versionInitialized);
							break;

						case 3:
							this.FindForm(versionInitialized);
							break;

						case 4:
							this.FindImage(versionInitialized, uriCount, ref firstMove);
							break;

						case 5:
							this.FormatProcess(versionInitialized, uriCount);
							break;

						case 6:
							this.CheckStream(versionInitialized, uriCount);
							break;

						case 7:
							this.SearchConnection(versionInitialized, uriCount);
							break;

						case 8:
							this.CloneTeltanex(versionInitialized, uriCount);
							break;

						case 9:
							this.QuoteAssistant(versionInitialized, uriCount);
							break;

						case 10:
							// Subroutine call; bytes for the index on the stack run inline and
							// then this loop carries on.
							this.OrderProject(sessionMap, versionInitialized, messageLength, uriCount, firstCancel);
							break;

						case 11:
							// Does nothing, so the loop just moves on; a called subroutine ends
							// when its bytes run out.
							this.NavigateContext();
							break;

						case 12:
							// Two-byte operator: the following byte picks the handler, and escape
							// values not listed are skipped with no stack change.
							if(i + 1 < lineInstance.Length)
							{
								int escapeCode = lineInstance[i + 1];

								switch(escapeCode)
								{
									case 1:
										this.DeployConfig(versionInitialized);
										break;

									case 2:
										this.NavigateBuilder(versionInitialized);
										break;

									case 6:
										this.DisconnectDomain(versionInitialized, messageLength, uriCount, firstCancel);
										break;

									case 7:
										this.ConnectCommand(versionInitialized, uriCount);
										break;

									case 12:
										this.BuildOptions(versionInitialized);
										break;

									case 16:
										this.ExitComponent(versionInitialized, messageLength, uriCount);
										break;

									case 17:
										this.PrintAspect(versionInitialized, messageLength);
										break;

									case 33:
										this.ResolveNetwork(versionInitialized, uriCount);
										break;
								}

								// Skips the escape byte whether or not it matched a case.
								i++;
							}
							else
							{
								// With no escape byte left, the stack is cleared and the loop ends
								// because i is already the last index.
								versionInitialized.DisableDisk();
							}
							break;

						case 13:
							this.ConnectWindow(versionInitialized, uriCount);
							break;

						case 14:
							this.JoinEmulator(versionInitialized, uriCount);
							break;

						case 18:
							this.ListImage(versionInitialized);
							break;

						case 21:
							this.ReduceView(versionInitialized, uriCount, ref firstMove);
							break;

						case 22:
							this.ReplaceDevice(versionInitialized, uriCount, ref firstMove);
							break;

						case 30:
							this.AttachEmulator(versionInitialized, uriCount);
							break;

						case 31:
							this.ClearDeployment(versionInitialized, uriCount);
							break;

						case 255:

							if(i + 4 < lineInstance.Length)
							{
								// Four bytes in big-endian order; 0,0,1,0 gives 256.
								operand = ((lineInstance[i + 1] << 24) + (lineInstance[i + 2] << 16) + (lineInstance[i + 3] << 8) + lineInstance[i + 4]);
							}
							else
							{
								versionInitialized.DisableDisk();
								// i is not advanced here, so the bytes after 255 are read next as
								// ordinary codes.
								continue;
							}

							versionInitialized.BuildTemplate(operand);
							i += 4;

							break;

						case 28:

							if(i + 2 < lineInstance.Length)
							{
								// The short cast makes the two bytes signed: 0xFF,0x38 gives -200,
								// not 65336.
								operand = (short)((lineInstance[i + 1] << 8) + lineInstance[i + 2]);
								versionInitialized.BuildTemplate(operand);
								i += 2;
							}
							else
							{
								versionInitialized.DisableDisk();
							}
							break;

						// These codes have no handler here and leave the stack unchanged.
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
							break;
					}
				}
			}
		}

		/// <summary>
		/// Takes two values and clears the stack; nothing is drawn.
		/// </summary>
		private void ListImage(ServerInvoker versionInitialized)
		{
			versionInitialized.SaveCommand();
			double position = versionInitialized.SaveCommand();
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Takes six values and clears the stack without touching the path.
		/// </summary>
		private void NavigateBuilder(ServerInvoker versionInitialized)
		{
			versionInitialized.SaveCommand();

			double stemA = versionInitialized.SaveCommand();

			versionInitialized.SaveCommand();

			double stemB = versionInitialized.SaveCommand();
			double stemC = versionInitialized.SaveCommand();

			versionInitialized.SaveCommand();

			versionInitialized.DisableDisk();
		}

		private void FindForm(ServerInvoker versionInitialized)
		{
			double width = versionInitialized.SaveCommand();
			double position = versionInitialized.SaveCommand();
			versionInitialized.DisableDisk();
		}

		private void DeployConfig(ServerInvoker versionInitialized)
		{
			double value1 = versionInitialized.SaveCommand();
			double value2 = versionInitialized.SaveCommand();
			double value3 = versionInitialized.SaveCommand();
			double value4 = versionInitialized.SaveCommand();
			double value5 = versionInitialized.SaveCommand();
			double value6 = versionInitialized.SaveCommand();

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Returns how many groups of eight the ref counter spans, rounded up: 0 gives 0, 8 gives
		/// 1, 9 gives 2.
		/// </summary>
		private int EnableAspect(ServerInvoker versionInitialized, ref int sessionMap, ref bool recursed)
		{
			int count = 0;

			if(versionInitialized.CleanControl > 0)
			{
				this.FindForm(versionInitialized);
			}

			if(sessionMap > 0)
			{
				count = (sessionMap - 1) / 8 + 1;
			}

			versionInitialized.DisableDisk();

			return count;
		}

		/// <summary>
		/// Same computation as EnableAspect: takes two values when any are present, clears the
		/// stack and returns the rounded-up count of eights.
		/// </summary>
		private int FormatClient(ServerInvoker versionInitialized, ref int sessionMap, ref bool recursed)
		{
			int count = 0;

			if(versionInitialized.CleanControl > 0)
			{
				this.FindForm(versionInitialized);
			}

			if(sessionMap > 0)
			{
				count = (sessionMap - 1) / 8 + 1;
			}

			versionInitialized.DisableDisk();

			return count;
		}

		private void ResolveNetwork(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double y = versionInitialized.SaveCommand();
			versionInitialized.SaveCommand();
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Of the two values taken, the second goes to the path's ResolveNetwork as x, with y fixed
		/// at 0.
		/// </summary>
		private void ConnectWindow(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			versionInitialized.SaveCommand();
			double sideBearing = versionInitialized.SaveCommand();

			sessionMap.ResolveNetwork(sideBearing, 0.0);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Takes four values; the third and fourth are passed to the path as x and y.
		/// </summary>
		private void ConnectCommand(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double widthY = versionInitialized.SaveCommand();
			double widthX = versionInitialized.SaveCommand();
			double sideBearingY = versionInitialized.SaveCommand();
			double sideBearingX = versionInitialized.SaveCommand();

			sessionMap.ResolveNetwork(sideBearingX, sideBearingY);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Relative move by two values; during recording with a slot in 0..6 it fills logInstance
		/// instead of moving the path.
		/// </summary>
		private void ReduceView(ServerInvoker versionInitialized, GraphicPath sessionMap, ref bool recursed)
		{
			double dy = versionInitialized.SaveCommand();
			double dx = versionInitialized.SaveCommand();

			if(this.firstCancel && this.timerMap >= 0 && this.timerMap < 7)
			{
				this.logInstance[this.timerMap] = new PdfPoint();
				this.logInstance[this.timerMap].X = dx;
				this.logInstance[this.timerMap].Y = dy;
			}
			else
			{
				sessionMap.ConnectCommand(dx, dy);
			}

			versionInitialized.DisableDisk();
		}

		private void ReplaceDevice(ServerInvoker versionInitialized, GraphicPath sessionMap, ref bool recursed)
		{
			double dx = versionInitialized.SaveCommand();

			if(this.firstCancel && this.timerMap >= 0 && this.timerMap < 7)
			{
				this.logInstance[this.timerMap] = new PdfPoint();
				// X goes through a float cast, so it keeps only single precision, unlike Y in
				// ReduceView.
				this.logInstance[this.timerMap].X = (float)dx;
				this.logInstance[this.timerMap].Y = 0.0;
			}
			else
			{
				sessionMap.ConnectCommand(dx, 0.0);
			}

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Vertical-only form of ReduceView; x is fixed at 0 in both the recorded and the drawn
		/// case.
		/// </summary>
		private void FindImage(ServerInvoker versionInitialized, GraphicPath sessionMap, ref bool recursed)
		{
			double dy = versionInitialized.SaveCommand();

			if(this.firstCancel && this.timerMap >= 0 && this.timerMap < 7)
			{
				this.logInstance[this.timerMap] = new PdfPoint();
				this.logInstance[this.timerMap].X = 0.0;
				this.logInstance[this.timerMap].Y = dy;
			}
			else
			{
				sessionMap.ConnectCommand(0.0, dy);
			}

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Line by dx and dy; the values are taken dy first, then dx.
		/// </summary>
		private void FormatProcess(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dy = versionInitialized.SaveCommand();
			double dx = versionInitialized.SaveCommand();

			sessionMap.ReplaceDevice(dx, dy);
			versionInitialized.DisableDisk();
		}

		private void CheckStream(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dx = versionInitialized.SaveCommand();
			sessionMap.ReplaceDevice(dx, 0.0);
			versionInitialized.DisableDisk();
		}

		private void SearchConnection(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dy = versionInitialized.SaveCommand();
			sessionMap.ReplaceDevice(0.0, dy);
		}

		/// <summary>
		/// The six values are taken last to first, then passed in order dx1, dy1 through dx3, dy3
		/// as one curve.
		/// </summary>
		private void CloneTeltanex(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dy3 = versionInitialized.SaveCommand();
			double dx3 = versionInitialized.SaveCommand();
			double dy2 = versionInitialized.SaveCommand();
			double dx2 = versionInitialized.SaveCommand();
			double dy1 = versionInitialized.SaveCommand();
			double dx1 = versionInitialized.SaveCommand();

			sessionMap.FormatProcess(dx1, dy1, dx2, dy2, dx3, dy3);
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// While eight or more values remain it draws curves from six values each; with 14 values
		/// two curves are drawn and the last two form a line.
		/// </summary>
		private void PrintMenu(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			while(versionInitialized.CleanControl >= 8)
			{
				double m1 = versionInitialized.AllocateTeltanex();
				double m2 = versionInitialized.AllocateTeltanex();
				double m3 = versionInitialized.AllocateTeltanex();
				double m4 = versionInitialized.AllocateTeltanex();
				double m5 = versionInitialized.AllocateTeltanex();
				double m6 = versionInitialized.AllocateTeltanex();

				sessionMap.FormatProcess(m1, m2, m3, m4, m5, m6);
			}

			double dx = versionInitialized.AllocateTeltanex();

			double dy = versionInitialized.AllocateTeltanex();
			sessionMap.ReplaceDevice(dx, dy);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Pops from the stack bottom, with AllocateTeltanex, while eight or more values remain,
		/// drawing a line for each pair; the last six values form the closing curve.
		/// </summary>
		private void IncreaseStub(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			// With 10 values, two pairs become lines and the remaining six form the curve; with
			// exactly 8, one line and then the curve.
			while(versionInitialized.CleanControl >= 8)
			{
				double m1 = versionInitialized.AllocateTeltanex();
				double m2 = versionInitialized.AllocateTeltanex();

				sessionMap.ReplaceDevice(m1, m2);
			}

			double d1 = versionInitialized.AllocateTeltanex();
			double d2 = versionInitialized.AllocateTeltanex();
			double d3 = versionInitialized.AllocateTeltanex();
			double d4 = versionInitialized.AllocateTeltanex();
			double d5 = versionInitialized.AllocateTeltanex();
			double d6 = versionInitialized.AllocateTeltanex();

			sessionMap.FormatProcess(d1, d2, d3, d4, d5, d6);
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// An odd count means an extra leading value, used as the first x offset of only the first
		/// curve; with 5 values one curve (m0, m1, m2, m3, 0, m4) is drawn.
		/// </summary>
		private void OrderDialog(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m0 = 0.0;

			if(versionInitialized.CleanControl % 2 == 1)
			{
				m0 = versionInitialized.AllocateTeltanex();
			}

			while(versionInitialized.CleanControl >= 4)
			{
				double m1 = versionInitialized.AllocateTeltanex();
				double m2 = versionInitialized.AllocateTeltanex();
				double m3 = versionInitialized.AllocateTeltanex();
				double m4 = versionInitialized.AllocateTeltanex();

				sessionMap.FormatProcess(m0, m1, m2, m3, 0.0, m4);
				m0 = 0.0;
			}

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Like OrderDialog, but the extra value becomes the first y offset and each curve ends
		/// horizontal: (m1, m0, m2, m3, m4, 0).
		/// </summary>
		private void ConnectAssembly(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m0 = 0.0;

			if(versionInitialized.CleanControl % 2 == 1)
			{
				m0 = versionInitialized.AllocateTeltanex();
			}

			while(versionInitialized.CleanControl >= 4)
			{
				double m1 = versionInitialized.AllocateTeltanex();
				double m2 = versionInitialized.AllocateTeltanex();
				double m3 = versionInitialized.AllocateTeltanex();
				double m4 = versionInitialized.AllocateTeltanex();

				sessionMap.FormatProcess(m1, m0, m2, m3, m4, 0.0);
				m0 = 0.0;
			}

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Curve starting vertical and ending horizontal, built from four values: (0, dy1, dx2,
		/// dy2, dx3, 0).
		/// </summary>
		private void AttachEmulator(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dx3 = versionInitialized.SaveCommand();
			double dy2 = versionInitialized.SaveCommand();
			double dx2 = versionInitialized.SaveCommand();
			double dy1 = versionInitialized.SaveCommand();

			sessionMap.FormatProcess(0.0, dy1, dx2, dy2, dx3, 0.0);
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Curve starting horizontal and ending vertical: (dx1, 0, dx2, dy2, 0, dy3).
		/// </summary>
		private void ClearDeployment(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double dy3 = versionInitialized.SaveCommand();
			double dy2 = versionInitialized.SaveCommand();
			double dx2 = versionInitialized.SaveCommand();
			double dx1 = versionInitialized.SaveCommand();

			sessionMap.FormatProcess(dx1, 0.0, dx2, dy2, 0.0, dy3);
			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Takes twelve values and draws them as two full curves of six.
		/// </summary>
		private void AttachCommand(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m1 = versionInitialized.AllocateTeltanex();
			double m2 = versionInitialized.AllocateTeltanex();
			double m3 = versionInitialized.AllocateTeltanex();
			double m4 = versionInitialized.AllocateTeltanex();
			double m5 = versionInitialized.AllocateTeltanex();
			double m6 = versionInitialized.AllocateTeltanex();
			sessionMap.FormatProcess(m1, m2, m3, m4, m5, m6);

			m1 = versionInitialized.AllocateTeltanex();
			m2 = versionInitialized.AllocateTeltanex();
			m3 = versionInitialized.AllocateTeltanex();
			m4 = versionInitialized.AllocateTeltanex();
			m5 = versionInitialized.AllocateTeltanex();
			m6 = versionInitialized.AllocateTeltanex();
			sessionMap.FormatProcess(m1, m2, m3, m4, m5, m6);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Seven values make two curves; all y offsets are 0 except m3, which ends the first curve.
		/// </summary>
		private void DetachServer(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m1 = versionInitialized.AllocateTeltanex();
			double m2 = versionInitialized.AllocateTeltanex();
			double m3 = versionInitialized.AllocateTeltanex();
			double m4 = versionInitialized.AllocateTeltanex();
			double m5 = versionInitialized.AllocateTeltanex();
			double m6 = versionInitialized.AllocateTeltanex();
			double m7 = versionInitialized.AllocateTeltanex();

			sessionMap.FormatProcess(m1, 0.0, m2, m3, m4, 0.0);
			sessionMap.FormatProcess(m5, 0.0, m6, 0.0, m7, 0.0);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// The last value goes to whichever axis moved more over the first ten; sums dx 30 and dy
		/// -10 give a final (mB, 0), and a tie puts it on y.
		/// </summary>
		private void SplitPath(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m1 = versionInitialized.AllocateTeltanex();
			double m2 = versionInitialized.AllocateTeltanex();
			double m3 = versionInitialized.AllocateTeltanex();
			double m4 = versionInitialized.AllocateTeltanex();
			double m5 = versionInitialized.AllocateTeltanex();
			double m6 = versionInitialized.AllocateTeltanex();
			double m7 = versionInitialized.AllocateTeltanex();
			double m8 = versionInitialized.AllocateTeltanex();
			double m9 = versionInitialized.AllocateTeltanex();
			double mA = versionInitialized.AllocateTeltanex();

			double deltaX = m1 + m3 + m5 + m7 + m9;
			double deltaY = m2 + m4 + m6 + m8 + mA;

			double mB = versionInitialized.AllocateTeltanex();

			double mC = 0.0;
			double mD = 0.0;

			if(System.Math.Abs(deltaX) > System.Math.Abs(deltaY))
			{
				mC = mB;
			}
			else
			{
				mD = mB;
			}

			sessionMap.FormatProcess(m1, m2, m3, m4, m5, m6);
			sessionMap.FormatProcess(m7, m8, m9, mA, mC, mD);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Nine values make two curves, each ending with y 0; only m2 and m8 carry vertical
		/// offsets.
		/// </summary>
		private void SelectBitmap(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			double m1 = versionInitialized.AllocateTeltanex();
			double m2 = versionInitialized.AllocateTeltanex();
			double m3 = versionInitialized.AllocateTeltanex();
			double m4 = versionInitialized.AllocateTeltanex();
			double m5 = versionInitialized.AllocateTeltanex();
			double m6 = versionInitialized.AllocateTeltanex();
			double m7 = versionInitialized.AllocateTeltanex();
			double m8 = versionInitialized.AllocateTeltanex();
			double m9 = versionInitialized.AllocateTeltanex();

			sessionMap.FormatProcess(m1, m2, m3, m4, m5, 0.0);
			sessionMap.FormatProcess(m6, 0.0, m7, m8, m9, 0.0);

			versionInitialized.DisableDisk();
		}

		/// <summary>
		/// Codes 9 and 14 both only call EnableAspect on the path and leave the stack as is.
		/// </summary>
		private void QuoteAssistant(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			sessionMap.EnableAspect();
		}

		private void JoinEmulator(ServerInvoker versionInitialized, GraphicPath sessionMap)
		{
			sessionMap.EnableAspect();
		}

		private void DisconnectDomain(ServerInvoker versionInitialized, ServerInvoker sessionMap, GraphicPath messageLength, Dictionary<int, int> uriCount)
		{
			// Counts this level of composition; the decrement at the end undoes it once both
			// components have run.
			this.sessionMap++;

			if(this.sessionMap >= 8)
			{
				return;
			}

			byte[] accentData;
			byte[] baseData;

			double accentX, accentY;

			// Gets the x and y offsets and the byte programs for the base and accent characters
			// from the stack.
			this.CheckComponent(versionInitialized, out accentData, out baseData, out accentX, out accentY);

			if(accentData != null && baseData != null)
			{
				// Draws the base first, shifts by the offset with ConnectWindow, then draws the
				// accent into the same path.
				this.DisableDisk(baseData, 0, versionInitialized, sessionMap, messageLength, uriCount);

				messageLength.ConnectWindow(accentX, accentY);

				this.DisableDisk(accentData, 0, versionInitialized, sessionMap, messageLength, uriCount);
			}

			this.sessionMap--;
		}

		/// <summary>
		/// Needs at least four values; extras are taken from the bottom until four remain, so 6
		/// values lose two. With fewer than four the outputs stay null and zero.
		/// </summary>
		private void CheckComponent(ServerInvoker versionInitialized, out byte[] accentData, out byte[] sessionMap, out double messageLength, out double uriCount)
		{
			int accentCode = 0;
			int baseCode = 0;

			messageLength = uriCount = 0.0;

			sessionMap = accentData = null;

			if(versionInitialized.CleanControl >= 4)
			{
				while(versionInitialized.CleanControl >= 5)
				{
					double skipped = versionInitialized.AllocateTeltanex();
				}

				// The last four are read in order as x offset, y offset, base code and accent
				// code.
				messageLength = versionInitialized.AllocateTeltanex();
				uriCount = versionInitialized.AllocateTeltanex();

				baseCode = (int)versionInitialized.AllocateTeltanex();
				accentCode = (int)versionInitialized.AllocateTeltanex();

				accentData = this.messageLength.ConnectImage(accentCode);
				sessionMap = this.messageLength.ConnectImage(baseCode);
			}
		}

		private void NavigateContext()
		{
		}

		/// <summary>
		/// Runs subroutine bytes in place; an index already in the dictionary is skipped, so a
		/// subroutine that calls itself, directly or through others, does not recurse.
		/// </summary>
		private void OrderProject(int recursed, ServerInvoker versionInitialized, ServerInvoker messageLength, GraphicPath uriCount, Dictionary<int, int> firstCancel)
		{
			int index = (int)versionInitialized.SaveCommand();

			if(firstCancel.ContainsKey(index))
			{
				return;
			}

			firstCancel[index] = index;

			byte[] pictureData = this.messageLength.DeployVector(index);

			if(pictureData != null)
			{
				this.DisableDisk(pictureData, recursed, versionInitialized, messageLength, uriCount, firstCancel);
			}

			// Removing the index afterwards lets the same subroutine run again later in the glyph.
			bool removed = firstCancel.Remove(index);
		}

		/// <summary>
		/// Takes a subroutine number and an argument count, though the count does not decide how
		/// many values each case takes.
		/// </summary>
		private void ExitComponent(ServerInvoker versionInitialized, ServerInvoker sessionMap, GraphicPath messageLength)
		{
			int otherSubr = (int)versionInitialized.SaveCommand();
			double argCount = versionInitialized.SaveCommand();

			switch(otherSubr)
			{
				case 0:

					// Case 0 takes three more values; the first two are kept for the second stack
					// and the third is dropped.
					int value1 = (int)versionInitialized.SaveCommand();
					int value2 = (int)versionInitialized.SaveCommand();
					versionInitialized.SaveCommand();

					if(this.timerMap == 7)
					{
						double x0 = this.logInstance[0].X;
						double y0 = this.logInstance[0].Y;
						// The first curve's start is point 0 plus point 1, so those two offsets
						// are summed; points 2 to 6 are used as recorded.
						double x1 = x0 + this.logInstance[1].X;
						double y1 = y0 + this.logInstance[1].Y;
						double x2 = this.logInstance[2].X;
						double y2 = this.logInstance[2].Y;
						double x3 = this.logInstance[3].X;
						double y3 = this.logInstance[3].Y;

						messageLength.FormatProcess(x1, y1, x2, y2, x3, y3);

						x1 = this.logInstance[4].X;
						y1 = this.logInstance[4].Y;
						x2 = this.logInstance[5].X;
						y2 = this.logInstance[5].Y;
						x3 = this.logInstance[6].X;
						y3 = this.logInstance[6].Y;

						messageLength.FormatProcess(x1, y1, x2, y2, x3, y3);
					}

					// Recording ends whether or not seven points arrived; with fewer, the
					// collected points are dropped.
					this.firstCancel = false;
					this.timerMap = 0;

					sessionMap.BuildTemplate(value1);
					sessionMap.BuildTemplate(value2);

					break;

				case 1:

					// Starts recording at slot 0, so later relative moves fill logInstance instead
					// of the path.
					this.firstCancel = true;
					this.timerMap = 0;

					break;

				case 2:

					this.timerMap++;
					break;

				case 3:

					// Adds the constant 3 to the second stack.
					sessionMap.BuildTemplate(3);
					break;
			}
		}

		/// <summary>
		/// Moves one value from the second stack to the operand stack, or adds 0 when the second
		/// stack is empty.
		/// </summary>
		private void PrintAspect(ServerInvoker versionInitialized, ServerInvoker sessionMap)
		{
			if(sessionMap.CleanControl > 0)
			{
				double value = sessionMap.SaveCommand();

				versionInitialized.BuildTemplate(value);
			}
			else
			{
				versionInitialized.BuildTemplate(0.0);
			}
		}

		/// <summary>
		/// Logical and: adds 1 when both values are nonzero, otherwise 0.
		/// </summary>
		private void SelectNetwork(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();

			if(second != 0.0 && first != 0.0)
			{
				versionInitialized.BuildTemplate(1.0);
			}
			else
			{
				versionInitialized.BuildTemplate(0.0);
			}
		}

		/// <summary>
		/// Logical or: adds 1 when either value is nonzero.
		/// </summary>
		private void ShowQueue(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();

			if(second != 0.0 || first != 0.0)
			{
				versionInitialized.BuildTemplate(1.0);
			}
			else
			{
				versionInitialized.BuildTemplate(0.0);
			}
		}

		/// <summary>
		/// Logical not: adds 1 for a zero value and 0 for anything else.
		/// </summary>
		private void ResolveDeployment(ServerInvoker versionInitialized)
		{
			if(versionInitialized.SaveCommand() == 0.0)
			{
				versionInitialized.BuildTemplate(1.0);
			}
			else
			{
				versionInitialized.BuildTemplate(0.0);
			}
		}

		/// <summary>
		/// Adds 1 when the two values are equal and 0 otherwise.
		/// </summary>
		private void PublishStream(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();

			if(second == first)
			{
				versionInitialized.BuildTemplate(1.0);
			}
			else
			{
				versionInitialized.BuildTemplate(0.0);
			}
		}

		/// <summary>
		/// Takes four values; when the second is no greater than the first, the fourth is added
		/// back, else the third. Limit 5 and value 3 add chosen.
		/// </summary>
		private void CloseSolution(ServerInvoker versionInitialized)
		{
			double limit = versionInitialized.SaveCommand();
			double value = versionInitialized.SaveCommand();
			double otherwise = versionInitialized.SaveCommand();
			double chosen = versionInitialized.SaveCommand();

			if(value <= limit)
			{
				versionInitialized.BuildTemplate(chosen);
			}
			else
			{
				versionInitialized.BuildTemplate(otherwise);
			}
		}

		/// <summary>
		/// Both values are consumed even when the index is outside 0..63 and nothing is stored.
		/// </summary>
		private void EditMenu(ServerInvoker versionInitialized)
		{
			int index = (int)versionInitialized.SaveCommand();
			double value = versionInitialized.SaveCommand();

			if(index >= 0 && index < this.uriCount.Length)
			{
				this.uriCount[index] = value;
			}
		}

		/// <summary>
		/// An index outside 0..63 consumes the value and adds nothing back.
		/// </summary>
		private void PrintOutline(ServerInvoker versionInitialized)
		{
			int index = (int)versionInitialized.SaveCommand();

			if(index >= 0 && index < this.uriCount.Length)
			{
				versionInitialized.BuildTemplate(this.uriCount[index]);
			}
		}

		private void ResolveDirectory(ServerInvoker versionInitialized)
		{
			double value = versionInitialized.SaveCommand();
			versionInitialized.BuildTemplate(System.Math.Abs(value));
		}

		private void FindQueue(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();
			versionInitialized.BuildTemplate(second + first);
		}

		/// <summary>
		/// Subtracts the first taken from the second: first 3, second 10 gives 7.
		/// </summary>
		private void SortToolbar(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();
			versionInitialized.BuildTemplate(second - first);
		}

		/// <summary>
		/// The first value taken is the divisor: divisor 4 and dividend 10 give 2.5; a zero divisor
		/// gives 0.
		/// </summary>
		private void BuildOptions(ServerInvoker versionInitialized)
		{
			double divisor = versionInitialized.SaveCommand();
			double dividend = versionInitialized.SaveCommand();

			if(divisor == 0.0)
			{
				versionInitialized.BuildTemplate(0.0);
			}
			else
			{
				versionInitialized.BuildTemplate(dividend / divisor);
			}
		}

		private void BuildServer(ServerInvoker versionInitialized)
		{
			double value = versionInitialized.SaveCommand();
			versionInitialized.BuildTemplate(-value);
		}

		/// <summary>
		/// A random value narrowed to float; a zero draw becomes 1.0, so the added value is never
		/// zero.
		/// </summary>
		private void UncheckAction(ServerInvoker versionInitialized)
		{
			double value = (float)new Random().NextDouble();

			if(value == 0.0)
			{
				value = 1.0;
			}

			versionInitialized.BuildTemplate(value);
		}

		private void UncheckSolution(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();

			versionInitialized.BuildTemplate(second * first);
		}

		/// <summary>
		/// Negative inputs are clamped to 0 before the square root, and the result is narrowed to
		/// float.
		/// </summary>
		private void GenerateAspect(ServerInvoker versionInitialized)
		{
			double value = versionInitialized.SaveCommand();

			if(value < 0.0)
			{
				value = 0.0;
			}

			versionInitialized.BuildTemplate((float)System.Math.Sqrt(value));
		}

		/// <summary>
		/// Takes one value and drops it.
		/// </summary>
		private void EnablePane(ServerInvoker versionInitialized)
		{
			double value = versionInitialized.SaveCommand();
		}

		/// <summary>
		/// Takes two values and adds them back in the order taken, so the one taken second is added
		/// last.
		/// </summary>
		private void JoinCondition(ServerInvoker versionInitialized)
		{
			double first = versionInitialized.SaveCommand();
			double second = versionInitialized.SaveCommand();

			versionInitialized.BuildTemplate(first);
			versionInitialized.BuildTemplate(second);
		}

		/// <summary>
		/// The index is read after its value is taken, so the count is one less; count 5 and index
		/// 1 copy element 3. Out-of-range indices become 0.
		/// </summary>
		private void LoadTextFile(ServerInvoker versionInitialized)
		{
			int index = (int)versionInitialized.SaveCommand();

			if(index < 0 || index >= versionInitialized.CleanControl)
			{
				index = 0;
			}

			versionInitialized.BuildTemplate(versionInitialized[versionInitialized.CleanControl - index - 1]);
		}

		/// <summary>
		/// Takes a shift, then a count, and calls NavigateBuilder with them only when the count is
		/// positive.
		/// </summary>
		private void IncreaseTemplate(ServerInvoker versionInitialized)
		{
			int shift = (int)versionInitialized.SaveCommand();
			int count = (int)versionInitialized.SaveCommand();

			if(count > 0)
			{
				versionInitialized.NavigateBuilder(count, shift);
			}
		}

		/// <summary>
		/// Adds whatever TestFile returns to the operand stack.
		/// </summary>
		private void ClearFunction(ServerInvoker versionInitialized)
		{
			versionInitialized.BuildTemplate(versionInitialized.TestFile());
		}
	}
}
