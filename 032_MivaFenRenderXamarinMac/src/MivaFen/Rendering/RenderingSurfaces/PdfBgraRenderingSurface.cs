/*
 * Wraps a BGRA surface whose elements are bytes or ints, chosen by the type argument T, and
 * forwards size, memory and bitmap calls to it. The constructor and Initialize both pick the
 * concrete surface from T and cache its Bitmap as T[] in bitmapData, so the Bitmap property
 * reflects the inner array. CopyBitmap and ReadProcessedImageLine reorder each four-byte pixel on
 * the way out, leaving the stored data untouched.
 */
using System;
using AppKit;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces {
	public class PdfBgraRenderingSurface<T>: PdfRenderingSurface where T: struct {
		/// <summary>
		/// The inner surface's array typed as T[], stored as object so one field serves both
		/// element types.
		/// </summary>
		object bitmapData;

		public PdfBgraRenderingSurface (int width, int height)
			: this (0, 0, width, height)
		{
		}

		public PdfBgraRenderingSurface ()
			: this (0, 0, 0, 0)
		{
		}

		internal PdfBgraRenderingSurface (int x, int y, int width, int height)
			: this (null, x, y, width, height)
		{

		}

        [System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal PdfBgraRenderingSurface (T [] buffer, int x, int y, int width,
			int height)
		{
			hasAlphaChannel = true;

			// T selects the inner surface: byte gets a PdfBgraByteRenderingSurface that allocates
			// its own array, int gets the Int32 surface with the buffer argument, and any other T
			// throws with a message from the string table.
			if (typeof (T) == typeof (byte)) {
				baseSurface = new PdfBgraByteRenderingSurface (x, y, width, height);
				bitmapData = ((PdfBgraByteRenderingSurface)baseSurface).Bitmap as T [];
			} else if (typeof (T) == typeof (int)) {
				baseSurface = new MivaFen.Render.Xamarin.Mac.PdfBgraInt32RenderingSurface (buffer as int [],
					x, y, width, height);
				bitmapData = ((MivaFen.Render.Xamarin.Mac.PdfBgraInt32RenderingSurface)baseSurface).Bitmap as T [];
			} else
				throw new ArgumentOutOfRangeException (MivaFen.Render.Xamarin.Mac.StringTable.Get (30625));

			type = baseSurface.Type;
			channelCount = baseSurface.ChannelCount;
		}

		public override int Width {
			get { return baseSurface.Width; }
		}

		public override int Height {
			get { return baseSurface.Height; }
		}

		public T [] Bitmap {
			get { return bitmapData as T []; }
		}

		internal override bool EnableMemory {
			get { return baseSurface.EnableMemory; }
			set { baseSurface.EnableMemory = value; }
		}

		internal override void Initialize (int x, int y, int width, int height)
		{
			// Re-reads the inner Bitmap after its Initialize so bitmapData points at the array
			// that call leaves in place.
			baseSurface.Initialize (x, y, width, height);

			if (typeof(T) == typeof(byte)) {
				this.bitmapData = ((PdfBgraByteRenderingSurface) baseSurface).Bitmap as T [];
			} else if (typeof(T) == typeof(int)) {
				this.bitmapData = ((MivaFen.Render.Xamarin.Mac.PdfBgraInt32RenderingSurface) baseSurface).Bitmap as T [];
			}
		}

		internal override MivaFen.Render.Xamarin.Mac.RenderBitmap CreateBitmap ()
		{
			return baseSurface.CreateBitmap ();
		}

		internal override bool CheckBufferSize (int width, int height)
		{
			return baseSurface.CheckBufferSize (width, height);
		}

		internal override void CopyBitmap (Stream stream, int [] offsets, int [] lengths)
		{
			int stride = Bounds.Width * 4;

			int width = Bounds.Width;
			int height = Bounds.Height;
			byte temp;
			byte [] line = new byte [stride];

			if (typeof (T) == typeof (byte)) {
				var buffer = Bitmap as byte [];
				for (var y = 0; y < height; y++) {
					Buffer.BlockCopy (buffer, y * stride, line, 0, stride);
					// Bytes 0 and 2 of each pixel swap, so B G R A becomes R G B A.
					for (int i = 0; i < line.Length; i += 4) {
						temp = line [i + 2];
						line [i + 2] = line [i];
						line [i] = temp;
					}
					stream.Write (line, 0, stride);
				}
			} else {
				// Reached for int, the only other T the constructor accepts.
				var buffer = Bitmap as int [];
				for (var y = 0; y < height; y++) {
					// BlockCopy counts bytes, so each int contributes four bytes to the row.
					Buffer.BlockCopy (buffer, y * stride, line, 0, stride);
					for (int i = 0; i < line.Length; i += 4) {
						// Rotates each pixel's bytes left by one: 10, 20, 30, 40 becomes 20, 30,
						// 40, 10.
						temp = line [i];
						line [i] = line [i + 1];
						line [i + 1] = line [i + 2];
						line [i + 2] = line [i + 3];
						line [i + 3] = temp;
					}
					stream.Write (line, 0, stride);
				}
			}
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine (int y, byte [] buffer, int offset, int count)
		{
			int stride = Bounds.Width * 4;
			byte temp;

			if (typeof (T) == typeof (byte)) {
				// Same reordering as CopyBitmap, applied to one row written at offset in the
				// caller's buffer.
				Buffer.BlockCopy (Bitmap as byte [], y * stride, buffer, offset, stride);

				for (var i = offset; i < stride + offset; i += 4) {
					temp = buffer [i + 2];
					buffer [i + 2] = buffer [i];
					buffer [i] = temp;
				}
			} else {
				Buffer.BlockCopy (Bitmap as int [], y * stride, buffer, offset, stride);

				for (var i = offset; i < stride + offset; i += 4) {
					temp = buffer [i];
					buffer [i] = buffer [i + 1];
					buffer [i + 1] = buffer [i + 2];
					buffer [i + 2] = buffer [i + 3];
					buffer [i + 3] = temp;
				}
			}
		}
	}
}
