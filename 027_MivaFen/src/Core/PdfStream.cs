/*
 * Abstract Stream base for PDF stream types, hidden from editor completion. Its virtual Clone,
 * Peek, ToArray and WriteTo return null, -1, null and nothing until a subclass overrides them.
 */
using System.IO;
using System.ComponentModel;

using MivaFen.Core.Cos;

namespace MivaFen.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PdfStream : Stream
	{
		#region Public Constructors

		public PdfStream()
			: base()
		{
		}

		#endregion Public Constructors

		#region Public Methods

		public virtual PdfStream Clone()
		{
			return null;
		}

		public virtual int Peek()
		{
			return -1;
		}

		public virtual byte[] ToArray()
		{
			return null;
		}

		public virtual void WriteTo(Stream stream)
		{
		}

		#endregion Public Methods
	}
}
