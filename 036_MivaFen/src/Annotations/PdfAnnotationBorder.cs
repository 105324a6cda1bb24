/*
 * Wraps a border dictionary and translates its entries to typed properties: the S name maps to a
 * style enum, D to a dash array and W to a line width. Color is not stored in the dictionary.
 * While no annotation is attached, the color is held in a field. Once Annotation is set, that
 * stored color is handed to the annotation through CloneAction, and later reads and writes of
 * Color go through the annotation. Setting Color before Annotation is therefore the only way an
 * early color reaches the annotation.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents annotation border.
    /// </summary>
    public class PdfAnnotationBorder
    {
        /// <summary>
        /// Backing dictionary. Every style, dash and width read or write goes straight into it, so
        /// any object sharing this dictionary sees the changes.
        /// </summary>
        private PdfCosDictionary borderDict;
        /// <summary>
        /// Owning annotation, null until attached. Once set, Color is routed through it instead of
        /// through the color field.
        /// </summary>
        private PdfAnnotation annot;
        /// <summary>
        /// Holds the color only while no annotation is attached. Color reads it back, and the
        /// Annotation setter forwards it on attachment.
        /// </summary>
        private PdfColor color;

        /// <summary>
        /// Initializes new instance of the PdfAnnotationBorder class.
        /// </summary>
        public PdfAnnotationBorder()
        {
            // A new border starts with only the Type entry. S, D and W stay absent until their
            // setters run, so Style reads Solid and DashPattern reads null.
            this.borderDict = new PdfCosDictionary();
            this.borderDict[PdfNames.Type] = PdfNames.Border;
        }

        /// <summary>
        /// Initializes new instance of the PdfAnnotationBorder class. This constructor is used while parsing the document.
        /// </summary>
        /// <param name="dictionary">Border dictionary.</param>
        internal PdfAnnotationBorder(PdfCosDictionary dictionary)
        {
            // The parsed dictionary is used as it is, with no Type entry added, so edits made
            // through this object land in the parsed document's dictionary.
            this.borderDict = dictionary;
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return this.borderDict;
            }
            set
            {
                this.borderDict = value;
            }
        }

        internal PdfAnnotation Annotation
        {
            get
            {
                return this.annot;
            }
            set
            {
                this.annot = value;
                // Forwards a color that was set before attachment. Without this step it would stay
                // in the field, and Color would read from the annotation instead.
                if (this.annot != null && this.color != null)
                {
                    this.annot.CloneAction(this.color);
                }
            }
        }

        /// <summary>
        /// Style of the border.
        /// </summary>
        public PdfAnnotationBorderStyle Style
        {
            get
            {
                PdfAnnotationBorderStyle result = PdfAnnotationBorderStyle.Solid;
                // A missing S entry reads as an empty string and falls to the default case. So
                // does any name outside the five below, and both give Solid.
                string name = this.borderDict.GetKeyValueAsString(PdfNames.S, "");
                switch (name)
                {
                    case "S":
                        result = PdfAnnotationBorderStyle.Solid;
                        break;
                    case "D":
                        result = PdfAnnotationBorderStyle.Dashed;
                        break;
                    case "B":
                        result = PdfAnnotationBorderStyle.Beveled;
                        break;
                    case "I":
                        result = PdfAnnotationBorderStyle.Inset;
                        break;
                    case "U":
                        result = PdfAnnotationBorderStyle.Underline;
                        break;
                    default:
                        result = PdfAnnotationBorderStyle.Solid;
                        break;
                }

                return result;
            }
            set
            {
                // Starts at S, so an enum value not matched below still writes the Solid name.
                string style = "S";
                switch (value)
                {
                    case PdfAnnotationBorderStyle.Solid:
                        style = "S";
                        break;
                    case PdfAnnotationBorderStyle.Dashed:
                        style = "D";
                        break;
                    case PdfAnnotationBorderStyle.Beveled:
                        style = "B";
                        break;
                    case PdfAnnotationBorderStyle.Inset:
                        style = "I";
                        break;
                    case PdfAnnotationBorderStyle.Underline:
                        style = "U";
                        break;
                }

                this.borderDict[PdfNames.S] = new PdfCosName(style);
            }
        }

        /// <summary>
        /// Dash pattern used to stroke border.
        /// </summary>
        public double[] DashPattern
        {
            get
            {
                double[] result = null;
                // A D entry that is absent or is not an array yields null rather than an empty
                // pattern.
                PdfCosArray array = this.borderDict[PdfNames.D] as PdfCosArray;
                if (array != null)
                {
                    result = array.ExtractCommand();
                }

                return result;
            }
            set
            {
                // Null removes the D entry through UpdatePane instead of storing an empty array.
                if (value != null)
                {
                    this.borderDict[PdfNames.D] = new PdfCosArray(value);
                }
                else
                {
                    this.borderDict.UpdatePane("D");
                }
            }
        }

        /// <summary>
        /// Border line width.
        /// </summary>
        public double Width
        {
            get
            {
                // Reads W through ToggleStream, passing 1 along with the key.
                return this.borderDict.ToggleStream("W", 1);
            }
            set
            {
                // Zero passes this check. The cloud annotations build a pen only when the width is
                // above zero, so a zero width leaves their cloud unstroked.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Width value cannot be less than zero.");
                }

                this.borderDict[PdfNames.W] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Border color used to stroke border.
        /// </summary>
        public PdfColor Color
        {
            get
            {
                // When detached, the field is returned. When attached, the result of the
                // annotation's RebuildResource is returned and the field is ignored.
                if (this.annot == null)
                {
                    return this.color;
                }
                return this.annot.RebuildResource();
            }
            set
            {
                // An attached border forwards the value through CloneAction and leaves the field
                // untouched. A detached one stores it for the Annotation setter to forward later.
                if (this.annot != null)
                {
                    this.annot.CloneAction(value);
                }
                else
                {
                    this.color = value;
                }
            }
        }
    }
}
