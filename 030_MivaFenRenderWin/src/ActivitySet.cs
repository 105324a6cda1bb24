/*
 * Exposes a black-and-white surface's packed bitmap, eight pixels per byte, as a read-only byte
 * stream. The length is the row byte count, rounded up from the width, times the height: width 10
 * and height 3 give (10 + 7) / 8 * 3 = 6 bytes.
 */
namespace MivaFen.Render.Win {
internal class ActivitySet : MemoryOptions {
	internal ActivitySet(MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface surface)
		: base ( surface ) {
		nameInstance = ( surface.Width + 7 ) / 8 * surface.Height;
	}

	public override int Read(byte[] buffer, int offset, int count) {
		if ( nameInstance == 0 || lineHeader == nameInstance ) {
			return 0;
		}

		// Copies the lesser of count and the bytes left from the flat bitmap, then advances the
		// position by that many.
		int readSize = ( int )System.Math.Min(nameInstance - lineHeader, ( long )count);

		System.Array.Copy ( (nextUri as MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface).Bitmap,
		( int )lineHeader,
		buffer,
		offset,
		readSize );

		lineHeader += readSize;
		return readSize;
	}
}
}
