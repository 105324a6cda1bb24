using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents marked-content sequence. This marked-content sequence will be inserted into page content object.
	/// </summary>
	public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
	{
		PdfCosNumber _cosNumber;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMarkedContentSequenceIdentifier"/> class.
		/// </summary>
		public PdfMarkedContentSequenceIdentifier()
		{
			_cosNumber = new PdfCosNumber();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMarkedContentSequenceIdentifier"/> class and sets a given identifier value.
		/// </summary>
		/// <param name="id">ID of marked content to set.</param>
		public PdfMarkedContentSequenceIdentifier(int id)
		{
			_cosNumber = new PdfCosNumber(id);
		}

		internal PdfMarkedContentSequenceIdentifier(PdfCosNumber cosNumber)
		{
			_cosNumber = cosNumber;
		}

		public PdfCosObject CosContent
		{
			get
			{
				return _cosNumber;
			}
		}

		/// <summary>
		/// Gets or sets identifier for the marked-content.
		/// </summary>
		public int Identifier
		{
			get
			{
				// The stored number is truncated to int, so a non-integer value loses its
				// fraction.
				return (int)_cosNumber.Value;
			}
			set
			{
				_cosNumber.Value = value;
			}
		}
	}
}
