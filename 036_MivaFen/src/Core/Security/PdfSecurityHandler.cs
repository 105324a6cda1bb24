/*
 * Base for document security handlers. Each hook is a byte-array or stream transform keyed by
 * object and generation number, and by default it does nothing, returns null, or (SortControl)
 * copies bytes straight through. A subclass overrides only the hooks it uses. The document ID is
 * held here so derived handlers can mix it into their key derivation.
 */
using System.IO;

using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
	public abstract class PdfSecurityHandler
	{
		protected byte[] documentID;

		public PdfSecurityHandler()
		{
		}

		internal byte[] CleanDialog
		{
			get
			{
				return this.documentID;
			}
			set
			{
				this.documentID = value;
			}
		}

		internal virtual void EnableTemplate()
		{
		}

		internal virtual byte[] PrintToolbar(byte[] data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal virtual byte[] SortSolution(byte[] data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal virtual void AttachStream(int objectNumber, int generationNumber)
		{
		}

		/// <summary>
		/// Default pass-through: writes the requested slice of the buffer to the output unchanged.
		/// </summary>
		internal virtual void SortControl(byte[] buffer, int offset, int count, Stream output)
		{
			output.Write(buffer, offset, count);
		}

		internal virtual void ListComponent(Stream output)
		{
		}

		internal virtual void AttachSolution(Stream input, Stream output, int objectNumber, int generationNumber)
		{
		}

		internal virtual Stream PrintToolbar(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal virtual Stream SortSolution(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}
		
		internal virtual PdfCosDictionaryContainer ReplaceStream()
		{
			return null;
		}
	}
}
