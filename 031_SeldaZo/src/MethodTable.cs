/*
 * Wraps a gray 8-bit surface. UnregisterBitmap exposes it as a mask, and ExtractReference fills it
 * by copying span bytes straight from a scanline's byte array, with no blending.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
		internal class MethodTable : BookmarkQueue
		{
				internal MethodTable(PdfGray8RenderingSurface activeName)
				{
						this.handlerCollection = activeName;
				}

				internal override IMaskRenderingSurface UnregisterBitmap()
				{
						return this.handlerCollection;
				}

				internal override void ExtractReference(MenuDictionary activeName)
				{
						int boundsY1 = activeName.TestEmulator;
						int int1 = activeName.DeletePlugin();

						for (int i = 1; i <= int1; i++)
						{
								ImageInvoker lubByte = activeName.timerSet[i];
								// Each span copies keywordsDisposed bytes, one per pixel, from its
								// filterID offset to the row-major position inside the bounds.
								Buffer.BlockCopy(
										activeName.address, lubByte.filterID,
										this.handlerCollection.Bitmap, (boundsY1 - this.handlerCollection.Bounds.Y1) * this.handlerCollection.lockCount + (lubByte.activeName - this.handlerCollection.Bounds.X1),
										lubByte.keywordsDisposed);
						}
				}

				private PdfGray8RenderingSurface handlerCollection;
		}
}
