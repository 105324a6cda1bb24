/*
 * Generates the normal appearance stream for a text box widget and exposes the widget's text
 * alignment. Align reads Q from the widget dictionary or the nearest ancestor that has it, and
 * setting a new value regenerates the appearance. UnregisterAddin sizes the appearance from the
 * widget rectangle and rotation and takes border insets from BuildSolution. It then picks a font
 * and, when the font size is 0, computes a size that fits. Finally it sets the vertical start and
 * writes either one character per comb cell or one positioned text line per wrapped line. Along
 * the way it rewrites the widget's DR font resources and its DA string.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Graphics.Text;
using System.IO;
using MivaFen.Graphics.Internal;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a form field widget annotation for PDF.TextBox form field.
    /// </summary>
    public class PdfTextBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextBoxWidget"/> class.
        /// </summary>
        public PdfTextBoxWidget()
            : base()
        {

        }

        internal PdfTextBoxWidget(PdfCosDictionary cosDictionary, bool queryXfaTemplateDataset)
            : base(cosDictionary, queryXfaTemplateDataset)
		{
        }

        /// <summary>
        /// The owning field seen as a text box; it is null when Field is some other type, and
        /// UnregisterAddin reads it without a check, so that method needs a text box field.
        /// </summary>
        internal PdfTextBoxField CleanServer
        {
            get { return Field as PdfTextBoxField; }
        }

        #region PdfTextBoxField specific attributes and properties
        /// <summary>
        /// Gets or sets the alignment of text in PdfTextBoxField in a field rectangle.
        /// </summary>
		public PdfStringHorizontalAlign Align
		{
            // Looks for Q first in the widget dictionary, then in each ancestor through Parent,
            // using -1 to mean "not found". The search stops at the first value, at a missing or
            // non-dictionary parent, or at a dictionary whose Parent is itself. If no value is
            // found anywhere, the result is Left.
            get 
            {
                int al = -1;

                PdfCosDictionary parent = this.DetachDialog[PdfNames.Parent] as PdfCosDictionary;
                al = this.DetachDialog.OrderStub(PdfNames.Q, -1);

                while ((al == -1) && (parent != null))
                {
                    al = parent.OrderStub(PdfNames.Q, -1);
                    
                    if (parent == parent[PdfNames.Parent])
                    {
                        break;
                    }
                    parent = parent[PdfNames.Parent] as PdfCosDictionary;
                }

                if (al == -1) al = (int)PdfStringHorizontalAlign.Left;

                return (PdfStringHorizontalAlign)al; 

            }
            set 
            {
                // Q is written, and the appearance rebuilt, only when the value really changes;
                // true makes the rebuild end with CompressAndClose.
                if (value != this.Align)
                {
                    this.DetachDialog[PdfNames.Q] = new PdfCosNumber((double)value);
                    this.UnregisterAddin(true);
                }
            }
		}

        /// <summary>
        /// Rebuilds the normal appearance from the current text, font, colour, alignment and field
        /// flags. It returns at once when the rectangle's JoinPlugin is set. When Font is null it
        /// returns after the border and comb-divider steps, before the closing step.
        /// closeAppearance decides whether the graphics are compressed and closed at the end.
        /// </summary>
        internal override void UnregisterAddin(bool closeAppearance)
        {
            if (this.LoadDialog.JoinPlugin)
            {
                return;
            }

            PdfStandardRectangle rectangle = this.LoadDialog;
            int rotation = this.Rotation;
            double boxWidth = rectangle.Width;
            double boxHeight = rectangle.Height;
			
			// Rotations of ±90 and ±270 swap the box sides; any other value, such as 0 or 180,
			// keeps them. For example, a 100 by 20 rectangle with Rotation 90 gives a 20 by 100
			// appearance.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double swap = boxWidth;
					boxWidth = boxHeight;
					boxHeight = swap;
					break;
			}
			
			double width = boxWidth;
			double height = boxHeight;

			// A new appearance of that size replaces any earlier one, and hasStandardAppearance
			// records that it was generated here.
			NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.hasStandardAppearance = true;
            NormalAppearance.Graphics.JoinPlugin();

			PdfCosArray rotateMatrix = this.DisableAddin();
            appearance.ContentStreamContainer[PdfNames.Matrix] = rotateMatrix;
            EditActivator(appearance);

            // The rectangle written next reads the four insets as left [0], bottom [1], right [2]
            // and top [3]: its origin is ([0], [1]), and its size is the box less [0]+[2] across
            // and [1]+[3] up.
            double[] borderOffsets = this.BuildSolution(appearance, false);

            var outStream = appearance.Graphics.ProcessLine.InternalStream;
            MivaFen.Xamarin.Mac.DirectoryDictionary.TestAssistant(outStream, borderOffsets[0],
                borderOffsets[1], width - borderOffsets[0] - borderOffsets[2],
                height - borderOffsets[1] - borderOffsets[3], 0d);
            MivaFen.Xamarin.Mac.DirectoryDictionary.ReduceMenu(outStream);

            // A comb field splits the width into MaxLength equal cells; for example, width 120 and
            // MaxLength 6 give cells 20 wide. MaxLength − 1 divider lines are drawn only when the
            // field dictionary has the tested entry and the left inset is positive. charWidth
            // stays 0 for non-comb fields.
            double charWidth = 0.0;
            if (CleanServer.Comb)
            {
                if (CleanServer.MaxLength > 0)
                {
                    charWidth = width / CleanServer.MaxLength;
                    if (this.CleanServer.AllocateResource[FileCollection.DetachQueue(138116)] != null)
                    {
                        if (borderOffsets[0] > 0)
                        {
                            var charPen = new PdfPen(this.BorderColor, 1.0);
                            for (int j = 1; j < CleanServer.MaxLength; j++)
                            {
                                appearance.Graphics.DrawLine(charPen, (j * charWidth), 0, (j * charWidth), height);
                            }
                        }
                    }
                }
            }

            if (this.Font == null)
            {
                return;
            }

            // DR gets a new Font dictionary holding only this font under its FormatConfig name,
            // replacing any earlier Font entry. DA is then rewritten from the same font, name and
            // colour.
            PdfCosDictionary resources = this.DetachDialog[PdfNames.DR] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.DetachDialog[PdfNames.DR] = resources;
            }
            PdfCosDictionary fontDictionary = new PdfCosDictionary();
            resources[PdfNames.Font] = fontDictionary;
            fontDictionary[this.Font.FormatConfig] = this.Font.CosFont;

            string defaultAddingTask = OrderStub(this.Font, this.Font.FormatConfig, this.TextColor);
            this.DetachDialog[PdfNames.DA] = new PdfCosString(defaultAddingTask);

            // A null field text is treated as an empty string from here on.
            string text = this.CleanServer.Text != null ? this.CleanServer.Text : "";

            // A widget-level appearanceFont takes priority. Otherwise Font is used, except that a
            // non-Unicode TrueType font whose ResolveControl.ProcessMenu rejects the text is
            // swapped for the font returned by UnregisterXmlFile.
            PdfFont appearanceFont = this.appearanceFont;
            if (appearanceFont == null)
            {
                appearanceFont = this.Font;
                PdfTrueTypeFont ttFont = appearanceFont as PdfTrueTypeFont;
                if (ttFont != null)
                {
                    if (!(ttFont is PdfUnicodeTrueTypeFont))
                    {
                        if (!ttFont.ResolveControl.ProcessMenu(text))
                        {
                            appearanceFont = ttFont.UnregisterXmlFile();
                        }
                    }
                }

            }
            appearanceFont.ReduceMenu(text);
            // This collection holds the unwrapped text; later it is either wrapped with
            // ProcessLine or taken whole as one line with BuildActivity.
            var textLineCollection = MivaFen.Xamarin.Mac.DialogType.ToggleForm(text, appearanceFont, this.Field.TextDirection);

            appearance.ContentStreamContainer[PdfCustomNames.logHandle] = PdfCustomNames.activeUrl;

            // The stream's own Resources and Font dictionaries are created only if missing, and
            // the font is registered under a fixed prefix followed by this widget's hash code.
            PdfCosDictionary streamResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (streamResources == null)
            {
                streamResources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = streamResources;
            }

            PdfCosDictionary fonts = streamResources[PdfNames.Font] as PdfCosDictionary;

            if (fonts == null)
            {
                fonts = new PdfCosDictionary();
                streamResources[PdfNames.Font] = fonts;
            }

            string fontName = FileCollection.DetachQueue(138127) + this.GetHashCode();
            fonts[fontName] = appearanceFont.CosFont;

            // ProcSet is replaced on every rebuild with the same five procedure set names.
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);
            streamResources[PdfNames.ProcSet] = procSet;

            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(138134));
            
            string fontOperator = OrderStub(appearanceFont, fontName, this.TextColor);

            // lineHeight is a multiplier: each text line advances by 1.2 times the font size.
            double lineHeight = 1.2f;
            PdfTextLineCollection textLines = null;
            // A font size of 0 means auto-size: the size starts at 10 and stays 10 when the text
            // is empty.
            bool autoSize = this.Font.Size == 0;
            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();

            if (autoSize)
            {
                appearanceFont.Size = 10;

                if (text != "")
                {
                    // Multiline auto-size wraps the text to the width less 4, then lowers the size
                    // in 0.25 steps, rewrapping each time, until the lines fit the height or the
                    // size reaches 4. For example, with height 30 and three lines, 10 needs 36 and
                    // 8.25 needs 29.7, so the loop stops at 8.25.
                    if (CleanServer.Multiline)
                    {
                        if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
                        {
                            layoutOptions.Width = width - (2 * 2);
                        }
                        else
                        {
                            layoutOptions.Width = width - (2 * 2);
                        }
                        layoutOptions.ForceLongWordsWrap = true;

                        bool minFontSizeReached = false;

                        textLines = textLineCollection.ProcessLine(layoutOptions);
                        while ((textLines.Count * (appearanceFont.Size) * lineHeight) > height && !minFontSizeReached)
                        {
                            appearanceFont.Size = appearanceFont.Size - 0.25f;
                            if (appearanceFont.Size <= 4)
                            {
                                appearanceFont.Size = 4;
                                minFontSizeReached = true;
                            }
                            textLines = textLineCollection.ProcessLine(layoutOptions);
                        }
                    }
                    else
                    {
                        // Single-line auto-size scales the size so the measured width fills the
                        // width less 4, with a floor of 4; for example, 10 × (104 − 4) / 50 = 20.
                        // If the bounding-box height then reaches the box height, the size is
                        // scaled to 80% of the height: a span of 1000 at size 20 gives 20, so in
                        // an 18-high box the size becomes 20 × 0.8 × 18 / 20 = 14.4.
                        double textWidth = textLineCollection.ConnectActivity();
                        double newFontSize = (width - (2d * 2d)) / textWidth;
                        appearanceFont.Size = appearanceFont.Size * newFontSize;
                        if (appearanceFont.Size < 4)
                        {
                            appearanceFont.Size = 4;
                        }
                        double textHeight = (appearanceFont.Metrics.BoundingBox.URY - appearanceFont.Metrics.BoundingBox.LLY) * appearanceFont.Size / 1000;
                        if (textHeight >= height)
                        {
                            appearanceFont.Size = appearanceFont.Size * (0.8 * height) / textHeight;
                        }

                    }
                }
                // The operator is rebuilt because the size may have changed since it was first
                // built.
                fontOperator = OrderStub(appearanceFont, fontName, this.TextColor);
            }


            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, fontOperator);
            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25235));

            // xfdfFormatPadding is true only when the form dictionary has an XFA entry, and only
            // the multiline starting line uses it.
            bool xfdfFormatPadding = this.Field.Form != null ? this.Field.Form.CosDictionary[PdfNames.XFA] != null : false;
            double currentY = 0;
            
            if (CleanServer.Multiline)
            {
                if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
                {
                    layoutOptions.Width = width - (2 * 2);
                }
                else
                {
                    layoutOptions.Width = width - (2 * 2);
                }
                layoutOptions.ForceLongWordsWrap = true;

                // Because && binds tighter than ||, a field with no form always takes the padded
                // start, even when auto-sizing. For example, with height 50 and size 10, the
                // padded start is 50 − 2 − 12 = 36 and the other branch gives 40.
                if (!xfdfFormatPadding)
                {
                    if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize)
                    {
		                currentY = height - 2 - ((appearanceFont.Size) * lineHeight);
                    }
                    else
	                {
		                currentY = height - appearanceFont.Size;
	                }
                }
                else
                {
                    currentY = height - 1 - (appearanceFont.AllocateReference);
                }
            }
            else
            {
                // Single-line text gets a practically unlimited layout width and starts at (height
                // − AllocateReference) / 2. If the descent is larger than that, the baseline is
                // raised to the descent; if ascent plus descent then exceed the height, the two
                // share the height in proportion. For example, size 10, Descent −200, Ascent 800
                // and height 8 give 2 and 8, so the result is 8 × 2 / 10 = 1.6.
                layoutOptions.Width = 999999;
                currentY = (height - appearanceFont.AllocateReference)/2;

                if (appearanceFont.Metrics != null)
                {
                    double subscriptBoxOffset = (-appearanceFont.Size * appearanceFont.Metrics.Descent / 1000);
                    if (subscriptBoxOffset > currentY)
                    {
                        currentY = subscriptBoxOffset;
                        double ascenderBoxOffset = (appearanceFont.Size * (appearanceFont.Metrics.Ascent) / 1000);
                        if (ascenderBoxOffset + subscriptBoxOffset > height)
                        {
                            currentY = height * subscriptBoxOffset / (ascenderBoxOffset + subscriptBoxOffset);
                        }
                    }
                }
            }
            // Multiline text is wrapped only when the layout width is positive; a very narrow box,
            // or single-line text, gets the whole text as one line.
            if (CleanServer.Multiline)
            {
                if (layoutOptions.Width > 0)
                {
                    textLines = textLineCollection.ProcessLine(layoutOptions);
                }
                else
                {
                    textLines = new PdfTextLineCollection(new List<PdfTextLine>() { textLineCollection.BuildActivity() });
                }
            }
            else
            {
                textLines = new PdfTextLineCollection(new List<PdfTextLine>() { textLineCollection.BuildActivity() });
            }
            
            // A negative starting baseline is replaced by 1, so the first line starts inside the
            // box.
            if (currentY < 0)
            {
                currentY = 1;
            }
            
            // Text moves are relative: X is written as the difference from the previous line's cX,
            // and after the first line Y is a negative step of one line height.
            double oldx = 0;
                        
            double cX = borderOffsets[0] * 2;

            bool combRendered = false;
            // Comb text centres each character in its own cell. Right alignment starts at cell
            // MaxLength − text length; Left, Center and Justified start at cell 0. Each move is
            // relative to the previous character's x, and the starting Y is used only for the
            // first character. For example, charWidth 20 and a glyph 8 wide in cell 2 give x = 40
            // + 6 = 46.
            if (CleanServer.Comb)
            {
                if (CleanServer.MaxLength > 0)
                {

                    var xShift = 0;
                    switch (this.Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                            xShift = 0;
                            break;
                        case PdfStringHorizontalAlign.Right:
                            xShift = CleanServer.MaxLength - text.Length;
                            break;
                    }

                    double w_rel = 0;
                    for (int j = 0; j < text.Length; j++)
                    {
                        string ch = CleanServer.Text.Substring(j, 1);
                        double w_rel_next = appearanceFont.BuildConnection(ch);

                        double x_next = (xShift + j) * charWidth + (charWidth - w_rel_next) / 2d;
                        double relativeOffset = x_next - w_rel;
                        MivaFen.Xamarin.Mac.Resource.ExtractWindow((Stream)appearance.Graphics.ProcessLine.InternalStream, new double[] { relativeOffset, currentY });
                        MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25390));
                        byte[] charString = appearanceFont.NavigateConnection(text.Substring(j, 1), false);
                        appearance.Graphics.ProcessLine.InternalStream.Write(charString, 0, charString.Length);

                        MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(138177));
                        w_rel = x_next;
                        currentY = 0;
                    }
                    combRendered = true;
                }
            }

            if (!combRendered)
            {
                // Auto-sized multiline text that still overflows after wrapping is scaled by
                // height over needed height, without rewrapping, and a new font operator is
                // written. For example, four lines at size 8 need 38.4, so in a 30-high box the
                // size becomes 8 × 30 / 38.4 = 6.25.
                if (autoSize)
                {
                    if (CleanServer.Multiline)
                    {
                        var newHeight = textLines.Count * (appearanceFont.Size) * lineHeight;
                        if (newHeight > height)
                        {
                            appearanceFont.Size = appearanceFont.Size * height / newHeight;
                            fontOperator = OrderStub(appearanceFont, fontName, this.TextColor);
                            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, fontOperator);
                            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25235));
                            if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize)
                            {
                                currentY = height - 2 - ((appearanceFont.Size) * lineHeight);
                            }
                            else
                            {
                                currentY = height - appearanceFont.Size;
                            }
                        }
                    }
                }

                for (int j = 0; j < textLines.Count; j++)
                {
                    switch (this.Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                        case PdfStringHorizontalAlign.Justified:
                            cX = Math.Max(borderOffsets[0] * 2, 2);
                            break;
                        case PdfStringHorizontalAlign.Center:
                            cX = (width - textLines[j].ConnectActivity) / 2;
                            break;
                        case PdfStringHorizontalAlign.Right:
                            cX = width - (borderOffsets[2] + 2) - textLines[j].ConnectActivity;
                            break;
                    }

                    MivaFen.Xamarin.Mac.Resource.ExtractWindow((Stream)appearance.Graphics.ProcessLine.InternalStream, new double[] { cX - oldx, currentY });
                    MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25390));
                    textLines[j].BuildActivity(appearance.Graphics.ProcessLine.InternalStream, appearance.Graphics.PrintDockingPane, appearance.Graphics.ChangeNode, 0.0);
                    oldx = cX;
                    currentY = -appearanceFont.Size * lineHeight;
                }
            }

            // When auto-size ran on the widget's own Font, its size is set back to 0 so the next
            // rebuild auto-sizes again; a substituted font keeps its computed size.
            if (autoSize)
            {
                if (this.Font == appearanceFont)
                {
                    this.Font.Size = 0;
                }
            }
            MivaFen.Xamarin.Mac.Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(137424));
            if (closeAppearance)
            {
                appearance.Graphics.CompressAndClose();
            }

        }

        #endregion


    }
}
