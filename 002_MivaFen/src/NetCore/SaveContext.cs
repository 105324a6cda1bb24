using System;
using System.IO;

using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.NetCore
{
	/// <summary>
	/// The save context: the output stream, the security handler, the cross-reference offsets
	/// and the next object number of one save.
	/// </summary>
	internal class SaveContext
	{
		/// <summary>
		/// The number, stream and incremental flag are fixed here; only the formatter, security
		/// handler, offsets and next object number can change later.
		/// </summary>
		internal SaveContext(int number, Stream stream, PdfSecurityHandler securityHandler, bool incremental)
		{
			this.number = number;
			this.stream = stream;
			this.incremental = incremental;
			this.securityHandler = securityHandler;
		}

		internal PdfStandardFormatter StandardFormatter
		{
			get { return formatter; }
			set { formatter = value; }
		}

		internal int Id
		{
			get { return number; }
		}

		internal Stream Stream
		{
			get { return stream; }
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get { return securityHandler; }
			set { securityHandler = value; }
		}

		internal long[] Offsets
		{
			get { return offsets; }
			set { offsets = value; }
		}

		internal long NextObjectNumber
		{
			get { return offset; }
			set { offset = value; }
		}

		internal bool Incremental
		{
			get { return incremental; }
		}

		internal void ResizeOffsets(long lastIndex)
		{
			// The upper bound keeps lastIndex + 1 within int range for the cast, so a negative or
			// too-large index throws instead of resizing.
			if (lastIndex < 0 || lastIndex >= int.MaxValue)
				throw new ArgumentOutOfRangeException("lastIndex");

			// Grows or shrinks the table so its last valid index is lastIndex; existing entries
			// are kept and new slots start at zero. For example, lastIndex 9 gives ten entries.
			Array.Resize(ref offsets, (int)(lastIndex + 1));
		}

		#region Internal fields

		private PdfStandardFormatter formatter;
		private int number;
		private Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] offsets;
		private long offset;
		private bool incremental;

		#endregion
	}
}
