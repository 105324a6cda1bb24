namespace MivaFen.Forms
{
    using Annotations;
    using Core;
    using Core.Cos;
    using Graphics;
    using System;

    /// <summary>
    /// Represents the widget annotation for radio button field.
    /// </summary>
    public class PdfRadioButtonWidget : PdfCheckWidget
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PdfRadioButtonWidget"/> class.
        /// </summary>
        public PdfRadioButtonWidget()
        {
            DetachIcon[PdfNames.Type] = PdfNames.Annot;
            DetachIcon[PdfNames.Subtype] = PdfNames.Widget;
            DetachIcon[PdfNames.H] = PdfNames.I;

            // AS Off starts the widget unchecked, the Rect is a 1 by 1 placeholder, and F 4 sets
            // the Print flag.
            DetachIcon[PdfNames.AS] = PdfNames.Off;
            DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            DetachIcon[PdfNames.F] = new PdfCosNumber(4);

            PdfCosDictionary check = new PdfCosDictionary();
            // The normal appearance dictionary gets a Yes entry holding PdfCosNull.CleanAssembly.
            check[PdfNames.Yes] = PdfCosNull.CleanAssembly;

            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = check;
            DetachIcon[PdfNames.AP] = ap;

            Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
            TextColor = new PdfRgbColor(0, 0, 0);

            CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
            UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
        }

        /// <summary>
        /// Initializes new instance of PdfRadioButtonWidget class.
        /// </summary>
        internal PdfRadioButtonWidget(PdfCosDictionary widgetDictionary, bool firstNode) : base(widgetDictionary, firstNode)
        {
        }

        /// <summary>
        /// Generates widget check box appearance. Draws widget background using <see cref="PdfFieldWidget.BackgroundColor"/> brush.
        /// </summary>
        internal override void ViewDomain(PdfAnnotationAppearance appearance)
        {
            PdfColor backgroundColor = this.BackgroundColor;
            // Nothing is filled when BackgroundColor is null; otherwise the whole appearance box
            // is filled.
            if (backgroundColor != null)
            {
                PdfBrush bgBrush = new PdfBrush(backgroundColor);
                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    appearance.Graphics.DrawEllipse(bgBrush, 0, 0, appearance.Width, appearance.Height);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(bgBrush, 0, 0, appearance.Width, appearance.Height);
                }
            }
        }

        /// <summary>
        /// Generates widget check box appearance border. Draws widget border using <see cref="PdfFieldWidget.BorderColor"/> and <see cref="PdfFieldWidget.BorderWidth"/> properties.
        /// </summary>
        internal override double[] FindDeployment(PdfAnnotationAppearance appearance, bool horzOffsetCorrected)
        {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;

            // Width 0 with a color becomes 1, and a nonzero width without a color gets black.
            // Width 0 with no color draws nothing and returns margins of 0.
            if (borderWidth == 0.0)
            {
                if (borderColor != null)
                    borderWidth = 1;
            }

            if (borderWidth != 0 && borderColor == null)
            {
                borderColor = new PdfRgbColor(0, 0, 0);
            }

            double left = 0;
            double top = 0;
            double right = 0;
            double bottom = 0;

            if (borderColor != null)
            {
                PdfPen borderPen = new PdfPen(borderColor, borderWidth);

                if (CheckStyle == PdfCheckStyle.Circle)
                {
                    // The stroke is inset by half the width so it stays inside the box, so width 2
                    // on a 20 by 20 box strokes at 1, 1, 18, 18.
                    appearance.Graphics.DrawEllipse(borderPen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(borderPen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }

                // Each margin equals the full border width.
                left = top = right = bottom = borderWidth;
            }

            return new double[] { left, top, right, bottom };
        }
    }
}
