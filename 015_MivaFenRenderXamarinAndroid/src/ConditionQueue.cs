/*
 * Recycles PackageSerializer command objects through a thread-safe queue, so commands need not be
 * allocated each time. TestDialog hands out a pooled item or a new one, and SelectQueue takes it
 * back. The pool starts with one item that already carries a matrix and a stroke context.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConditionQueue
	{
		private int identifier;
		private ConcurrentQueue<PackageSerializer> pool;
		internal ConditionQueue(int identifier)
		{
			pool = new ConcurrentQueue<PackageSerializer>();
			this.identifier = identifier;
			PackageSerializer t1 = new PackageSerializer(PdfRenderCommand.None, this, identifier);
			t1.CTM = new PdfMatrix();
			t1.StrokeCtx = new StrokeContext();
			pool.Enqueue(t1);
		}
		internal PackageSerializer TestDialog(PdfRenderCommand command)
		{
			PackageSerializer t;
			// A reused item keeps its earlier state, apart from the fields set in this method.
			if (pool.TryDequeue(out t)) {
				t.TestDialog = identifier;
			} else {
				t = new PackageSerializer(command, this, identifier);
				t.CTM = new PdfMatrix();
			}
			t.Command = command;
			switch (command) {
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (t.StrokeCtx == null) {
						t.StrokeCtx = new StrokeContext();
					}
					break;
			}
			return t;
		}
		internal void SelectQueue(PackageSerializer item)
		{
			pool.Enqueue(item);
		}
	}
}
