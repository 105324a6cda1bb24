/*
 * Wraps a last-in, first-out stack of ProcessManager records. Pop and Peek return the most
 * recently pushed entry, and as with Stack<T>, they throw when the stack is empty.
 */
using System.Collections.Generic;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class DeviceProvider
	{
		Stack<ProcessManager> stack;

		internal DeviceProvider()
		{
			stack = new Stack<ProcessManager>();
		}

		internal int Count
		{
			get { return stack.Count; }
		}

		internal void Push(ProcessManager state)
		{
			this.stack.Push(state);
		}

		internal ProcessManager Pop()
		{
			return stack.Pop();
		}

		internal ProcessManager Peek()
		{
			return stack.Peek();
		}
	}
}
