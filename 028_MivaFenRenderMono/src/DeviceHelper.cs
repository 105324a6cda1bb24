/*
 * Does the same span, row and rectangle writes as BookmarkService, but for a surface with two
 * bytes per pixel, a gray level followed by alpha, and passes the blending to
 * pathMap.SplitEmulator. Colours become gray as the plain mean of red, green and blue in both
 * DisableAddin and CloneDirectory, so the two give the same gray for the same input. The scratch
 * row is allocated once and reused across calls.
 */
namespace MivaFen.Render.Mono
{
	internal class DeviceHelper : DialogDictionary
	{
		private NodeHelper surface;
		private byte[] rowBuffer;
		/// <summary>
		/// Width limit for rowBuffer: 65536 pixels at two bytes each.
		/// </summary>
		private const int MaxRowLength = 256 * 256;
		
		internal DeviceHelper(NodeHelper surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxRowLength * 2];
		}
		
		/// <summary>
		/// Packs a colour into alpha over gray. For 0x80306090, r is 48, g is 96 and b is 144, so
		/// gray is 288 / 3 = 96 and the result is 0x8060. Integer division rounds the mean down.
		/// </summary>
		internal override int DisableAddin(int color)
		{
			byte a = (byte)((color >> 24) & 0xFF);
			byte r = (byte)((color >> 16) & 0xFF);
			byte g = (byte)((color >> 8) & 0xFF);
			byte b = (byte)(color & 0xFF);
			byte gray = (byte)((r + g + b) / 3);
			
			return a << 8 | gray;
		}
		
		internal override void ViewImage(TemplateScope scope)
		{
			int LLYX = scope.HideStub;
			int URYX = scope.UncheckImage();
			int i = 1;
			byte[][] child = this.surface.Bitmap;
			// The loop reads entries 1 through the UncheckImage count inclusive. Offsets are
			// doubled because each pixel takes two bytes.
			for (; i <= URYX; i++)
			{
				ContextInvoker span = scope.syncObjectSet[i];
				pathMap.SplitEmulator(child[LLYX - this.surface.Bounds.Y1], (span.parentUserData - this.surface.Bounds.X1) * 2, span.urlEnabled, scope.fontHandle, scope.keywordsPosition, span.categoryHeader);
			}
		}
		
		internal override void CloneDirectory(int x, int y, int width, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
		{
			// Each pixel becomes gray then alpha. More than MaxRowLength pixels overruns rowBuffer
			// and throws.
			for(int i = 0; i < width; i++)
			{
				byte a = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				byte r = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				byte g = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				byte b = (byte)(colors[colorOffset + i] & 0xFF);
				
				this.rowBuffer[2 * i] = (byte)((r + g + b)/3);
				this.rowBuffer[2 * i+1] = a;
			}
			
			byte[][] childSurface = this.surface.Bitmap;
			
			// The scratch buffer starts at 0, and so does the offset passed.
			this.pathMap.SplitEmulator(childSurface[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, width, this.rowBuffer, 0, alpha, alphaOffset);
		}
		
		internal override void ToggleGroup(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY,
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface imaskSurface, int currentMaskBandNumber)
		{
			// source must be a NodeHelper, or the as cast yields null and Bitmap throws.
			byte[][] childSurface = (source as NodeHelper).Bitmap;
			int noMaskStart = sourceX;
			int maskColorBump = 0;
			byte[][] mask_alpha;
			// Without a mask, a single opaque row serves every output row and is read from 0. With
			// a mask, mask row i is read starting at sourceX.
			if (imaskSurface == null)
			{
				noMaskStart = 0;
				mask_alpha = new byte[1][];
				mask_alpha[0] = new byte[source.Width];
				for (int i2 = 0; i2 < mask_alpha[0].Length; i2++)
					mask_alpha[0][i2] = 0xFF;
			}
			else
			{
				maskColorBump = 1;
				mask_alpha = (imaskSurface as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}
			
			byte[][] target = this.surface.Bitmap;
			
			for(int i = 0; i < height; i++)
			{
				this.pathMap.SplitEmulator(target[i+destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, childSurface[i+sourceY - source.Bounds.Y1], sourceX * 2, mask_alpha[i * maskColorBump], noMaskStart);
			}
		}
	}
}
