/*
 * Builds a singly linked chain of DiskEditor nodes after a dummy head, reusing nodes across
 * passes: PrintStore rewinds to the head, then each BatchBuildSelection call overwrites or appends
 * the next node.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class Builder
	{
		DiskEditor head;
		DiskEditor current;

		internal Builder()
		{
			this.Attach();
		}

		internal DiskEditor BatchBuildSelection(Double x, Double y, Int32 kind)
		{
			DiskEditor node = this.current.currentUrl;

			// A node from an earlier pass is refilled rather than reallocated.
			if (node == null)
			{
				node = new DiskEditor(x, y, kind);
				this.current.currentUrl = node;
			}
			else
			{
				node.nextOptions = x;
				node.pathMap = y;
				node.captionList = kind;
			}

			this.current = this.current.currentUrl;

			return node;
		}

		internal void PrintStore()
		{
			this.current = this.head;
		}

		internal void Attach()
		{
			// The head holds no point of its own.
			this.head = this.current = new DiskEditor(0, 0, 0);
		}
	}
}
