/*
 * Declares the compositing overloads in pairs: a seven-argument form taking a per-pixel source
 * array, and a six-argument form taking one packed colour. DomainSerializer overrides all ten, so
 * blending only happens through a subclass.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Base set of per-format compositing entry points. Every overload throws NotSupportedException
	/// unless a subclass overrides it, except the single-colour PublishTeltanex overload, which
	/// returns without touching the buffer.
	/// </summary>
	class VectorEditor
	{
		#region Internal Methods

		/// <summary>
		/// Per-pixel form: destination array and start offset, pixel count, source array and start
		/// offset, then a coverage array with one byte per pixel and its start offset.
		/// </summary>
		internal virtual void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Single-colour form: destination array and offset, pixel count, one packed colour applied
		/// to every pixel, then the coverage array and its offset.
		/// </summary>
		internal virtual void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			throw new NotSupportedException();
		}

		internal virtual void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			throw new NotSupportedException();
		}

		internal virtual void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			throw new NotSupportedException();
		}

		internal virtual void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			throw new NotSupportedException();
		}

		internal virtual void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			throw new NotSupportedException();
		}

		internal virtual void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A subclass that does not override this call gets no change to the buffer and no
		/// exception.
		/// </summary>
		internal virtual void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
		}

		#endregion
	}
}
