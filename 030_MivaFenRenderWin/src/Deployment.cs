/*
 * The same byte stream as ActivitySet, but over a strip surface whose bitmap is an array of byte
 * strips. Read maps the flat position to a strip and an offset inside it, then copies across strip
 * boundaries until the request is filled.
 */
namespace MivaFen.Render.Win {
internal class Deployment : MemoryOptions {
	private int stripLength;

	internal Deployment(MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface surface)
		: base ( surface ) {
		nameInstance = ( surface.Width + 7 ) / 8 * surface.Height;
	}

	/// <summary>
	/// Strip length in bytes; set it before any Read, since Read divides the position by it.
	/// </summary>
	internal int ShowControl {
		get { return stripLength; }
		set { stripLength = value; }
	}

	public override int Read(byte[] buffer, int offset, int count) {
		if ( nameInstance == 0 || lineHeader == nameInstance ) {
			return 0;
		}

		int readSize = ( int )System.Math.Min(nameInstance - lineHeader, ( long )count);

		byte[][] bitmap = (nextUri as MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface).Bitmap;

		// With a strip length of 100, position 250 maps to strip 2, offset 50.
		int stripIndex = ( int )(lineHeader / stripLength);
		int lineOffset = ( int )(lineHeader % stripLength);

		// The position advances before the copy; the loop works only from the local stripIndex and
		// lineOffset.
		lineHeader += readSize;

		int lineReadSize;
		int remainItems = readSize;

		while ( remainItems > 0 ) {
			// Only the first strip can start mid-strip. Reading 180 bytes from position 250 copies
			// 50 bytes from strip 2, 100 from strip 3 and 30 from strip 4; after that remainItems
			// is no longer positive and the loop ends.
			lineReadSize = System.Math.Min(remainItems, stripLength - lineOffset);

			System.Array.Copy ( bitmap[stripIndex],
			lineOffset,
			buffer,
			offset,
			lineReadSize );

			remainItems -= stripLength - lineOffset;
			stripIndex++;
			lineOffset = 0;
			offset += lineReadSize;
		}

		return readSize;
	}
}
}
