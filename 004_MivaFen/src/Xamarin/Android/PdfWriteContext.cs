/*
 * Holds the state shared while a PDF is written: the output stream, version, option flag, security
 * handler, formatter, current write offset and a table of offsets by object number. The
 * constructor's version, stream and option stay fixed, while the formatter, handler, offset and
 * table can be replaced during writing.
 */
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.Android
{
	internal class PdfWriteContext
	{
		#region vars

		private PdfStandardFormatter formatter;
		private readonly int version;
		private readonly Stream outputStream;
		private PdfSecurityHandler securityHandler;
		/// <summary>
		/// Null until it is assigned or resized.
		/// </summary>
		private long[] objectOffsets;
		private long offset;
		private readonly bool option;

		#endregion vars

		#region init

		internal PdfWriteContext(int version, Stream outputStream, PdfSecurityHandler securityHandler, bool option)
		{
			this.version = version;
			this.outputStream = outputStream;
			this.option = option;
			this.securityHandler = securityHandler;
		}

		#endregion init

		#region props


		internal PdfStandardFormatter StandardFormatter
		{
			get
			{
				return formatter;
			}
			set
			{
				formatter = value;
			}
		}

		internal int Version
		{
			get
			{
				return this.version;
			}
		}

		internal Stream OutputStream
		{
			get
			{
				return this.outputStream;
			}
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get
			{
				return securityHandler;
			}
			set
			{
				securityHandler = value;
			}
		}

		internal long[] ObjectOffsets
		{
			set
			{
				objectOffsets = value;
			}

			get
			{
				return objectOffsets;
			}
		}

		internal long Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}


		internal bool Option
		{
			get
			{
				return this.option;
			}
		}

		#endregion props

		#region methods

		/// <summary>
		/// Sizes the table to hold indexes 0 through maxObjectNumber and keeps existing entries,
		/// creating it if null. E.g. maxObjectNumber 5 gives six slots.
		/// </summary>
		internal void ResizeObjectOffsets(long maxObjectNumber)
		{
			System.Array.Resize(ref objectOffsets, (int)(maxObjectNumber + 1));
		}

		#endregion methods
	}
}
