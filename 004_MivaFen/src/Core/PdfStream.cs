/*
 * Abstract Stream base hidden from editor browsing whose extra members default to inert results:
 * Peek gives -1, WriteTo writes nothing, Clone and ToArray return null, and Encrypt throws
 * NotImplementedException.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PdfStream : Stream
	{
		public PdfStream()
		{
		}

		public virtual int Peek()
		{
			return -1;
		}

		public virtual void WriteTo(Stream stream)
		{

		}

		public virtual MivaFen.Core.PdfStream Clone()
		{
			return null;
		}

		public virtual byte[] ToArray()
		{
			return null;
		}

		public virtual MivaFen.Core.PdfStream Encrypt(MivaFen.Core.Security.PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
		{
			throw new NotImplementedException();
		}
	}
}
