using System.Globalization;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Reference to an indirect object, written as "object generation R".
	/// </summary>
	public class PdfCosIndirectReference : PdfCosObject
	{
		private long optionsList;

		private int nodeList;

		public long ObjectNumber
		{
			get
			{
				return optionsList;
			}
			set
			{
				optionsList = value;
			}
		}

		public int GenerationNumber
		{
			get
			{
				return nodeList;
			}
			set
			{
				nodeList = value;
			}
		}

		public PdfCosIndirectReference()
		{
			objectType = PdfCosObjectType.IndirectReference;
		}

		public PdfCosIndirectReference(int objectNumber, int generationNumber)
			: this()
		{
			optionsList = objectNumber;
			nodeList = generationNumber;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", optionsList, nodeList);
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[2]
			{
				optionsList,
				nodeList
			});
			ContentStreamWriter.WriteText(saveContext.Stream, "R");
		}

		/// <summary>
		/// Two references match only when both object and generation numbers are equal.
		/// </summary>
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
