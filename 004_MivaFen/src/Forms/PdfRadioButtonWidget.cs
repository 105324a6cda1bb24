/*
 * Radio button widget that can build a fresh annotation dictionary with default entries, and draws
 * its own background and border. The shape is an ellipse for the Circle check style and a
 * rectangle for every other style. RebuildPath returns the border width as the margin on all four
 * sides, or zeros when no border is drawn.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a special type of a PdfCheckWidget dictionary that is used to represent radio buttons.
    /// </summary>
    public class PdfRadioButtonWidget : PdfCheckWidget
    {
        /// <summary>
        /// Initializes a new instance of the PdfRadioButtonWidget class.
        /// </summary>
        public PdfRadioButtonWidget()
        {
            // A new widget starts as a Widget annotation in state Off, with a 1x1 rectangle, the
            // Print flag, and an AP/N dictionary that holds a Yes entry.
            GenerateTreeNode[PdfNames.Type] = PdfNames.Annot;
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.Widget;
            GenerateTreeNode[PdfNames.H] = PdfNames.I;
            GenerateTreeNode[PdfNames.AS] = PdfNames.Off;
            GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[]{0, 0, 1, 1});
            GenerateTreeNode[PdfNames.F] = new PdfCosNumber((uint)PdfAnnotationFlags.Print);

            PdfCosDictionary nDic = new PdfCosDictionary();
            nDic[PdfNames.Yes] = PdfCosNull.AddFile;

            PdfCosDictionary apDic = new PdfCosDictionary();
            apDic[PdfNames.N] = nDic;

            GenerateTreeNode[PdfNames.AP] = apDic;

            // ZapfDingbats at size 1 in black, with both appearances 1x1.
            Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
            TextColor = new PdfRgbColor(0, 0, 0);

            CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
            UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
        }

        #region Internal constructors

        /// <summary>
        /// Wraps a loaded dictionary and writes no defaults.
        /// </summary>
        internal PdfRadioButtonWidget(PdfCosDictionary dictionary, bool loaded) : base(dictionary, loaded)
        {
        }

        #endregion

        #region Annotation overrides

        /// <summary>
        /// Fills the background only when BackgroundColor is set, and covers the whole appearance.
        /// </summary>
        internal override void EnableSymbol(PdfAnnotationAppearance appearance)
        {
            PdfColor ir = BackgroundColor;
            if (ir != null)
            {
                PdfBrush brush = new PdfBrush(ir);
                if (CheckStyle == PdfCheckStyle.Circle)
                {
                    appearance.Graphics.DrawEllipse(brush, 0, 0, appearance.Width, appearance.Height);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(brush, 0, 0, appearance.Width, appearance.Height);
                }
            }
        }

        internal override double[] RebuildPath(PdfAnnotationAppearance appearance, bool state)
        {
            // A color with width 0 gets width 1, and a width with no color gets black. With
            // neither, no border is drawn and all margins stay 0.
            PdfColor borderColor = BorderColor;

            double borderWidth = BorderWidth;
            if(borderWidth == 0d && borderColor != null)
            {
                borderWidth = 1d;
            }

            if (borderWidth != 0d && borderColor == null)
            {
                borderColor = new PdfRgbColor(0, 0, 0);
            }

            double left = 0.0d;
            double top = 0.0d;
            double right = 0.0d;
            double bottom = 0.0d;

            if (borderColor != null)
            {
                PdfPen pen = new PdfPen(borderColor, borderWidth);
                if (CheckStyle == PdfCheckStyle.Circle)
                {
                    // The stroke is inset by half its width so the whole line stays inside the
                    // appearance. For example, width 2 draws at offset 1 with size reduced by 2,
                    // and the margins become 2.
                    appearance.Graphics.DrawEllipse(pen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }
                // Set the Margin
                left = borderWidth;
                bottom = borderWidth;
                right = borderWidth;
                top = borderWidth;
            }
            return new double[]{left, top, right, bottom};
        }

        #endregion
    }
}
