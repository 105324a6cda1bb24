/*
 * Declares the span-blend calls that the compositor subclasses override. Each call mixes count
 * pixels from a source span, or from one packed color, into a destination span, with a per-pixel
 * mask byte. DisposeResource handles packed ARGB ints and four-byte RGBA. InsertBookmark handles
 * three-byte RGB, FreeControl one-byte gray and ReduceDialog two-byte gray-plus-alpha. The base
 * bodies throw NotSupportedException, so a subclass must override each form it is asked to run.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlInfo
	{
		public ControlInfo ()
		{
		}

		/// <summary>
		/// Offsets count array elements. In the byte overloads one pixel spans several elements,
		/// while mask always holds one byte per pixel.
		/// </summary>
		internal virtual void DisposeResource(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeResource(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeResource(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeResource(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void FreeControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void FreeControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReduceDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReduceDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertBookmark(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This form has an empty body rather than a throw, so calling it on a class that does not
		/// override it leaves the destination unchanged.
		/// </summary>
		internal virtual void InsertBookmark(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
		}
	}
}
