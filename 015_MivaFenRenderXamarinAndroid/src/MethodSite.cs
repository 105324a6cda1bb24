using System;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Base class for bitmap stream.
    /// </summary>
    internal abstract class MethodSite : PdfStream
    {
		/// <summary>
		/// Canvas with image.
		/// </summary>
        protected PdfRenderingSurface mCanvas;

		/// <summary>
		/// Length of bitmap. 
		/// </summary>
		protected long mStreamLength;

		/// <summary>
		/// Current position in bitmap.
		/// </summary>
        protected long mPosition;

		/// <summary>
		/// Initializes a new instance of the <see cref="MethodSite"/> class.
		/// </summary>
		/// <param name="Canvas">Canvas with image.</param>
        internal MethodSite(PdfRenderingSurface Canvas)
        {
            mCanvas = Canvas;
            mPosition = 0;
        }

		/// <summary>
		/// Gets the canvas with image.
		/// </summary>
		internal PdfRenderingSurface FindPartition
		{
			get { return mCanvas; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="MethodSite"/> can read.
		/// </summary>
		/// <value><c>true</c> if can read; otherwise, <c>false</c>.</value>
        public override bool CanRead { get { return true; } }

		/// <summary>
		/// Gets a value indicating whether this <see cref="MethodSite"/> can write.
		/// </summary>
		/// <value><c>true</c> if can write; otherwise, <c>false</c>.</value>
        public override bool CanWrite { get { return false; } }

		/// <summary>
		/// Gets a value indicating whether this instance can seek.
		/// </summary>
		/// <value><c>true</c> if this instance can seek; otherwise, <c>false</c>.</value>
        public override bool CanSeek { get { return true; } }

		/// <summary>
		/// Reads the byte.
		/// </summary>
		/// <returns>The byte.</returns>
		public override int ReadByte() { return -1; }

		/// <summary>
		/// Writes the bytes to stream.
		/// </summary>
		/// <param name="buffer">Buffer.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="count">Count.</param>
		public override void Write(byte[] buffer, int offset, int count) { }

		/// <summary>
		/// Writes the byte to stream.
		/// </summary>
		/// <param name="value">Value.</param>
        public override void WriteByte(byte value) { }

		/// <summary>
		/// Sets the length.
		/// </summary>
		/// <param name="value">Value.</param>
        public override void SetLength(long value) { }

		/// <summary>
		/// Flush the bitmap.
		/// </summary>
        public override void Flush() { }

		/// <summary>
		/// Seek to the specified offset and origin.
		/// </summary>
		/// <param name="offset">Offset.</param>
		/// <param name="origin">Origin.</param>
		public override long Seek(long offset, SeekOrigin origin)
        {
            // Offsets from End are added to the length, so a negative offset moves back.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    mPosition = offset;
                    break;

                case SeekOrigin.Current:
                    mPosition += offset;
                    break;

                case SeekOrigin.End:
                    mPosition = mStreamLength + offset;
                    break;
            }

            // The result is clamped to 0..Length, so out-of-range seeks never throw.
            if (mPosition < 0)
            {
                mPosition = 0;
            }

            if (mPosition > mStreamLength)
            {
                mPosition = mStreamLength;
            }

            return mPosition;
        }

		/// <summary>
		/// Peek bitmap stream.
		/// </summary>
        public override int Peek() { return -1; }

		/// <summary>
		/// Gets the length of the stream (in bytes).
		/// </summary>
		/// <value>The length of the stream (in bytes).</value>
		public override long Length { get { return mStreamLength; } }

		/// <summary>
		/// Gets or sets the position in stream (file pointer).
		/// </summary>
		/// <value>The position in stream (file pointer).</value>
		public override long Position
		{
			get { return mPosition; }

			// Values past the end are clamped to Length, and negative values are not rejected.
			set
			{
				// With an empty bitmap the position is never changed by this setter.
				if (mStreamLength > 0)
				{
					mPosition = (value > mStreamLength) ? mStreamLength : value;
				}
			}
		}
    }
}
