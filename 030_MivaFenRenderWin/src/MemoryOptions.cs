/*
 * Adds WriteTo to the surface streams: it copies everything from the current position to the end
 * into another stream in 64 KiB chunks, then restores the position.
 */
namespace MivaFen.Render.Win {
internal abstract class MemoryOptions : ClientDesigner {
	internal MemoryOptions(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface)
		: base ( surface ) {
	}

	public override void WriteTo(System.IO.Stream stream) {
		var bufferItem = new byte[65536];

		int itemRead = bufferItem.Length;
		long position = Position;

		// A short read ends the loop: 150000 remaining bytes go out as 65536, 65536 and 18928; an
		// exact multiple ends with an empty read.
		while ( itemRead == bufferItem.Length ) {
			itemRead = this.Read(bufferItem, 0, bufferItem.Length);
			stream.Write(bufferItem, 0, itemRead);
		}

		Position= position;
	}
}
}
