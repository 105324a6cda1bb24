using System;
using System.Globalization;
using MivaFen.Win;
using MivaFen.Core;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents Cos Number object.
    /// </summary>
    public class PdfCosNumber : PdfCosObject
    {
        /// <summary>
        /// Number storage.
        /// </summary>
        protected double value;

        /// <summary>
        /// Initialize an instance of the PdfCosNumber class.
        /// </summary>
        public PdfCosNumber() : base()
        {
            base.versionCache = PdfCosObjectType.Number;
        }

        /// <summary>
        /// Initialize an instance of the PdfCosNumber class.
        /// </summary>
        /// <param name="value">Number value.</param>
        public PdfCosNumber(double value) : this()
        {
            this.value = value;
        }

        /// <summary>
        /// Gets or sets the number value.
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
                ListControl();
            }
        }

        /// <summary>
        /// See <see cref="System.Object.ToString">System.Object.ToString</see>.
        /// </summary>
        public override string ToString()
        {
            // Invariant culture keeps the decimal separator fixed regardless of locale.
            return value.ToString(ActivatorEditor.ConnectActivity(538488), CultureInfo.InvariantCulture);
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        {
            // Written through RegisterClient as a one-element double array.
            DirectoryInvoker.RegisterClient(saveContext.FindComponent, new double[] { value });
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNumber cosObject = objectToMatch as PdfCosNumber;
            if (cosObject == null)
            {
                return false;
            }
            // Exact double comparison, so values must match bit for bit in value. NaN never
            // matches, not even itself.
            return (cosObject.Value == Value);
        }

        /// <summary>
        /// Returns a copy, so changing the copy's value leaves this number unchanged.
        /// </summary>
        internal override PdfCosObject FreeFile()
        {
            return new PdfCosNumber(value);
        }

        /// <summary>
        /// Overrides <see cref="System.Object.Equals">System.Object.Equals</see> method.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>See <see cref="System.Object.Equals">System.Object.Equals</see>.</returns>
        public override bool Equals(object obj)
        {
            PdfCosNumber number = obj as PdfCosNumber;
            if (number == null)
            {
                return false;
            }
            return value == number.Value;
        }

        /// <summary>
        /// Overrides <see cref="System.Object.GetHashCode">System.Object.GetHashCode</see> method.
        /// </summary>
        /// <returns>See <see cref="System.Object.GetHashCode">System.Object.GetHashCode</see>.</returns>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
