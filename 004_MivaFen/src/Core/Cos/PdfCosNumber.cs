using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Cos
{
    using System;
    using System.Globalization;
    /// <summary>
    /// Represents PDF Number object.
    /// </summary>
    public class PdfCosNumber : PdfCosObject
    {
        /// <summary>
        /// Stores value of the PDF Number.
        /// </summary>
        protected double value;

		/// <summary>
		/// Initializes a new instance of the PdfCosNumber class.
		/// </summary>
		public PdfCosNumber()
        {
			containerID = PdfCosObjectType.Number;
		}
		/// <summary>
		/// Initializes a new instance of the PdfCosNumber class.
		/// </summary>
		public PdfCosNumber(double value) : this()
        {
            this.value = value;
        }

		/// <summary>
		/// Gets or sets the PdfCosNumber value.
		/// </summary>
		public double Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                RebuildTemplate();
            }
        }


		/// <summary>
		/// <see cref="Object.ToString"/>
		/// </summary>
		public override string ToString()
        {
            // G17 keeps enough digits to read back the same double, e.g. 0.1 prints as
            // 0.10000000000000001; invariant culture keeps '.' as the separator.
            return value.ToString("G17", CultureInfo.InvariantCulture);
        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
        {
            ActionDictionary.NavigateMenuItem(versionCache.RemoveStream, new double[] { value });
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNumber other = objectToMatch as PdfCosNumber;
            if (other == null)
            {
                return false;
            }
            // Exact double equality, so 0.1 + 0.2 does not match 0.3, and NaN never matches
            // itself.
            return other.Value == Value;
        }

        /// <summary>
        /// Returns a new object holding the same value, so changing the copy leaves the original
        /// unchanged.
        /// </summary>
        internal override PdfCosObject SortProject()
        {
            return new PdfCosNumber(value);
        }

        /// <summary>
        /// <see cref="Object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfCosNumber other = obj as PdfCosNumber;
            if (other == null)
            {
                return false;
            }
            // Same exact comparison as IsLogicalMatch.
            return value == other.Value;
        }

        /// <summary>
        /// <see cref="Object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
