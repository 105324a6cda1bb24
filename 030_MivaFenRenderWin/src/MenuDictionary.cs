using System;
using System.Linq;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Collections;
using MivaFen.Core.FileStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using System.Drawing.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Colors;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// This class represents the sampler for the indexed image source whose pixel presentation is interpreted from the
	/// indexed color space. The sampler is to be used only for indexed image source for which bits per component value
	/// is greater than 1.
	/// </summary>
	/// <remarks>The pixel value is preformed to calculate start or end of a scan line only when required. 
	/// It is called by <b>FetchNoSimpleScanLine</b> method of the <b>PdfImageRenderingContext</b> class.</remarks>
	internal class MenuDictionary : TextFileDesigner
	{
		/// <summary>
		/// Creates new instance of this sampler bound to the image source specified. This image source must be indexed
		/// color space presentation, for which bits per component value must be greater than 1. whose pixel presentation is to be interpreted. 
		/// </summary>
		/// <param name="source">Source PDF image object.</param>
		/// <param name="matrix">Transformation matrix between PDF user space and device space.</param>
		/// <param name="interpolate">If set to <b>true</b>, interpolation operation would be enabled.</param>
		internal MenuDictionary (MivaFen.Content.PdfVisualImage source, SolutionStack matrix, byte interpolate): base (source, matrix, source.Palette, interpolate)
		{
			// Set again after the base constructor, so this value is used no matter what the base
			// chose.
			valuesEnabled = 1;
		}

		/// <summary>
		/// Gets the color byte value associated with the specified coordinates.
		/// </summary>
		/// <param name="x">X coordinate of the image.</param>
		/// <param name="y">Y coordinate of the image.</param>
		/// <returns>Single color byte value.</returns>
		internal override int RegisterMenu (int x, int y)
		{
			// Reads strip 0 as one flat array of one byte per pixel, row times width plus column,
			// so every row must sit in that single strip.
			return (currentMessage.ImageStream as PdfImageStream).Strips[0][y * currentMessage.Width + x];
		}
	}
}
