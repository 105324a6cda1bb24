/*
 * Base type for the pixel-blending routines. It declares ten virtual methods in overload pairs:
 * one takes a source array with its offset, the other one packed colour for all pixels, and both
 * take a per-pixel coverage array. Nine of the bodies throw NotSupportedException, so a subclass
 * must override every layout a caller uses. The solid-colour ViewConnection instead returns
 * without touching the buffer.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
	internal class DriveOptions
	{
		public DriveOptions()
		{
		}
		/// <summary>
		/// Every overload follows the same order: destination buffer and start offset, pixel count,
		/// then the source (array with offset, or one int colour), then the coverage bytes with
		/// their offset.
		/// </summary>
		internal virtual void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			throw new NotSupportedException();
		}
		internal virtual void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			throw new NotSupportedException();
		}
		internal virtual void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			throw new NotSupportedException();
		}
		internal virtual void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			throw new NotSupportedException();
		}
		internal virtual void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			throw new NotSupportedException();
		}
		internal virtual void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			throw new NotSupportedException();
		}
		internal virtual void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			throw new NotSupportedException();
		}
		internal virtual void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			throw new NotSupportedException();
		}
		internal virtual void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// An empty body, so on an instance that does not override it this call leaves the
		/// destination unchanged instead of throwing like its siblings.
		/// </summary>
		internal virtual void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
		}
	}
	
}
