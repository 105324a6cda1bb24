/*
 * Draws the normal appearance stream of a combo box widget. It paints the background, the border
 * and a clip to the inner rectangle, then, if a font is set and an item is selected, the selected
 * item's text on a single line. The widget reaches its owning field through ComboBoxField, and
 * that field's SelectedIndex and SelectedItem decide whether text is written and which text. The
 * widget font is recorded with the DA string in the annotation's /DR. The font actually used for
 * drawing goes into the stream's own /Resources, so the font operator written later can refer to
 * it.
 */
using System;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a combo box field widget.
    /// </summary>
    public class PdfComboBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the PdfComboBoxWidget class
        /// </summary>
        public PdfComboBoxWidget() : base() { }
        internal PdfComboBoxWidget(PdfCosDictionary dictionary) : base(dictionary) { }


        #region Internal properties

        /// <summary>
        /// Null when the owning field is not a PdfComboBoxField. GenerateAppearance dereferences it
        /// once a font is set, so it relies on the widget belonging to a combo box field.
        /// </summary>
        internal PdfComboBoxField ComboBoxField
        {
            get
            {
                return Field as PdfComboBoxField;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Builds the stream in the order background, border, clip, text. The early returns after
        /// the clip still leave an appearance that shows the empty box when there is no font or no
        /// selection (SelectedIndex -1).
        /// </summary>
        internal override void GenerateAppearance()
        {
            // An empty rectangle produces no new appearance, and NormalAppearance keeps whatever
            // it held before.
            if (StandardRectangle.IsEmpty)
                return;

            double appearanceWidth;
            double appearanceHeight;

            var widgetRectangle = StandardRectangle;
            var rotation = Rotation;

            // At a rotation of 90 or 270 degrees the stream is drawn in unrotated space, so width
            // and height are swapped; the matrix from GetRotationMatrix turns it back.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        appearanceWidth = widgetRectangle.Height;
                        appearanceHeight = widgetRectangle.Width;
                        break;
                    }
                default:
                    {
                        appearanceWidth = widgetRectangle.Width;
                        appearanceHeight = widgetRectangle.Height;
                        break;
                    }
            }

            // Each call starts from a fresh appearance object, so regenerating replaces the old
            // drawing instead of adding to it.
            NormalAppearance = new PdfAnnotationAppearance(appearanceWidth, appearanceHeight);
            NormalAppearance.Graphics.ClearContent();

            var matrix = GetRotationMatrix();

            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            CreateBackgroundAppearance(appearance);

            // As used below, [0] and [2] are the left and right insets and [1] and [3] the bottom
            // and top ones. A 100 by 20 widget with all insets 1 gets a clip at 1,1 sized 98 by
            // 18.
            var borderWidth = AddBorder(appearance, false);

            ContentOperatorWriter.Rectangle(appearance.Graphics.ContentStream.InternalStream, borderWidth[0] /*(single border inset) x*/,
                borderWidth[1] /*(single border inset) y*/,
                appearanceWidth - borderWidth[0] - borderWidth[2], appearanceHeight - borderWidth[1] - borderWidth[3], 0);

            // Clipping to the inner rectangle keeps long item text from being drawn over the
            // border.
            ContentOperatorWriter.Clip(appearance.Graphics.ContentStream.InternalStream);


            if (Font == null)
                return;

            if (ComboBoxField.SelectedIndex == -1)
                return;

            // An existing /DR is reused, but its /Font entry is replaced by a new dictionary that
            // holds only this widget's font.
            var dr = CosAnnotation[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                CosAnnotation[PdfNames.DR] = dr;
            }

            var fontResources = new PdfCosDictionary();
            dr[PdfNames.Font] = fontResources;
            fontResources[Font.TrimmedBaseFont] = Font.FontDictionary;

            // The DA string is built from the widget's own font and text color, independent of any
            // subset chosen below.
            string assignedFontDictionary = CreateDAContent(Font, TextColor);

            CosAnnotation[PdfNames.DA] = new PdfCosString(assignedFontDictionary);

            var textValue = this.ComboBoxField.SelectedItem.Name;

            // A preset appearanceFont is used as is and only collects the text. Otherwise a
            // TrueType widget font is swapped for a subset when the text has a character above 255
            // or its encoding cannot encode the text; for example, one character such as U+0416
            // forces the subset.
            PdfFont fontForText = appearanceFont;
            if (fontForText == null)
            {
                fontForText = this.Font;

                var fastFont = fontForText as PdfTrueTypeFont;
                if (fastFont != null)
                {
                    bool unicodeText = false;
                    for (int i = 0; i < textValue.Length; i++)
                    {
                        if (textValue[i] > 255)
                        {
                            unicodeText = true;
                            break;
                        }
                    }

                    if (unicodeText || !fastFont.Encoding.CanEncode(textValue))
                    {
                        fontForText = fastFont.CreateSubset();
                        fontForText.CollectText(textValue);
                    }
                }
            }
            else
            {
                fontForText.CollectText(textValue);
            }

            // Resources and their /Font dictionary are created only when missing, so fonts already
            // listed for this stream are kept.
            var resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            var fontInResources = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontInResources == null)
            {
                fontInResources = new PdfCosDictionary();
                resources[PdfNames.Font] = fontInResources;
            }

            fontInResources[fontForText.TrimmedBaseFont] = fontForText.FontDictionary;

            var procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            procSetArray.Add(PdfNames.Text);
            procSetArray.Add(PdfNames.ImageC);
            procSetArray.Add(PdfNames.ImageB);
            procSetArray.Add(PdfNames.ImageI);

            resources[PdfNames.ProcSet] = procSetArray;

            // The text is wrapped in a /Tx marked-content section, the marking PDF uses for the
            // variable text of form fields.
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

            string fontName = CreateDAContent(fontForText, TextColor);

            // Auto-sized font: write the font operator with a default size.
            if (fontForText.Size == 0)
            {
                // The size is put back to 0 right after, so the font object keeps its auto-size
                // setting for later callers.
                fontForText.Size = 10;
                fontName = CreateDAContent(fontForText, TextColor);
                fontForText.Size = 0;
            }

            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, fontName);

            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");

            // Centers the cap height vertically. A box 20 high with cap height 7 starts at (20 -
            // 7) / 2 = 6.5. A box shorter than the cap height starts at 1.
            double textStartVertialPosition = (appearanceHeight - fontForText.CapHeight) / 2;
            if (textStartVertialPosition < 0)
                textStartVertialPosition = 1;

            // The text starts at twice the left inset, but never less than 2; an inset of 1.5
            // gives 3.
            double textStartHorizontalPosition = Math.Max(borderWidth[0] * 2, 2);

            ContentStreamWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { textStartHorizontalPosition, textStartVertialPosition });
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");

            // EncodeText returns the bytes that are written directly into the stream, and Tj is
            // appended after them.
            byte[] textData = fontForText.EncodeText(textValue, false);
            appearance.Graphics.ContentStream.InternalStream.Write(textData, 0, textData.Length);
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
            // Compressing and closing ends writing to the stream, so it must come after all
            // content.
            appearance.Graphics.CompressAndClose();
        }
        #endregion
    }
}
