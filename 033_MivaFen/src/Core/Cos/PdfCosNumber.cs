using System.Globalization;
using MivaFen.Uwp;
namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF number.
	/// </summary>
	public class PdfCosNumber : PdfCosObject
	{
		/// <summary>
		/// Store number value.
		/// </summary>
		protected double value;
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosNumber"/> class.
		/// </summary>
		public PdfCosNumber()
		{
			uriList = PdfCosObjectType.Number;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosNumber"/> class.
		/// </summary>
		/// <param name="value">Number value that will be stored.</param>
		public PdfCosNumber(double value) : this()
		{
			this.value = value;
		}
		/// <summary>
		/// Gets or sets the number value.
		/// </summary>
		public double Value
		{
			get { return value; }
			set
			{
				this.value = value;
				PrintReference();
			}
		}

		/// <summary>
		/// Return PDF number representation (without object markers).
		/// </summary>
		/// <returns>PDF number representation</returns>
		public override string ToString()
		{
			// At most nine decimal places, trailing zeros dropped, invariant culture. Example: 1.5
			// is written as "1.5", 2.0 as "2", 0.1234567891234 as "0.123456789".
			return value.ToString("0.#########", CultureInfo.InvariantCulture);
		}

		internal override void SelectView(GroupSet versionID, long lastData)
	{
			ControlFactory.EnableClient(versionID.RemoveProject, new double[]
			{
				value
			});
		}
		
		/// <exclude/>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			var number = objectToMatch as PdfCosNumber;
			if (number == null)
			{
				return false;
			}
			// Exact double comparison; values differing only by rounding do not match.
			return number.Value == Value;
		}
		
		internal override PdfCosObject EditView()
		{
			return new PdfCosNumber(value);
		}
		
		/// <exclude/>
		public override bool Equals(object obj)
		{
			var number = obj as PdfCosNumber;
			if (number == null)
			{
				return false;
			}
			return value == number.Value;
		}
		
		/// <exclude/>
		public override int GetHashCode()
		{
			// Consistent with Equals, which uses exact double equality.
			return value.GetHashCode();
		}
	}
}
