namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	///  Represents the mask buffer pool class.
	/// </summary>
	internal class PackageSettings
	{
		/// <summary>
		/// The mask buffers queue.
		/// </summary>
		private HashSet<IMaskRenderingSurface> maskBuffers;

		/// <summary>
		/// Initializes a new instance of the <see cref="PackageSettings"/> class.
		/// </summary>
		internal PackageSettings()
		{
			this.maskBuffers = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Extracts with await.
		/// </summary>
		/// <param name="maxWidth">Width of the max.</param>
		/// <param name="maxHeight">Height of the max.</param>
		/// <returns>The mask buffer.</returns>
		internal IMaskRenderingSurface UpdateDisk(int maxWidth, int maxHeight)
		{
			// Returns null when no pooled buffer is at least the asked size.
			if (this.maskBuffers.Count == 0)
			{
				return null;
			}

			int minArea = int.MaxValue;
			IMaskRenderingSurface result = null;

			foreach (IMaskRenderingSurface buffer in this.maskBuffers)
			{
				int width = buffer.MaskBounds.Width;
				int height = buffer.MaskBounds.Height;
				// Picks the smallest buffer by area that covers both sizes, then removes it from
				// the pool.
				if (width >= maxWidth && height >= maxHeight && width * height < minArea)
				{
					result = buffer;
					minArea = width * height;
				}
			}

			if (result != null)
			{
				this.maskBuffers.Remove(result);
			}

			return result;
		}

		/// <summary>
		/// Applaies the specified quotes parameter.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		internal void CleanDisk(IMaskRenderingSurface buffer)
		{
			// At most eight buffers are kept; extras are not pooled and adding a buffer twice has
			// no effect.
			const int MaxBuffersCount = 8;

			if (this.maskBuffers.Count < MaxBuffersCount)
			{
				bool added = this.maskBuffers.Add(buffer);
			}
		}
	}
}
