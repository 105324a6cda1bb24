/*
 * Defines the base security handler, whose virtual members leave data unencrypted: the byte-array
 * and stream transforms return null, OpenPath writes the given bytes to the output unchanged, and
 * the setup, finish and dictionary members do nothing or return null. The RC4 handler overrides
 * these to encrypt each object.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
	/// <summary>
	/// Represents abstract base class for security handler.
	/// </summary>
	public abstract class PdfSecurityHandler
	{
		/// <summary>
		/// Document unique ID.
		/// </summary>
		protected byte[] documentID;

		/// <summary>
		/// Initializes a new instance of the PdfSecurityHandler class.
		/// </summary>
		public PdfSecurityHandler()
		{

		}

		/// <summary>
		/// Gets and replaces the stored document ID array by reference; no copy is made, so the
		/// caller and the handler share one array.
		/// </summary>
		internal byte[] GenerateAspect
		{
			get => documentID;

			set => documentID = value;
		}

        internal virtual void AttachIcon()
        {
		}

        internal virtual byte[] HideTextFile(byte[] data, int objectNumber, int generationNumber) => null;

        internal virtual byte[] SortContext(byte[] data, int objectNumber, int generationNumber) => null;

        internal virtual void ReduceOutline(int objectNumber, int generationNumber)
        { }

        internal virtual void OpenPath(byte[] data, int offset, int count, Stream output) => output.Write(data, offset, count);

        internal virtual void RemoveCommand(Stream output)
        { }

        internal virtual void ReplaceStub(Stream input, Stream output, int objectNumber, int generationNumber)
        { }

        internal virtual Stream HideTextFile(Stream input, int objectNumber, int generationNumber) => null;

        internal virtual Stream SortContext(Stream input, int objectNumber, int generationNumber) => null;

        internal virtual PdfCosDictionaryContainer DetachActivator() => null;
    }
}
