/*
 * A render command that carries a reference count, so a node given to several workers reaches its
 * owner's ExitQueue once, after the last release.
 */
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TileRenderNode : PdfRenderNode
	{
		private AspectEditor owner;
		private int referenceCount;

		internal TileRenderNode(PdfRenderCommand command, AspectEditor owner, int referenceCount) : base(command)
		{
			this.owner = owner;
			this.referenceCount = referenceCount;
		}

		internal int ReferenceCount
		{
			get
			{
				return this.referenceCount;
			}
			set
			{
				this.referenceCount = value;
			}
		}

		internal void Release()
		{
			// Interlocked keeps concurrent decrements from losing counts, and only the call that
			// brings the count exactly to zero notifies the owner.
			if (Interlocked.Decrement(ref this.referenceCount) == 0)
			{
				this.owner.ExitQueue(this);
			}
		}
	}
}
