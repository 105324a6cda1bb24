/*
 * Turns the byte program for one character code into a path. FindClient gets the bytes from the
 * TemplateInfo, resets the per-glyph state and runs OpenAddin, which decodes numeric operands into
 * an AddinLoader and sends each operator byte to a handler. Handlers read their operands through
 * LoadDialog or FindClient and draw through the ExtensibleGraphicPath. Operator 10 and escape 6
 * recurse into OpenAddin with bytes looked up from the same TemplateInfo, guarded by a set of
 * active indices and a depth counter. _InStroke, _Index and _OrderList let escape-16 selectors
 * collect seven points and draw them as two curves.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProjectSite
	{
		byte[] _Buffer;
		/// <summary>
		/// Sixty-four slots written by ReplaceClient and read back by ReplaceWindow; both ignore
		/// indices outside 0..63.
		/// </summary>
		double[] _TempBuffer;

		/// <summary>
		/// Indices of subroutines running on the current JoinDirectory chain; each is added before
		/// its bytes run and removed after, so re-entry is refused but a later, separate call to
		/// the same index is allowed.
		/// </summary>
		private Dictionary<int, int> _FormDataSet;
		/// <summary>
		/// Nesting count for DisconnectDialog; FindClient resets it to 0 for each glyph.
		/// </summary>
		private int _SelectedIndex;
		/// <summary>
		/// Slot in _OrderList that the next collected point goes to; only ChangeTemplate selector 2
		/// advances it, and selectors 0 and 1 reset it to 0.
		/// </summary>
		private int _Index;
		private TemplateInfo _Graph;
		/// <summary>
		/// Seven points gathered while _InStroke is set; ChangeTemplate selector 0 draws them as
		/// two curves once _Index has reached 7.
		/// </summary>
		private PdfPoint[] _OrderList;
		/// <summary>
		/// While true, operators 4, 21 and 22 store their point in _OrderList instead of drawing
		/// it.
		/// </summary>
		private bool _InStroke;

		internal ProjectSite(TemplateInfo graph)
		{
			_Graph = graph;
			_Buffer = new byte[32];
			_TempBuffer = new double[64];
			_OrderList = new PdfPoint[7];
			_FormDataSet = new Dictionary<int, int>();
		}


		/// <summary>
		/// Codes of 256 or more, and codes for which CloseActivator gives null, yield an empty
		/// GlyphDefinition without touching glyfData.
		/// </summary>
		internal GlyphDefinition FindClient(int value, ExtensibleGraphicPath glyfData)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (value >= 256)
			{
				return glyph;
			}
			byte[] chars2Glyphs = _Graph.CloseActivator(value);

			if (chars2Glyphs != null)
			{
				// Clears the per-glyph state so collected points, the depth count and the
				// active-subroutine set from a previous glyph do not carry over.
				_FormDataSet.Clear();
				_Index = 0;
				_InStroke = false;
				_SelectedIndex = 0;
				glyfData.ReduceMenu();
				// csh goes in as OpenAddin's dictionary argument and interpreter as its
				// activeStack, which receives the decoded numbers.
				AddinLoader csh = new AddinLoader();
				AddinLoader interpreter = new AddinLoader();
				OpenAddin(chars2Glyphs, 0, csh, interpreter, glyfData, _FormDataSet);
				// Scales both axes by the reciprocal of PrintStream: with a PrintStream of 1000, a
				// coordinate of 500 becomes 0.5.
				PdfMatrix transformMatrix = new PdfMatrix(1d / _Graph.PrintStream, 0, 0, 1d / _Graph.PrintStream, 0, 0);

				glyfData.FindClient(transformMatrix);

				glyph.SplitClient.Add(glyfData.DisableTreeNode());
			}

			return glyph;
		}

		/// <summary>
		/// Walks the bytes left to right: byte 28 and bytes 32 to 255 produce numbers passed to
		/// activeStack.DisposeDialog, and the other bytes select operator handlers. Multi-byte
		/// forms skip their extra bytes by advancing i. When the bytes end before a multi-byte form
		/// is complete, OpenAddin is called on activeStack; for 247 to 254 the walk also stops,
		/// while for 12, 28 and 255 it goes on with the next byte.
		/// </summary>
		private void OpenAddin(byte[] inputStream2, int sessionCount, AddinLoader dictionary, AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath reports, Dictionary<int, int> projectDatasouce)
		{
			bool isClockwise = true;

			int thi = 0;
			double fnt = 0;
			for (int i = 0; i < inputStream2.Length; i++)
			{
				thi = inputStream2[i];
				if (thi >= 32 && thi <= 246)
				{
					// One-byte number: 32 gives -107, 139 gives 0 and 246 gives 107.
					fnt = thi - 139;
					activeStack.DisposeDialog(fnt);
				}
				else if (thi >= 247 && thi <= 250)
				{
					if (i + 1 < inputStream2.Length)
					{
						int w = inputStream2[i + 1];
						// Two-byte positive number: (247, 0) gives 108 and (250, 255) gives 3*256
						// + 255 + 108 = 1131.
						fnt = ((thi - 247) * 256) + w + 108;
						activeStack.DisposeDialog(fnt);
						i++;
						continue;
					}
					else 
					{
						activeStack.OpenAddin();
						return;
					}
				}
				else if(thi >= 251 && thi <= 254)
				{
					if (i + 1 < inputStream2.Length)
					{
						int w = inputStream2[i + 1];
						// Negative mirror of the two-byte form: (251, 0) gives -108 and (254, 255)
						// gives -1131.
						fnt = -(thi - 251) * 256 - w - 108;
						activeStack.DisposeDialog(fnt);
						i++;
						continue;
					}
					else 
					{
						activeStack.OpenAddin();
						return;
					}
				}
				else if(thi == 2 || thi == 15 || thi == 16 || thi == 17 || thi == 19 || thi == 20 || thi == 23 || thi == 24 || thi == 25 || thi == 26 || thi == 27 || thi == 29)
				{
                    
				}
				else if (thi == 255)
				{
					if (i + 4 < inputStream2.Length)
					{
						// Four bytes form a big-endian 32-bit integer whose first byte reaches the
						// sign bit: (255, 0, 0, 1, 0) gives 256 and (255, 255, 255, 255, 254)
						// gives -2.
						fnt = (inputStream2[i + 1] << 24) + (inputStream2[i + 2] << 16) + (inputStream2[i + 3] << 8) + inputStream2[i + 4];
						activeStack.DisposeDialog(fnt);
						i += 4;
						continue;
					}
					else
					{
						activeStack.OpenAddin();
						continue;
					}
				}
				else if(thi == 28)
				{
					if (i + 2 < inputStream2.Length)
					{
						// The short cast makes the two bytes signed: (28, 0x01, 0x00) gives 256
						// and (28, 0xFF, 0x38) gives -200.
						fnt = (short)((inputStream2[i + 1] << 8) + inputStream2[i + 2]);
						activeStack.DisposeDialog(fnt);
						i += 2;
						continue;
					}
					else
					{
						activeStack.OpenAddin();
						continue;
					}
				}
				else if(thi == 1)
				{
					EnableForm(activeStack);
				}
				else if(thi == 3)
				{
					CheckActivator(activeStack);
				}
				else if (thi == 4)
				{
					EditVector(activeStack, reports, ref isClockwise);
				}
				else if (thi == 5)
				{
					ShowBitmap(activeStack, reports);
				}
				else if(thi == 6)
				{
					OpenView(activeStack, reports);
				}
				else if (thi == 7)
				{
					ViewDrive(activeStack, reports);
				}
				else if (thi == 8)
				{
					EditDevice(activeStack, reports);
				}
				else if(thi == 9)
				{
					EditDockingPane(activeStack, reports);
				}
				else if (thi == 10)
				{
					JoinDirectory(sessionCount, activeStack, dictionary, reports, projectDatasouce);
				}
				else if (thi == 11)
				{
					OrderFile();
				}
				else if (thi == 12)
				{
					if (i + 1 < inputStream2.Length)
					{
						// The byte after 12 selects the operator; any other second byte is
						// consumed with no effect, and i++ skips the second byte in every case.
						switch (inputStream2[i + 1])
						{
							case 1:{ReduceMenu(activeStack); break;}
							case 2:{NavigateNode(activeStack); break;}
							case 6:{DisconnectDialog(activeStack, dictionary, reports, projectDatasouce); break;}
							case 7:{SplitLine(activeStack, reports); break;}
							case 12:{UpdateOutline(activeStack); break;}
							case 16:{ChangeTemplate(activeStack, dictionary, reports); break;}
							case 17:{HideClient(activeStack, dictionary); break;}
							case 33:{ResolveReference(activeStack, reports); break;}
						}
						i++;
						continue;
					}
					else
					{
						activeStack.OpenAddin();
						continue;
					}
				}
				else if (thi == 13)
				{
					DetachQueue(activeStack, reports);
				}
				else if (thi == 14)
				{
					OrderToolbox(activeStack, reports);
				}
				else if (thi == 18)
				{
					EnableForm(activeStack);
				}
				else if (thi == 21)
				{
					BatchBuildReference(activeStack, reports, ref isClockwise);
				}
				else if (thi == 22)
				{
					EnableAction(activeStack, reports, ref isClockwise);
				}
				else if (thi == 30)
				{
					ExitEditor(activeStack, reports);
				}
				else if (thi == 31)
				{
					NavigateToolbar(activeStack, reports);
				}
			}
		}

		/// <summary>
		/// Operators 1 and 18: both operands are read and dropped, and nothing is drawn.
		/// </summary>
		private void EnableForm(AddinLoader activeStack)
		{
			double n = activeStack.LoadDialog();
			double d = activeStack.LoadDialog();
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Escape 2: six operands are read and nothing is drawn.
		/// </summary>
		private void NavigateNode(AddinLoader activeStack)
		{
			double a = activeStack.LoadDialog(); activeStack.LoadDialog(); activeStack.LoadDialog(); double c = activeStack.LoadDialog(); double d = activeStack.LoadDialog(); activeStack.LoadDialog();
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 3: reads two operands and draws nothing; NavigateEditor and NavigateAction also
		/// call it while EnableToolbar is above 0.
		/// </summary>
		private void CheckActivator(AddinLoader activeStack)
		{
			double n = activeStack.LoadDialog(); activeStack.LoadDialog();
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Escape 1: six operands are read and nothing is drawn.
		/// </summary>
		private void ReduceMenu(AddinLoader activeStack)
		{
			activeStack.LoadDialog(); double dx = activeStack.LoadDialog(); double fx = activeStack.LoadDialog(); double dy = activeStack.LoadDialog(); double fy = activeStack.LoadDialog(); activeStack.LoadDialog();
			activeStack.OpenAddin();
		}
				
		/// <summary>
		/// Divides index by 8, rounding up: 1 to 8 give 1, 9 gives 2, and 0 or less gives 0.
		/// </summary>
		private int NavigateEditor(AddinLoader activeStack, ref int index, ref bool isClockwise)
		{
			int numHintStems = 0;
			if (activeStack.EnableToolbar > 0 )
			{
				CheckActivator(activeStack);
			}
			if (index > 0)
			{
				numHintStems = ((index - 1) / 8) + 1;
			}
			activeStack.OpenAddin();
			return numHintStems;
		}

		/// <summary>
		/// Performs the same computation as NavigateEditor.
		/// </summary>
		private int NavigateAction(AddinLoader activeStack, ref int index, ref bool isClockwise)
		{
			int numHintStems= 0;
			if (activeStack.EnableToolbar > 0)
			{
				CheckActivator(activeStack);
			}
			if (index > 0)
			{
				numHintStems = ((index - 1) / 8) + 1;
			}
			activeStack.OpenAddin();
			return numHintStems;
		}

		private void ResolveReference(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double n = activeStack.LoadDialog(); double d = activeStack.LoadDialog();
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 13: of the two values read, the first is dropped and the second becomes the x
		/// argument, with 0 as the other.
		/// </summary>
		private void DetachQueue(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double y = activeStack.LoadDialog(), x = activeStack.LoadDialog();
			glyfData.DetachQueue(x, 0);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Escape 7: four values are read, and only the fourth and third are passed on, in that
		/// order.
		/// </summary>
		private void SplitLine(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dyb = activeStack.LoadDialog(); double dyt = activeStack.LoadDialog(); double dxb = activeStack.LoadDialog(), dxt = activeStack.LoadDialog();
			glyfData.DetachQueue(dxt, dxb);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 21: the first value read becomes Y and the second X. While collecting with
		/// _Index in 0..6 the point is stored in that slot; otherwise it goes to EnableAction.
		/// </summary>
		private void BatchBuildReference(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData, ref bool isClockwise)
		{
			double a = activeStack.LoadDialog();
			double b = activeStack.LoadDialog();

			if (_InStroke == true && _Index >= 0 && _Index < 7)
			{
				_OrderList[_Index] = new PdfPoint();
				_OrderList[_Index].X = b;
				_OrderList[_Index].Y = a;
			}
			else
			{
				glyfData.EnableAction(b, a);
			}

			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 22: one operand becomes X with Y set to 0, stored or drawn under the same rule
		/// as operator 21; a stored X passes through float.
		/// </summary>
		private void EnableAction(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData, ref bool isClockwise)
		{
			double b = activeStack.LoadDialog();
			if (_InStroke == true)
			{
				if (_Index >= 0 && _Index < 7)
				{
					_OrderList[_Index] = new PdfPoint();
					_OrderList[_Index].X = (float)b;
					_OrderList[_Index].Y = 0;
				}
				else
				{
					glyfData.EnableAction(b, 0);
				}
			}
			else
			{
				glyfData.EnableAction(b, 0);
			}

			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 4: the vertical counterpart of operator 22, with X set to 0.
		/// </summary>
		private void EditVector(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData, ref bool isClockwise)
		{
			double a = activeStack.LoadDialog();
			
			if (_InStroke == true)
			{
				if (_Index >= 0 && _Index < 7)
				{
					_OrderList[_Index] = new PdfPoint();
					_OrderList[_Index].X = 0;
					_OrderList[_Index].Y = a;
				}
				else
				{ 
					glyfData.EnableAction(0, a);
				}
			}
			else
			{
				glyfData.EnableAction(0 , a);
			}
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 5: the second value read is X and the first is Y.
		/// </summary>
		private void ShowBitmap(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double d = activeStack.LoadDialog(); double dx = activeStack.LoadDialog();
			glyfData.ShowBitmap(dx, d);
			activeStack.OpenAddin();
		}

		private void OpenView(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double d = activeStack.LoadDialog();
			glyfData.ShowBitmap(d, 0);
			activeStack.OpenAddin();
		}

		private void ViewDrive(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double d = activeStack.LoadDialog();
			glyfData.ShowBitmap(0, d);
		}

		/// <summary>
		/// Operator 8: six values are read last-first, dy3 first and dx1 last, then passed in
		/// natural order as one curve.
		/// </summary>
		private void EditDevice(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dy3 = activeStack.LoadDialog(); double dx3 = activeStack.LoadDialog(); double dy2 = activeStack.LoadDialog(); double dx2 = activeStack.LoadDialog(); double dy1 = activeStack.LoadDialog(); double dx1 = activeStack.LoadDialog();
			glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Draws six-value curves while EnableToolbar is at least 8, then one line from two values:
		/// 14 values give curves at 14 and 8, then a line from the last 2.
		/// </summary>
		private void BuildSymbol(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			while (activeStack.EnableToolbar >= 8)
			{
				double dx1 = activeStack.FindClient(); double dy1 = activeStack.FindClient(); double dx2 = activeStack.FindClient(); double dy2 = activeStack.FindClient(); double dx3 = activeStack.FindClient(); double dy3 = activeStack.FindClient();
				glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dx = activeStack.FindClient(); double dy = activeStack.FindClient();
			glyfData.ShowBitmap(dx, dy);
			activeStack.OpenAddin();
		}
		
		/// <summary>
		/// Draws two-value lines while EnableToolbar is at least 8, then one six-value curve: 10
		/// values give lines at 10 and 8, then a curve from the last 6.
		/// </summary>
		private void RebuildSelection(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			while (activeStack.EnableToolbar >= 8)
			{
				double dx = activeStack.FindClient(); double dy = activeStack.FindClient();
				glyfData.ShowBitmap(dx, dy);
			}
			double dx1 = activeStack.FindClient(); double dy1 = activeStack.FindClient(); double dx2 = activeStack.FindClient(); double dy2 = activeStack.FindClient(); double dx3 = activeStack.FindClient(); double dy3 = activeStack.FindClient();
			glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// An odd count puts one leading value into dx for the first curve only; each curve then
		/// takes four values and has a fifth argument of 0, so read-order values v1 to v5 give one
		/// curve (v1, v2, v3, v4, 0, v5).
		/// </summary>
		private void DisableTreeNode(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dx = 0; if(activeStack.EnableToolbar % 2 == 1)dx = activeStack.FindClient();
			while (activeStack.EnableToolbar >= 4)
			{
				double dya = activeStack.FindClient(); double dxb = activeStack.FindClient(); double dyb = activeStack.FindClient(); double dyc = activeStack.FindClient();
				glyfData.BuildSymbol(dx, dya, dxb, dyb, 0, dyc);
				dx = 0;
			}
			activeStack.OpenAddin();
		}

		/// <summary>
		/// The same scheme with x and y swapped: an odd leading value is dy for the first curve,
		/// and every curve ends with dy 0.
		/// </summary>
		private void ExtractDockingPane(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dy = 0; if(activeStack.EnableToolbar % 2 == 1)dy = activeStack.FindClient();
			while (activeStack.EnableToolbar >= 4)
			{
				double dxa = activeStack.FindClient(); double dxb = activeStack.FindClient(); double dyb = activeStack.FindClient(); double dxc = activeStack.FindClient();
				glyfData.BuildSymbol(dxa, dy, dxb, dyb, dxc, 0);
				dy = 0;
			}
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operator 30: the four values are used in reverse order, in a curve that starts with dx 0
		/// and ends with dy 0.
		/// </summary>
		private void ExitEditor(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double d = activeStack.LoadDialog();
			double d2 = activeStack.LoadDialog();
			double d3 = activeStack.LoadDialog();
			double d4 = activeStack.LoadDialog();
			glyfData.BuildSymbol(0, d4, d3, d2, d, 0);
			activeStack.OpenAddin();

		}

		/// <summary>
		/// Operator 31: the counterpart of operator 30, starting with dy 0 and ending with dx 0.
		/// </summary>
		private void NavigateToolbar(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double d = activeStack.LoadDialog();
			double d2 = activeStack.LoadDialog();
			double d3 = activeStack.LoadDialog();
			double d4 = activeStack.LoadDialog();
			glyfData.BuildSymbol(d4, 0, d3, d2, 0, d);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Twelve values, read in order, are drawn as two consecutive curves.
		/// </summary>
		private void EditGroup(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dx1 = activeStack.FindClient(); double dy1 = activeStack.FindClient(); double dx2 = activeStack.FindClient(); double dy2 = activeStack.FindClient(); double dx3 = activeStack.FindClient(); double dy3 = activeStack.FindClient();
			glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			dx1 = activeStack.FindClient(); dy1 = activeStack.FindClient(); dx2 = activeStack.FindClient(); dy2 = activeStack.FindClient(); dx3 = activeStack.FindClient(); dy3 = activeStack.FindClient();
			glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Seven values give two curves that start and end with dy 0; the second one uses the
		/// negated dy2, so the pair ends at its starting height.
		/// </summary>
		private void CopyToolbox(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dx1 = activeStack.FindClient(); double dx2 = activeStack.FindClient(); double dy2 = activeStack.FindClient(); double dx3 = activeStack.FindClient(); double dx4 = activeStack.FindClient(); double dx5 = activeStack.FindClient(); double dx6 = activeStack.FindClient();
			glyfData.BuildSymbol(dx1, 0, dx2, dy2, dx3, 0);
			glyfData.BuildSymbol(dx4, 0, dx5, -dy2, dx6, 0);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Eleven values; the larger summed axis takes d6 and the other is closed with its negated
		/// sum. Sums of dx 100 and dy 20 give a final point (d6, -20); sums of 20 and 100 give
		/// (-20, d6).
		/// </summary>
		private void CheckFunction(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dx1 = activeStack.FindClient(); double dy1 = activeStack.FindClient(); double dx2 = activeStack.FindClient(); double dy2 = activeStack.FindClient(); double dx3 = activeStack.FindClient(); double dy3 = activeStack.FindClient(); double dx4 = activeStack.FindClient(); double dy4 = activeStack.FindClient(); double dx5 = activeStack.FindClient(); double dy5 = activeStack.FindClient();
			double w = dx1 + dx2 + dx3 + dx4 + dx5;
			double h = dy1 + dy2 + dy3 + dy4 + dy5;
			double d6 = activeStack.FindClient();
			double dx6final = -w;
			double dy6final = -h;
			if (Math.Abs(w) > Math.Abs(h))
			{
				dx6final = d6;
			}
			else
			{
				dy6final = d6;
			}
			glyfData.BuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
			glyfData.BuildSymbol(dx4, dy4, dx5, dy5, dx6final, dy6final);
			activeStack.OpenAddin();
		}

		/// <summary>
		/// Nine values; the final dy is the negation of every other dy in the two curves, so the
		/// pair ends at its starting height.
		/// </summary>
		private void UpdateAction(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			double dx1a = activeStack.FindClient();
			double dy1a = activeStack.FindClient();
			double dx2a = activeStack.FindClient();
			double dy2a = activeStack.FindClient();
			double dx3a = activeStack.FindClient();

			glyfData.BuildSymbol(dx1a, dy1a, dx2a, dy2a, dx3a, 0);

			double dx4 = activeStack.FindClient();
			double dx5 = activeStack.FindClient();
			double dy5 = activeStack.FindClient();
			double dx6 = activeStack.FindClient();

			glyfData.BuildSymbol(dx4, 0, dx5, dy5, dx6, -(dy1a + dy2a + dy5));

			activeStack.OpenAddin();
		}

		/// <summary>
		/// Operators 9 and 14 both call BatchBuildAction on the path and read no operands.
		/// </summary>
		private void EditDockingPane(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			glyfData.BatchBuildAction();
		}

		private void OrderToolbox(AddinLoader activeStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			glyfData.BatchBuildAction();
		}

		/// <summary>
		/// Escape 6: once _SelectedIndex reaches 8 this returns before reading anything. Otherwise
		/// it runs the second byte array, calls SplitLine(cx, cy), then runs the first; if either
		/// lookup fails, nothing runs.
		/// </summary>
		private void DisconnectDialog(AddinLoader activeStack, AddinLoader localActiveStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData, Dictionary<int, int> projectDatasouce)
		{
			_SelectedIndex++;
			if (_SelectedIndex >= 8) return;
			byte[] sb1;
			byte[] sb2;
			double cx;
			double cy;

			CleanAssistant(activeStack, out sb1, out sb2, out cx, out cy);
			if (sb1 != null && sb2 != null)
			{

				OpenAddin(sb2, 0, activeStack, localActiveStack, glyfData, projectDatasouce);
				glyfData.SplitLine(cx, cy);
				OpenAddin(sb1, 0, activeStack, localActiveStack, glyfData, projectDatasouce);
			}
			_SelectedIndex--;
		}

		/// <summary>
		/// Needs EnableToolbar of at least 4. Values beyond the last four are read and dropped,
		/// then cx, cy, index2 and index1 are read in that order and looked up with
		/// SelectPartition. With fewer than 4, the outputs stay null and 0.
		/// </summary>
		private void CleanAssistant(AddinLoader activeStack, out byte[] subrIndex1Values, out byte[] subrIndex2Values, out double cx, out double cy)
		{
			int index2 = 0;
			int index1 = 0;
			cx = cy = 0;
			subrIndex1Values = subrIndex2Values = null;
			if (activeStack.EnableToolbar >= 4)
			{
				while (activeStack.EnableToolbar >= 5)
				{
					double ds = activeStack.FindClient();
				}
				cx = activeStack.FindClient();
				cy = activeStack.FindClient();
				index2 = (int)activeStack.FindClient();
				index1 = (int)activeStack.FindClient();

				subrIndex2Values = _Graph.SelectPartition(index2);
				subrIndex1Values = _Graph.SelectPartition(index1);
			}
		}

		private void OrderFile()
		{
		}

		/// <summary>
		/// Operator 10: an index already in projectdataSource is running higher up the chain, so
		/// the call returns at once, and a subroutine cannot re-enter itself directly or through
		/// others.
		/// </summary>
		private void JoinDirectory(int _selectedIndex, AddinLoader activeStack, AddinLoader transientStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData, Dictionary<int,int> projectdataSource)
		{
			int index = (int)activeStack.LoadDialog();
			if (projectdataSource.ContainsKey(index)) return;
			projectdataSource[index] = index;
			byte[] subrIndexValues = _Graph.DisableXmlFile(index);
			if (subrIndexValues != null)
			{
				OpenAddin(subrIndexValues, _selectedIndex, activeStack, transientStack, glyfData, projectdataSource);
			}
			projectdataSource.Remove(index);
		}

		/// <summary>
		/// Escape 16: reads a selector and one more value, then acts on the selector; selectors
		/// other than 0 to 3 do nothing more.
		/// </summary>
		private void ChangeTemplate(AddinLoader activeStack, AddinLoader localActiveStack, MivaFen.Rendering.Core.ExtensibleGraphicPath glyfData)
		{
			int index = (int)activeStack.LoadDialog(); double param1Value = activeStack.LoadDialog();

			switch (index)
			{ 
				case 0:
					{
						int param1Index = (int)activeStack.LoadDialog();
						int param2Index = (int)activeStack.LoadDialog();
						double param2Value = activeStack.LoadDialog();

						// Curves are drawn only when all seven slots are filled; the first point
						// of the first curve is the sum of slots 0 and 1, and every other point is
						// taken as stored.
						if (_Index == 7)
						{
							double param3XValue = _OrderList[0].X;
							double param3YValue = _OrderList[0].Y;
							double param4XValue = param3XValue + _OrderList[1].X;
							double param4YValue = param3YValue + _OrderList[1].Y;
							double param5XValue = _OrderList[2].X;
							double param5YValue = _OrderList[2].Y;
							double param6XValue = _OrderList[3].X;
							double param6YValue = _OrderList[3].Y;

							glyfData.BuildSymbol(param4XValue, param4YValue, param5XValue, param5YValue, param6XValue, param6YValue);

							param4XValue = _OrderList[4].X;
							param4YValue = _OrderList[4].Y;
							param5XValue = _OrderList[5].X;
							param5YValue = _OrderList[5].Y;
							param6XValue = _OrderList[6].X;
							param6YValue = _OrderList[6].Y;

							glyfData.BuildSymbol(param4XValue, param4YValue, param5XValue, param5YValue, param6XValue, param6YValue);
						}

						// Collection ends whether or not curves were drawn, and both indices read
						// for selector 0 go to localActiveStack.
						_InStroke = false;
						_Index = 0;
						localActiveStack.DisposeDialog(param1Index);
						localActiveStack.DisposeDialog(param2Index);
					} break;

				case 1:
					{
						// Selector 1 starts collection at slot 0, and selector 2 moves to the next
						// slot.
						_InStroke = true;
						_Index = 0;
					} break;

				case 2:
					{
						_Index++;
					} break;

				case 3:
					{
						localActiveStack.DisposeDialog(3); break;
					}
			}
		}

		/// <summary>
		/// Escape 17: moves one value from localActiveStack to activeStack, or supplies 0 when
		/// localActiveStack's EnableToolbar is not above 0.
		/// </summary>
		private void HideClient(AddinLoader activeStack, AddinLoader localActiveStack)
		{
			if (localActiveStack.EnableToolbar > 0)
			{
				double d1 = localActiveStack.LoadDialog();
				activeStack.DisposeDialog(d1);
			}
			else
				activeStack.DisposeDialog(0);
		}

		/// <summary>
		/// Gives 1 only when both values are nonzero, and 0 otherwise.
		/// </summary>
		private void CleanConfig(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog(); double d2 = activeStack.LoadDialog();
			if (d2 != 0)
			{
				if (d1 != 0)
				{
					activeStack.DisposeDialog(1);
					return;
				}
			}
			activeStack.DisposeDialog(0);
		}

		/// <summary>
		/// Gives 0 only when both values are zero, and 1 otherwise.
		/// </summary>
		private void ClearPackage(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog(); double d2 = activeStack.LoadDialog();
			if (d2 == 0 && d1 == 0)
			{
				activeStack.DisposeDialog(0);
				return;
			}
			activeStack.DisposeDialog(1);
		}

		/// <summary>
		/// Gives 1 for a zero value and 0 for anything else.
		/// </summary>
		private void DetachMethod(AddinLoader activeStack)
		{
			if (activeStack.LoadDialog() == 0)
			{
				activeStack.DisposeDialog(1);
				return;
			}
			activeStack.DisposeDialog(0);
		}

		/// <summary>
		/// Gives 1 when the two values read are equal.
		/// </summary>
		private void ShowResource(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			if (activeStack.LoadDialog() == d1)
			{
				activeStack.DisposeDialog(1);
				return;
			}
			activeStack.DisposeDialog(0);
		}

		/// <summary>
		/// Picks d4 when d2 &lt;= d1 and d3 otherwise: d1 = 5 and d2 = 3 give d4.
		/// </summary>
		private void RemoveNetwork(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog(); double d2 = activeStack.LoadDialog(); double d3 = activeStack.LoadDialog(), d4 = activeStack.LoadDialog();
			if (d2 <= d1)
			{
				activeStack.DisposeDialog(d4);
			}
			else
			{
				activeStack.DisposeDialog(d3);
			}
		}

		/// <summary>
		/// Stores the second value in the slot named by the first, truncated by the int cast;
		/// out-of-range slots are ignored.
		/// </summary>
		private void ReplaceClient(AddinLoader activeStack)
		{
			int index = (int)activeStack.LoadDialog(); double value = activeStack.LoadDialog();
			if (index >= 0 && index < _TempBuffer.Length)
			{
				_TempBuffer[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range slot supplies no value.
		/// </summary>
		private void ReplaceWindow(AddinLoader activeStack)
		{
			int index = (int)activeStack.LoadDialog();
			if (index >= 0 && index < _TempBuffer.Length)
			{
				activeStack.DisposeDialog(_TempBuffer[index]);
			}
		}

		private void ConnectAssistant(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			activeStack.DisposeDialog(Math.Abs(d1));
		}

		private void SearchDialog(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			double d11 = activeStack.LoadDialog();
			activeStack.DisposeDialog(d11 + d1);
		}

		/// <summary>
		/// Subtracts the first value read from the second.
		/// </summary>
		private void RegisterToolbox(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			double d11 = activeStack.LoadDialog();
			activeStack.DisposeDialog(d11 - d1);
		}

		/// <summary>
		/// Escape 12: divides the second value read by the first, so 2 then 10 gives 5; a zero
		/// divisor gives 0.
		/// </summary>
		private void UpdateOutline(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			double d11 = activeStack.LoadDialog();
			if (d1 != 0)
			{
				activeStack.DisposeDialog(d11 / d1);
				return;
			}
			activeStack.DisposeDialog(0);
			
		}

		private void SortDisk(AddinLoader activeStack)
		{
			double d1 = activeStack.LoadDialog();
			activeStack.DisposeDialog(-d1);
		}

		/// <summary>
		/// Yields a value in (0, 1]: a zero draw becomes 1, and the float cast narrows the
		/// precision.
		/// </summary>
		private void ProcessBitmap(AddinLoader activeStack)
		{
			double d = (float)new Random().NextDouble();
			if (d == 0) d = 1;
			activeStack.DisposeDialog(d);
		}

		private void SaveTextFile(AddinLoader activeStack)
		{
			double d = activeStack.LoadDialog();
			double d1 = activeStack.LoadDialog();
			activeStack.DisposeDialog(d1 * d);
		}

		/// <summary>
		/// Negative input counts as 0 before the square root.
		/// </summary>
		private void FormatSelection(AddinLoader activeStack)
		{
			double d = activeStack.LoadDialog();
			if (d < 0) d = 0;
			activeStack.DisposeDialog((float)Math.Sqrt(d));
		}

		private void ReplaceDatabase(AddinLoader activeStack)
		{
			double d = activeStack.LoadDialog();
		}

		/// <summary>
		/// Passes both values on in the order they were read.
		/// </summary>
		private void CloseView(AddinLoader activeStack)
		{
			double d = activeStack.LoadDialog();
			double d1 = activeStack.LoadDialog();
			activeStack.DisposeDialog(d);
			activeStack.DisposeDialog(d1);
		}

		/// <summary>
		/// Index 0, or any index outside 0..EnableToolbar-1, selects activeStack[EnableToolbar -
		/// 1], and index 1 selects the element before it.
		/// </summary>
		private void QuoteDeployment(AddinLoader activeStack)
		{
			int d = (int)activeStack.LoadDialog();
			if (d < 0 || d >= activeStack.EnableToolbar) d = 0;
			activeStack.DisposeDialog(activeStack[activeStack.EnableToolbar - d - 1]);
		}

		/// <summary>
		/// Calls NavigateNode only when the second value read is positive.
		/// </summary>
		private void ReplaceFile(AddinLoader activeStack)
		{
			int index1 = (int)activeStack.LoadDialog();
			int index2 = (int)activeStack.LoadDialog();
			if (index2 > 0) activeStack.NavigateNode(index2, index1);
		}

		private void NavigateDrive(AddinLoader activeStack)
		{
			activeStack.DisposeDialog(activeStack.BatchBuildAction());
		}
	}
}
