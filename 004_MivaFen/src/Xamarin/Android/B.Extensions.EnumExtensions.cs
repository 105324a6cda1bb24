/*
 * Translates page-label numbering styles between the PdfPageLabelNumberStyle enum and the
 * PdfCosName values stored in a PDF. RemoveDevice maps five enum members to PdfNames.D, R, r, A
 * and a, and SelectSymbol maps those same five names back, so the two methods are inverses for
 * these five pairs. Anything outside the mapping gives null in one direction and
 * PdfPageLabelNumberStyle.None in the other.
 */
using System;
using System.Security.Cryptography;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cco;
using MivaFen.Core.Cmm;
using MivaFen.Core.Cos;
using MivaFen.Core.CPdf;
using MivaFen.Core.Crypto;
using MivaFen.Core.Document;
using MivaFen.Core.Encoding;
using MivaFen.Core.Fdf;
using MivaFen.Core.File;
using MivaFen.Core.Fonts;
using MivaFen.Core.Fonts.CFF;
using MivaFen.Core.Fonts.OTF;
using MivaFen.Core.Interactive.AcroForms;
using MivaFen.Core.Interactive.Annotations;
using MivaFen.Core.IO;
using MivaFen.Core.Rendering;
using MivaFen.Core.Security;
using MivaFen.Core.Utility;
using MivaFen.Core.Xmp.Schemas;
using MivaFen.Documents;
using MivaFen.FileStructure;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspace;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Simple;
using MivaFen.Graphics.Text;
using MivaFen.Interactive.AcroForms;
using MivaFen.Interactive.AcroForms.Fields.Non_Terminal_Fields;
using MivaFen.Interactive.Annotations;
using MivaFen.Interactive.DigitalSignatures;
using MivaFen.Interactive.DigitalSignatures.Validation;
using MivaFen.Interactive.IncrementalCollections;
using MivaFen.Layers;
using MivaFen.Outlines;
using MivaFen.ReadersAndWriters;
using MivaFen.Security;
using MivaFen.Toolbar;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Provides extension methods for enum objects.
    /// It contains extension methods to convert number style to string.
    /// </summary>
    internal static class ToolboxDictionary
	{
        /// <summary>
        /// Converts number style to string.
        /// </summary>
        /// <returns>Returns a string associated with a specific PdfPageLabelNumberStyle value.</returns>
        internal static PdfCosName RemoveDevice(this PdfPageLabelNumberStyle numberStyle)
        {
            // Starts as null, so None or any other value without a case below comes back as null
            // rather than as a name.
            PdfCosName style = null;
            switch (numberStyle)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    style = PdfNames.D;
                    break;
                // Upper and lower case Roman differ only by the case of the name, R versus r, and
                // letters likewise use A versus a, so these names must stay distinct.
                case PdfPageLabelNumberStyle.UppercaseRoman:
                    style = PdfNames.R;
                    break;
                case PdfPageLabelNumberStyle.LowercaseRoman:
                    style = PdfNames.r;
                    break;
                case PdfPageLabelNumberStyle.UppercaseLetter:
                    style = PdfNames.A;
                    break;
                case PdfPageLabelNumberStyle.LowercaseLetter:
                    style = PdfNames.a;
                    break;
            }

            return style;
        }

        /// <summary>
        /// Converts string to number style.
        /// </summary>
        /// <returns>Returns PdfPageLabelNumberStyle</returns>
        internal static PdfPageLabelNumberStyle SelectSymbol(this PdfCosName styleName)
        {
            // None is the result when styleName is null or matches none of the five names; for
            // example, any name other than D, R, r, A or a reads back as None.
            PdfPageLabelNumberStyle pageLabelNumberStyle = PdfPageLabelNumberStyle.None;

            // Equals is called on the PdfNames constant, not on styleName, so a null styleName is
            // not dereferenced here. The checks run in order and stop at the first match.
            if (PdfNames.D.Equals(styleName))
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
            }
            else if (PdfNames.R.Equals(styleName))
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (PdfNames.r.Equals(styleName))
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (PdfNames.A.Equals(styleName))
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (PdfNames.a.Equals(styleName))
            {
                pageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseLetter;
            }

            return pageLabelNumberStyle;
        }
    }
}
