/*
 * Base for compositors that work on one span of pixels at a time. Each virtual method takes a
 * destination buffer with an offset, a pixel count, either a source buffer with an offset or one
 * packed int color, and a per-pixel coverage mask with an offset. Subclasses override the
 * overloads they support. Every overload here throws NotSupportedException except the packed-color
 * UpdateEmulator, which returns without touching the destination, so a caller must use a subclass
 * that overrides the overload it calls.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MethodStack
	{
		/// <summary>
		/// The mask is read once per pixel from maskOffset, while the source and destination
		/// strides depend on the pixel format each subclass assumes.
		/// </summary>
		internal virtual void UnregisterSolution(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UnregisterSolution(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UnregisterSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UnregisterSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UpdateCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UpdateCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void RemoveAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void RemoveAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void UpdateEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike its siblings this overload does not throw, so on a subclass that leaves it alone
		/// the call does nothing.
		/// </summary>
		internal virtual void UpdateEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
		}
	}
}
