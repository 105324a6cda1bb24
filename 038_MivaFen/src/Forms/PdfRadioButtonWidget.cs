using System;
using System.Collections.Generic;

namespace MivaFen.Forms
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

    using MivaFen.Xamarin.Mac;
	using MivaFen.Graphics;
    using MivaFen.Annotations;

    /// <summary>
    /// Represents radio button component of PdfRadioButtonField.
    /// </summary>
    public class PdfRadioButtonWidget : PdfCheckWidget
    {
        #region Public instance constructors

        /// <summary>
        /// Initializes new instance of PdfRadioButtonWidget class.
        /// </summary>
        public PdfRadioButtonWidget()
            : base()
        {
            // Starts with appearance state Off, a unit Rect, F of 4, H of I, and an AP whose N
            // dictionary has a Yes entry set to PdfCosNull.UpdateOptions.
            this.DetachDialog[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Annot;
            this.DetachDialog[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Widget;

            this.DetachDialog[MivaFen.Core.PdfNames.H] = MivaFen.Core.PdfNames.I;
            this.DetachDialog[MivaFen.Core.PdfNames.AS] = MivaFen.Core.PdfNames.Off;
            this.DetachDialog[MivaFen.Core.PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            this.DetachDialog[MivaFen.Core.PdfNames.F] = new PdfCosNumber(4);

            PdfCosDictionary onState = new PdfCosDictionary();
            onState[MivaFen.Core.PdfNames.Yes] = PdfCosNull.UpdateOptions;

            PdfCosDictionary normals = new PdfCosDictionary();
            normals[MivaFen.Core.PdfNames.N] = onState;

            this.DetachDialog[MivaFen.Core.PdfNames.AP] = normals;

            this.Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1.0);
            this.TextColor = new PdfRgbColor(0, 0, 0);

            this.CheckedStateNormalAppearance = new MivaFen.Annotations.PdfAnnotationAppearance(1D, 1D);
            this.UncheckedStateNormalAppearance = new MivaFen.Annotations.PdfAnnotationAppearance(1D, 1D);
        }

        #endregion // Public instance constructors

        #region Internal instance constructors

        /// <summary>
        /// Initializes new instance of PdfRadioButtonWidget class.
        /// </summary>
        /// <param name="dictionary">Dictionary that represent widget.</param>
        internal PdfRadioButtonWidget(PdfCosDictionary dictionary, bool flag)
            : base(dictionary, flag)
        {

        }

        #endregion // Internal instance constructors

        #region Internal instance methods
        internal override void EditActivator(MivaFen.Annotations.PdfAnnotationAppearance normalAppearance)
        {
            // Fills the whole appearance only when a background color is set; otherwise nothing is
            // drawn.
            MivaFen.Graphics.PdfColor bg = this.BackgroundColor;

            if (bg != null)
            {
                PdfBrush brush = new PdfBrush(bg);

                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    normalAppearance.Graphics.DrawEllipse(brush, 0, 0, normalAppearance.Width, normalAppearance.Height);
                }
                else
                {
                    normalAppearance.Graphics.DrawRectangle(brush, 0, 0, normalAppearance.Width, normalAppearance.Height);
                }
            }

        }

        internal override double[] BuildSolution(MivaFen.Annotations.PdfAnnotationAppearance normalAppearance, bool flag)
        {
            MivaFen.Graphics.PdfColor border = this.BorderColor;

            double borderWidth = this.BorderWidth;

            // A color without a width gets width 1, and a width without a color gets black. With
            // neither, nothing is drawn and all insets are 0.
            if (borderWidth == 0)
            {
                if (border != null)
                {
                    borderWidth = 1.0;
                }
            }

            if (borderWidth != 0 && border == null)
            {
                border = new PdfRgbColor(0, 0, 0);
            }

            double bboxX = 0;
            double bboxY = 0;
            double bboxWidth = 0;
            double bboxHeight = 0;

            if (border != null)
            {
                // The stroke is inset by half its width so it stays inside the appearance: width 2
                // on a 20 by 20 box draws at (1, 1) with size 18 by 18.
                PdfPen pen = new PdfPen(border, borderWidth);

                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    normalAppearance.Graphics.DrawEllipse(pen, borderWidth / 2, borderWidth / 2, normalAppearance.Width - borderWidth, normalAppearance.Height - borderWidth);
                }
                else
                {
                    normalAppearance.Graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2, normalAppearance.Width - borderWidth, normalAppearance.Height - borderWidth);
                }

                // Each inset equals the full border width, so width 2 returns [2, 2, 2, 2].
                bboxWidth = borderWidth;

                bboxHeight = borderWidth;

                bboxX = borderWidth;

                bboxY = borderWidth;
            }

            return new double[] { bboxX, bboxY, bboxWidth, bboxHeight  };
        }

        #endregion //Internal instance methods
    }
}
