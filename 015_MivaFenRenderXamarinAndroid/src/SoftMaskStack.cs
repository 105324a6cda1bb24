/*
 * Holds soft masks last-in first-out in a Stack of NetworkCollection. Count lets callers check for
 * entries before Pop or Peek, which throw InvalidOperationException on an empty stack.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SoftMaskStack
	{
		private Stack<NetworkCollection> softMasks;

		internal SoftMaskStack()
		{
			softMasks = new Stack<NetworkCollection>();
		}

		internal int Count
		{
			get { return softMasks.Count; }
		}

		internal void Push(NetworkCollection softMask)
		{
			this.softMasks.Push(softMask);
		}

		internal NetworkCollection Pop()
		{
			return softMasks.Pop();
		}

		internal NetworkCollection Peek()
		{
			return softMasks.Peek();
		}
	}
}
