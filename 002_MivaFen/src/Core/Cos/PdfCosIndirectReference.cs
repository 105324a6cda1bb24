/*
 * Models a PDF indirect reference as an object number plus a generation number, printed as "N G R"
 * by both ToString and Save; two references match logically only when both numbers agree.
 */
using System.Globalization;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	public class PdfCosIndirectReference : PdfCosObject
	{
		private long m_objectNumber;

		private int m_generationNumber;

		public long ObjectNumber
		{
			get
			{
				return m_objectNumber;
			}
			set
			{
				m_objectNumber = value;
			}
		}

		public int GenerationNumber
		{
			get
			{
				return m_generationNumber;
			}
			set
			{
				m_generationNumber = value;
			}
		}

		public PdfCosIndirectReference()
		{
			objectType = PdfCosObjectType.IndirectReference;
		}

		/// <summary>
		/// The object number arrives as an int and is widened into the long field; chaining to
		/// this() sets the type tag first.
		/// </summary>
		public PdfCosIndirectReference(int objectNumber, int generationNumber)
			: this()
		{
			m_objectNumber = objectNumber;
			m_generationNumber = generationNumber;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", m_objectNumber, m_generationNumber);
		}

		/// <summary>
		/// The objectNumber argument is ignored: the stored numbers are written followed by R, so
		/// 12 and 0 give "12 0 R".
		/// </summary>
		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[2]
			{
				m_objectNumber,
				m_generationNumber
			});
			ContentStreamWriter.WriteText(saveContext.Stream, "R");
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosIndirectReference pdfCosIndirectReference = objectToMatch as PdfCosIndirectReference;
			if (pdfCosIndirectReference == null)
			{
				return false;
			}
			if (pdfCosIndirectReference.ObjectNumber == ObjectNumber)
			{
				return pdfCosIndirectReference.GenerationNumber == GenerationNumber;
			}
			return false;
		}
	}
}
