/*
 * Wraps a bare COS number as structure element content; Identifier reads and writes that same
 * number object, so the object returned by CosContent reflects each change.
 */
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
	{
        private PdfCosNumber cosNumber;

        /// <summary>
        /// Starts from whatever value PdfCosNumber's parameterless constructor gives.
        /// </summary>
        public PdfMarkedContentSequenceIdentifier()
		{
            cosNumber = new PdfCosNumber();
		}

		public PdfMarkedContentSequenceIdentifier(int id)
		{
            cosNumber = new PdfCosNumber(id);
		}

        internal PdfMarkedContentSequenceIdentifier(PdfCosNumber cosNumber)
		{
            this.cosNumber = cosNumber;
		}

		#region Public Properties

		public PdfCosObject CosContent
		{
			get
			{
                return this.cosNumber;
			}
		}

		public int Identifier
		{
			get
			{
                return (int)this.cosNumber.Value;
			}
			set
			{
                this.cosNumber.Value = value;
			}
		}
		#endregion
	}
}
