/*
 * Holds one path-building step, its type plus its points, and renders it as readable text or as
 * PDF content-stream operator text. Both ToString and ToContentStreamOperators switch on the same
 * type and read the same point slots. The point count each type stores must therefore match what
 * both switches index: one for MoveTo and LineTo, two for Rectangle, VCurveTo and YCurveTo, three
 * for CCurveTo, none for CloseSubpath.
 */
using System;
using System.Globalization;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a single path item.
	/// </summary>
	public class PdfPathItem
	{
        #region Fields

        private PdfPathItemType type;
        private PdfPoint[] points;

        #endregion Fields

        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfPathItem class.
        /// </summary>
        internal PdfPathItem(PdfPathItemType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Copies the type and builds a new PdfPoint from each source X and Y in a fresh array, so
        /// changes to the copy's array or slots do not reach the source item.
        /// </summary>
        internal PdfPathItem(PdfPathItem item)
        {
            this.type = item.Type;

            // A source with null points leaves this item's points null, not an empty array.
            if (item.Points != null)
            {
                this.points = new PdfPoint[item.Points.Length];

                for (Int32 i = 0; i < this.points.Length; i++)
                {
                    points[i] = new PdfPoint(item.Points[i].X, item.Points[i].Y);
                }
            }
        }

        #endregion Internal constructors

        #region Public properties

        /// <summary>
        /// Gets type of the item.
        /// </summary>
        public PdfPathItemType Type => this.type;
        /// <summary>
        /// Gets path item points in text units.
        /// </summary>
        public PdfPoint[] Points { get => this.points; internal set => this.points = value; }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Gets the string representation of the object.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
        {
            String result = null;

            switch (this.type)
            {
                case PdfPathItemType.MoveTo:
                    // The format 0.###### prints at most six decimals and drops trailing zeros: X
                    // 12.5 and Y 3.1234567 give "Move to X: 12.5 Y: 3.123457". InvariantCulture
                    // keeps a period as the decimal separator in every locale.
                    result = String.Format(CultureInfo.InvariantCulture, "Move to X: {0:0.######} Y: {1:0.######}", this.points[0].X, this.points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    result = String.Format(CultureInfo.InvariantCulture, "Line to X: {0:0.######} Y: {1:0.######}", this.points[0].X, this.points[0].Y);
                    break;
                // Rectangle keeps two opposite corners and reports width and height as their
                // differences: points (10, 20) and (40, 70) give W: 30 H: 50.
                case PdfPathItemType.Rectangle:
                    result = String.Format(CultureInfo.InvariantCulture, "Rectangle to X: {0:0.######} Y: {1:0.######} W: {2:0.######} H: {3:0.######}", this.points[0].X, this.points[0].Y, this.points[1].X - this.points[0].X, this.points[1].Y - this.points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X2: {2:0.######} Y2: {3:0.######} X3: {4:0.######} Y3: {5:0.######}", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y, this.points[2].X, this.points[2].Y);
                    break;
                case PdfPathItemType.VCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "Curve to X2: {0:0.######} Y2: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
                    break;
                case PdfPathItemType.CloseSubpath:
                    result = "Close subpath";
                    break;
            }

            // A type not handled by the switch returns null.
            return result;
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Emits one PDF operator, operands first and operator last, with the same
        /// locale-independent number format so the text reads as PDF numbers everywhere; the
        /// rectangle example above gives "10 20 30 50 re".
        /// </summary>
        internal String ToContentStreamOperators()
        {
            String result = null;

            switch (this.type)
            {
                case PdfPathItemType.MoveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} m", this.points[0].X, this.points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} l", this.points[0].X, this.points[0].Y);
                    break;
                case PdfPathItemType.Rectangle:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} re", this.points[0].X, this.points[0].Y, this.points[1].X - this.points[0].X, this.points[1].Y - this.points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######} c", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y, this.points[2].X, this.points[2].Y);
                    break;
                // In PDF, v takes the current point as its first control point and y takes the end
                // point as its second, which is why these items carry only two points.
                case PdfPathItemType.VCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} v", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    result = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} y", this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);
                    break;
                case PdfPathItemType.CloseSubpath:
                    // h closes the current subpath and takes no operands.
                    result = "h";
                    break;
            }

            return result;
        }

        #endregion Internal methods
    }
}
