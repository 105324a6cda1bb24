using System;
using MivaFen.Core.Cos;

namespace MivaFen.Core
{
	/// <summary>
	/// Instance of the class represents entry of the PDF document xref table. It corresponds to xref subsection entry of PDF Reference 1.7 document.
	/// </summary>
	public class PdfXrefEntry
	{
		#region Private fields
		long offset;
		int generation;
		char type;
		PdfCosObject referencedObject;
		#endregion //Private fields

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the PdfXrefEntry class
		/// </summary>
		/// <param name="offset">Offset of referenced indirect object from the start of the file.</param>
		/// <param name="generation">Generation number of the referenced indirect object.</param>
		/// <param name="type">Type of entry. Value 'f' - for free, 'n' - for in-use.</param>
		public PdfXrefEntry(long offset, int generation, char type)
		{
			// No validation happens here. The type may be 'f' or 'n', or an xref stream code
			// stored as a char.
			this.offset = offset;
			this.generation = generation;
			this.type = type;
		}

		/// <summary>
		/// Initialize new instance of PdfXref entry based on the source PdfXref entry.
		/// </summary>
		/// <param name="source">Source PdfXref entry object.</param>
		public PdfXrefEntry(PdfXrefEntry source)
		{
			this.offset = source.offset;
			this.generation = source.generation;
			this.type = source.type;
			// The referenced object is shared with the source, not deep-copied.
			this.referencedObject = source.ReferencedObject;
		}
		#endregion //Constructors

		#region Public properties
		/// <summary>
		/// Gets offset of indirect object from the start of PDF file.
		/// </summary>
		public long Offset
		{
			get
			{
				return this.offset;
			}
		}

		/// <summary>
		/// Gets generation number of indirect object.
		/// </summary>
		public int Generation
		{
			get
			{
				return this.generation;
			}
		}

		/// <summary>
		/// Gets entry type. Value 'f' - for free, 'n' - for in-use. In case of Xref streams, value 0 - for free, 1 - for in-use, 2 - for compressed into object stream.
		/// </summary>
		public char Type
		{
			get
			{
				return this.type;
			}
		}

		/// <summary>
		/// Gets a PdfCosObject referenced by this entry on request.
		/// </summary>
		public PdfCosObject ReferencedObject
		{
			get
			{
				return this.referencedObject;
			}
			set 
			{
				this.referencedObject = value;
			}
		}
		#endregion //Public properties
	}
}
