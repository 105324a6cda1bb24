/*
 * Read-only seekable stream base over a rendering surface: subclasses set the byte length and
 * implement Read, while this class tracks the position and clamps seeks. Write, WriteByte,
 * SetLength and Flush do nothing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class DockingPaneHelper : PdfStream
    {
		protected PdfRenderingSurface previousUserData;
		/// <summary>
		/// Byte length reported by Length; subclasses fill it from the surface size.
		/// </summary>
		protected long nameInitialized;
		/// <summary>
		/// Current read position, kept within 0 to Length by Seek.
		/// </summary>
		protected long dataEnabled;

		internal DockingPaneHelper(PdfRenderingSurface surface)
		{
			previousUserData = surface;
			dataEnabled = 0;
		}

		internal PdfRenderingSurface NavigateActivator
		{
			get { return previousUserData; }
		}

		public override long Length
		{
			get { return nameInitialized; }
		}

		public override long Position
		{
			get
			{
				return dataEnabled;
			}
			set
			{
				// With zero length, setting Position is ignored; values above Length become
				// Length.
				if (nameInitialized > 0)
				{
					dataEnabled = value > nameInitialized ? nameInitialized : value;
				}
			}
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		public override int ReadByte()
		{
			// Always reports end of stream, so byte-by-byte reads see no data; data comes only
			// through a subclass Read.
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		public override void WriteByte(byte value)
		{
		}

		public override void SetLength(long value)
		{
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Positions from End add the offset, so offset -10 on length 100 gives 90; results are
		/// clamped to 0..Length.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					dataEnabled = offset;
					break;
				case SeekOrigin.Current:
					dataEnabled += offset;
					break;
				case SeekOrigin.End:
					dataEnabled = nameInitialized + offset;
					break;
			}
			if (dataEnabled < 0)
			{
				dataEnabled = 0;
			}
			if (dataEnabled > nameInitialized)
			{
				dataEnabled = nameInitialized;
			}
			return dataEnabled;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
