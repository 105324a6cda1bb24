/*
 * Converts rendering-library data to CoreGraphics form: a GraphicPath's operator and point arrays
 * into a CGPath, a PdfMatrix into a CGAffineTransform, double arrays into nfloat arrays, and
 * PdfBlendMode values into CGBlendMode. Two byte helpers fill a buffer with one value and tile one
 * RGBA surface across another. The methods share no state and can be called in any order.
 */
using System;
using CGRect = System.Drawing.RectangleF;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.GlyphCache;
using MivaFen.Rendering.RenderingSurfaces;
using CoreGraphics;


namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class XmlFileToken
	{
		/// <summary>
		/// Operator codes read from path.Operators; each code decides how many coordinate pairs the
		/// loop takes from path.Points.
		/// </summary>
		private const int path_move = 0;
		private const int path_line = 1;
		private const int path_curve = 2;
		private const int path_curveV = 3;
		private const int path_curveY = 4;
		private const int path_close = 5;

		public XmlFileToken() {
		}

		/// <summary>
		/// Walks the operators from OperatorsStart and advances one shared point index, so Points
		/// must hold, in order, the pairs each operator reads. Close and unknown codes read no
		/// points.
		/// </summary>
		internal static CGPath GenerateDockingPane(GraphicPath path) {
			CGPath cgPath = new CGPath();
			// The current point starts at the origin and follows each segment's end point; the
			// curveV case uses it as its first control point.
			float currentX = 0;
			float currentY = 0;

			int pointIndex = path.PointsStart;

			for(int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++) {
				switch(path.Operators[operatorIndex]) {
					case path_move: {
							currentX = (float)path.Points[pointIndex++];
							currentY = (float)path.Points[pointIndex++];

							cgPath.MoveToPoint(currentX, currentY);
							break;
						}
					case path_line: {
							currentX = (float)path.Points[pointIndex++];
							currentY = (float)path.Points[pointIndex++];

							cgPath.AddLineToPoint(currentX, currentY);
							break;
						}
					case path_curve: {
							float x1, y1, x2, y2, x3, y3;
							x1 = (float)path.Points[pointIndex++];
							y1 = (float)path.Points[pointIndex++];
							x2 = (float)path.Points[pointIndex++];
							y2 = (float)path.Points[pointIndex++];
							x3 = (float)path.Points[pointIndex++];
							y3 = (float)path.Points[pointIndex++];

							cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

							currentX = x3;
							currentY = y3;

							break;
						}
					// The first control point is the current point. For example, from (0,0) with
					// points 1,2,3,4, the curve is built from (0,0), (1,2) and (3,4).
					case path_curveV: {
							float x2, y2, x3, y3;
							x2 = (float)path.Points[pointIndex++];
							y2 = (float)path.Points[pointIndex++];
							x3 = (float)path.Points[pointIndex++];
							y3 = (float)path.Points[pointIndex++];

							cgPath.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);

							currentX = x3;
							currentY = y3;
							break;
						}
					// The second control point repeats the end point, so the curve is built from
					// x1,y1 and then x3,y3 twice.
					case path_curveY: {
							float x1, y1, x3, y3;
							x1 = (float)path.Points[pointIndex++];
							y1 = (float)path.Points[pointIndex++];
							x3 = (float)path.Points[pointIndex++];
							y3 = (float)path.Points[pointIndex++];

							cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

							currentX = x3;
							currentY = y3;
							break;
						}
					case path_close: {
							cgPath.CloseSubpath();
							break;
						}
					default:
						break;
				}
			}

			return cgPath;
		}


		/// <summary>
		/// Copies the six matrix entries into the transform fields in matching order, narrowing
		/// each double to float.
		/// </summary>
		internal static CGAffineTransform HideCondition(PdfMatrix matrix) {
			CGAffineTransform transform = new CGAffineTransform(){ A = (float)matrix.M11, B = (float)matrix.M12, C = (float)matrix.M21, D = (float)matrix.M22, Tx = (float)matrix.TX, Ty = (float)matrix.TY };
			return transform;
		}

		/// <summary>
		/// Sets the first 32 bytes, or fewer for a short buffer, then copies the filled prefix onto
		/// itself, doubling the block each pass. The filled length always equals the block size, so
		/// each copy reads only bytes already set. For example, with 100 bytes: 32 are set, 32 are
		/// copied to index 32, then 36 to index 64. An empty buffer is left untouched.
		/// </summary>
		internal static void DisconnectDomain(byte[] buffer, byte value) {
			int blockSize = 32;
			int index = 0;

			int limit = blockSize < buffer.Length ? blockSize : buffer.Length;

			while(index < limit) {
				buffer[index++] = value;
			}

			limit = buffer.Length;
			while(index < limit) {
				System.Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, limit - index));
				index += blockSize;
				blockSize *= 2;
			}
		}


		/// <summary>
		/// fills the first surface by tiling the second one
		/// </summary>
		internal static void SearchProject(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile) {
			// Assumes 4 bytes per pixel in both bitmaps. Each target row copies tile rows, the last
			// cut to the width left, and rows repeat with y modulo the tile height.
			byte[] targetBitmap = target.Bitmap;
			// Each copy reads from the start of a tile row, so every horizontal repeat begins at
			// the tile's left edge.
			int targetWidth = target.Width;
			int targetHeight = target.Height;

			byte[] tileBitmap = tile.Bitmap;
			int tileWidth = tile.Width;
			int tileHeight = tile.Height;

			// For example, with a target width of 10 and a tile width of 4, each row copies 4, 4,
			// then 2 pixels at x 0, 4 and 8.
			for(int y = 0; y < targetHeight; y++) {
				for(int x = 0; x < targetWidth; x += tileWidth) {
					// The copy length is a tile row, cut to the width left in the target row.
					System.Buffer.BlockCopy(tileBitmap, (y % tileHeight) * tileWidth * 4, targetBitmap, ((y * targetWidth) + x) * 4, Math.Min(tileWidth, targetWidth - x) * 4);
				}
			}
		}

		/// <summary>
		/// Converts element by element; the result has the same length as values.
		/// </summary>
		internal static nfloat[] EnablePackage(double[] values) {
			nfloat[] result = new nfloat[values.Length];
			for(int i = 0; i < values.Length; i++) {
				result[i] = (nfloat)values[i];
			}

			return result;
		}


		/// <summary>
		/// Any PdfBlendMode without a case here keeps the initial Normal result.
		/// </summary>
		internal static CGBlendMode IncreaseQueue(PdfBlendMode mode) {
			CGBlendMode result = CGBlendMode.Normal;
			switch(mode) {
				case PdfBlendMode.Normal: {
						result = CGBlendMode.Normal;
						break;
					}
				case PdfBlendMode.Multiply: {
						result = CGBlendMode.Multiply;
						break;
					}
				case PdfBlendMode.Screen: {
						result = CGBlendMode.Screen;
						break;
					}
				case PdfBlendMode.Overlay: {
						result = CGBlendMode.Overlay;
						break;
					}
				case PdfBlendMode.Darken: {
						result = CGBlendMode.Darken;
						break;
					}
				case PdfBlendMode.Lighten: {
						result = CGBlendMode.Lighten;
						break;
					}
				case PdfBlendMode.ColorDodge: {
						result = CGBlendMode.ColorDodge;
						break;
					}
				case PdfBlendMode.ColorBurn: {
						result = CGBlendMode.ColorBurn;
						break;
					}
				case PdfBlendMode.HardLight: {
						result = CGBlendMode.HardLight;
						break;
					}
				case PdfBlendMode.SoftLight: {
						result = CGBlendMode.SoftLight;
						break;
					}
				case PdfBlendMode.Difference: {
						result = CGBlendMode.Difference;
						break;
					}
				case PdfBlendMode.Exclusion: {
						result = CGBlendMode.Exclusion;
						break;
					}
				case PdfBlendMode.Hue: {
						result = CGBlendMode.Hue;
						break;
					}
				case PdfBlendMode.Saturation: {
						result = CGBlendMode.Saturation;
						break;
					}
				case PdfBlendMode.Color: {
						result = CGBlendMode.Color;
						break;
					}
				case PdfBlendMode.Luminosity: {
						result = CGBlendMode.Luminosity;
						break;
					}
			};

			return result;
		}

	}
}
