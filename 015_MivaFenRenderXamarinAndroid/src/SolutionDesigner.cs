/*
 * Base for pixel-row blenders: every overload takes a destination, offsets, a pixel count, a
 * source array or packed color, and a per-pixel mask, and a subclass overrides only the layouts it
 * supports.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SolutionDesigner
	{
		/// <summary>
		/// Unsupported layouts throw NotSupportedException, so a caller reaching a blender without
		/// that override gets an exception rather than unchanged pixels.
		/// </summary>
		internal virtual void ChangeStream(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void ChangeStream(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void ChangeStream(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void ChangeStream(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void AllocateOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void AllocateOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// MenuCollection has no FreePath override, so calls for that blender end here and throw.
		/// </summary>
		internal virtual void FreePath(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void FreePath(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		internal virtual void ExtractControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Unlike every other hook, this overload does nothing by default, so a subclass without an
		/// override leaves the three-byte destination untouched instead of throwing.
		/// </summary>
		internal virtual void ExtractControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{ }
	}
}
