using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
	public class PdfRadioButtonWidget : PdfCheckWidget
	{
		#region PdfRadioButtonWidget()
        // ------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of PdfRadioButtonWidget class.
        /// </summary>
        public PdfRadioButtonWidget()
        { 
			// A new widget starts in the Off appearance state, so it is unchecked. Its Rect starts
			// as a unit square at the origin.
			this.SearchConnection[PdfNames.Type] = PdfNames.Annot;
			this.SearchConnection[PdfNames.Subtype] = PdfNames.Widget;
			this.SearchConnection[PdfNames.H] = PdfNames.I;
			this.SearchConnection[PdfNames.AS] = PdfNames.Off;
			this.SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
			this.SearchConnection[PdfNames.F] = new PdfCosNumber(4d);

			// The normal appearance dictionary gets a single Yes key, which makes Yes the on-state
			// name of a new button.
			PdfCosDictionary N = new PdfCosDictionary();
			N[PdfNames.Yes] = PdfCosNull.DisableDrive;

			PdfCosDictionary AP = new PdfCosDictionary();
			AP[PdfNames.N] = N;

			this.SearchConnection[PdfNames.AP] = AP;
			// Size 1 matches the 1 by 1 checked and unchecked appearances created below.
			this.Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1d);
			this.TextColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
			this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(1d, 1d);
			this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1d, 1d);
		}
        #endregion
        #region PdfRadioButtonWidget(PdfCosDictionary dictionary, bool isLoaded)
        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfRadioButtonWidget class using already loaded dictionary object.
        /// </summary>
        /// <param name="dictionary">The dictionary already loaded.</param>
        /// <param name="isLoaded">Indicates whether the control is new or is it just loaded.</param>
        internal PdfRadioButtonWidget(PdfCosDictionary dictionary, bool isLoaded)
            : base(dictionary, isLoaded)
        { 
        }
        #endregion

        #region Appearance
        // ------------------------------------------------------------------
        /// <summary>
        /// Draws the widget background.
        /// </summary>
        /// <param name="state">The appearance to draw on.</param>
        internal override void HideVector(PdfAnnotationAppearance state)
        {
            // When BackgroundColor is null, nothing is painted and the background is left empty.
            PdfColor bgCol = this.BackgroundColor;

            if (bgCol != null)
            {
                PdfBrush brush = new PdfBrush(bgCol);

                // A Circle style fills an ellipse inscribed in Width by Height. Any other style
                // fills the whole rectangle.
                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    state.Graphics.DrawEllipse(brush, 0d, 0d, state.Width, state.Height);
                }
                else
                {
                    state.Graphics.DrawRectangle(brush, 0d, 0d, state.Width, state.Height);
                }
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Draws the widget border.
        /// </summary>
        /// <param name="state">The appearance to draw on.</param>
        /// <param name="flag">Not used by this widget.</param>
        /// <returns>The border thickneses [left, top, right, bottom].</returns>
        // ------------------------------------------------------------------
        internal override double[] BuildMethod(PdfAnnotationAppearance state, bool flag)
        {
            PdfColor brCol = this.BorderColor;
			double borderWidt = this.BorderWidth;

			// Width and color fill in for each other. A zero width with a color becomes 1, and a
			// nonzero width with no color gets black. Zero width and no color draws nothing and
			// returns zeros. For example, BorderWidth 0 with a red BorderColor gives a 1-unit red
			// border and returns [1, 1, 1, 1].
			if (borderWidt == 0d)
			{
				if (brCol != null)
				{
					borderWidt = 1d;
				}
			}

			if (borderWidt != 0d && brCol == null)
			{
				brCol = new PdfRgbColor((byte)0, (byte)0, (byte)0);
			}

			// ------------------------------------------------------------------
			double leftBorder = 0d;
			double topBord = 0d;
			double rightBord = 0d;
			double bottomBord = 0d;

			// ------------------------------------------------------------------
			if (brCol != null)
			{
				PdfPen pen = new PdfPen(brCol, borderWidt);

				if (this.CheckStyle == PdfCheckStyle.Circle)
				{
                    // The stroke is centred on the path, so the shape is offset by half the width
                    // and shrunk by the full width to keep the stroke inside. For example, a 20x20
                    // appearance with width 2 gives an 18x18 ellipse at (1, 1), whose outer edge
                    // touches 0 and 20.
                    state.Graphics.DrawEllipse(pen, borderWidt / 2d, borderWidt / 2d, state.Width - borderWidt, state.Height - borderWidt);
				}
				else
				{
                    state.Graphics.DrawRectangle(pen, borderWidt / 2d, borderWidt / 2d, state.Width - borderWidt, state.Height - borderWidt);
				}

				// All four sides report the same thickness, in the order [left, top, right,
				// bottom].
				leftBorder = bottomBord = rightBord = topBord = borderWidt;
			}

			return new double[]{ leftBorder, topBord, rightBord, bottomBord };
        }
        #endregion
   }
}
