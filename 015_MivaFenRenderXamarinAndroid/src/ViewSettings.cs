/*
 * Pools StubStack nodes in a chain behind a sentinel node. ChangeAssistant reuses the node after
 * the cursor or appends a new one, then advances the cursor. DisconnectPage rewinds the cursor, so
 * earlier nodes get overwritten. ListVector starts a fresh chain.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ViewSettings
	{
		// Fields
		StubStack _head;
		StubStack _memory;

		internal ViewSettings()
		{
			ListVector();
		}

		internal StubStack ChangeAssistant(double x, double y, int flags)
		{
			StubStack node = _memory.Next;
			if (node == null)
			{
				node = new StubStack(x, y, flags);
				_memory.Next = node;
			}
			else
			{
				node.X = x;
				node.Y = y;
				node.Flags = flags;
			}
			_memory = _memory.Next;
			return node;
		}

		internal void DisconnectPage()
		{
			_memory = _head;
		}

		internal void ListVector()
		{
			_head = _memory = new StubStack(0, 0, 0);
		}
	}
}
