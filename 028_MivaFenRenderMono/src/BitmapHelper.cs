/*
 * Interprets a glyph's charstring bytes and replays its drawing operators onto an
 * ExtensibleGraphicPath, producing a GlyphDefinition. RebuildTextFile fetches the glyph's bytes
 * from the VectorSerializer, resets the per-glyph fields and runs ExecuteCharString.
 * ExecuteCharString decodes numbers into a local OptionsInfo context and sends each operator byte
 * to a helper. The helper takes its operands from that context and calls path methods. Subroutine
 * calls and seac compositions re-enter ExecuteCharString with the same contexts, path and
 * active-subroutine map. Flex points, the seac depth and the active subroutines live in fields
 * that are reset at the start of each glyph, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class BitmapHelper
	{
		/// <summary>
		/// Subroutine indices currently executing, keyed and valued by the same index. CallSubr
		/// adds an index before running it and removes it afterwards, so a subroutine that calls
		/// itself, directly or through others, is skipped instead of recursing forever.
		/// </summary>
		private Dictionary<int, int> _ActiveSubrs;
		
		/// <summary>
		/// Nesting count of seac compositions, raised on entry to Seac and lowered on its normal
		/// exit; RebuildTextFile sets it back to zero for each glyph.
		/// </summary>
		private int _SeacDepth;
		
		private byte[] _Stack;
		
		/// <summary>
		/// Supplies the glyph charstrings (PrintDockingPane), the subroutine bytes
		/// (DisableNetwork), the seac component charstrings (JoinClient) and the ExitPackage
		/// divisor used in the final scaling.
		/// </summary>
		private VectorSerializer _VectorSerializer;
		
		/// <summary>
		/// Slots written by Put and read by Get; indices outside 0 to 63 are ignored by both.
		/// </summary>
		private double[] _StackFloat;
		
		/// <summary>
		/// True between other-subroutine 1 and other-subroutine 0; while it is set, the moveto
		/// operators record their deltas in _PointBuffer instead of moving the path.
		/// </summary>
		private bool isFlex;
		
		/// <summary>
		/// Holds the seven relative points of one flex sequence; _PointBufferPos is the slot the
		/// next moveto writes, and other-subroutine 2 advances it.
		/// </summary>
		private PdfPoint[] _PointBuffer;
		
		private int _PointBufferPos;
		
		
		internal BitmapHelper(VectorSerializer p_VectorSerializer)
		{
			_VectorSerializer = p_VectorSerializer;

			_Stack = new byte[32];
			_StackFloat = new double[64];
			_PointBuffer = new PdfPoint[7];
			
			_ActiveSubrs = new Dictionary<int, int>();
		}
		
		
		#region Misc
		
		/// <summary>
		/// Returns an empty GlyphDefinition when the glyph id is 256 or above, or when no
		/// charstring exists for the id; otherwise the definition holds one saved path.
		/// </summary>
		internal GlyphDefinition RebuildTextFile(int glyphId, ExtensibleGraphicPath newGraphicsPath)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			if (glyphId >= 256)
				return glyphDefinition;
			
			byte[] type2CharStringSet = _VectorSerializer.PrintDockingPane(glyphId);
			if (type2CharStringSet != null)
			{
				// These fields survive between calls, so a previous glyph's active subroutines,
				// seac depth or unfinished flex must be cleared before a new glyph is interpreted.
				_ActiveSubrs.Clear();
				_SeacDepth = 0;
				isFlex = false;
				_PointBufferPos = 0;
				
				newGraphicsPath.PublishFunction();
				
				// A fresh pair of contexts for each glyph. Decoded numbers and operator results go
				// to the local one. Values produced by CallOtherSubr go to the global one until
				// Pop moves them across.
				OptionsInfo localExecContext = new OptionsInfo();
				OptionsInfo globalExecContext = new OptionsInfo();
				
				ExecuteCharString(type2CharStringSet, 0, localExecContext, globalExecContext, newGraphicsPath, _ActiveSubrs);
				
				// The matrix has 1 / ExitPackage on both diagonal entries and no translation. It
				// is applied only after the whole charstring has run, so seac components and
				// subroutine output are scaled together with the rest.
				PdfMatrix m = new PdfMatrix(1 / _VectorSerializer.ExitPackage, 0, 0, 1 / _VectorSerializer.ExitPackage, 0, 0);
				newGraphicsPath.RebuildTextFile(m);
				
				glyphDefinition.ShowConfig.Add(newGraphicsPath.SavePath());
			}
	
			return glyphDefinition;
		}
		
		
		/// <summary>
		/// Walks the bytes once from the start. Byte 28 and bytes 32 to 255 encode numbers; every
		/// other byte selects an operator. Nested calls from CallSubr and Seac share the contexts,
		/// the path and activeSubrs, so values left by a subroutine are visible to its caller.
		/// </summary>
		private void ExecuteCharString(byte[] type2CharString, int type2CharStringIndex, OptionsInfo localExecContext, OptionsInfo globalExecContext, ExtensibleGraphicPath newGraphicsPath, Dictionary<int, int> activeSubrs)
		{
			bool clearStack = true;
			int b0 = 0;
			double f;
			
			for (int t2cPos = 0; t2cPos < type2CharString.Length; t2cPos++)
			{
				b0 = type2CharString[t2cPos];

				// One-byte number with value b0 - 139: byte 32 gives -107, 139 gives 0 and 246
				// gives 107.
				if (b0 >= 32 && b0 <= 246)
				{
					f = b0 - 139;
					localExecContext.ChangePlugin(f);
				}
				else if (b0 >= 247 && b0 <= 250)
				{
					// Two-byte positive number (b0 - 247) * 256 + b1 + 108: bytes 247,0 give 108
					// and 250,255 give 1131. If the second byte is missing, BatchBuildActivity is
					// called and this byte array is abandoned.
					if (t2cPos + 1 < type2CharString.Length)
					{
						int b1 = type2CharString[t2cPos + 1];
						f = (b0 - 247) * 256 + b1 + 108;
						localExecContext.ChangePlugin(f);
						t2cPos++;
						continue;
					}
					
					localExecContext.BatchBuildActivity();
					return;
				}
				else if (b0 >= 251 && b0 <= 254)
				{
					if (t2cPos + 1 < type2CharString.Length)
					{
						int b1 = type2CharString[t2cPos + 1];
						
						// Two-byte negative number -(b0 - 251) * 256 - b1 - 108: bytes 251,0 give
						// -108 and 254,255 give -1131.
						f = -(b0 - 251) * 256 - b1 - 108;
						localExecContext.ChangePlugin(f);
						t2cPos++;
						continue;
					}
					
					localExecContext.BatchBuildActivity();
					return;
				}
				else
				{
					switch(b0)
					{
						// Reserved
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
							// Reserved codes are skipped without touching the context.
							break;

						// 5 byte integer
						case 255 :
							if (t2cPos + 4 < type2CharString.Length)
	                        {
	                            // The four following bytes form a big-endian 32-bit integer, so 00
	                            // 01 00 00 gives 65536, and a first byte of 0x80 or more makes the
	                            // value negative. When fewer than four bytes follow,
	                            // BatchBuildActivity is called and the loop goes on with the next
	                            // byte, decoding the leftover bytes as new tokens.
	                            f = (type2CharString[t2cPos + 1] << 24) + (type2CharString[t2cPos + 2] << 16) + (type2CharString[t2cPos + 3] << 8) + type2CharString[t2cPos + 4];
	                        }
	                        else
	                        {
	                            localExecContext.BatchBuildActivity();
	                            break;
	                        }

	                        localExecContext.ChangePlugin(f);
	                        t2cPos += 4;

	                        break;

						// 3 byte integer
						case 28 :
							if (t2cPos + 2 < type2CharString.Length)
	                        {
	                            // The two bytes are combined big-endian and cast to short so the
	                            // value is signed: FF 38 gives -200 and 00 64 gives 100. A short
	                            // tail is handled as in the five-byte case.
	                            f = (short)((type2CharString[t2cPos + 1] << 8) + type2CharString[t2cPos + 2]);
	                        }
	                        else
	                        {
	                            localExecContext.BatchBuildActivity();
	                            break;
	                        }

	                        localExecContext.ChangePlugin(f);
	                        t2cPos += 2;

	                        break;
	                        
						// hstem
						case 1:
	                        HStem(localExecContext);
	                        break;
	                        
	                    // vstem
	                    case 3:
	                        VStem(localExecContext);
	                        break;
	                        
	                    // vmoveto
	                    case 4:
	                        VMoveTo(localExecContext, newGraphicsPath, ref clearStack);
	                        break;
	                        
	                    // rlineto
	                    case 5:
	                        RLineTo(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // hlineto
	                    case 6:
	                        HLineTo(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // vlineto
	                    case 7:
	                        VLineTo(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // rrcurveto
	                    case 8:
	                        RRCurveTo(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // closepath
	                    case 9:
	                        ClosePath(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // callsubr
	                    case 10:
	                        // CallSubr takes the subroutine index from the context itself; the
	                        // subroutine's bytes run in a nested ExecuteCharString on the same
	                        // contexts and path.
	                        CallSubr(type2CharStringIndex, localExecContext, globalExecContext, newGraphicsPath, activeSubrs);
	                        break;
	                        
	                    // return
	                    case 11:
	                        // Return has no effect: a nested ExecuteCharString ends when the
	                        // subroutine's bytes run out, and any bytes after this one are still
	                        // interpreted.
	                        Return();
	                        break;
	                        
	                    // Escape code, here start the 2 bytes operators
	                    case 12:
	                        if (t2cPos + 1 < type2CharString.Length)
	                        {
	                            // The second byte selects the two-byte operator. Values not listed
	                            // have no effect, but the byte is still consumed by the t2cPos++
	                            // below.
	                            switch (type2CharString[t2cPos + 1])
	                            {
	                                // vstem3
	                                case 1:
	                                    VStem3(localExecContext);
	                                    break;
	                                // hstem3
	                                case 2:
	                                    HStem3(localExecContext);
	                                    break;
	                                // seac
	                                case 6:
	                                    Seac(localExecContext, globalExecContext, newGraphicsPath, activeSubrs);
	                                    break;
	                                // sbw
	                                case 7:
	                                    Sbw(localExecContext, newGraphicsPath);
	                                    break;
	                                // div
	                                case 12:
	                                    Div(localExecContext);
	                                    break;
	                                // callothersubr
	                                case 16:
	                                    CallOtherSubr(localExecContext, globalExecContext, newGraphicsPath);
	                                    break;
	                                // pop
	                                case 17:
	                                    Pop(localExecContext, globalExecContext);
	                                    break;
	                                // setcurrentpoint
	                                case 33:
	                                    SetCurrentPoint(localExecContext, newGraphicsPath);
	                                    break;
	                            }
	                            
	                            t2cPos++;
	                            break;
	                        }
							
							// An escape byte with nothing after it is the last byte, so the loop
							// ends after BatchBuildActivity.
							localExecContext.BatchBuildActivity();
	                        break;
	                        
	                    // hsbw
	                    case 13:
	                        Hsbw(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // endchar
	                    case 14:
	                        EndChar(localExecContext, newGraphicsPath);
	                        break;
	                        
	                    // handled as hstem
	                    case 18:
	                        HStem(localExecContext);
	                        break;
						
                    // rmoveto
                    case 21:
                        RMoveTo(localExecContext, newGraphicsPath, ref clearStack);
                        break;
                    // hmoveto
                    case 22:
                        HMoveTo(localExecContext, newGraphicsPath, ref clearStack);
                        break;
                    
                    // vhcurveto
                    case 30:
                        VHCurveTo(localExecContext, newGraphicsPath);
                        break;
                    // hvcurveto
                    case 31:
                        HVCurveTo(localExecContext, newGraphicsPath);
                        break;
					}
				}
			}
		}
		
		#endregion
		
		
		#region hinting functions
		
		
		/// <summary>
		/// Stem hints only consume their operands. Two values are taken, nothing reaches the path,
		/// and BatchBuildActivity follows.
		/// </summary>
		private void HStem(OptionsInfo localExecContext)
		{
			double dy = localExecContext.Delete();
			
			double y = localExecContext.Delete();
			
			localExecContext.BatchBuildActivity();
		}
		
		
		/// <summary>
		/// Takes six values; none of them affects the drawing.
		/// </summary>
		private void HStem3(OptionsInfo localExecContext)
		{
			double dy2 = localExecContext.Delete();
			double y2 = localExecContext.Delete();
			double dy1 = localExecContext.Delete();
			double y1 = localExecContext.Delete();
			localExecContext.Delete();
			double y0 = localExecContext.Delete();

			localExecContext.BatchBuildActivity();
		}
		
		
		private void VStem(OptionsInfo localExecContext)
		{
			double dx = localExecContext.Delete();
			localExecContext.Delete();
			
			localExecContext.BatchBuildActivity();
		}
		
		
		private void VStem3(OptionsInfo localExecContext)
		{
			double dx2 = localExecContext.Delete();
			double x2 = localExecContext.Delete();
			double dx1 = localExecContext.Delete();
			double x1 = localExecContext.Delete();
			localExecContext.Delete();
			double x0 = localExecContext.Delete();

			localExecContext.BatchBuildActivity();
		}
		
		
		/// <summary>
		/// Returns one mask byte per eight hints, rounded up: 8 hints give 1, 9 give 2 and 0 give
		/// 0. If the context holds values, they go through VStem first.
		/// </summary>
		private int CountHintMaskBytes(OptionsInfo localExecContext, ref int hintCount, ref bool flexHint)
		{
			int stemCount = 0;

			if (localExecContext.OpenToolbar > 0)
			{
				VStem(localExecContext);
			}

			if (hintCount > 0)
			{
				stemCount = (hintCount - 1) / 8 + 1;
			}

			localExecContext.BatchBuildActivity();

			return stemCount;
		}
		
		
		/// <summary>
		/// Same computation as CountHintMaskBytes; for example, 17 hints give 3 bytes.
		/// </summary>
		private int CountCounterMaskBytes(OptionsInfo localExecContext, ref int hintCount, ref bool flexHint)
		{
			int stemCount = 0;

			if (localExecContext.OpenToolbar > 0)
			{
				VStem(localExecContext);
			}

			if (hintCount > 0)
			{
				stemCount = (hintCount - 1) / 8 + 1;
			}

			localExecContext.BatchBuildActivity();

			return stemCount;
		}
		
		
		/// <summary>
		/// Takes two values and makes no call on the path.
		/// </summary>
		private void SetCurrentPoint(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double y = localExecContext.Delete();
			localExecContext.Delete();
			
			localExecContext.BatchBuildActivity();
		}
		
		
		/// <summary>
		/// Operands come out last first, so wx is taken before sbx. Only the side bearing is passed
		/// on, as ToggleReference(sbx, 0).
		/// </summary>
		private void Hsbw(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double wx = localExecContext.Delete();
			double sbx = localExecContext.Delete();
			
			newGraphicsPath.ToggleReference(sbx, 0);
			
			localExecContext.BatchBuildActivity();
		}
		
		
		/// <summary>
		/// Takes wy, wx, sby and sbx in that order and hands the side-bearing point to
		/// ToggleReference; the widths play no part in the drawing.
		/// </summary>
		private void Sbw(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double wy = localExecContext.Delete();
			double wx = localExecContext.Delete();
			double sby = localExecContext.Delete();
			double sbx = localExecContext.Delete();
			
			newGraphicsPath.ToggleReference(sbx, sby);
			
			localExecContext.BatchBuildActivity();
		}
		
		#endregion
		
		
		#region Execution functions
		
		
		/// <summary>
		/// Takes dy before dx, the reverse of their order in the charstring. During flex the delta
		/// is stored in the current buffer slot, but only while _PointBufferPos is 0 to 6;
		/// otherwise the path moves by AttachDevice.
		/// </summary>
		private void RMoveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath, ref bool clearStack)
		{
			double dy = localExecContext.Delete();
			double dx = localExecContext.Delete();

			if (isFlex && _PointBufferPos >= 0 && _PointBufferPos < _PointBuffer.Length)
			{
				_PointBuffer[_PointBufferPos] = new PdfPoint();
				_PointBuffer[_PointBufferPos].X = dx;
				_PointBuffer[_PointBufferPos].Y = dy;
			}
			else
			{
				newGraphicsPath.AttachDevice(dx, dy);
			}

			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Same as RMoveTo with dy fixed at 0.
		/// </summary>
		private void HMoveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath, ref bool clearStack)
		{
			double dx = localExecContext.Delete();

			if (isFlex && _PointBufferPos >= 0 && _PointBufferPos < _PointBuffer.Length)
			{
				_PointBuffer[_PointBufferPos] = new PdfPoint();
				_PointBuffer[_PointBufferPos].X = (float)dx;
				_PointBuffer[_PointBufferPos].Y = 0;
			}
			else
			{
				newGraphicsPath.AttachDevice(dx, 0);
			}

			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Same as RMoveTo with dx fixed at 0.
		/// </summary>
		private void VMoveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath, ref bool clearStack)
		{
			double dy = localExecContext.Delete();

			if (isFlex && _PointBufferPos >= 0 && _PointBufferPos < _PointBuffer.Length)
			{
				_PointBuffer[_PointBufferPos] = new PdfPoint();
				_PointBuffer[_PointBufferPos].X = 0;
				_PointBuffer[_PointBufferPos].Y = dy;
			}
			else
			{
				newGraphicsPath.AttachDevice(0, dy);
			}

			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Operands come out dy first, then dx; CleanStore draws the relative line.
		/// </summary>
		private void RLineTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dy = localExecContext.Delete();
			double dx = localExecContext.Delete();

			newGraphicsPath.CleanStore(dx, dy);

			localExecContext.BatchBuildActivity();
		}
		
		private void HLineTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx = localExecContext.Delete();

			newGraphicsPath.CleanStore(dx, 0);

			localExecContext.BatchBuildActivity();
		}
		
		private void VLineTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dy = localExecContext.Delete();

			newGraphicsPath.CleanStore(0, dy);
		}
		
		/// <summary>
		/// The six operands come out in reverse, dy3 first, and are passed to RebuildPackage in
		/// charstring order as three relative point deltas.
		/// </summary>
		private void RRCurveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dy3 = localExecContext.Delete();
			double dx3 = localExecContext.Delete();
			double dy2 = localExecContext.Delete();
			double dx2 = localExecContext.Delete();
			double dy1 = localExecContext.Delete();
			double dx1 = localExecContext.Delete();

			newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, dy3);

			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Reads its operands with RebuildTextFile rather than Delete. While eight or more values
		/// remain, six of them form a curve; the last two form a line. With 14 values the count
		/// goes 14, 8, 2: two curves, then one line.
		/// </summary>
		private void RCurveLine(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dxd, dyd;
			
			while (localExecContext.OpenToolbar >= 8)
			{
				double dxa = localExecContext.RebuildTextFile();
				double dya = localExecContext.RebuildTextFile();
				double dxb = localExecContext.RebuildTextFile();
				double dyb = localExecContext.RebuildTextFile();
				double dxc = localExecContext.RebuildTextFile();
				double dyc = localExecContext.RebuildTextFile();
				
				newGraphicsPath.RebuildPackage(dxa, dya, dxb, dyb, dxc, dyc);
			}
			
			dxd = localExecContext.RebuildTextFile();
			dyd = localExecContext.RebuildTextFile();
			
			newGraphicsPath.CleanStore(dxd, dyd);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Mirror of RCurveLine: while eight or more values remain, two of them form a line, and
		/// the last six form a curve. With 10 values the count goes 10, 8, 6: two lines, then a
		/// curve.
		/// </summary>
		private void RLineCurve(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dxb, dyb, dxc, dyc, dxd, dyd;
			
			while (localExecContext.OpenToolbar >= 8)
			{
				double dxa = localExecContext.RebuildTextFile();
				double dya = localExecContext.RebuildTextFile();
				
				newGraphicsPath.CleanStore(dxa, dya);
			}
			
			dxb = localExecContext.RebuildTextFile();
			dyb = localExecContext.RebuildTextFile();
			dxc = localExecContext.RebuildTextFile();
			dyc = localExecContext.RebuildTextFile();
			dxd = localExecContext.RebuildTextFile();
			dyd = localExecContext.RebuildTextFile();
			
			newGraphicsPath.RebuildPackage(dxb, dyb, dxc, dyc, dxd, dyd);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// An odd count means the first value is the x delta for the first curve only. After that,
		/// every four values give a curve whose final dx is 0. With 9 values: dx1, then two curves,
		/// and only the first curve uses dx1.
		/// </summary>
		private void VVCurveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx1 = 0;
			
			if (localExecContext.OpenToolbar % 2 == 1)
			{
				dx1 = localExecContext.RebuildTextFile();
			}
			
			while (localExecContext.OpenToolbar >= 4)
			{
				double dya = localExecContext.RebuildTextFile();
				double dxb = localExecContext.RebuildTextFile();
				double dyb = localExecContext.RebuildTextFile();
				double dyc = localExecContext.RebuildTextFile();
				
				newGraphicsPath.RebuildPackage(dx1, dya, dxb, dyb, 0, dyc);
				dx1 = 0;
			}
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Horizontal counterpart of VVCurveTo: an optional leading dy1 for the first curve, then
		/// groups of four values with the end point's dy fixed at 0.
		/// </summary>
		private void HHCurveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dy1 = 0;
			
			if (localExecContext.OpenToolbar % 2 == 1)
			{
				dy1 = localExecContext.RebuildTextFile();
			}
			
			while (localExecContext.OpenToolbar >= 4)
			{
				double dxa = localExecContext.RebuildTextFile();
				double dxb = localExecContext.RebuildTextFile();
				double dyb = localExecContext.RebuildTextFile();
				double dxc = localExecContext.RebuildTextFile();
				
				newGraphicsPath.RebuildPackage(dxa, dy1, dxb, dyb, dxc, 0);
				dy1 = 0;
			}
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Takes four values, last first, and draws one curve that leaves vertically (first dx 0)
		/// and arrives horizontally (last dy 0).
		/// </summary>
		private void VHCurveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx3 = localExecContext.Delete();
			double dy2 = localExecContext.Delete();
			double dx2 = localExecContext.Delete();
			double dy1 = localExecContext.Delete();
		
			newGraphicsPath.RebuildPackage(0, dy1, dx2, dy2, dx3, 0);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Opposite of VHCurveTo: the curve leaves horizontally (first dy 0) and arrives vertically
		/// (last dx 0).
		/// </summary>
		private void HVCurveTo(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dy3 = localExecContext.Delete();
			double dy2 = localExecContext.Delete();
			double dx2 = localExecContext.Delete();
			double dx1 = localExecContext.Delete();
			
			newGraphicsPath.RebuildPackage(dx1, 0, dx2, dy2, 0, dy3);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Reads twelve values and draws them as two consecutive curves of six deltas each.
		/// </summary>
		private void Flex(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx1 = localExecContext.RebuildTextFile();
			double dy1 = localExecContext.RebuildTextFile();
			double dx2 = localExecContext.RebuildTextFile();
			double dy2 = localExecContext.RebuildTextFile();
			double dx3 = localExecContext.RebuildTextFile();
			double dy3 = localExecContext.RebuildTextFile();
			
			newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, dy3);
			
			dx1 = localExecContext.RebuildTextFile();
			dy1 = localExecContext.RebuildTextFile();
			dx2 = localExecContext.RebuildTextFile();
			dy2 = localExecContext.RebuildTextFile();
			dx3 = localExecContext.RebuildTextFile();
			dy3 = localExecContext.RebuildTextFile();
			
			newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, dy3);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Seven values give two curves. The only y movement is dy2 in the first curve's middle
		/// delta, so the pair ends dy2 away from its starting y.
		/// </summary>
		private void HFlex(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx1 = localExecContext.RebuildTextFile();
			double dx2 = localExecContext.RebuildTextFile();
			double dy2 = localExecContext.RebuildTextFile();
			double dx3 = localExecContext.RebuildTextFile();
			double dx4 = localExecContext.RebuildTextFile();
			double dx5 = localExecContext.RebuildTextFile();
			double dx6 = localExecContext.RebuildTextFile();

			newGraphicsPath.RebuildPackage(dx1, 0, dx2, dy2, dx3, 0);
			newGraphicsPath.RebuildPackage(dx4, 0, dx5, 0, dx6, 0);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Eleven values: five delta pairs, then one final distance dle. The five pairs are summed
		/// to choose its direction. If |dxf| &gt; |dyf|, dle becomes the end point's x delta;
		/// otherwise it becomes the y delta. Sums of dx 100 and dy 10 put dle on x, and a tie puts
		/// it on y.
		/// </summary>
		private void Flex1(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dxa = localExecContext.RebuildTextFile();
			double dya = localExecContext.RebuildTextFile();
			double dxb = localExecContext.RebuildTextFile();
			double dyb = localExecContext.RebuildTextFile();
			double dxc = localExecContext.RebuildTextFile();
			double dyc = localExecContext.RebuildTextFile();
			double dxd = localExecContext.RebuildTextFile();
			double dyd = localExecContext.RebuildTextFile();
			double dxe = localExecContext.RebuildTextFile();
			double dye = localExecContext.RebuildTextFile();
			
			double dxf = dxa + dxb + dxc + dxd + dxe;
			double dyf = dya + dyb + dyc + dyd + dye;
			
			double dle = localExecContext.RebuildTextFile();
			double dlx = 0;
			double dly = 0;
			
			if (Math.Abs(dxf) > Math.Abs(dyf))
			{
				dlx = dle;
			}
			else
			{
				dly = dle;
			}
			
			newGraphicsPath.RebuildPackage(dxa, dya, dxb, dyb, dxc, dyc);
			newGraphicsPath.RebuildPackage(dxd, dyd, dxe, dye, dlx, dly);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// Nine values. The y delta is zero at the first curve's end and in the second curve's
		/// first and last deltas, so vertical movement comes only from dy1, dy2 and dy5.
		/// </summary>
		private void HFlex1(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			double dx1 = localExecContext.RebuildTextFile();
			double dy1 = localExecContext.RebuildTextFile();
			double dx2 = localExecContext.RebuildTextFile();
			double dy2 = localExecContext.RebuildTextFile();
			double dx3 = localExecContext.RebuildTextFile();
			double dx4 = localExecContext.RebuildTextFile();
			double dx5 = localExecContext.RebuildTextFile();
			double dy5 = localExecContext.RebuildTextFile();
			double dx6 = localExecContext.RebuildTextFile();

			newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, 0);
			newGraphicsPath.RebuildPackage(dx4, 0, dx5, dy5, dx6, 0);
			
			localExecContext.BatchBuildActivity();
		}
		
		/// <summary>
		/// closepath and endchar both end in RegisterMethod on the path and leave the context
		/// untouched.
		/// </summary>
		private void ClosePath(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			newGraphicsPath.RegisterMethod();
		}
		
		private void EndChar(OptionsInfo localExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			newGraphicsPath.RegisterMethod();
		}
		
		/// <summary>
		/// Draws a composite. The base glyph's charstring runs first, DeployNetwork receives adx
		/// and ady, and then the accent's charstring runs on the same path. Once the nesting count
		/// reaches 8, the call returns without drawing. If either component is missing, nothing is
		/// drawn.
		/// </summary>
		private void Seac(OptionsInfo localExecContext, OptionsInfo globalExecContext, ExtensibleGraphicPath newGraphicsPath, Dictionary<int, int> activeSubrs)
		{
			_SeacDepth++;
			if (_SeacDepth >= 8)
			{
				return;
			}
			
			byte[] accentCharString, baseCharString;
			double adx, ady;
			
			ReadSeacArguments(localExecContext, out accentCharString, out baseCharString, out adx, out ady);
			
			if (accentCharString != null && baseCharString != null)
			{
				ExecuteCharString(baseCharString, 0, localExecContext, globalExecContext, newGraphicsPath, activeSubrs);
				newGraphicsPath.DeployNetwork(adx, ady);
				ExecuteCharString(accentCharString, 0, localExecContext, globalExecContext, newGraphicsPath, activeSubrs);
			}
			
			_SeacDepth--;
		}
		
		/// <summary>
		/// Needs at least four values. Extra leading values are removed with RebuildTextFile until
		/// four remain, and those are read as adx, ady, bchar and achar; with five values, the
		/// first one is dropped. Both codes are truncated to int before JoinClient looks them up.
		/// With fewer than four values, both charstrings stay null and the offsets stay zero.
		/// </summary>
		private void ReadSeacArguments(OptionsInfo localExecContext, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
		{
			int achar = 0;
			int bchar = 0;
			
			adx = ady = 0;
			accentCharString = baseCharString = null;
			
			if (localExecContext.OpenToolbar >= 4)
			{
				while (localExecContext.OpenToolbar >= 5)
				{
					localExecContext.RebuildTextFile();
				}
				
				adx = localExecContext.RebuildTextFile();
				ady = localExecContext.RebuildTextFile();
				bchar = (int)localExecContext.RebuildTextFile();
				achar = (int)localExecContext.RebuildTextFile();
				
				baseCharString = _VectorSerializer.JoinClient(bchar);
				accentCharString = _VectorSerializer.JoinClient(achar);
			}
		}
		
		private void Return()
		{
		}
		
		/// <summary>
		/// The index is always taken from the context, even when the call is skipped because the
		/// index is already active. Removing the index after the nested run lets the same
		/// subroutine be called again later in sequence. A subroutine with no bytes is skipped.
		/// </summary>
		private void CallSubr(int type2CharStringIndex, OptionsInfo localExecContext, OptionsInfo globalExecContext, ExtensibleGraphicPath newGraphicsPath, Dictionary<int, int> activeSubrs)
		{
			int subrIndex = (int)localExecContext.Delete();
			
			if (activeSubrs.ContainsKey(subrIndex))
			{
				return;
			}
			
			activeSubrs[subrIndex] = subrIndex;
			
			byte[] subrCharString = _VectorSerializer.DisableNetwork(subrIndex);
			if (subrCharString != null)
			{
				ExecuteCharString(subrCharString, type2CharStringIndex, localExecContext, globalExecContext, newGraphicsPath, activeSubrs);
			}
			
			activeSubrs.Remove(subrIndex);
		}
		
		/// <summary>
		/// Takes the other-subroutine number, then an argument count; the count does not decide how
		/// many further values are taken. Numbers other than 0 to 3 do nothing more.
		/// </summary>
		private void CallOtherSubr(OptionsInfo localExecContext, OptionsInfo globalExecContext, ExtensibleGraphicPath newGraphicsPath)
		{
			int otherSubr = (int)localExecContext.Delete();
			double argCount = localExecContext.Delete();
			
			switch (otherSubr)
			{
				// end of flex
				case 0:
					int y = (int)localExecContext.Delete();
					int x = (int)localExecContext.Delete();
					localExecContext.Delete();
					
					// Seven recorded points are needed: after the flex start, seven pairs of
					// moveto and other-subroutine 2 leave _PointBufferPos at 7. The first point is
					// added to the second to form the first control delta, points 2 and 3 complete
					// the first curve, and points 4 to 6 form the second. Any other count draws
					// nothing.
					if (_PointBufferPos == 7)
					{
						double refX = _PointBuffer[0].X;
						double refY = _PointBuffer[0].Y;
						
						double dx1 = refX + _PointBuffer[1].X;
						double dy1 = refY + _PointBuffer[1].Y;
						double dx2 = _PointBuffer[2].X;
						double dy2 = _PointBuffer[2].Y;
						double dx3 = _PointBuffer[3].X;
						double dy3 = _PointBuffer[3].Y;
						
						newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, dy3);
						
						dx1 = _PointBuffer[4].X;
						dy1 = _PointBuffer[4].Y;
						dx2 = _PointBuffer[5].X;
						dy2 = _PointBuffer[5].Y;
						dx3 = _PointBuffer[6].X;
						dy3 = _PointBuffer[6].Y;
						
						newGraphicsPath.RebuildPackage(dx1, dy1, dx2, dy2, dx3, dy3);
					}
					
					// The flex state is cleared whether or not curves were drawn. The y and x
					// taken above go to the global context for later pop operators.
					isFlex = false;
					_PointBufferPos = 0;
					
					globalExecContext.ChangePlugin(y);
					globalExecContext.ChangePlugin(x);
					break;
					
				// start of flex
				case 1:
					isFlex = true;
					_PointBufferPos = 0;
					break;
					
				// add flex point
				case 2:
					// Advances to the next slot; once past slot 6, further moveto operators bypass
					// the buffer and move the path.
					_PointBufferPos++;
					break;
					
				// hint replacement
				case 3:
					// Hint replacement only leaves the value 3 in the global context for a
					// following pop.
					globalExecContext.ChangePlugin(3);
					break;
			}
		}

		#endregion
		
		
		#region Stack process
		
		/// <summary>
		/// Moves one value from the global context into the local one; when the global context is
		/// empty, 0 is given to the local context instead.
		/// </summary>
		private void Pop(OptionsInfo localExecContext, OptionsInfo globalExecContext)
		{
			if (globalExecContext.OpenToolbar > 0)
			{
				double val = globalExecContext.Delete();
				localExecContext.ChangePlugin(val);
				return;
			}
			
			localExecContext.ChangePlugin(0);
		}
		
		/// <summary>
		/// And, Or, Not and Eq yield 1 for true and 0 for false, treating any nonzero value as
		/// true; for example, 3 and 0 gives 0, while 3 or 0 gives 1.
		/// </summary>
		private void And(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			if (localExecContext.Delete() != 0 && v2 != 0)
			{
				localExecContext.ChangePlugin(1);
			}
			else
			{
				localExecContext.ChangePlugin(0);
			}
		}
		
		private void Or(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			if (localExecContext.Delete() != 0 || v2 != 0)
			{
				localExecContext.ChangePlugin(1);
			}
			else
			{
				localExecContext.ChangePlugin(0);
			}
		}
		
		private void Not(OptionsInfo localExecContext)
		{
			if (localExecContext.Delete() != 0)
			{
				localExecContext.ChangePlugin(0);
			}
			else
			{
				localExecContext.ChangePlugin(1);
			}
		}
		
		private void Eq(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			if (localExecContext.Delete() == v2)
			{
				localExecContext.ChangePlugin(1);
			}
			else
			{
				localExecContext.ChangePlugin(0);
			}
		}
		
		/// <summary>
		/// Chooses s1 when v1 &lt;= v2, else s2: with s1 = 10, s2 = 20, v1 = 2 and v2 = 5, the
		/// result is 10.
		/// </summary>
		private void IfElse(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			double v1 = localExecContext.Delete();
			double s2 = localExecContext.Delete();
			double s1 = localExecContext.Delete();
			
			if (v1 <= v2)
			{
				localExecContext.ChangePlugin(s1);
			}
			else
			{
				localExecContext.ChangePlugin(s2);
			}
		}
		
		/// <summary>
		/// Takes an index, then a value. The index is truncated to int, and the value is stored
		/// only when the index is 0 to 63.
		/// </summary>
		private void Put(OptionsInfo localExecContext)
		{
			int i = (int)localExecContext.Delete();
			
			double val = localExecContext.Delete();

			if (i >= 0 && i < _StackFloat.Length)
			{
				_StackFloat[i] = val;
			}
		}
		
		/// <summary>
		/// An index outside 0 to 63 yields no value, so the context ends with one value fewer than
		/// it would after a valid Get.
		/// </summary>
		private void Get(OptionsInfo localExecContext)
		{
			int i = (int)localExecContext.Delete();
			if (i >= 0)
			{
				if (i < _StackFloat.Length)
				{
					localExecContext.ChangePlugin(_StackFloat[i]);
				}
			}
		}
		
		private void Abs(OptionsInfo localExecContext)
		{
			double v1 = localExecContext.Delete();
			localExecContext.ChangePlugin(Math.Abs(v1));
		}
		
		private void Add(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			double v1 = localExecContext.Delete();
			localExecContext.ChangePlugin(v1 + v2);
		}
		
		private void Sub(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			double v1 = localExecContext.Delete();
			localExecContext.ChangePlugin(v1 - v2);
		}
		
		/// <summary>
		/// Division by zero gives 0 instead of infinity; 10 and 4 give 2.5.
		/// </summary>
		private void Div(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			double v1 = localExecContext.Delete();
			if (v2 == 0)
			{
				localExecContext.ChangePlugin(0);
			}
			else
			{
				localExecContext.ChangePlugin(v1 / v2);
			}
		}
		
		private void Neg(OptionsInfo localExecContext)
		{
			double v1 = localExecContext.Delete();
			localExecContext.ChangePlugin(-v1);
		}
		
		/// <summary>
		/// A new Random is created on each call. The float-rounded result lies in [0, 1], and 0 is
		/// replaced by 1, giving (0, 1].
		/// </summary>
		private void RandomOperand(OptionsInfo localExecContext)
		{
			Random rnd = new Random();
			double v = (float)rnd.NextDouble();
			// range exclusive 0 < v <= 1
			if (v == 0) v = 1;
			localExecContext.ChangePlugin(v);
		}
		
		private void Mul(OptionsInfo localExecContext)
		{
			double v2 = localExecContext.Delete();
			double v1 = localExecContext.Delete();
			localExecContext.ChangePlugin(v1 * v2);
		}
		
		/// <summary>
		/// Negative input is clamped to 0, so -4 gives 0, and the root is rounded to float
		/// precision.
		/// </summary>
		private void Sqrt(OptionsInfo localExecContext)
		{
			double v1 = localExecContext.Delete();
			if (v1 < 0)
			{
				v1 = 0;
			}
			localExecContext.ChangePlugin((float)Math.Sqrt(v1));
		}
		
		private void Drop(OptionsInfo localExecContext)
		{
			double v1 = localExecContext.Delete();
		}
		
		private void Exch(OptionsInfo localExecContext)
		{
			double v1 = localExecContext.Delete();
			double v2 = localExecContext.Delete();
			
			localExecContext.ChangePlugin(v1);
			localExecContext.ChangePlugin(v2);
		}
		
		/// <summary>
		/// An index below 0, or not below the value count, falls back to 0, which copies the top
		/// value. With three values and i = 1, the value at position 3 - 1 - 1 = 1 is copied.
		/// </summary>
		private void Index(OptionsInfo localExecContext)
		{
			int i = (int)localExecContext.Delete();

			if (i < 0 || i >= localExecContext.OpenToolbar)
			{
				// cannot index the stack
				i = 0;
			}

			// i == 0 means a copy of the top of the stack.
			localExecContext.ChangePlugin(localExecContext[localExecContext.OpenToolbar - i - 1]);
		}
		
		/// <summary>
		/// Takes j, then n. A count n of 0 or less leaves the context unchanged; otherwise
		/// SplitConnection(n, j) is called.
		/// </summary>
		private void Roll(OptionsInfo localExecContext)
		{
			int j = (int)localExecContext.Delete();
			int n = (int)localExecContext.Delete();
			
			if (n > 0)
			{
				localExecContext.SplitConnection(n, j);
			}
		}
		
		private void Dup(OptionsInfo localExecContext)
		{
			localExecContext.ChangePlugin(localExecContext.RegisterMethod());
		}
		
		#endregion
	}
}
