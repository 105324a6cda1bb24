/*
 * Interprets Type 2 charstring programs (the glyph outline bytecode of CFF fonts) and turns their
 * move, line and curve operators into calls on an ExtensibleGraphicPath. LoadPlugin resolves the
 * glyph, fetches its bytes from the NodeStack and runs ExecuteCharString. ExecuteCharString
 * decodes numbers onto a PluginCollection operand stack and dispatches each operator byte to a
 * handler. Subroutine calls and accented-character composition re-enter ExecuteCharString with the
 * same stack, stem count and path. They share the nestingDepth field, which caps recursion at
 * MaxSubrNesting. The transient array used by put and get lives on the instance, so its values
 * persist across glyphs loaded by the same object.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    class DialogOptions
    {
        /// <summary>
        /// Cap on re-entrant ExecuteCharString calls from callsubr, callgsubr and endchar
        /// composition; a call made at this depth is skipped instead of run.
        /// </summary>
        const int MaxSubrNesting = 10;
        byte[] buffer;
        NodeStack font;
        /// <summary>
        /// Storage for the put and get operators; indices outside 0..63 are ignored by both.
        /// </summary>
        double[] transientArray;
        /// <summary>
        /// Current re-entry depth, raised before each nested run and restored in a finally block so
        /// an exception cannot leave it raised.
        /// </summary>
        int nestingDepth;
        internal DialogOptions(NodeStack font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the glyph is rejected, has no charstring or fails
        /// while executing; otherwise it holds one contour cloned from the path after the font
        /// matrix is applied.
        /// </summary>
        internal GlyphDefinition LoadPlugin(int glyphId, ExtensibleGraphicPath path)
        {
            GlyphDefinition result = new GlyphDefinition();
            bool skipRangeCheck = false;
            // Only when uriEnabled is not ushort.MaxValue and firstMessage is set is the glyph id
            // remapped through LoadXmlFile. Glyph 0 is kept unmapped, and any id that maps to 0
            // yields an empty result.
            if (this.font.ListConnection.uriEnabled != ushort.MaxValue)
            {
                if (this.font.LoadXmlFile.firstMessage != null)
                {
                    if (glyphId != 0)
                    {
                        glyphId = this.font.LoadXmlFile.ListTreeNode((ushort)glyphId);
                        if (glyphId == 0)
                        {
                            return result;
                        }
                    }
                    skipRangeCheck = true;
                }
            }
            // Without the remapping, ids at or past CopyTreeNode are rejected before any bytes are
            // read.
            if (!skipRangeCheck && (glyphId >= this.font.CopyTreeNode))
            {
                return result;
            }
            byte[] charString = this.font.CopyBitmap(glyphId);
            if (charString != null)
            {
                int fontDictIndex = this.font.SortCondition(glyphId);
                int stemCount = 0;
                PluginCollection numbers = new PluginCollection();
                // The path is reset through DisposeAspect before execution, because the operators
                // only append to it.
                path.DisposeAspect();
                try
                {
                    this.ExecuteCharString(charString, fontDictIndex, numbers, ref stemCount, path);
                    PdfMatrix matrix = this.font.ListConnection.previousManager;
                    // The per-dictionary matrix index is clamped to the last entry, so
                    // fontDictIndex 5 with three entries uses entry 2. When userDataCache is set,
                    // that matrix is multiplied onto a new PdfMatrix built from the top-level one.
                    // Otherwise it replaces the top-level matrix outright.
                    if ((this.font.DeleteTreeNode != null) && (this.font.DeleteTreeNode.Count > 0))
                    {
                        ResourceToken token = this.font.DeleteTreeNode[Math.Min(fontDictIndex, this.font.DeleteTreeNode.Count - 1)];
                        if ((token != null) && (token.previousManager != null))
                        {
                            if (this.font.ListConnection.userDataCache)
                            {
                                matrix = new PdfMatrix(matrix);
                                matrix.Multiply(token.previousManager);
                            }
                            else
                            {
                                matrix = token.previousManager;
                            }
                        }
                    }
                    PdfMatrix matrix2 = new PdfMatrix(matrix);
                    path.AddFunction(matrix2);
                    result.CleanContext.Add(path.CloneRegistry());
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the bytes once, advancing i past each operand's extra bytes. Operator handlers
        /// consume the operands gathered so far. firstStemOperator is local, so each nested run
        /// starts with it true again.
        /// </summary>
        void ExecuteCharString(byte[] code, int fontDictIndex, PluginCollection stack, ref int stemCount, ExtensibleGraphicPath path) {
			bool firstStemOperator = true;
			int b0;
			double value;
			for (int i = 0; i < code.Length; i++) {
				b0 = code[i];
				// Single-byte integer: 139 maps to 0, 32 to -107 and 246 to 107.
				if (b0 >= 32 && b0 <= 246) {
					value = b0 - 139;
					stack.AddConnection (value);
				} else if (b0 >= 247 && b0 <= 250) {
					int b1 = code [i + 1];
					// Two-byte positive integer: bytes 247,0 give 108 and 250,255 give
					// 3*256+255+108 = 1131.
					value = (b0 - 247) * 256 + b1 + 108;
					stack.AddConnection (value);
					i++;
				} else if (b0 >= 251 && b0 <= 254) {
					int b1 = code [i + 1];
					// Two-byte negative integer, the mirror of the previous range: 251,0 gives
					// -108 and 254,255 gives -1131.
					value = -(b0 - 251) * 256 - b1 - 108;
					stack.AddConnection (value);
					i++;
				} else if (b0 == 255) {
					// 16.16 fixed-point value: the first two bytes form a signed integer part and
					// the next two a fraction over 65536, so 00 01 80 00 gives 1.5.
					short b1 = (short)((code [i + 1] << 8) + (code [i + 2]));
					int b2 = (code [i + 3] << 8) + code [i + 4];
					value = b1 + b2 / 65536.0f;
					stack.AddConnection (value);
					i += 4;
				} else if (b0 == 28) {
					// Three-byte form: a signed 16-bit integer, so bytes FF FF give -1.
					value = (short)((code [i + 1] << 8) + code [i + 2]);
					stack.AddConnection (value);
					i += 2;
				} else if (b0 == 1) {
					this.ParseHStem (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 3) {
					this.ParseVStem (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 4) {
					this.VMoveTo (stack, path, ref firstStemOperator);
				} else if (b0 == 5) {
					this.RLineTo (stack, path);
				} else if (b0 == 6) {
					this.HLineTo (stack, path);
				} else if (b0 == 7) {
					this.VLineTo (stack, path);
				} else if (b0 == 8) {
					this.RRCurveTo (stack, path);
				} else if (b0 == 10) {
					this.CallSubr (fontDictIndex, stack, ref stemCount, path);
				} else if (b0 == 12) {
					// Escape operator: the second byte selects the operation. Unlisted codes do
					// nothing, but the byte is still skipped by the i++ below.
					switch (code [i + 1]) {
					case 3:
						this.And (stack);
						break;
					case 4:
						this.Or (stack);
						break;
					case 5:
						this.Not (stack);
						break;
					case 9:
						this.Abs (stack);
						break;
					case 10:
						this.Add (stack);
						break;
					case 11:
						this.Sub (stack);
						break;
					case 12:
						this.Div (stack);
						break;
					case 14:
						this.Neg (stack);
						break;
					case 15:
						this.Eq (stack);
						break;
					case 18:
						this.Drop (stack);
						break;
					case 20:
						this.Put (stack);
						break;
					case 21:
						this.Get (stack);
						break;
					case 22:
						this.IfElse (stack);
						break;
					case 23:
						this.PushRandom (stack);
						break;
					case 24:
						this.Mul (stack);
						break;
					case 26:
						this.Sqrt (stack);
						break;
					case 27:
						this.Dup (stack);
						break;
					case 28:
						this.Exch (stack);
						break;
					case 29:
						this.Index (stack);
						break;
					case 30:
						this.Roll (stack);
						break;
					case 34:
						this.HFlex (stack, path);
						break;
					case 35:
						this.Flex (stack, path);
						break;
					case 36:
						this.HFlex1 (stack, path);
						break;
					case 37:
						this.Flex1 (stack, path);
						break;
					}
					i++;
				} else if (b0 == 14) {
					this.EndChar (fontDictIndex, stack, ref stemCount, path);
				} else if (b0 == 18) {
					this.ParseHStem (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 19) {
					// The mask handlers return how many mask bytes follow, and i skips them so
					// they are not decoded as operands or operators.
					i += this.ParseHintMask (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 20) {
					i += this.ParseCounterMask (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 21) {
					this.RMoveTo (stack, path, ref firstStemOperator);
				} else if (b0 == 22) {
					this.HMoveTo (stack, path, ref firstStemOperator);
				} else if (b0 == 23) {
					this.ParseVStem (stack, ref stemCount, ref firstStemOperator);
				} else if (b0 == 24) {
					this.RCurveLine (stack, path);
				} else if (b0 == 25) {
					this.RLineCurve (stack, path);
				} else if (b0 == 26) {
					this.VVCurveTo (stack, path);
				} else if (b0 == 27) {
					this.HHCurveTo (stack, path);
				} else if (b0 == 29) {
					this.CallGSubr (fontDictIndex, stack, ref stemCount, path);
				} else if (b0 == 30) {
					this.VHCurveTo (stack, path);
				} else if (b0 == 31) {
					this.HVCurveTo (stack, path);
				}
			}
		}

		/// <summary>
		/// On the first stem or move operator, an odd operand count means a leading extra value. It
		/// is removed with AddFunction and the flag is cleared. The rest is taken in pairs, each
		/// counted as one stem; the hint values themselves are not kept.
		/// </summary>
		void ParseHStem(PluginCollection stack, ref int stemCount, ref bool firstStemOperator) {
			double res;
			if (firstStemOperator) {
				if (stack.ListTreeNode % 2 == 1) {
					res = stack.AddFunction ();
					firstStemOperator = false;
				}
			}
			while (stack.ListTreeNode > 0) {
				stemCount++;
				double b0 = stack.EditEditor ();
				double b1 = stack.EditEditor ();
			}
		}

		void ParseVStem(PluginCollection stack, ref int stemCount, ref bool firstStemOperator) {
			double res;
			if (firstStemOperator) {
				if (stack.ListTreeNode % 2 == 1) {
					res = stack.AddFunction ();
					firstStemOperator = false;
				}
			}
			while (stack.ListTreeNode > 0) {
				stemCount++;
				double b0 = stack.EditEditor ();
				double b1 = stack.EditEditor ();
			}
		}

		/// <summary>
		/// Operands still pending before a hint mask count as vertical stems. The mask then needs
		/// one bit per stem rounded up to whole bytes: 9 stems give ((9-1)/8)+1 = 2 bytes, and 0
		/// stems give no bytes.
		/// </summary>
		int ParseHintMask(PluginCollection stack, ref int stemCount, ref bool firstStemOperator)
		{
			int maskBytes = 0;
			if (stack.ListTreeNode > 0)
			{
				this.ParseVStem(stack, ref stemCount, ref firstStemOperator);
			}
			if (stemCount > 0)
			{
				maskBytes = ((stemCount - 1) / 8) + 1;
			}
			stack.GenerateDisk();
			return maskBytes;
		}

		/// <summary>
		/// Same byte count rule as ParseHintMask, applied to the counter mask that follows this
		/// operator.
		/// </summary>
		int ParseCounterMask(PluginCollection stack, ref int stemCount, ref bool firstStemOperator)
		{
			int maskBytes = 0;
			if (stack.ListTreeNode > 0)
			{
				this.ParseVStem(stack, ref stemCount, ref firstStemOperator);
			}
			if (stemCount > 0)
			{
				maskBytes = ((stemCount - 1) / 8) + 1;
			}
			stack.GenerateDisk();
			return maskBytes;
		}

		/// <summary>
		/// A third operand on the first stem or move operator is the leading extra value and is
		/// dropped before dx and dy are read.
		/// </summary>
		void RMoveTo(PluginCollection stack, ExtensibleGraphicPath path, ref bool firstStemOperator) {
			double res;
			if (firstStemOperator) {
				if (stack.ListTreeNode % 2 == 1) {
					res = stack.AddFunction ();
					firstStemOperator = false;
				}
			}
			double b0 = stack.AddFunction ();
			double b1 = stack.AddFunction ();
			path.ShowAddin (b0, b1);
			stack.GenerateDisk ();
		}

		/// <summary>
		/// hmoveto and vmoveto take one operand, so here an even count, not an odd one, signals the
		/// extra leading value.
		/// </summary>
		void HMoveTo(PluginCollection stack, ExtensibleGraphicPath path, ref bool firstStemOperator) {
			double res;
			if (firstStemOperator) {
				if (stack.ListTreeNode % 2 == 0) {
					res = stack.AddFunction ();
					firstStemOperator = false;
				}
			}
			double value = stack.AddFunction ();
			path.ShowAddin (value, 0);
			stack.GenerateDisk ();
		}

		void VMoveTo(PluginCollection stack, ExtensibleGraphicPath path, ref bool firstStemOperator) {
			double res;
			if (firstStemOperator) {
				if (stack.ListTreeNode % 2 == 0) {
					res = stack.AddFunction ();
					firstStemOperator = false;
				}
			}
			double value = stack.AddFunction ();
			path.ShowAddin (0, value);
			stack.GenerateDisk ();
		}

		void RLineTo(PluginCollection stack, ExtensibleGraphicPath path) {
			while (stack.ListTreeNode >= 2) {
				double b0 = stack.AddFunction ();
				double b1 = stack.AddFunction ();
				path.RebuildClient (b0, b1);
			}
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal. With an odd count the
		/// first dx stands alone and the rest come as dy,dx pairs, so 3 operands draw dx, dy, dx.
		/// With an even count they come as dx,dy pairs.
		/// </summary>
		void HLineTo(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0;
			double b1;
			if (stack.ListTreeNode % 2 == 1) {
				b0 = stack.AddFunction ();
				path.RebuildClient (b0, 0);
				while (stack.ListTreeNode > 0) {
					b1 = stack.AddFunction ();
					path.RebuildClient (0, b1);
					b0 = stack.AddFunction ();
					path.RebuildClient (b0, 0);
				}
			} else {
				while (stack.ListTreeNode > 0) {
					b0 = stack.AddFunction ();
					path.RebuildClient (b0, 0);
					b1 = stack.AddFunction ();
					path.RebuildClient (0, b1);
				}
			}
		}

		/// <summary>
		/// Mirror of HLineTo that starts with a vertical segment.
		/// </summary>
		void VLineTo(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0;
			if (stack.ListTreeNode % 2 == 1) {
				b0 = stack.AddFunction ();
				path.RebuildClient (0.0, b0);
				while (stack.ListTreeNode > 0) {
					double b1 = stack.AddFunction ();
					path.RebuildClient (b1, 0);
					b0 = stack.AddFunction ();
					path.RebuildClient (0, b0);
				}
			} else {
				while (stack.ListTreeNode > 0) {
					b0 = stack.AddFunction ();
					path.RebuildClient (0.0, b0);
					double b1 = stack.AddFunction ();
					path.RebuildClient (b1, 0);
				}
			}
		}

		/// <summary>
		/// Each group of six operands is one relative curve (dxa, dya, dxb, dyb, dxc, dyc); fewer
		/// than six left over draw nothing.
		/// </summary>
		void RRCurveTo(PluginCollection stack, ExtensibleGraphicPath path) {
			while (stack.ListTreeNode >= 6) {
				double b0 = stack.AddFunction ();
				double b1 = stack.AddFunction ();
				double b2 = stack.AddFunction ();
				double b3 = stack.AddFunction ();
				double b4 = stack.AddFunction ();
				double b5 = stack.AddFunction ();
				path.IncreaseTreeNode (b0, b1, b2, b3, b4, b5);
			}
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Curves are drawn while at least eight operands remain, and the final two become a line.
		/// For 8 operands: one curve uses six, then the last two give the line.
		/// </summary>
		void RCurveLine(PluginCollection stack, ExtensibleGraphicPath path) {
			while (stack.ListTreeNode >= 8) {
				double b0 = stack.AddFunction ();
				double b1 = stack.AddFunction ();
				double b2 = stack.AddFunction ();
				double b3 = stack.AddFunction ();
				double b4 = stack.AddFunction ();
				double b5 = stack.AddFunction ();
				path.IncreaseTreeNode (b0, b1, b2, b3, b4, b5);
			}
			double value0 = stack.AddFunction ();
			double value1 = stack.AddFunction ();
			path.RebuildClient (value0, value1);
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Lines are drawn while eight or more remain, and the final six form one curve. For 8
		/// operands: one line, then a curve.
		/// </summary>
		void RLineCurve(PluginCollection stack, ExtensibleGraphicPath path) {
			while (stack.ListTreeNode >= 8) {
				double b0 = stack.AddFunction ();
				double b1 = stack.AddFunction ();
				path.RebuildClient (b0, b1);
			}
			double b2 = stack.AddFunction ();
			double b3 = stack.AddFunction ();
			double b4 = stack.AddFunction ();
			double b5 = stack.AddFunction ();
			double b6 = stack.AddFunction ();
			double b7 = stack.AddFunction ();
			path.IncreaseTreeNode (b2, b3, b4, b5, b6, b7);
			stack.GenerateDisk ();
		}

		/// <summary>
		/// An odd count carries a leading dx for the first curve only, which is why b0 is reset to
		/// 0 after each curve. Each curve takes dya, dxb, dyb, dyc with the last x offset fixed at
		/// 0.
		/// </summary>
		void VVCurveTo(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = 0;
			if (stack.ListTreeNode % 2 == 1) {
				b0 = stack.AddFunction ();
			}
			while (stack.ListTreeNode >= 4) {
				double b1 = stack.AddFunction ();
				double b2 = stack.AddFunction ();
				double b3 = stack.AddFunction ();
				double b4 = stack.AddFunction ();
				path.IncreaseTreeNode (b0, b1, b2, b3, 0, b4);
				b0 = 0;
			}
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Horizontal counterpart: the optional leading value is the first curve's dy, and each
		/// curve ends with a zero y offset.
		/// </summary>
		void HHCurveTo(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = 0;
			if (stack.ListTreeNode % 2 == 1) {
				b0 = stack.AddFunction ();
			}
			while (stack.ListTreeNode >= 4) {
				double b1 = stack.AddFunction ();
				double b2 = stack.AddFunction ();
				double b3 = stack.AddFunction ();
				double b4 = stack.AddFunction ();
				path.IncreaseTreeNode (b1, b0, b2, b3, b4, 0);
				b0 = 0;
			}
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Counts of 4, 5, 12, 13 and so on start with one vertical-start curve, then alternate in
		/// pairs. Counts of 8, 9, 16 and so on go straight to pairs. When exactly five operands
		/// remain, the extra one is the last operand. It is taken first with EditEditor, the call
		/// the arithmetic operators use for their latest operand, and becomes the final curve's
		/// otherwise-zero coordinate. For 5 operands: b5t takes the fifth, and one curve uses the
		/// first four.
		/// </summary>
		void VHCurveTo(PluginCollection stack, ExtensibleGraphicPath path) {
			int count = stack.ListTreeNode;
			if (((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))) {
				double b5t = 0;
				if (count == 5) {
					// The extra coordinate is only present when the whole operator has exactly
					// five operands in this branch; larger counts pick it up inside the loop.
					b5t = stack.EditEditor ();
				}
				path.IncreaseTreeNode (0, stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), b5t);
				while (stack.ListTreeNode >= 8) {
					path.IncreaseTreeNode (stack.AddFunction (), 0, stack.AddFunction (), stack.AddFunction (), 0, stack.AddFunction ());
					b5t = (stack.ListTreeNode == 5) ? stack.EditEditor () : 0;
					path.IncreaseTreeNode (0, stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), b5t);
				}
			} else if ((((count % 8) == 0) || ((count % 8) == 1))) {
				while (stack.ListTreeNode >= 8) {
					path.IncreaseTreeNode (0, stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), stack.AddFunction (), 0);
					double b5t = (stack.ListTreeNode == 5) ? stack.EditEditor () : 0;
					path.IncreaseTreeNode (stack.AddFunction (), 0, stack.AddFunction (), stack.AddFunction (), b5t, stack.AddFunction ());
				}
			}
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Same count rules as VHCurveTo, with each curve starting horizontally instead of
		/// vertically.
		/// </summary>
		void HVCurveTo(PluginCollection stack, ExtensibleGraphicPath path)
		{
			int count = stack.ListTreeNode;
			if (((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1)))
			{
				double b5t = 0;
				if (count == 5)
				{
					b5t = stack.EditEditor();
				}
				path.IncreaseTreeNode(
				   stack.AddFunction(),
				   0,
				 stack.AddFunction(),
				 stack.AddFunction(),
				 b5t,
				 stack.AddFunction());
				while (stack.ListTreeNode >= 8)
				{
					path.IncreaseTreeNode(
						0,
					 stack.AddFunction(),
					 stack.AddFunction(),
					 stack.AddFunction(),
					 stack.AddFunction(),
					 0);
					b5t = (stack.ListTreeNode == 5) ? stack.EditEditor() : 0;
					path.IncreaseTreeNode(
					   stack.AddFunction(),
					   0,
					 stack.AddFunction(),
					 stack.AddFunction(),
					 b5t,
					 stack.AddFunction());
				}
			}
			else if ((((count % 8) == 0) || ((count % 8) == 1)))
			{
				while (stack.ListTreeNode >= 8)
				{
					path.IncreaseTreeNode(
					   stack.AddFunction(),
					   0,
					 stack.AddFunction(),
					 stack.AddFunction(),
					 0,
					 stack.AddFunction());
					double b5t = (stack.ListTreeNode == 5) ? stack.EditEditor() : 0;
					path.IncreaseTreeNode(
						0,
					 stack.AddFunction(),
					 stack.AddFunction(),
					 stack.AddFunction(),
					 stack.AddFunction(),
					 b5t);
				}
			}
			stack.GenerateDisk();
		}

		/// <summary>
		/// Two consecutive curves from twelve operands. The flex depth that follows is never read
		/// and is left to the closing GenerateDisk call.
		/// </summary>
		void Flex(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = stack.AddFunction ();
			double b1 = stack.AddFunction ();
			double b2 = stack.AddFunction ();
			double b3 = stack.AddFunction ();
			double b4 = stack.AddFunction ();
			double b5 = stack.AddFunction ();
			path.IncreaseTreeNode (b0, b1, b2, b3, b4, b5);
			b0 = stack.AddFunction ();
			b1 = stack.AddFunction ();
			b2 = stack.AddFunction ();
			b3 = stack.AddFunction ();
			b4 = stack.AddFunction ();
			b5 = stack.AddFunction ();
			path.IncreaseTreeNode (b0, b1, b2, b3, b4, b5);
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Seven operands give two curves whose start, end and outer control points all stay at the
		/// same height.
		/// </summary>
		void HFlex(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = stack.AddFunction ();
			double b1 = stack.AddFunction ();
			double b2 = stack.AddFunction ();
			double b3 = stack.AddFunction ();
			double b4 = stack.AddFunction ();
			double b5 = stack.AddFunction ();
			double b6 = stack.AddFunction ();
			// Horizontal flex: both end points keep the starting height; the first curve's second
			// control point rises by dy2 and the second curve's second control point takes it
			// back.
			path.IncreaseTreeNode (b0, 0, b1, b2, b3, 0);
			path.IncreaseTreeNode (b4, 0, b5, -b2, b6, 0);
			stack.GenerateDisk ();
		}

		void Flex1(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = stack.AddFunction ();
			double b1 = stack.AddFunction ();
			double b2 = stack.AddFunction ();
			double b3 = stack.AddFunction ();
			double b4 = stack.AddFunction ();
			double b5 = stack.AddFunction ();
			double b6 = stack.AddFunction ();
			double b7 = stack.AddFunction ();
			double b8 = stack.AddFunction ();
			double b9 = stack.AddFunction ();
			// Totals the relative x and y movement of the first five points to decide which axis
			// the final operand applies to.
			double sumX = ((((b0 + b2) + b4) + b6) + b8);
			double sumY = ((((b1 + b3) + b5) + b7) + b9);
			double last = stack.AddFunction ();
			double dx6 = -sumX;
			double dy6 = -sumY;
			// The final operand goes to whichever axis moved further over the first five points,
			// and the other axis returns to its starting coordinate.
			if (System.Math.Abs (sumX) > System.Math.Abs (sumY)) {
				// Example: sumX 10 and sumY 3 give dx6 = last and dy6 = -3, so the curve ends back
				// at its starting height.
				dx6 = last;
			} else {
				dy6 = last;
			}
			path.IncreaseTreeNode (b0, b1, b2, b3, b4, b5);
			path.IncreaseTreeNode (b6, b7, b8, b9, dx6, dy6);
			stack.GenerateDisk ();
		}

		/// <summary>
		/// The last y offset cancels dy1, dy2 and dy5 so the flex ends at its starting height. For
		/// example 2, 3 and -1 give -4.
		/// </summary>
		void HFlex1(PluginCollection stack, ExtensibleGraphicPath path) {
			double b0 = stack.AddFunction ();
			double b1 = stack.AddFunction ();
			double b2 = stack.AddFunction ();
			double b3 = stack.AddFunction ();
			double b4 = stack.AddFunction ();
			double b5 = stack.AddFunction ();
			double b6 = stack.AddFunction ();
			double b7 = stack.AddFunction ();
			double b8 = stack.AddFunction ();
			path.IncreaseTreeNode (b0, b1, b2, b3, b4, 0);
			path.IncreaseTreeNode (b5, 0, b6, b7, b8, -((b1 + b3) + b7));
			stack.GenerateDisk ();
		}

		/// <summary>
		/// Composes an accented glyph. The base charstring runs first, then the path is moved by
		/// the offsets through DisableFile. stemCount is reset so the accent's hint masks are sized
		/// from its own stems. Nothing happens if either component is missing or the nesting cap is
		/// reached.
		/// </summary>
		void EndChar(int fontDictIndex, PluginCollection stack, ref int stemCount, ExtensibleGraphicPath path) {
			byte[] accentCharString;
			byte[] baseCharString;
			double offsetX;
			double offsetY;
			this.ReadAccentComponents(stack, out accentCharString, out baseCharString, out offsetX, out offsetY);
			if ((accentCharString != null) && (baseCharString != null) && (this.nestingDepth < MaxSubrNesting))
			{
				this.nestingDepth++;
				try
				{
					this.ExecuteCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
					path.DisableFile(offsetX, offsetY);
					stemCount = 0;
					this.ExecuteCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					this.nestingDepth--;
				}
			}
		}

		void ReadAccentComponents(PluginCollection stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY) {
			int accentIndex = 0;
			int baseIndex = 0;
			accentCharString = baseCharString = null;
			offsetX = offsetY = 0;
			// Fewer than four operands leave both charstrings null, so EndChar does nothing
			// further. With more than four, leading values are dropped until exactly four remain:
			// offsetX, offsetY, base index and accent index.
			if (stack.ListTreeNode >= 4) {
				while (stack.ListTreeNode >= 5) {
					stack.AddFunction ();
				}
				offsetX = stack.AddFunction ();
				offsetY = stack.AddFunction ();
				baseIndex = (int)stack.AddFunction ();
				accentIndex = (int)stack.AddFunction ();
				// Both indices are mapped through PrintDatabase before their bytes are fetched
				// with CopyBitmap, the same fetch LoadPlugin uses for glyphs.
				accentIndex = this.font.PrintDatabase (accentIndex);
				accentCharString = this.font.CopyBitmap (accentIndex);
				baseIndex = this.font.PrintDatabase (baseIndex);
				baseCharString = this.font.CopyBitmap (baseIndex);
			}
		}

		/// <summary>
		/// The subroutine number is taken from the stack even when the subroutine cannot be run. A
		/// missing entry or a call at the nesting cap silently skips the body. Local subroutines
		/// are looked up per font dictionary through LoadDisk.
		/// </summary>
		void CallSubr(int fontDictIndex, PluginCollection stack, ref int stemCount, ExtensibleGraphicPath path) {
			int localSubrOffset = (int)stack.EditEditor ();
			byte[] charLocalstrings = this.font.LoadDisk (fontDictIndex, localSubrOffset, true);
			if (charLocalstrings != null && this.nestingDepth < MaxSubrNesting) {
				this.nestingDepth++;
				try {
					this.ExecuteCharString (charLocalstrings, fontDictIndex, stack, ref stemCount, path);
				} finally {
					this.nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Global subroutines are looked up through InsertBookmark without a font dictionary index.
		/// Other than that, the depth and skip rules match CallSubr.
		/// </summary>
		void CallGSubr(int fontDictIndex, PluginCollection stack, ref int stemCount, ExtensibleGraphicPath path) {
			int globalSubrOffset = (int)stack.EditEditor ();
			byte[] charGlobalstrings = this.font.InsertBookmark (globalSubrOffset, true);
			if (charGlobalstrings != null && this.nestingDepth < MaxSubrNesting) {
				this.nestingDepth++;
				try {
					this.ExecuteCharString (charGlobalstrings, fontDictIndex, stack, ref stemCount, path);
				} finally {
					this.nestingDepth--;
				}
			}
		}

		/// <summary>
		/// Pushes 1.0 when both operands are nonzero, otherwise 0.0.
		/// </summary>
		void And(PluginCollection stack)
		{
			double second = stack.EditEditor();
			if ((stack.EditEditor() != 0) && (second != 0))
			{
				stack.AddConnection(1.0);
			}
			else
			{
				stack.AddConnection(0.0);
			}
		}

		void Or(PluginCollection stack)
		{
			double second = stack.EditEditor();
			if ((stack.EditEditor() != 0) || (second != 0))
			{
				stack.AddConnection(1.0);
			}
			else
			{
				stack.AddConnection(0.0);
			}
		}

		void Not(PluginCollection stack)
		{
			if (stack.EditEditor() != 0)
			{
				stack.AddConnection(0.0);
			}
			else
			{
				stack.AddConnection(1.0);
			}
		}

		void Eq(PluginCollection stack)
		{
			double second = stack.EditEditor();
			if (stack.EditEditor() == second)
			{
				stack.AddConnection(1.0);
			}
			else
			{
				stack.AddConnection(0.0);
			}
		}

		/// <summary>
		/// Operands are s1 s2 v1 v2 in push order. s1 is kept when v1 &lt;= v2, so 5 9 1 2 leaves
		/// 5.
		/// </summary>
		void IfElse(PluginCollection stack)
		{
			double v2 = stack.EditEditor();
			double v1 = stack.EditEditor();
			double s2 = stack.EditEditor();
			double s1 = stack.EditEditor();
			if (v1 <= v2)
			{
				stack.AddConnection(s1);
			}
			else
			{
				stack.AddConnection(s2);
			}
		}

		/// <summary>
		/// The value is below the index on the stack. An index outside the array consumes both
		/// operands and stores nothing.
		/// </summary>
		void Put(PluginCollection stack)
		{
			int index = (int)stack.EditEditor();
			double value = stack.EditEditor();
			if ((index >= 0) && (index < this.transientArray.Length))
			{
				this.transientArray[index] = value;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack ends one value shorter.
		/// </summary>
		void Get(PluginCollection stack)
		{
			int index = (int)stack.EditEditor();
			if ((index >= 0) && (index < this.transientArray.Length))
			{
				stack.AddConnection(this.transientArray[index]);
			}
		}

		void Abs(PluginCollection stack)
		{
			double value = stack.EditEditor();
			stack.AddConnection(System.Math.Abs(value));
		}

		void Add(PluginCollection stack)
		{
			double second = stack.EditEditor();
			double first = stack.EditEditor();
			stack.AddConnection(first + second);
		}

		void Sub(PluginCollection stack)
		{
			double second = stack.EditEditor();
			double first = stack.EditEditor();
			stack.AddConnection(first - second);
		}

		/// <summary>
		/// Division by zero yields 0.0 instead of infinity or NaN.
		/// </summary>
		void Div(PluginCollection stack)
		{
			double second = stack.EditEditor();
			double first = stack.EditEditor();
			if (second == 0.0)
			{
				stack.AddConnection(0.0);
			}
			else
			{
				stack.AddConnection(first / second);
			}
		}

		void Neg(PluginCollection stack)
		{
			double value = stack.EditEditor();
			stack.AddConnection(-value);
		}

		/// <summary>
		/// A fresh Random is created on each call and the value is rounded to float precision. An
		/// exact 0 becomes 1, so results lie in (0, 1].
		/// </summary>
		void PushRandom(PluginCollection stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.AddConnection(value);
		}

		void Mul(PluginCollection stack)
		{
			double second = stack.EditEditor();
			double first = stack.EditEditor();
			stack.AddConnection(first * second);
		}

		/// <summary>
		/// Negative input is clamped to 0, and the root is rounded to float precision before it is
		/// pushed.
		/// </summary>
		void Sqrt(PluginCollection stack)
		{
			double value = stack.EditEditor();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.AddConnection((float)System.Math.Sqrt(value));
		}

		void Drop(PluginCollection stack)
		{
			double value = stack.EditEditor();
		}

		void Exch(PluginCollection stack)
		{
			double second = stack.EditEditor();
			double first = stack.EditEditor();
			stack.AddConnection(second);
			stack.AddConnection(first);
		}

		/// <summary>
		/// Copies the value index places below the top. An out-of-range or negative index becomes
		/// 0, which duplicates the top. With 5 values and index 1, stack[3] is pushed.
		/// </summary>
		void Index(PluginCollection stack)
		{
			int index = (int)stack.EditEditor();
			if ((index < 0) || (index >= stack.ListTreeNode))
			{
				index = 0;
			}
			stack.AddConnection(stack[(stack.ListTreeNode - index) - 1]);
		}

		/// <summary>
		/// Both operands are always consumed, and the rotation runs only for a positive count; a
		/// zero or negative count leaves the stack otherwise unchanged.
		/// </summary>
		void Roll(PluginCollection stack)
		{
			int shift = (int)stack.EditEditor();
			int count = (int)stack.EditEditor();
			if (count > 0)
			{
				stack.SearchAspect(count, shift);
			}
		}

		void Dup(PluginCollection stack)
		{
			stack.AddConnection(stack.CleanEditor());
		}
    }
}
