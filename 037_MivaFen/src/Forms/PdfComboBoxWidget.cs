/*
 * Draws the normal appearance stream of a combo-box widget, showing the name of the owning field's
 * selected item. ShowNode sizes the appearance from the widget rectangle and rotation, then sets
 * up the clip region. It stops there when there is no font or no selection. Otherwise it records
 * the font in the DR and DA entries of SearchConnection and picks a font that can encode the text.
 * It then registers that font in the appearance resources and writes the text at a computed offset
 * before compressing and closing the stream.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents visualization of the PdfField in the widget annotation.
    /// </summary>
    public class PdfComboBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the PdfComboBoxWidget class.
        /// </summary>
        public PdfComboBoxWidget()
        {
        }

        internal PdfComboBoxWidget(PdfCosDictionary handlerHeader, bool timerID)
            : base(handlerHeader, timerID)
        {
        }

        internal PdfComboBoxField AttachProject
        {
            get { return this.Field as PdfComboBoxField; }
        }

        internal override void ShowNode(bool handlerHeader)
        {
            if (this.RemoveContext.AttachEmulator) return;

            // The appearance is sized in the widget's own orientation. For 90, 270, -90 or -270
            // the sides are swapped, so a 100 by 20 rectangle rotated 90 gives a 20 by 100
            // appearance.
            var rect = this.RemoveContext;
            var rotation = this.Rotation;
            double width = rect.Width, height = rect.Height;

            // calculate rotation
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    width = rect.Height;
                    height = rect.Width;
                    break;
            }

            this.NormalAppearance = new PdfAnnotationAppearance(width, height);
            this.hasStandardAppearance = true;
            this.NormalAppearance.Graphics.AttachEmulator();

            // The CleanConfig matrix is stored on the appearance stream. BuildMethod's result is
            // read as four margins: indices 0 and 1 give the x and y start of the region below,
            // and 0 plus 2 and 1 plus 3 are taken off the width and height.
            var matrix = this.CleanConfig();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            this.HideVector(this.appearance);

            var margins = this.BuildMethod(this.appearance, false);

            var data = this.appearance.Graphics.CloseConnection.InternalStream;
            PathManager.BuildRegistry(data, margins[0], margins[1],
                width - margins[0] - margins[2], height - margins[1] - margins[3], 0d);
            PathManager.EnableContext(data);

            // Without a font, or with SelectedIndex at -1, no text is written.
            if (this.Font == null || this.AttachProject.SelectedIndex == -1)
            {
                return;
            }

            // DR dictionary
            var defaults = this.SearchConnection[PdfNames.DR] as PdfCosDictionary;
            if (defaults == null)
            {
                defaults = new PdfCosDictionary();
                this.SearchConnection[PdfNames.DR] = defaults;
            }

            // default font
            var defaultResources = new PdfCosDictionary();
            defaults[PdfNames.Font] = defaultResources;
            defaultResources[this.Font.SelectStore] = this.Font.CosFont;

            var saType =
                this.DetachIcon(this.Font, null, this.TextColor);

            this.SearchConnection[PdfNames.DA] = new PdfCosString(saType);

            var text = this.AttachProject.SelectedItem.Name;

            // make sure that font support text
            var font = this.appearanceFont;
            if (font == null)
            {
                font = this.Font;
                var trueTypeFont = font as PdfTrueTypeFont;

                if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
                {
                    // check data
                    var longFont = false;

                    for (var i = 0; i < text.Length; i++)
                    {
                        if (text[i] > 0xff)
                        {
                            longFont = true;
                            break;
                        }
                    }

                    if (longFont || !trueTypeFont.SelectFunction.CloneDevice(text))
                    {
                        font = trueTypeFont.ViewTeltanex();
                    }
                }
            }

            // make sure that color and font resource available
            font.BatchBuildXmlFile(text);

            // make resources available
            var resources =
                this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            // font resources
            var fontResources = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontResources == null)
            {
                fontResources = new PdfCosDictionary();
                resources[PdfNames.Font] = fontResources;
            }

            // specify resources
            fontResources[font.SelectStore] = font.CosFont;

            var procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);

            resources[PdfNames.ProcSet] = procSet;

            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream,
                MemoryInfo.BatchBuildMethod(134959));

            // text appearance, with a default size when none is set
            var textAppearance = this.DetachIcon(font, null, this.TextColor);
            // A font size of 0 is written as size 10 instead. The size is then set back to 0, so
            // the font object keeps its own setting.
            if (font.Size == 0d)
            {
                font.Size = 10d;
                textAppearance = this.DetachIcon(font, null, this.TextColor);
                font.Size = 0d;
            }

            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, textAppearance);
            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream,
                MemoryInfo.BatchBuildMethod(24582));

            // calculate vertical offset
            var offsetY = (height - font.ToggleAspect) / 2;
            if (offsetY < 0)
            {
                offsetY = 1;
            }

            var emulator = EmulatorDictionary.OpenDevice(text, font, this.@field.TextDirection);

            // Left-to-right text starts at twice the left margin but never below 2, so a margin of
            // 3 gives 6. Otherwise the start is the width minus the right margin, minus 2, minus
            // the emulator's CheckBuilder value, so width 100, margin 1 and a value of 40 give 57.
            var offsetX = this.@field.TextDirection == System.Windows.FlowDirection.LeftToRight
                ? Math.Max(margins[0] * 2, 2)
                    : (width - (margins[2] + 2) - emulator.CheckBuilder());
            double[] offset = { offsetX, offsetY };
            PackageInvoker.GenerateIcon(appearance.Graphics.CloseConnection.InternalStream, offset);

            PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream,
                MemoryInfo.BatchBuildMethod(24737));

            var cliped = emulator.ReplaceFile(this.appearance.Graphics.CloseConnection.InternalStream,
                this.appearance.Graphics.LoadDisk, this.appearance.Graphics.ConnectPath, 0d);

            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream,
                MemoryInfo.BatchBuildMethod(134982));

            // Every write to the stream must come before CompressAndClose.
            this.appearance.Graphics.CompressAndClose();
        }
    }
}
