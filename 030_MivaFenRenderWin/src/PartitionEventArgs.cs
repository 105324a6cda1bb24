/*
 * Carries a render command shared by several consumers, with a count of how many have yet to
 * release it. The consumer whose ClearPath brings the count to zero returns the node to its owning
 * StreamTable.
 */
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.Render.Win
{
	internal class PartitionEventArgs : PdfRenderNode
	{
		private StreamTable owner;
		private int referenceCount;

		internal PartitionEventArgs(PdfRenderCommand command, StreamTable owner, int referenceCount) : base(command)
		{
			this.owner = owner;
			this.referenceCount = referenceCount;
		}

		internal int DisposePackage
		{
			get { return referenceCount; }
			set { referenceCount = value; }
		}

		internal void ClearPath()
		{
			// Interlocked.Decrement makes sure exactly one caller sees zero, even when workers
			// release at the same moment.
			if (Interlocked.Decrement(ref referenceCount) == 0)
			{
				owner.ClearPath(this);
			}
		}
	}
}
