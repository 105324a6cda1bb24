/*
 * Abstract read-only stream over a rendering surface: WriteTo copies from the current position to
 * another stream in 64 KiB chunks, stops at the first short read, then restores the position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Mac {

    internal abstract class ActionEditor : TreeNodeProvider {

		internal ActionEditor(PdfRenderingSurface target) : base(target) {
		}

		public override void WriteTo(System.IO.Stream stream) {
			Byte[] buffer = new Byte[1024 * 64];
			Int32 totalBytesRead = buffer.Length;
			Int64 originalPosition = this.Position;

			while (totalBytesRead == buffer.Length) {
				totalBytesRead = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, totalBytesRead);
			}

			this.Position = originalPosition;
		}
	}
}
