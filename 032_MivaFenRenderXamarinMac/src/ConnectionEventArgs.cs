using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Type 2 charstring parser.
	/// </summary>
	class ConnectionEventArgs
	{
		private byte[] _data;
		private DirectoryList _document;
		private double[] _transientStorage;
		private int _nestingDepth;

		/// <summary>
		/// Maximum nesting of subroutine calls allowed by the Type 2 charstring format.
		/// </summary>
		private const int MaxNestingDepth = 10;

		/// <summary>
		/// Creates charstring parser.
		/// </summary>
		/// <param name="document">Document.</param>
		internal ConnectionEventArgs(DirectoryList document)
		{
			_document = document;
			_data = new byte[32];
			_transientStorage = new double[64];
		}

		/// <summary>
		/// Parses charstring and extracts glyph outline and glyph metrics.
		/// </summary>
		/// <param name="charstringIndex">Charstring index.</param>
		/// <param name="path">Glyph outline path.</param>
		/// <returns>Glyph definition.</returns>
		internal GlyphDefinition EnablePackage(int charstringIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition definition = new GlyphDefinition();
			// When the branch applies, a non-zero index is mapped to a charstring index and a
			// result of zero yields an empty definition. Otherwise indexes at or beyond the
			// charstring count are rejected.
			if (_document.ProcessControl.containerCount != UInt16.MaxValue && _document.ResolveTextFile.windowEnabled != null)
			{
				if (charstringIndex != 0)
				{
					charstringIndex = _document.ResolveTextFile.UnregisterForm((ushort)charstringIndex);
					if (charstringIndex == 0)
					{
						return definition;
					}
				}
			}
			else if (charstringIndex >= _document.DisposeForm)
			{
				return definition;
			}

			byte[] charstring = _document.CloseDevice(charstringIndex);
			if (charstring != null)
			{
				int fontDictIndex = _document.AttachPackage(charstringIndex);
				int stemCount = 0;
				XmlFileDictionary operandStack = new XmlFileDictionary();
				path.ClearWindow();
				try
				{
					// Any exception during parsing or transforming is swallowed, so a malformed
					// glyph yields a definition without an outline instead of failing the caller.
					ParseCharstring(charstring, fontDictIndex, operandStack, ref stemCount, path);
					var matrix = _document.ProcessControl.uriToken;
					if (_document.ToggleIcon != null)
					{
						if (_document.ToggleIcon.Count > 0)
						{
							MemoryOptions stream = _document.ToggleIcon[0];
							if (stream != null)
							{
								if (stream.uriToken != null)
								{
									// The flag decides whether the first entry's matrix is
									// combined with the top-level matrix or replaces it.
									if (_document.ProcessControl.optionsCount)
									{
										// The matrix is copied before multiplying so the shared
										// top-level matrix is not modified.
										matrix = new MivaFen.Graphics.PdfMatrix(matrix);
										matrix.Multiply(stream.uriToken);
									}
									else
									{
										matrix = stream.uriToken;
									}
								}
							}
						}
					}

					var m = new MivaFen.Graphics.PdfMatrix(matrix);
					path.FreeAssistant(m);

					definition.HideCondition.Add(path.ProcessNetwork());
				}
				catch
				{
				}
			}

			return definition;
		}

		/// <summary>
		/// Parses the charstring and executes its operators.
		/// </summary>
		/// <param name="charstring">Charstring data.</param>
		/// <param name="fontDictIndex">Font dictionary index.</param>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="path">Glyph outline.</param>
		private void ParseCharstring(byte[] charstring, int fontDictIndex, XmlFileDictionary operandStack, ref int stemCount, ExtensibleGraphicPath path)
		{
			var isNewPath = true;
			var operator_ = 0;
			double x = 0.0d;
			for (var index = 0; index < charstring.Length; index++)
			{
				operator_ = charstring[index];
				double num3;
				if ((operator_ >= 32) && (operator_ <= 246)) // from -107 to 107.
				{
					x = operator_ - 139;
					operandStack.ProcessFile(x);
				}
				else if ((operator_ >= 247) && (operator_ <= 250))
				{
					var num2 = charstring[index + 1];
					// Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, so 247,0 gives 108
					// and 250,255 gives 1131.
					x = ((operator_ - 247) * 256) + num2 + 108;
					operandStack.ProcessFile(x);
					index++;
				}
				else if ((operator_ >= 251) && (operator_ <= 254))
				{
					var num2 = charstring[index + 1];
					// Two-byte negative operand, mirroring the positive form: 251,0 gives -108 and
					// 254,255 gives -1131.
					x = -((operator_ - 251) * 256) - num2 - 108;
					operandStack.ProcessFile(x);
					index++;
				}
				else
				{
					switch (operator_)
					{
						// These operator codes are skipped without clearing the operand stack.
						case 2:
							continue;

						case 9:
							continue;

						case 11:
							continue;

						case 13:
							continue;

						case 15:
							continue;

						case 16:
							continue;

						case 17:
							continue;
						default:
							switch (operator_)
							{
								case 31:
									HVCurveToOperator(operandStack, path);
									break;

								case 255:
									{
										// Operator 255 is a 16.16 fixed-point number: the signed
										// high word is the integer part and the low word is
										// divided by 65536, so 0x0001,0x8000 gives 1.5. Four extra
										// bytes are consumed.
										short num4 = (short)((charstring[index + 1] << 8) + charstring[index + 2]);
										int num5 = (charstring[index + 3] << 8) + charstring[index + 4];
										num3 = num4 + (num5 / 65536.0f);
										operandStack.ProcessFile(num3);
										index += 4;
										break;
									}

								case 28:
									// Operator 28 is a signed 16-bit integer in big-endian order;
									// the cast to short makes 0xFFFF read as -1. Two extra bytes
									// are consumed.
									num3 = (short)((charstring[index + 1] << 8) + charstring[index + 2]);
									operandStack.ProcessFile(num3);
									index += 2;
									break;

								case 1:
									HStemOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 3:
									VStemOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 4:
									VMoveToOperator(operandStack, path, ref isNewPath);
									break;

								case 5:
									RLineToOperator(operandStack, path);
									break;

								case 6:
									HLineToOperator(operandStack, path);
									break;

								case 7:
									VLineToOperator(operandStack, path);
									break;

								case 8:
									RRCurveToOperator(operandStack, path);
									break;

								case 10:
									CallSubrOperator(fontDictIndex, operandStack, ref stemCount, path);
									break;

								case 12:
									{
										// Escape operator: the next byte selects the two-byte
										// operator and is always skipped, even when it is not
										// recognised.
										int op = charstring[index + 1];
										switch (op)
										{
											case 3:
												AndOperator(operandStack);
												break;

											case 4:
												OrOperator(operandStack);
												break;

											case 5:
												NotOperator(operandStack);
												break;

											case 9:
												AbsOperator(operandStack);
												break;

											case 10:
												AddOperator(operandStack);
												break;

											case 11:
												SubOperator(operandStack);
												break;

											case 12:
												DivOperator(operandStack);
												break;

											case 14:
												NegOperator(operandStack);
												break;

											case 15:
												EqOperator(operandStack);
												break;

											case 18:
												DropOperator(operandStack);
												break;

											case 20:
												PutOperator(operandStack);
												break;

											case 21:
												GetOperator(operandStack);
												break;

											case 22:
												IfElseOperator(operandStack);
												break;

											case 23:
												RandomOperator(operandStack);
												break;

											case 24:
												MulOperator(operandStack);
												break;

											case 26:
												SqrtOperator(operandStack);
												break;

											case 27:
												DupOperator(operandStack);
												break;

											case 28:
												ExchOperator(operandStack);
												break;

											case 29:
												IndexOperator(operandStack);
												break;

											case 30:
												RollOperator(operandStack);
												break;

											case 34:
												HFlexOperator(operandStack, path);
												break;

											case 35:
												FlexOperator(operandStack, path);
												break;

											case 36:
												HFlex1Operator(operandStack, path);
												break;

											case 37:
												Flex1Operator(operandStack, path);
												break;
										}

										index++;
										break;
									}

								case 14:
									EndCharOperator(fontDictIndex, operandStack, ref stemCount, path);
									break;

								case 19:
									// The hint mask bytes follow the operator inline and are
									// skipped here, one byte per eight stems.
									index += HintMaskOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 18:
									HStemOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 20:
									index += CntrMaskOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 21:
									RMoveToOperator(operandStack, path, ref isNewPath);
									break;

								case 22:
									HMoveToOperator(operandStack, path, ref isNewPath);
									break;

								case 23:
									VStemOperator(operandStack, ref stemCount, ref isNewPath);
									break;

								case 24:
									RCurveLineOperator(operandStack, path);
									break;

								case 25:
									RLineCurveOperator(operandStack, path);
									break;

								case 26:
									VVCurveToOperator(operandStack, path);
									break;

								case 27:
									HHCurveToOperator(operandStack, path);
									break;

								case 29:
									CallGSubrOperator(fontDictIndex, operandStack, ref stemCount, path);
									break;
								case 30:
									VHCurveToOperator(operandStack, path);
									break;

							}

							break;
					}
				}
			}
		}

		
		/// <summary>
		/// HStemOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		private void HStemOperator(XmlFileDictionary operandStack, ref int stemCount, ref bool isNewPath)
		{
			// An odd operand count on the first stem operator means a leading advance width
			// precedes the stem pairs; it is taken from the bottom of the stack and the width is
			// not looked for again.
			if (isNewPath && ((operandStack.UnregisterForm % 2) == 1))
			{
				operandStack.FreeAssistant();
				isNewPath = false;
			}

			// Stems are only counted, two operands each; their positions are discarded because
			// hints do not affect the outline.
			while (operandStack.UnregisterForm > 0)
			{
				stemCount++;
				operandStack.DeleteDatabase();
				double y = operandStack.DeleteDatabase();
			}
		}

		/// <summary>
		/// VStemOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		private void VStemOperator(XmlFileDictionary operandStack, ref int stemCount, ref bool isNewPath)
		{
			if (isNewPath && ((operandStack.UnregisterForm % 2) == 1))
			{
				Double x = operandStack.FreeAssistant();
				isNewPath = false;
			}

			while (operandStack.UnregisterForm > 0)
			{
				stemCount++;
				double x = operandStack.DeleteDatabase();
				double y = operandStack.DeleteDatabase();
			}
		}

		/// <summary>
		/// HintMaskOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		/// <returns>Number of mask bytes to skip.</returns>
		private int HintMaskOperator(XmlFileDictionary operandStack, ref int stemCount, ref bool isNewPath)
		{
			var i = 0;
			// Operands still on the stack here are implicit vertical stems and must be counted
			// before the mask length is computed.
			if (operandStack.UnregisterForm > 0)
			{
				VStemOperator(operandStack, ref stemCount, ref isNewPath);
			}

			if (stemCount > 0)
			{
				// Mask length is one bit per stem rounded up to whole bytes: 1..8 stems need 1
				// byte, 9 stems need 2.
				i = ((stemCount - 1) / 8) + 1;
			}

			operandStack.CloseAspect();
			return i;
		}

		/// <summary>
		/// CntrMaskOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		/// <returns>Number of mask bytes to skip.</returns>
		private int CntrMaskOperator(XmlFileDictionary operandStack, ref int stemCount, ref bool isNewPath)
		{
			var i = 0;
			if (operandStack.UnregisterForm > 0)
			{
				VStemOperator(operandStack, ref stemCount, ref isNewPath);
			}

			if (stemCount > 0)
			{
				i = ((stemCount - 1) / 8) + 1;
			}

			operandStack.CloseAspect();
			return i;
		}

		/// <summary>
		/// RMoveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		private void RMoveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path, ref bool isNewPath)
		{
			if (isNewPath)
			{
				// A move with an odd operand count carries the advance width first; it is dropped
				// so the next two values are the offset.
				if ((operandStack.UnregisterForm % 2) == 1)
				{
					double x = operandStack.FreeAssistant();
					isNewPath = false;
				}
			}

			double x1 = operandStack.FreeAssistant();
			double y1 = operandStack.FreeAssistant();
			path.AddPane(x1, y1);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// HMoveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		private void HMoveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path, ref bool isNewPath)
		{
			if (isNewPath)
			{
				// A single-axis move takes one operand, so here an even count means the width is
				// present.
				if ((operandStack.UnregisterForm % 2) == 0)
				{
					operandStack.FreeAssistant();
					isNewPath = false;
				}
			}

			double x = operandStack.FreeAssistant();

			path.AddPane(x, 0d);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// VMoveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		/// <param name="isNewPath">Flag indicating whether the width is still to be read.</param>
		private void VMoveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path, ref bool isNewPath)
		{
			if (isNewPath)
			{
				if ((operandStack.UnregisterForm % 2) == 0)
				{
					double x = operandStack.FreeAssistant();
					isNewPath = false;
				}
			}

			double y = operandStack.FreeAssistant();
			path.AddPane(0d, y);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// RLineToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void RLineToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			while (operandStack.UnregisterForm >= 2)
			{
				double x1 = operandStack.FreeAssistant();
				double y1 = operandStack.FreeAssistant();

				path.ShowServer(x1, y1);
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// HLineToOperator definition. Horizontal and vertical lines alternate, starting with a horizontal one.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void HLineToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// With an odd count the horizontal segment comes first and is then followed by
			// vertical/horizontal pairs; with an even count the segments alternate from horizontal
			// in pairs.
			if ((operandStack.UnregisterForm % 2) == 1)
			{
				double x1 = operandStack.FreeAssistant();
				path.ShowServer(x1, 0d);

				while (operandStack.UnregisterForm > 0)
				{
					var y = operandStack.FreeAssistant();
					path.ShowServer(0d, y);

					x1 = operandStack.FreeAssistant();
					path.ShowServer(x1, 0d);
				}
			}
			else
			{
				while (operandStack.UnregisterForm > 0)
				{
					var x1 = operandStack.FreeAssistant();
					path.ShowServer(x1, 0d);

					var y = operandStack.FreeAssistant();
					path.ShowServer(0d, y);
				}
			}
		}

		/// <summary>
		/// VLineToOperator definition. Vertical and horizontal lines alternate, starting with a vertical one.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void VLineToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// Same alternation as HLineTo, but starting with a vertical segment.
			if ((operandStack.UnregisterForm % 2) == 1)
			{
				double y = operandStack.FreeAssistant();
				path.ShowServer(0d, y);

				while (operandStack.UnregisterForm > 0)
				{
					var x1 = operandStack.FreeAssistant();
					path.ShowServer(x1, 0d);

					y = operandStack.FreeAssistant();
					path.ShowServer(0d, y);
				}
			}
			else
			{
				while (operandStack.UnregisterForm > 0)
				{
					double y = operandStack.FreeAssistant();
					path.ShowServer(0d, y);

					var x1 = operandStack.FreeAssistant();
					path.ShowServer(x1, 0d);
				}
			}
		}

		/// <summary>
		/// RRCurveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void RRCurveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// Each curve uses six relative values; leftover operands are discarded when the stack
			// is cleared.
			while (operandStack.UnregisterForm >= 6)
			{
				double x1 = operandStack.FreeAssistant();
				double y1 = operandStack.FreeAssistant();
				double x2 = operandStack.FreeAssistant();
				double y2 = operandStack.FreeAssistant();
				double x3 = operandStack.FreeAssistant();
				double y3 = operandStack.FreeAssistant();
				path.HideConnection(x1, y1, x2, y2, x3, y3);
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// RCurveLineOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void RCurveLineOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// All operands except the last two are curves of six values each; the final pair is a
			// closing line.
			while (operandStack.UnregisterForm >= 8)
			{
				var x1 = operandStack.FreeAssistant();
				var y1 = operandStack.FreeAssistant();
				var x2 = operandStack.FreeAssistant();
				var y2 = operandStack.FreeAssistant();
				var x3 = operandStack.FreeAssistant();
				var y3 = operandStack.FreeAssistant();
				path.HideConnection(x1, y1, x2, y2, x3, y3);
			}

			double x = operandStack.FreeAssistant();
			double y = operandStack.FreeAssistant();
			path.ShowServer(x, y);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// RLineCurveOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void RLineCurveOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// All operands except the last six are lines of two values each; the final six form a
			// closing curve.
			while (operandStack.UnregisterForm >= 8)
			{
				var x1 = operandStack.FreeAssistant();
				var y1 = operandStack.FreeAssistant();
				path.ShowServer(x1, y1);
			}

			double x1i = operandStack.FreeAssistant();
			double y1i = operandStack.FreeAssistant();
			double x2 = operandStack.FreeAssistant();
			double y2 = operandStack.FreeAssistant();
			double x3 = operandStack.FreeAssistant();
			double y3 = operandStack.FreeAssistant();
			path.HideConnection(x1i, y1i, x2, y2, x3, y3);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// VVCurveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void VVCurveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			double x1 = 0;
			// An odd count puts a dx for the first control point at the bottom of the stack; it
			// applies to the first curve only and is reset to zero afterwards.
			if ((operandStack.UnregisterForm % 2) == 1)
			{
				x1 = operandStack.FreeAssistant();
			}

			while (operandStack.UnregisterForm >= 4)
			{
				double y1 = operandStack.FreeAssistant();
				double x2 = operandStack.FreeAssistant();
				double y2 = operandStack.FreeAssistant();
				double y3 = operandStack.FreeAssistant();

				path.HideConnection(x1, y1, x2, y2, 0d, y3);
				x1 = 0;
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// HHCurveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void HHCurveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			double y1 = 0;
			// An odd count puts a dy for the first control point at the bottom; it applies to the
			// first curve only.
			if ((operandStack.UnregisterForm % 2) == 1)
			{
				y1 = operandStack.FreeAssistant();
			}

			while (operandStack.UnregisterForm >= 4)
			{
				double x1 = operandStack.FreeAssistant();
				double x2 = operandStack.FreeAssistant();
				double y2 = operandStack.FreeAssistant();
				double x3 = operandStack.FreeAssistant();

				path.HideConnection(x1, y1, x2, y2, x3, 0d);
				y1 = 0;
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// VHCurveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void VHCurveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			var lastIndex = operandStack.UnregisterForm;
			// Counts of 4 + 8k (or one more) start with a single vertical-start curve followed by
			// pairs; counts of 8k (or one more) are pairs only. The optional extra value is a
			// final offset taken from the top of the stack.
			if (((lastIndex - 4) % 8 == 0) || ((lastIndex - 4) % 8 == 1))
			{
				double y3 = 0;
				if (lastIndex == 5)
				{
					y3 = operandStack.DeleteDatabase();
				}

				path.HideConnection(0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3);

				while (operandStack.UnregisterForm >= 8)
				{
					path.HideConnection(operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant());
					y3 = operandStack.UnregisterForm == 5 ? operandStack.DeleteDatabase() : 0;
					path.HideConnection(0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3);
				}
			}
			else if ((lastIndex % 8 == 0) || (lastIndex % 8 == 1))
			{
				while (operandStack.UnregisterForm >= 8)
				{
					path.HideConnection(0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), 0d);
					double y3 = operandStack.UnregisterForm == 5 ? operandStack.DeleteDatabase() : 0;
					path.HideConnection(operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3, operandStack.FreeAssistant());
				}
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// HVCurveToOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void HVCurveToOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			var lastIndex = operandStack.UnregisterForm;
			// Same layout as VHCurveTo with the first curve starting horizontally.
			if (((lastIndex - 4) % 8 == 0) || ((lastIndex - 4) % 8 == 1))
			{
				double y3 = 0;
				if (lastIndex == 5)
				{
					y3 = operandStack.DeleteDatabase();
				}

				path.HideConnection(operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3, operandStack.FreeAssistant());

				while (operandStack.UnregisterForm >= 8)
				{
					path.HideConnection(0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), 0d);
					y3 = operandStack.UnregisterForm == 5 ? operandStack.DeleteDatabase() : 0;
					path.HideConnection(operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3, operandStack.FreeAssistant());
				}
			}
			else if ((lastIndex % 8 == 0) || (lastIndex % 8 == 1))
			{
				while (operandStack.UnregisterForm >= 8)
				{
					path.HideConnection(operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), 0d, operandStack.FreeAssistant());
					double y3 = operandStack.UnregisterForm == 5 ? operandStack.DeleteDatabase() : 0;
					path.HideConnection(0d, operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), operandStack.FreeAssistant(), y3);
				}
			}

			operandStack.CloseAspect();
		}

		/// <summary>
		/// FlexOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void FlexOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			// Flex draws two curves of six values each; the thirteenth operand, flex depth, is
			// left for the stack clear.
			double x1 = operandStack.FreeAssistant();
			double y1 = operandStack.FreeAssistant();
			double x2 = operandStack.FreeAssistant();
			double y2 = operandStack.FreeAssistant();
			double x3 = operandStack.FreeAssistant();
			double y3 = operandStack.FreeAssistant();
			path.HideConnection(x1, y1, x2, y2, x3, y3);
			x1 = operandStack.FreeAssistant();
			y1 = operandStack.FreeAssistant();
			x2 = operandStack.FreeAssistant();
			y2 = operandStack.FreeAssistant();
			x3 = operandStack.FreeAssistant();
			y3 = operandStack.FreeAssistant();
			path.HideConnection(x1, y1, x2, y2, x3, y3);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// HFlexOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void HFlexOperator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			double xDm = operandStack.FreeAssistant();
			double dx2 = operandStack.FreeAssistant();
			double dy2 = operandStack.FreeAssistant();
			double dx3 = operandStack.FreeAssistant();
			double dx4 = operandStack.FreeAssistant();
			double dx5 = operandStack.FreeAssistant();
			double dy5 = operandStack.FreeAssistant();
			// Horizontal flex: only the second control point of the first curve has a vertical
			// offset, and the second curve brings y back down.
			path.HideConnection(xDm, 0d, dx2, dy2, dx3, 0d);
			path.HideConnection(dx4, 0d, dx5, -dy2, dy5, 0d);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// Flex1Operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void Flex1Operator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			double dx1 = operandStack.FreeAssistant();
			double dy1 = operandStack.FreeAssistant();
			double dx2 = operandStack.FreeAssistant();
			double dy2 = operandStack.FreeAssistant();
			double dx3 = operandStack.FreeAssistant();
			double dy3 = operandStack.FreeAssistant();
			double dx4 = operandStack.FreeAssistant();
			double dy4 = operandStack.FreeAssistant();
			double dx5 = operandStack.FreeAssistant();
			double dy5 = operandStack.FreeAssistant();
			double d6 = operandStack.FreeAssistant();
			double dy6;
			double dx6;
			var sum = dx1 + dx2 + dx3 + dx4 + dx5;
			var sum1 = dy1 + dy2 + dy3 + dy4 + dy5;
			// The last value goes on whichever axis the total displacement of the first five
			// points is larger on; the other end coordinate returns to the starting position.
			if (System.Math.Abs(sum) > Math.Abs(sum1))
			{
				dx6 = d6;
				dy6 = -sum1;
			}
			else
			{
				dx6 = -sum;
				dy6 = d6;
			}

			path.HideConnection(dx1, dy1, dx2, dy2, dx3, dy3);
			path.HideConnection(dx4, dy4, dx5, dy5, dx6, dy6);
			operandStack.CloseAspect();
		}

		/// <summary>
		/// HFlex1Operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="path">Glyph outline.</param>
		private void HFlex1Operator(XmlFileDictionary operandStack, ExtensibleGraphicPath path)
		{
			double dx1 = operandStack.FreeAssistant();
			double dy1 = operandStack.FreeAssistant();
			double dx2 = operandStack.FreeAssistant();
			double dy2 = operandStack.FreeAssistant();
			double dx3 = operandStack.FreeAssistant();
			double dx4 = operandStack.FreeAssistant();
			double dx5 = operandStack.FreeAssistant();
			double dy5 = operandStack.FreeAssistant();
			double dy6 = operandStack.FreeAssistant();
			path.HideConnection(dx1, dy1, dx2, dy2, dx3, 0d);
			path.HideConnection(dx4, 0d, dx5, dy5, dy6, -(dy1 + dy2 + dy5));
			operandStack.CloseAspect();
		}

		/// <summary>
		/// EndCharOperator definition. Draws an accented character when the operands describe one.
		/// </summary>
		/// <param name="fontDictIndex">Font dictionary index.</param>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="path">Glyph outline.</param>
		private void EndCharOperator(int fontDictIndex, XmlFileDictionary operandStack, ref int stemCount, ExtensibleGraphicPath path)
		{
			byte[] data;
			byte[] lobData;
			double x;
			double y;
			ReadAccentedCharacter(operandStack, out data, out lobData, out x, out y);
			// The base glyph is drawn first, then the origin is moved by the accent offset and the
			// accent is drawn. Stem counting restarts for the accent because its hint masks refer
			// to its own stems.
			if ((data != null) && (lobData != null))
			{
				ParseNestedCharstring(lobData, fontDictIndex, operandStack, ref stemCount, path);
				path.UnregisterSymbol(x, y);
				stemCount = 0;
				ParseNestedCharstring(data, fontDictIndex, operandStack, ref stemCount, path);
			}
		}

		/// <summary>
		/// Parses a charstring invoked from another one, within the nesting limit.
		/// </summary>
		/// <param name="charstring">Charstring data.</param>
		/// <param name="fontDictIndex">Font dictionary index.</param>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="path">Glyph outline.</param>
		private void ParseNestedCharstring(byte[] charstring, int fontDictIndex, XmlFileDictionary operandStack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// Deeper calls are silently ignored; this bounds recursion from subroutines that call
			// each other or themselves.
			if (_nestingDepth >= MaxNestingDepth)
			{
				return;
			}

			_nestingDepth++;
			try
			{
				ParseCharstring(charstring, fontDictIndex, operandStack, ref stemCount, path);
			}
			finally
			{
				// Decrementing in finally keeps the depth correct when a nested parse throws.
				_nestingDepth--;
			}
		}

		/// <summary>
		/// Reads the accent and base charstrings of an accented character.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="accentCharstring">Accent charstring.</param>
		/// <param name="baseCharstring">Base charstring.</param>
		/// <param name="adx">Horizontal accent offset.</param>
		/// <param name="ady">Vertical accent offset.</param>
		private void ReadAccentedCharacter(XmlFileDictionary operandStack, out byte[] accentCharstring, out byte[] baseCharstring, out double adx, out double ady)
		{
			var accentCode = 0;
			var baseCode = 0;
			accentCharstring = baseCharstring = null;
			adx = ady = 0;
			// Fewer than four operands means a plain end of glyph with no accented composite.
			if (operandStack.UnregisterForm >= 4)
			{
				// An extra bottom operand is the advance width and is discarded so the next four
				// are adx, ady, base and accent codes.
				while (operandStack.UnregisterForm >= 5)
				{
					double x = operandStack.FreeAssistant();
				}

				adx = operandStack.FreeAssistant();
				ady = operandStack.FreeAssistant();
				baseCode = (int)operandStack.FreeAssistant();
				accentCode = (int)operandStack.FreeAssistant();
				// The codes are character codes and are mapped to charstring indexes before
				// lookup; either lookup may return null, which disables the composite.
				accentCode = _document.DeleteEditor(accentCode);
				accentCharstring = _document.CloseDevice(accentCode);
				baseCode = _document.DeleteEditor(baseCode);
				baseCharstring = _document.CloseDevice(baseCode);
			}
		}

		/// <summary>
		/// CallSubrOperator definition. Executes a local subroutine.
		/// </summary>
		/// <param name="fontDictIndex">Font dictionary index.</param>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="path">Glyph outline.</param>
		private void CallSubrOperator(int fontDictIndex, XmlFileDictionary operandStack, ref int stemCount, ExtensibleGraphicPath path)
		{
			// The subroutine number is taken from the top of the stack; the lookup is given the
			// font dictionary index so the local set for this glyph is used.
			var index = (int)operandStack.DeleteDatabase();
			var data = _document.CleanEditor(fontDictIndex, index, true);
			if (data != null)
			{
				ParseNestedCharstring(data, fontDictIndex, operandStack, ref stemCount, path);
			}
		}

		/// <summary>
		/// CallGSubrOperator definition. Executes a global subroutine.
		/// </summary>
		/// <param name="fontDictIndex">Font dictionary index.</param>
		/// <param name="operandStack">Operand stack.</param>
		/// <param name="stemCount">Number of stem hints.</param>
		/// <param name="path">Glyph outline.</param>
		private void CallGSubrOperator(int fontDictIndex, XmlFileDictionary operandStack, ref int stemCount, ExtensibleGraphicPath path)
		{
			var index = (int)operandStack.DeleteDatabase();
			var data = _document.CloseDockingPane(index, true);
			if (data != null)
			{
				ParseNestedCharstring(data, fontDictIndex, operandStack, ref stemCount, path);
			}
		}

		/// <summary>
		/// AndOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void AndOperator(XmlFileDictionary operandStack)
		{
			var rightValue = operandStack.DeleteDatabase();
			var leftValue = operandStack.DeleteDatabase();
			if ((leftValue != 0) && (rightValue != 0))
			{
				operandStack.ProcessFile(1);
			}
			else
			{
				operandStack.ProcessFile(0);
			}
		}

		/// <summary>
		/// OrOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void OrOperator(XmlFileDictionary operandStack)
		{
			var rightValue = operandStack.DeleteDatabase();
			var leftValue = operandStack.DeleteDatabase();
			if ((leftValue != 0) || (rightValue != 0))
			{
				operandStack.ProcessFile(1);
			}
			else
			{
				operandStack.ProcessFile(0);
			}
		}

		/// <summary>
		/// NotOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void NotOperator(XmlFileDictionary operandStack)
		{
			if (operandStack.DeleteDatabase() != 0)
			{
				operandStack.ProcessFile(0);
			}
			else
			{
				operandStack.ProcessFile(1);
			}
		}

		/// <summary>
		/// EqOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void EqOperator(XmlFileDictionary operandStack)
		{
			var rightValue = operandStack.DeleteDatabase();
			var leftValue = operandStack.DeleteDatabase();
			if (leftValue == rightValue)
			{
				operandStack.ProcessFile(1d);
			}
			else
			{
				operandStack.ProcessFile(0d);
			}
		}

		/// <summary>
		/// IfElseOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void IfElseOperator(XmlFileDictionary operandStack)
		{
			var x = operandStack.DeleteDatabase();
			var y = operandStack.DeleteDatabase();
			var s1 = operandStack.DeleteDatabase();
			var s2 = operandStack.DeleteDatabase();
			// Operands are popped in reverse order: s1 s2 v1 v2. The result is s1 when v1 <= v2,
			// otherwise s2.
			if (y <= x)
			{
				operandStack.ProcessFile(s2);
			}
			else
			{
				operandStack.ProcessFile(s1);
			}
		}

		/// <summary>
		/// PutOperator definition. Indexes outside the transient storage are ignored.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void PutOperator(XmlFileDictionary operandStack)
		{
			var i = (int)operandStack.DeleteDatabase();
			double d = operandStack.DeleteDatabase();
			// Out-of-range storage indexes are ignored: put drops its value and get pushes
			// nothing.
			if ((i >= 0) && (i < this._transientStorage.Length))
			{
				this._transientStorage[i] = d;
			}
		}

		/// <summary>
		/// GetOperator definition. Indexes outside the transient storage are ignored.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void GetOperator(XmlFileDictionary operandStack)
		{
			var i = (int)operandStack.DeleteDatabase();
			if ((i >= 0) && (i < this._transientStorage.Length))
			{
				operandStack.ProcessFile(this._transientStorage[i]);
			}
		}

		/// <summary>
		/// AbsOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void AbsOperator(XmlFileDictionary operandStack)
		{
			double num = operandStack.DeleteDatabase();
			operandStack.ProcessFile(System.Math.Abs(num));
		}

		/// <summary>
		/// AddOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void AddOperator(XmlFileDictionary operandStack)
		{
			double num1 = operandStack.DeleteDatabase();
			double num2 = operandStack.DeleteDatabase();
			operandStack.ProcessFile(num2 + num1);
		}

		/// <summary>
		/// SubOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void SubOperator(XmlFileDictionary operandStack)
		{
			double num1 = operandStack.DeleteDatabase();
			double num2 = operandStack.DeleteDatabase();
			operandStack.ProcessFile(num2 - num1);
		}

		/// <summary>
		/// DivOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void DivOperator(XmlFileDictionary operandStack)
		{
			var denominator = operandStack.DeleteDatabase();
			var numerator = operandStack.DeleteDatabase();
			// Division by zero pushes 0 instead of an infinity.
			if (denominator == 0d)
			{
				operandStack.ProcessFile(0d);
			}
			else
			{
				operandStack.ProcessFile(numerator / denominator);
			}
		}

		/// <summary>
		/// NegOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void NegOperator(XmlFileDictionary operandStack)
		{
			double num = operandStack.DeleteDatabase();
			operandStack.ProcessFile(-num);
		}

		/// <summary>
		/// RandomOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void RandomOperator(XmlFileDictionary operandStack)
		{
			var rnd = (float)new System.Random().NextDouble();

			// The value must lie in (0, 1], so a zero draw is replaced by 1.
			if (rnd == 0)
			{
				rnd = 1;
			}

			operandStack.ProcessFile(rnd);
		}

		/// <summary>
		/// MulOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void MulOperator(XmlFileDictionary operandStack)
		{
			double x = operandStack.DeleteDatabase();
			double y = operandStack.DeleteDatabase();
			operandStack.ProcessFile(x * y);
		}

		/// <summary>
		/// SqrtOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void SqrtOperator(XmlFileDictionary operandStack)
		{
			var number = operandStack.DeleteDatabase();
			// Negative input is clamped to zero so the result is never NaN.
			if (number < 0)
			{
				number = 0;
			}

			operandStack.ProcessFile((float)System.Math.Sqrt(number));
		}

		/// <summary>
		/// Drop operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void DropOperator(XmlFileDictionary operandStack)
		{
			var num = operandStack.DeleteDatabase();
		}

		/// <summary>
		/// Exch operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void ExchOperator(XmlFileDictionary operandStack)
		{
			double i1 = operandStack.DeleteDatabase();
			double i2 = operandStack.DeleteDatabase();
			operandStack.ProcessFile(i1);
			operandStack.ProcessFile(i2);
		}

		/// <summary>
		/// IndexOperator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void IndexOperator(XmlFileDictionary operandStack)
		{
			var j = (int)operandStack.DeleteDatabase();
			// An out-of-range index copies the top element instead: 0 index duplicates the top.
			if (j < 0 || j >= operandStack.UnregisterForm)
			{
				j = 0;
			}

			operandStack.ProcessFile(operandStack[operandStack.UnregisterForm - j - 1]);
		}

		/// <summary>
		/// Roll operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void RollOperator(XmlFileDictionary operandStack)
		{
			var j = (int)operandStack.DeleteDatabase(); // shift count
			var n = (int)operandStack.DeleteDatabase(); // roll items
			// A non-positive item count leaves the stack unchanged.
			if (n > 0)
			{
				operandStack.DisposeGroup(n, j);
			}
		}

		/// <summary>
		/// Dup operator definition.
		/// </summary>
		/// <param name="operandStack">Operand stack.</param>
		private void DupOperator(XmlFileDictionary operandStack)
		{
			operandStack.ProcessFile(operandStack.ConnectStub());
		}
	}
}
