/*
 * Forwards read, write, seek, close and length calls to a target passed as a plain object. Each
 * method casts it with `as`, throws ArgumentException if it is not a Stream, then passes its
 * arguments on unchanged.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class BitmapLoaderContextEditor
	{
		public BitmapLoaderContextEditor()
		{
		}

		public virtual int NavigateXmlFile(object target, byte[] buffer, int offset, int count)
		{
			var targetStream = target as Stream;
			// A null target also ends up here, so callers get ArgumentException rather than
			// NullReferenceException.
			if(targetStream == null)
			{
				throw new ArgumentException("Target object must be a stream.");
			}
			// The result can be less than count; zero means the end of the stream.
			return targetStream.Read(buffer, offset, count);
		}

		public virtual void SaveLine(object target, byte[] buffer, int offset, int count)
		{
			var targetStream = target as Stream;
			if(targetStream == null)
			{
				throw new ArgumentException("Target object must be a stream.");
			}
			targetStream.Write(buffer, offset, count);
		}

		public virtual long RebuildAddin(object target, long offset, SeekOrigin origin)
		{
			var targetStream = target as Stream;
			if(targetStream == null)
			{
				throw new ArgumentException("Target object must be a stream.");
			}
			// Returns the stream's new position.
			return targetStream.Seek(offset, origin);
		}

		public virtual void ReplaceComponent(object target)
		{
			var targetStream = target as Stream;
			if(targetStream == null)
			{
				throw new ArgumentException("Target object must be a stream.");
			}
			targetStream.Close();
		}

		public virtual long AttachDrive(object target)
		{
			var targetStream = target as Stream;
			if(targetStream == null)
			{
				throw new ArgumentException("Target object must be a stream.");
			}
			return targetStream.Length;
		}

	}
}
