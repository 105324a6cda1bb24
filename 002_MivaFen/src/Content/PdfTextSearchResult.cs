using System;
using System.Linq;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Result of succesful text search.
	/// </summary>
	public class PdfTextSearchResult
	{
        #region Fields

        private String text;
        private PdfTextFragmentCollection textFragments;

        #endregion Fields

        #region Internal constructors

        /// <summary>Creates instance of PdfTextSearchResult class.</summary>
        internal PdfTextSearchResult(String text)
        {
            this.text = text;
        }

        #endregion Internal constructors

        #region Public properties

        /// <summary>Gets string that was found in the text.</summary>
        public String Text => this.text;
		/// <summary>Gets text pieces forming searched text.</summary>
		public PdfTextFragmentCollection TextFragments { get => this.textFragments; internal set => this.textFragments = value; }
		/// <summary>Gets PdfVisualRectangle that contains text visualy.</summary>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				return BoundsOf(this.textFragments[0].FragmentCorners, this.textFragments[this.textFragments.Count - 1].FragmentCorners);
			}
		}

		/// <summary>Gets PdfVisualRectangle that contains the text's typographic boxes (descent to ascent).</summary>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				return BoundsOf(this.textFragments[0].TypographicFragmentCorners, this.textFragments[this.textFragments.Count - 1].TypographicFragmentCorners);
			}
		}

		private static PdfVisualRectangle BoundsOf(PdfPoint[] first, PdfPoint[] last)
		{
			// This takes only the outer corners of the first and last fragments, so middle
			// fragments that sit above or below those are not included. The result must have
			// at least one fragment.
			PdfPoint corner0 = first[0];
			PdfPoint corner3 = first[3];
			PdfPoint corner1 = last[1];
			PdfPoint corner2 = last[2];

			// Taking the minimum and maximum turns rotated corners into an axis-aligned box.
			// For example, corners at x 2, 8, 9 and 1 give x = 1 and width = 8.
			Double minX = Math.Min(Math.Min(corner0.X, corner1.X), Math.Min(corner2.X, corner3.X));
			Double minY = Math.Min(Math.Min(corner0.Y, corner1.Y), Math.Min(corner2.Y, corner3.Y));
			Double maxX = Math.Max(Math.Max(corner0.X, corner1.X), Math.Max(corner2.X, corner3.X));
			Double maxY = Math.Max(Math.Max(corner0.Y, corner1.Y), Math.Max(corner2.Y, corner3.Y));

			return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
		}

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Gets the string representation of the object.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
		{
            return this.text;
		}

        #endregion Public methods
	}
}
