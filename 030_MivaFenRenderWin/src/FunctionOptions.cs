using System;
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
using System.Drawing;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// This class represents the 8-bit opacity mask of the image.
	/// </summary>
	internal class FunctionOptions : NodeToken
	{
		/// <summary>
		/// The reference of surface being managed by this class.
		/// </summary>
		private PdfGray8StripRenderingSurface containerElement;

		/// <summary>
		/// Creates new instance of this class by passing the reference of <b>PdfGray8StripRenderingSurface</b>, which is to
		/// be managed by this class.
		/// </summary>
		/// <param name="surface">The surface being managed by this class.</param>
		internal FunctionOptions(PdfGray8StripRenderingSurface surface)
		{
			// A grey mask surface; span bytes are copied into it as they are, with no blending.
			containerElement = surface;
		}


		internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface QuoteFunction()
		{
			// Exposes the surface as the mask that the block copies in the other classes read
			// from.
			return containerElement;
		}


		/// <summary>
		/// Processes the context whose reference is passed in the parameter by copying its values into the surface.
		/// </summary>
		/// <param name="context">Context to be processed.</param>
		internal override void GeneratePackage (DatabaseHelper context)
		{

			int y = context.DeployClient;
			int count = context.JoinAspect ();
			int i = 1;
			DiskEventArgs span;

			for (; i <= count; i++)
			{
				span = context.windowPosition [i];
				// Copies span.previousUserData bytes from propStoreID into the row; one byte per
				// pixel, so the x offset is used as a byte offset.
				System.Buffer.BlockCopy (context.parentMessage, span.propStoreID, containerElement.Bitmap [y - containerElement.Bounds.Y1], span.userDataCount - containerElement.Bounds.X1, span.previousUserData);
			}
		}
	}
}
