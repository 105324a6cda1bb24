using System;

namespace MivaFen.Imaging.Tiff
{
	/// <summary>
	/// Provides exception handing for TIFF encoder.
	/// </summary>
	public class TiffEncodeException : PdfImageEncodeException
	{
		/// <summary>
		/// Holds the number passed as frameCount; callers in the encoder pass the frame number plus
		/// one.
		/// </summary>
		private int frameCount;

		/// <summary>
		/// Creates new <see cref="TiffEncodeException"/> with the specified message and the specified frame count.
		/// </summary>
  		/// <param name="message">The message that describes the error.</param>
  		/// <param name="frameCount">0 based number of the last successfuly created frame.</param>
		public TiffEncodeException(String message, int frameCount) : base(message)
		{
			this.frameCount = frameCount;
		}

		/// <summary>
		/// 0 based number of the last successfuly created frame. This property can be used to continue from the last successful frame.
		/// </summary>
	    public int FrameCount {
            // Lets a caller restart a multi-frame encode from where it stopped after the 4 GB
            // limit was reached.
            get {
				return frameCount;
			}
		}
	}
}
