/*
 * Builds the normal appearance stream of a text box widget from its field's text, font, colour,
 * alignment and comb settings. UpdateAssistant first sizes the appearance box from the widget
 * rectangle and draws comb dividers. It then registers the font in the widget's DR and DA entries
 * and in the appearance's own resources, and chooses a font size when the font's size is 0. Next
 * it works out the first baseline, and finally writes the text either one character per comb cell
 * or as laid-out lines. Align reads the Q entry, inheriting it through Parent dictionaries, and
 * changing it regenerates the appearance with the stream compressed and closed.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.iOS;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Forms
{
    public class PdfTextBoxWidget : PdfFieldWidget
    {
        public PdfTextBoxWidget()
        {
        }

        internal PdfTextBoxWidget(PdfCosDictionary nodeInitialized, bool nextData) : base(nodeInitialized, nextData)
        {
        }

        /// <summary>
        /// Null when Field is not a PdfTextBoxField.
        /// </summary>
        internal PdfTextBoxField QuoteFile
        {
            get { return (Field as PdfTextBoxField); }
        }

        public PdfStringHorizontalAlign Align
        {
            get
            {
                PdfCosDictionary userDataNodes = OrderMenu[PdfNames.Parent] as PdfCosDictionary;
                // -1 means no Q entry. The loop climbs Parent dictionaries until one has Q, and
                // stops when a node lists itself as its own Parent so it cannot spin forever.
                int quotedNode = OrderMenu.ListActivator(PdfNames.Q, -1);
                while ((quotedNode == -1) && (userDataNodes != null))
                {
                    quotedNode = userDataNodes.ListActivator(PdfNames.Q, -1);
                    if (userDataNodes == userDataNodes[PdfNames.Parent])
                    {
                        break;
                    }
                    userDataNodes = userDataNodes[PdfNames.Parent] as PdfCosDictionary;
                }

                // When no dictionary in the chain has Q, 0 is used.
                if (quotedNode == -1)
                {
                    quotedNode = 0;
                }
                
                return (PdfStringHorizontalAlign) quotedNode;
            }
            set
            {
                // Compares against the possibly inherited value, so assigning what a parent
                // already supplies writes no Q of its own and does not redraw.
                if (value != Align)
                {
                    OrderMenu[PdfNames.Q] = new PdfCosNumber((double)value);
                    UpdateAssistant(true);
                }
            }
        }

        internal override void UpdateAssistant(bool nodeInitialized)
        {
            // Returns before anything is built when InsertOptions.ResolveServer is set, leaving
            // NormalAppearance untouched.
            if (InsertOptions.ResolveServer)
            {
                return;
            }

            var designerRegion = InsertOptions;
            var rotationQuoted = Rotation;

            double width = designerRegion.Width;
            double height = designerRegion.Height;

            // Quarter-turn rotations swap width and height, so all later layout uses the swapped
            // extents; for example, a 100×20 rectangle at 90 degrees gives a 20×100 box.
            switch (rotationQuoted)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                {
                    double t = width;
                    width = height;
                    height = t;
                }
                    break;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;
            NormalAppearance.Graphics.ResolveServer();

            PdfCosArray matrix = TestForm();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            ResolveAssistant(appearance);

            // margins holds the left, bottom, right and top insets in that order, as the rectangle
            // passed on the next line shows.
            double[] margins = RegisterLine(appearance, false);

            FileManager.DeployEmulator(appearance.Graphics.ReplaceFile.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);

            FileManager.ViewTreeNode(appearance.Graphics.ReplaceFile.InternalStream);

            double comInit = 0;

            // Comb cells are width / MaxLength wide. With width 100 and MaxLength 5 each cell is
            // 20, and dividers go at 20, 40, 60 and 80, but only when the field dictionary has the
            // checked key and the left margin is positive. comInit stays 0 when MaxLength is 0 or
            // less.
            if (this.QuoteFile.Comb)
            {
                comInit = 0;
                if (this.QuoteFile.MaxLength > 0)
                {
                     comInit = width / this.QuoteFile.MaxLength;
                     if (this.QuoteFile.OrderForm[SelectionResolver.NavigateProcess(138116)] != null)
                    {
                        if (margins[0] > 0)
                        {
                            PdfPen pen = new PdfPen(BorderColor, 1);
                            for (int g = 1; g < this.QuoteFile.MaxLength; g++)
                            {
                                appearance.Graphics.DrawLine(pen, g * comInit, 0, g * comInit, height);
                            }
                        }
                    }
                }
            }
            
            // Without a font the method stops here, after any dividers, skipping the text and the
            // final CompressAndClose.
            if (Font == null)
            {
                return;
            }

            PdfCosDictionary defaultResources = OrderMenu[PdfNames.DR] as PdfCosDictionary;
            if (defaultResources == null)
            {
                defaultResources = new PdfCosDictionary();
                OrderMenu[PdfNames.DR] = defaultResources;
            }

            // A new Font dictionary replaces any earlier one in DR, so it lists only the current
            // font under its FreeToolbar name; DA is rebuilt from the same font and colour.
            PdfCosDictionary defaultFonts = new PdfCosDictionary();
            defaultResources[PdfNames.Font] = defaultFonts;
            defaultFonts[Font.FreeToolbar] = Font.CosFont;
            string defaultAppearance = ListActivator(Font, Font.FreeToolbar, TextColor);
            OrderMenu[PdfNames.DA] = new PdfCosString(defaultAppearance);

            PdfCosDictionary resourcesNode, fontsNode;
            string newFontName;

            var text = QuoteFile.Text ?? "";

            // A font already held in the widget's appearanceFont field wins. Otherwise Font is
            // used, and a non-Unicode TrueType font whose IncreaseProcess rejects the text is
            // swapped for the font DeleteEmulator returns.
            PdfFont appearanceFont = this.appearanceFont;

            if (appearanceFont == null)
            {
                appearanceFont = Font;
                var trueTypeFont = appearanceFont as PdfTrueTypeFont;
                if (trueTypeFont != null && !(appearanceFont is PdfUnicodeTrueTypeFont))
                {
                    if (!trueTypeFont.IncreaseProcess.ViewTreeNode(text))
                    {
                        appearanceFont = trueTypeFont.DeleteEmulator();
                    }
                }
            }

            appearanceFont.DisposeServer(text);

            TextFileOptions drawTextOptions = TextFileOptions.UpdateGroup(text, appearanceFont, this.Field.TextDirection);

            appearance.ContentStreamContainer[(PdfCosName)PdfCustomNames.userDataHeader] = PdfCustomNames.valuesEnabled;


            // The Resources and Font dictionaries on the appearance stream are created only when
            // absent, so entries already there survive.
            resourcesNode = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourcesNode == null)
            {
                resourcesNode = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] =  resourcesNode;
            }

            fontsNode = resourcesNode[PdfNames.Font] as PdfCosDictionary;
            if (fontsNode == null)
            {
                fontsNode = new PdfCosDictionary();
                resourcesNode[PdfNames.Font] =  fontsNode;
            }
            // The resource name joins a fixed prefix with this widget's hash code, and the font
            // operator written below refers to the same name.
            newFontName = SelectionResolver.NavigateProcess(138127) + GetHashCode().ToString();

            fontsNode[newFontName] = appearanceFont.CosFont;

            var procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            procSetArray.Add(PdfNames.Text);
            procSetArray.Add(PdfNames.ImageC);
            procSetArray.Add(PdfNames.ImageB);
            procSetArray.Add(PdfNames.ImageI);
            resourcesNode[PdfNames.ProcSet] =  procSetArray;

            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(138134));
            var fontDefinition = this.ListActivator(appearanceFont, newFontName, TextColor);

            var lineHeightFactor = (double)1.2f;
            PdfTextLineCollection lineCollection = null;
            // A font size of 0 means auto-size: layout starts at 10, shrinks or scales to fit, and
            // the size is set back to 0 at the end.
            bool autoResize = Font.Size == 0;
            var settings = new PdfStringLayoutOptions();

            if (autoResize)
            {
                appearanceFont.Size = 10;
                if (text != "")
                {
                    if (QuoteFile.Multiline)
                    {
                        if (this.Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
                        {
                            settings.Width = width - 4;
                        }
                        else
                        {
                            settings.Width = width - 4;
                        }
                        settings.ForceLongWordsWrap = true;
                        bool usedMin = false;
                        lineCollection = drawTextOptions.ReplaceFile(settings);
                        // Shrinks by 0.25 until the wrapped lines fit, re-wrapping at each step
                        // because smaller text can need fewer lines. For example, 3 lines in a
                        // 30-high box start at 36 (3 × 10 × 1.2) and stop at size 8.25, where they
                        // take 29.7. Size 4 is the floor.
                        while (lineCollection.Count * appearanceFont.Size * lineHeightFactor > height && !usedMin)
                        {
                            appearanceFont.Size = appearanceFont.Size - 0.25f;
                            if (appearanceFont.Size <= 4)
                            {
                                appearanceFont.Size = 4;
                                usedMin = true;
                            }
                            lineCollection = drawTextOptions.ReplaceFile(settings);
                        }
                    }
                    else
                    {
                        // Single-line text is scaled to the width less 4. A measured width of 200
                        // at size 10 in a 104-wide box gives factor 0.5 and size 5, and short text
                        // is scaled up the same way.
                        var lineWidth = drawTextOptions.SplitBookmark();
                        var availablelineWidth = (width - 4);
                        var factor = availablelineWidth / lineWidth; 
                        appearanceFont.Size = appearanceFont.Size * factor;

                        if (appearanceFont.Size < 4)
                        {
                            appearanceFont.Size = 4;
                        }

                        // Line height comes from the bounding box in thousandths of the size. If
                        // it reaches the box height, the size is cut so the line fills 80 percent:
                        // a 1200-unit box at size 20 gives 24, and a height of 20 gives size 20 ×
                        // 16 / 24 ≈ 13.3.
                        double lh = (appearanceFont.Metrics.BoundingBox.URY - appearanceFont.Metrics.BoundingBox.LLY) * appearanceFont.Size / 1000;

                        if (lh >= height)
                        {
                            appearanceFont.Size = appearanceFont.Size * (0.8 * height) / lh;
                        }
                    }
                }

                // Rebuilt so the font operator carries the adjusted size.
                fontDefinition = this.ListActivator(appearanceFont, newFontName, TextColor);
            }

            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, fontDefinition);
            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25235));

            // An XFA entry in the form's dictionary changes how the first multiline baseline is
            // placed.
            var hasXFA = this.Field.Form != null && this.Field.Form.CosDictionary[PdfNames.XFA] != null;

            var yspace = (double)0;
            

            // Multiline text starts one line below the top. The baseline is height - 2 - size ×
            // 1.2 when there is no form, or when the form asks for padding and the size is fixed.
            // Otherwise it is height - size, and XFA forms use height - 1 minus the font's
            // ChangeResource.
            if (this.QuoteFile.Multiline)
            {
                if (this.Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
                {
                    settings.Width = width - 4;
                }
                else
                {
                    settings.Width = width - 4;
                }

                settings.ForceLongWordsWrap = true;

                if (!hasXFA)
                {

                    if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoResize))
                    {
                        yspace = height - 2 - appearanceFont.Size * lineHeightFactor;

                    }
                    else
                    {
                        yspace = height - appearanceFont.Size;
                    }
                }
                else
                {
                    yspace = height - 1 - appearanceFont.ChangeResource;
                }
            }
            else
            {
                // Single-line text is never wrapped. It is centred vertically, then raised if the
                // descender would fall below the bottom. If ascender plus descender overflow the
                // box, the baseline is set in proportion: size 10, descent -200, ascent 800 and
                // height 8 give a minimum of 2 and then 8 × 2 / 10 = 1.6.
                settings.Width = 999999;
                
                yspace = (height - appearanceFont.ChangeResource)/2;

                if (appearanceFont.Metrics != null)
                {
                    double yminnding = -appearanceFont.Size * appearanceFont.Metrics.Descent / 1000;
                    if (yminnding > yspace)
                    {
                        yspace = yminnding;
                        var ymind =  appearanceFont.Size * appearanceFont.Metrics.Ascent / 1000;
                        if (ymind + yminnding > height)
                        {
                            yspace = height*yminnding / (ymind + yminnding);
                        }
                    }
                    
                }
                
            }

            if (this.QuoteFile.Multiline && settings.Width > 0)
            {
                lineCollection = drawTextOptions.ReplaceFile(settings);
            }
            else
            {
                lineCollection = new PdfTextLineCollection(new List<PdfTextLine>() {drawTextOptions.BatchBuildTreeNode()});
            }

            // A negative start, from text taller than the box, is clamped to 1.
            if (yspace < 0)
            {
                yspace = 1;
            }

            var ystart = yspace;

            // Moves are written as deltas from the previous text position. xshift and
            // previousOffset track where the last move left off, and ystart drops to 0 (comb) or
            // one line down after the first move.
            var xshift = margins[0] * 2;
            // the text draw postion
            var x = (double) 0;

            bool drawnAsComb = false;

            if (this.QuoteFile.Comb)
            {
                if (this.QuoteFile.MaxLength > 0)
                {
                    // Only Left and Right shift the cells; any other alignment keeps offset 0.
                    // Right-aligned "ABC" in 6 cells gives offset 3, filling cells 3 to 5.
                    var offset = 0;
                    switch (Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                            offset = 0;
                            break;
                        case PdfStringHorizontalAlign.Right:
                            offset = this.QuoteFile.MaxLength - text.Length;
                            break;
                        
                    }

                    var previousOffset = (double)0;
                    
                    for (var n = 0; n < text.Length; n++)
                    {
                        var line = this.QuoteFile.Text.Substring(n, 1);

                        var linewidth = appearanceFont.CopyPartition(line);

                        // Each character is centred in its cell: with 20-wide cells and a 6-wide
                        // glyph the first lands at 7 and the next at 27, so the second move passes
                        // 20.
                        var xoffset = (offset + n) * comInit + (comInit- linewidth)/2;

                        var xdelta = xoffset - previousOffset;
                        
                        NodeEditor.DisconnectForm(appearance.Graphics.ReplaceFile.InternalStream, xdelta, ystart);
                        
                        NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25390));

                        //  yes we could draw a single "line", but this is more generic
                        byte[] buf = appearanceFont.NavigateForm(text.Substring(n, 1), false);
                        appearance.Graphics.ReplaceFile.InternalStream.Write(buf, 0, buf.Length);

                        NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(138177));

                        previousOffset = xoffset;

                        ystart = (double)0;
                    }

                    drawnAsComb = true;
                }
            }

            if (!drawnAsComb)
            {
                if (autoResize)
                {
                    // A second proportional shrink catches lines that still overflow. For example,
                    // 4 lines stuck at the floor size 4 in a 15-high box are 19.2 tall, so the
                    // size becomes 4 × 15 / 19.2 = 3.125 and the font operator is written again.
                    if (this.QuoteFile.Multiline)
                    {
                        var textHeight = (double)lineCollection.Count * appearanceFont.Size * lineHeightFactor;
                        if (textHeight > height)
                        {
                            // if the text"height" is too long we lower the font size
                            appearanceFont.Size = appearanceFont.Size * height / textHeight;
                            
                            fontDefinition = this.ListActivator(appearanceFont, newFontName, TextColor);
                            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, fontDefinition);
                            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25235));
                            
                            // Inside this block autoResize is true, so the first branch is taken
                            // only when Field.Form is null.
                            if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoResize))
                                {
                                    ystart = height - 2 - appearanceFont.Size * lineHeightFactor;
                                }
                                else
                            {
                                ystart = height - appearanceFont.Size;
                            }
                        }
                    }
                }

                for (var n = 0; n < lineCollection.Count; n++)
                {
                    var lineWidth = lineCollection[n].SplitBookmark;
                    // Alignments outside these cases keep the x of the previous line, or 0 for the
                    // first line.
                    switch (Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                        case PdfStringHorizontalAlign.Justified:
                            x = Math.Max(margins[0]*2, 2);
                            break;
                        case Graphics.PdfStringHorizontalAlign.Center:
                            x = (width - lineWidth)/2d;
                            break;
                        case Graphics.PdfStringHorizontalAlign.Right:
                            x = (width - (margins[2] + 2) - lineWidth);
                            break;
                    }
                    NodeEditor.DisconnectForm(appearance.Graphics.ReplaceFile.InternalStream, (x - xshift), ystart);
                    NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25390));
                    lineCollection[n].BatchBuildTreeNode(appearance.Graphics.ReplaceFile.InternalStream, appearance.Graphics.EditAspect, appearance.Graphics.DeleteAddin, 0D);
                    xshift = x;
                    // Every later line moves down one line height, 1.2 times the font size.
                    ystart = -appearanceFont.Size * lineHeightFactor;
                }
            }

            // Puts the size back to 0 so the next regeneration auto-sizes again; this is skipped
            // when a different font object was the one sized.
            if (autoResize)
            {
                if (Font == appearanceFont)
                {
                    this.Font.Size = 0;
                }
            }

            NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(137424));

            // Only a true argument compresses and closes the graphics, as the Align setter
            // requests.
            if (nodeInitialized)
            {
                appearance.Graphics.CompressAndClose();
            }
        }
    }
}
