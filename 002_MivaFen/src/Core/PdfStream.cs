using System.ComponentModel;
using System.IO;
using System.Linq;

namespace MivaFen.Core
{
	/// <summary>
	/// PDF Stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract partial class PdfStream : Stream
	{
#region construstor
		/// <summary>
		/// Initializes a new instance of the <see cref="T:MivaFen.Core.PdfStream"/> class.
		/// </summary>
		public PdfStream()
		{
		}
#endregion

#region method

		/// <summary>
		/// Blocks the program flow and reads the next character without advancing the cursor.
		/// </summary>
		public virtual int Peek()
		{
			// The base class reports -1, the end-of-data value, so a derived stream that does not
			// override Peek always appears empty to callers.
			return -1;
		}

		/// <summary>
		/// Reads all bytes from the current stream and write it to the <see cref="T:System.IO.Stream"/>.
		/// </summary>
		public virtual void WriteTo(Stream stream)
		{
		}

		/// <summary>
		/// Creates an exact copy of the PDF stream.
		/// </summary>

		public virtual PdfStream Clone()
		{
			// The base Clone returns null; callers must handle null unless the concrete stream
			// overrides this.
			return null;
		}

		/// <summary>
		/// Converts the PDF stream to a byte array.
		/// </summary>
		public virtual byte[] ToArray()
		{
			// The base ToArray returns null rather than an empty array, so callers should check
			// for null before using the length.
			return null;
		}
#endregion

	}
}
