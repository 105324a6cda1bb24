/*
 * Render node with a counter. DisposeOptions decrements the counter atomically and, when it
 * reaches zero, passes the node to its ComponentEditor's DisposeOptions.
 */
using System.Threading;

using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class NetworkType : PdfRenderNode
	{
		private ComponentEditor parentOptions;
		private int valuesPosition;

		internal NetworkType(PdfRenderCommand parentOptions, ComponentEditor valuesPosition, int addressCollection)
			: base(parentOptions)
		{
			this.parentOptions = valuesPosition;
			this.valuesPosition = addressCollection;
		}

		internal int ExitAssembly
		{
			get
			{
				return valuesPosition;
			}
			set
			{
				valuesPosition = value;
			}
		}

		internal void DisposeOptions()
		{
			// Only the decrement that lands exactly on zero releases the node, even when several
			// threads race.
			if (Interlocked.Decrement(ref valuesPosition) == 0)
			{
				parentOptions.DisposeOptions(this);
			}
		}
	}
}
