/*
 * Declares the virtual blending entry points that FormStream and ImageLoader override with their
 * own pixel arithmetic. Every overload blends count pixels into destination starting at
 * destinationOffset, reading one mask byte per pixel from maskOffset, and takes its source either
 * as a second buffer with sourceOffset or as one packed color. In those overrides the name picks
 * the destination layout: FreeDialog for four-channel color, OpenNode for one gray byte,
 * NavigateMenuItem for gray and alpha pairs, OrderMenuItem for three color bytes.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AspectQueue
	{
		public AspectQueue()
		{
		}

		internal virtual void FreeDialog(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Reached only when a subclass leaves this overload alone, and then the call fails
			// with NotSupportedException.
			throw new System.NotSupportedException();
		}

		internal virtual void FreeDialog(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void FreeDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void FreeDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void OpenNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void OpenNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void NavigateMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void NavigateMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void OrderMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void OrderMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{ }
	}
}
