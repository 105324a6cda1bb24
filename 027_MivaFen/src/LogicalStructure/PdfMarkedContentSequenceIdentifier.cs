using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Marked-content identifier used directly as structure element content, stored as a number
	/// object.
	/// </summary>
	public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
	{
		private PdfCosNumber number;
		
		public PdfMarkedContentSequenceIdentifier()
		{
			/// <summary>
			/// Creates a new instance of the PdfMarkedContentSequenceIdentifier class.
			/// </summary>
			
			number = new PdfCosNumber();
		}
		
		
		public PdfMarkedContentSequenceIdentifier(int id)
		{
			/// <summary>
			/// Creates a new instance of the PdfMarkedContentSequenceIdentifier class.
			/// </summary>
			
			number = new PdfCosNumber(id);
		}
		
		
		internal PdfMarkedContentSequenceIdentifier(PdfCosNumber number)
		{
			this.number = number;
		}
		
		
		public PdfCosObject CosContent
		{
			get
			{
				return number;
			}
		}
		
		
		public int Identifier
		{
			get
			{
				// The stored number is cast to int, so a fractional value is truncated.
				return (int)number.Value;
			}
			set
			{
				number.Value = value;
			}
		}
	}
}
