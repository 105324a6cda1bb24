/*
 * Converts PDF rendering types into CoreGraphics ones: paths, matrices, float arrays and blend
 * modes. It also holds two byte-buffer helpers, one that fills an array with a value and one that
 * tiles an RGBA bitmap across a larger one. All methods are static and share no state.
 */
using System;
using System.Linq;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using Foundation;
using CoreGraphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class DatabaseList
	{
		/// <summary>
		/// Walks the operator bytes from OperatorsStart onward and advances one shared point index,
		/// pi, through Points. Move and line read 2 values, curve 2 reads 6, and curves 3 and 4
		/// read 4 each. Any other operator code reads no points, so later operators still line up
		/// with their coordinates.
		/// </summary>
		internal static CGPath ResolveVector (GraphicPath showVector)
		{
			CGPath path = new CGPath ();
			
			float x1, y1, x2, y2, x3, y3;
			x1 = 0;
			y1 = 0;
			
			int pi = showVector.PointsStart;
			
			for (int oi = showVector.OperatorsStart; oi < showVector.OperatorsStart + showVector.OperatorsCount; oi++) {
				byte currentOperator = showVector.Operators [oi];
				
				switch (currentOperator) {
					case 0: // move to
					x1 = (float) showVector.Points [pi++];
					y1 = (float) showVector.Points [pi++];
					path.MoveToPoint ((nfloat) x1, (nfloat) y1);
					break;
					case 1: // line to
					x1 = (float) showVector.Points [pi++];
					y1 = (float) showVector.Points [pi++];
					path.AddLineToPoint ((nfloat) x1, (nfloat) y1);
					break;
					case 2: // curve with both control points
					x1 = (float) showVector.Points [pi++];
					y1 = (float) showVector.Points [pi++];
					x2 = (float) showVector.Points [pi++];
					y2 = (float) showVector.Points [pi++];
					x3 = (float) showVector.Points [pi++];
					y3 = (float) showVector.Points [pi++];
					path.AddCurveToPoint ((nfloat) x1, (nfloat) y1, (nfloat) x2, (nfloat) y2, (nfloat) x3, (nfloat) y3);
					// x1/y1 track the current point so that case 3 can use it as the first control
					// point.
					x1 = x3;
					y1 = y3;
					break;
					case 3: // curve starting at the current point
					x2 = (float) showVector.Points [pi++];
					y2 = (float) showVector.Points [pi++];
					x3 = (float) showVector.Points [pi++];
					y3 = (float) showVector.Points [pi++];
					path.AddCurveToPoint ((nfloat) x1, (nfloat) y1, (nfloat) x2, (nfloat) y2, (nfloat) x3, (nfloat) y3);
					x1 = x3;
					y1 = y3;
					break;
					case 4: // curve ending at its second control point
					x1 = (float) showVector.Points [pi++];
					y1 = (float) showVector.Points [pi++];
					x3 = (float) showVector.Points [pi++];
					y3 = (float) showVector.Points [pi++];
					// The end point is repeated as the second control point.
					path.AddCurveToPoint ((nfloat) x1, (nfloat) y1, (nfloat) x3, (nfloat) y3, (nfloat) x3, (nfloat) y3);
					x1 = x3;
					y1 = y3;
					break;
					case 5: // close path
					path.CloseSubpath ();
					break;
				}
			}
			
			return path;
		}
		
		
		
		/// <summary>
		/// Copies the PdfMatrix members one-to-one into the CoreGraphics affine fields, narrowing
		/// each double to float first.
		/// </summary>
		internal static CGAffineTransform ShowVector (PdfMatrix showVector)
		{
			var bbvv = 
			new CGAffineTransform () { A = (nfloat) (float) showVector.M11,
				B = (nfloat) (float) showVector.M12,
				C = (nfloat) (float) showVector.M21,
				D = (nfloat) (float) showVector.M22,
				Tx = (nfloat) (float) showVector.TX,
				Ty = (nfloat) (float) showVector.TY };
			
			return bbvv;
		}
		
		/// <summary>
		/// Fills the whole array with value. It writes the first 32 bytes directly, then doubles
		/// the copied span on each pass. At every copy, index equals block, so the source range [0,
		/// block) is already filled and does not overlap the target. For a length of 100: fill
		/// 0..31, copy 32 bytes to 32, then copy min(64, 36) = 36 bytes to 64, and index becomes
		/// 128, which ends the loop.
		/// </summary>
		internal static void AttachNode (byte[] self, byte value)
		{
			int block = 32;
			int index = 0;
			int length = Math.Min (block, self.Length);
			
			// Fill the initial vector explicitly
			while (index < length)
				self [index++] = value;
			// Fill the rest by coping the first block
			length = self.Length;
			while (index < length) {
				Buffer.BlockCopy (self, 0, self, index, Math.Min (block, length - index));
				index += block;
				block *= 2;
			}
		}
		
		/// <summary>
		/// Converts element by element into a new array of the same length; an empty input gives an
		/// empty result.
		/// </summary>
		internal static nfloat[] ProcessAction (double[] value)
		{
			var floatValues = new nfloat[value.Length];
			for (int i = 0; i < value.Length; i++)
				floatValues [i] = (nfloat) value [i];
			return floatValues;
		}
		
		/// <summary>
		/// Tiles source across target, both 4 bytes per pixel. Source rows wrap vertically through
		/// y % sourceHeight. Each copy is a source row, cut short at the right edge of the target.
		/// </summary>
		internal static void SearchClient (PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface source)
		{
			byte[] targetArray = target.Bitmap;
			int targetWidth = target.Width;
			int targetHeight = target.Height;
			
			byte[] sourceArray = source.Bitmap;
			int sourceWidth = source.Width;
			int sourceHeight = source.Height;
			
			for (int y = 0; y < targetHeight; y++) {
				// Steps across the target row in source-width strides. A target width of 10 with a
				// source width of 4 copies 4, 4, then 2 pixels.
				for (int x = 0; x < targetWidth; x += sourceWidth) {
					Buffer.BlockCopy (sourceArray, (y % sourceHeight) * sourceWidth * 4, targetArray, (y * targetWidth + x) * 4, Math.Min (sourceWidth, targetWidth - x) * 4);
				}
			}
		}
		
		/// <summary>
		/// Maps each listed PDF blend mode to the CoreGraphics mode with the same name. Any mode
		/// not listed here yields Normal.
		/// </summary>
		internal static CGBlendMode SortQueue (PdfBlendMode self)
		{
			CGBlendMode cgBlendMode = CGBlendMode.Normal;
			switch (self) {
				case PdfBlendMode.Multiply:
				cgBlendMode = CGBlendMode.Multiply;
				break;
					
				case PdfBlendMode.Screen:
				cgBlendMode = CGBlendMode.Screen;
				break;
					
				case PdfBlendMode.Overlay:
				cgBlendMode = CGBlendMode.Overlay;
				break;
					
				case PdfBlendMode.Darken:
				cgBlendMode = CGBlendMode.Darken;
				break;
					
				case PdfBlendMode.Lighten:
				cgBlendMode = CGBlendMode.Lighten;
				break;
					
				case PdfBlendMode.ColorDodge:
				cgBlendMode = CGBlendMode.ColorDodge;
				break;
					
				case PdfBlendMode.ColorBurn:
				cgBlendMode = CGBlendMode.ColorBurn;
				break;
					
				case PdfBlendMode.HardLight:
				cgBlendMode = CGBlendMode.HardLight;
				break;
					
				case PdfBlendMode.SoftLight:
				cgBlendMode = CGBlendMode.SoftLight;
				break;
					
				case PdfBlendMode.Difference:
				cgBlendMode = CGBlendMode.Difference;
				break;
					
				case PdfBlendMode.Exclusion:
				cgBlendMode = CGBlendMode.Exclusion;
				break;
					
				case PdfBlendMode.Hue:
				cgBlendMode = CGBlendMode.Hue;
				break;
					
				case PdfBlendMode.Saturation:
				cgBlendMode = CGBlendMode.Saturation;
				break;
					
				case PdfBlendMode.Color:
				cgBlendMode = CGBlendMode.Color;
				break;
					
				case PdfBlendMode.Luminosity:
				cgBlendMode = CGBlendMode.Luminosity;
				break;
			}
			
			return cgBlendMode;
		}
	}
}
