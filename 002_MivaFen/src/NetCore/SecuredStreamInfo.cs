/*
 * Holds the state for one stream object that is being encrypted or decrypted: its object id, the
 * source stream, a security handler, an optional writer, a length and an array of long values.
 * Callers set the writer, handler, array and length through properties; the class only stores
 * them.
 */
using System;
using System.IO;

using MivaFen.Standards;
using MivaFen.Core.Security;

namespace MivaFen.NetCore
{
	internal class SecuredStreamInfo
	{

		#region Private fields
		PdfStandardFormatter objectWriter;
		int objectId;
		Stream stream;
		PdfSecurityHandler handler;
		long[] decodeTracking;
		long length;
		bool decryptionOnly;
		#endregion //END Private fields

		#region Constructors
		/// <summary>
		/// The object id, source stream and decryption flag are fixed here, while the handler can
		/// be replaced later.
		/// </summary>
		internal SecuredStreamInfo(int objectId, Stream sourceStream, PdfSecurityHandler handler, bool decryptionOnly)
		{
			this.objectId = objectId;
			this.stream = sourceStream;
			this.decryptionOnly = decryptionOnly;
			this.handler = handler;
		}
		#endregion //END Constructors

		#region Internal properties
		internal PdfStandardFormatter ObjectWriter
		{
			get
			{
				return this.objectWriter;
			}
			set
			{
				this.objectWriter = value;
			}
		}

		internal int ObjectId
		{
			get
			{
				return this.objectId;
			}
		}

		internal Stream SourceStream
		{
			get
			{
				return this.stream;
			}
		}

		internal PdfSecurityHandler Handler
		{
			get
			{
				return this.handler;
			}
			set
			{
				this.handler = value;
			}
		}

		internal long[] IndicesArray
		{
			get
			{
				return this.decodeTracking;
			}
			set
			{
				this.decodeTracking = value;
			}
		}

		internal long Length
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		internal bool DecryptionOnly
		{
			get
			{
				return decryptionOnly;
			}
		}
		#endregion //END Internal properties

		#region Internal methods
		/// <summary>
		/// Resizes the array to newSize + 1 elements so that index newSize is valid. Array.Resize
		/// keeps the existing values and creates the array if it is still null.
		/// </summary>
		internal void IncreaseOffsetArraySize(long newSize)
		{
			Array.Resize(ref this.decodeTracking, (int)(newSize + 1));
		}
		#endregion //END Internal methods
	}
}
