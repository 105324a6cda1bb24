/*
 * Base for read-only streams over a rendering surface. nameInstance holds the stream length, which
 * subclasses set in their constructors. lineHeader holds the read position, which subclasses
 * advance in Read and Seek keeps between zero and the length. Write, WriteByte, SetLength and
 * Flush have no effect.
 */
namespace MivaFen.Render.Win {
internal abstract class ClientDesigner : MivaFen.Core.PdfStream {
	protected MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface nextUri;
	/// <summary>
	/// Length in bytes; it stays zero until a subclass sets it, and while it is zero the Position
	/// setter ignores every assignment.
	/// </summary>
	protected long nameInstance;
	protected long lineHeader;

	internal ClientDesigner(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface) {
		nextUri = surface;
		lineHeader = 0;
	}

	internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface DisposeStore {
		get { return nextUri; }
	}

	public override long Length {
		get {
			return nameInstance;
		}
	}

	public override long Position {
		get {
			return lineHeader;
		}
		set {

			// A value past the length is clamped to the length; nothing is stored until a positive
			// length exists.
			if ( nameInstance > 0 ) {
				if ( value > nameInstance ) {
					lineHeader = nameInstance;
				} else {
					lineHeader = value;
				}
			}

		}
	}

	public override bool CanRead {
		get { return true; }
	}

	public override bool CanWrite {
		get { return false; }
	}

	public override bool CanSeek {
		get { return true; }
	}

	/// <summary>
	/// Returns -1 whatever the position, so byte-wise reading sees an immediate end of stream; data
	/// comes out only through Read.
	/// </summary>
	public override int ReadByte() {
		return -1;
	}

	public override void Write(byte[] buffer, int offset, int count) {

	}

	public override void WriteByte(byte value) {

	}

	public override void SetLength(long value) {
	}

	public override void Flush() {
	}

	public override long Seek(long offset, System.IO.SeekOrigin origin) {

		switch ( origin ) {
			case System.IO.SeekOrigin.Begin: {
				lineHeader = offset;
				break;
			}

			case System.IO.SeekOrigin.Current: {
				lineHeader += offset;
				break;
			}

			case System.IO.SeekOrigin.End: {
				// Here offset is added to the end: offset -10 on a length of 100 gives
				// position 90.
				lineHeader = nameInstance + offset;
				break;
			}
		}

		// Clamping applies after any origin: Current with offset 50 at position 80 on a length of
		// 100 gives 130, which is cut back to 100.
		if ( lineHeader < 0 ) {
			lineHeader = 0;
		}

		if ( lineHeader > nameInstance ) {
			lineHeader = nameInstance;
		}

		return lineHeader;
	}

	public override int Peek() {
		return -1;
	}
}
}
