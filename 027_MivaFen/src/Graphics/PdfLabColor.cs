/*
 * Holds one color of a Lab color space as three doubles, L, a and b. L must lie in 0 to 100, and a
 * and b are checked against the owning space's Range only when that space defines one. Equality,
 * hashing and copying all work on the stored values. DisableDevice writes the values out
 * unchanged.
 */
using System;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    public class PdfLabColor : PdfColor
    {
        private double lVal, aVal, bVal;

        /// <summary>
        /// Initializes new instance of Lab color.
        /// </summary>
        /// <param name="colorSpace">Color space.</param>
        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets Lab color L* value - lightness.
        /// </summary>
        public double L
        {
            get { return this.lVal; }
            set
            {
                if (value < 0 || value > 100)
                {
                    // Values outside 0 to 100 throw, so the stored L is never left out of range by
                    // this setter.
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(33710), ClientSettings.CloneDirectory(33713));
                }

                this.lVal = value;
            }
        }
        /// <summary>
        /// Gets or sets Lab color a* value.
        /// </summary>
        public double A
        {
            get { return this.aVal; }
            set
            {
                PdfLabColorSpace csp = this.ColorSpace as PdfLabColorSpace;

                // Without a Range entry any a value is accepted.
                if (csp.Range != null)
                {
                    // Range elements 0 and 1 bound a, for example a range of -100 to 100 rejects
                    // 120.
                    if (value < csp.Range[0] || value > csp.Range[1])
                    {
                        throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(15614), ClientSettings.CloneDirectory(33800));
                    }
                }

                this.aVal = value;
            }
        }

        /// <summary>
        /// Gets or sets Lab color b* value.
        /// </summary>
        public double B
        {
            get { return this.bVal; }
            set
            {
                PdfLabColorSpace csp = this.ColorSpace as PdfLabColorSpace;

                if (csp.Range != null)
                {
                    // Range elements 2 and 3 bound b.
                    if (value < csp.Range[2] || value > csp.Range[3])
                    {
                        throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(12252), ClientSettings.CloneDirectory(33891));
                    }
                }

                this.bVal = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to test</param>
        /// <returns>true if the specified object is equals to current object</returns>
        public override bool Equals(object obj)
        {
            PdfLabColor lab = obj as PdfLabColor;
            if (lab == null)
            {
                return false;
            }

            // Colors from spaces that are not equal never compare equal, even when all three
            // values match.
            if (!this.ColorSpace.Equals(lab.ColorSpace))
            {
                return false;
            }

            return lab.L == this.lVal && lab.A == this.aVal && lab.B == this.bVal;
        }

        /// <summary>
        /// Returns hash code for this instance
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Equal colors produce equal hashes because the same weighted sum is used; L 50, a 10,
            // b -5 gives 5095.
            return ((this.lVal * 100) + (this.aVal * 10) + this.bVal).GetHashCode();
        }

        /// <summary>
        /// Creates copy of Lab color.
        /// </summary>
        /// <returns>Copy of Lab color.</returns>
        public override PdfColor Copy()
        {
            // The copy goes through the property setters, so its values are checked again against
            // the space's current Range.
            return new PdfLabColor(this.ColorSpace as PdfLabColorSpace) { L = this.lVal, A = this.aVal, B = this.bVal };
        }

        /// <summary>
        /// Gets double values for this color from device.
        /// </summary>
        /// <param name="deviceValue">Device.</param>
        /// <param name="deviceValueOffset">Offset in color array.</param>
        /// <returns>Number of color values.</returns>
        internal override int DisableDevice(double[] deviceValue, int deviceValueOffset)
        {
            // Raw L, a and b are written in that order, without any conversion to RGB.
            deviceValue[deviceValueOffset] = this.lVal;
            deviceValue[deviceValueOffset + 1] = this.aVal;
            deviceValue[deviceValueOffset + 2] = this.bVal;
            // The returned 3 tells the caller how many slots were written.
            return 3;
        }
    }
}
