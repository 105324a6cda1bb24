/*
 * Render node that counts how many consumers still hold it. Each consumer calls UpdateDomain, and
 * the call that brings the count to zero returns the node to its ContextList pool.
 */
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;
using Interlocked = System.Threading.Interlocked;


namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupAttribute : PdfRenderNode
	{
		private ContextList pool;

		private int referenceCount = 0;


		internal GroupAttribute(PdfRenderCommand command, ContextList pool, int count)
			: base(command)
		{
			this.pool = pool;
			referenceCount = count;
		}


		internal int RemoveCondition
		{
			get
			{
				return referenceCount;
			}
			set
			{
				referenceCount = value;
			}
		}


		internal void UpdateDomain()
		{
			// Interlocked.Decrement lets several threads release at once and ensures exactly one
			// of them sees zero.
			if (Interlocked.Decrement(ref referenceCount) == (32 / 32 - 1))
			{
				pool.UpdateDomain(this);
			}
		}
	}
}
