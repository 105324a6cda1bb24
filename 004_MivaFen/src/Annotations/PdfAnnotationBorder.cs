/*
 * Exposes an annotation border as typed properties over a border dictionary: style, dash pattern
 * and width are read from and written to its S, D and W entries, while the background color is
 * kept apart from that dictionary. The color is held locally until an annotation is attached
 * through Annotation, whose setter pushes any pending color to it; from then on Color reads and
 * writes go to the annotation instead. The internal constructor and CosObject let callers wrap or
 * swap an existing dictionary, and every property read reflects whichever dictionary is current.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents pdf annotation border.
    /// </summary>
    public class PdfAnnotationBorder
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="PdfAnnotationBorder"/> class.
        /// </summary>
        public PdfAnnotationBorder()
        {
            // A fresh border gets its own dictionary tagged with the Border type; no S, D or W
            // entry is written, so the getters fall back to Solid, no dash pattern and width 1.
            _cosObject = new PdfCosDictionary();
            _cosObject[PdfNames.Type] = PdfNames.Border;
        }

        /// <summary>
        /// Wraps an existing dictionary as it is, without adding the Type entry; the getters then
        /// read whatever entries it already holds.
        /// </summary>
        internal PdfAnnotationBorder(PdfCosDictionary cosObject)
        {
            _cosObject = cosObject;
        }

        private PdfCosDictionary _cosObject;
        internal PdfCosDictionary CosObject
        {
            get
            {
                return _cosObject;
            }
            set
            {
                _cosObject = value;
            }
        }

        private PdfAnnotation _annotation;
        internal PdfAnnotation Annotation
        {
            get
            {
                return _annotation;
            }
            set
            {
                _annotation = value;
                if (_annotation != null)
                {
                    // Only a non-null pending color is pushed, so attaching when no color was set
                    // leaves the annotation's current background untouched.
                    if (_color != null)
                    {
                        _annotation.SetBackgroundColor(_color);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets border style.
        /// </summary>
        public PdfAnnotationBorderStyle Style
        {
            get
            {
                // Solid is returned both when S is missing and when it holds any name other than
                // the five known letters, e.g. an S of "X" reads back as Solid.
                PdfAnnotationBorderStyle style = PdfAnnotationBorderStyle.Solid;
                string s = _cosObject.GetKeyValueAsString(PdfNames.S, "");
                switch (s)
                {
                    case "S":
                        style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case "D":
                        style = PdfAnnotationBorderStyle.Dashed;
                        break;
                    case "B":
                        style = PdfAnnotationBorderStyle.Beveled;
                        break;
                    case "I":
                        style = PdfAnnotationBorderStyle.Inset;
                        break;
                    case "U":
                        style = PdfAnnotationBorderStyle.Underline;
                        break;
                }
                return style;
            }
            set
            {
                // "S" is the fallback for an enum value not matched below, so any such value is
                // written as Solid.
                string s = "S";
                switch (value)
                {
                    case PdfAnnotationBorderStyle.Solid:
                        s = "S";
                        break;
                    case PdfAnnotationBorderStyle.Dashed:
                        s = "D";
                        break;
                    case PdfAnnotationBorderStyle.Beveled:
                        s = "B";
                        break;
                    case PdfAnnotationBorderStyle.Inset:
                        s = "I";
                        break;
                    case PdfAnnotationBorderStyle.Underline:
                        s = "U";
                        break;
                }
                _cosObject[PdfNames.S] = new PdfCosName(s);
            }
        }

        /// <summary>
        /// Gets or sets dash pattern.
        /// </summary>
        public double[] DashPattern
        {
            get
            {
                // Null means there is no D entry or the D entry is not an array; setting null
                // removes the entry instead of storing an empty array.
                double[] result = null;
                var d = _cosObject[PdfNames.D] as PdfCosArray;
                if (d != null)
                {
                    result = d.ToDoubleArray();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    _cosObject[PdfNames.D] = new PdfCosArray(value);
                }   
                else
                {
                    _cosObject.RemoveKey("D");
                }
            }
        }

        /// <summary>
        /// Gets or sets  line width in points.
        /// </summary>
        public double Width
        {
            get
            {
                // A missing W entry reads as 1 point.
                return _cosObject.GetKeyValueAsDouble(PdfNames.W, 1);
            }
            set
            {
                // Zero is accepted; only negative widths throw, and they leave the dictionary
                // unchanged.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Width MUST be greater than or equal to 0.");
                }
                _cosObject[PdfNames.W] = new PdfCosNumber(value);
            }
        }

        private PdfColor _color;
        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        public PdfColor Color
        {
            get
            {
                // While detached, the locally held color is returned; once attached, the
                // annotation's background is read and the local value is ignored.
                if (_annotation == null)
                {
                    return _color;
                }
                else
                {
                    return _annotation.GetBackgroundColor();
                }
            }
            set
            {
                // Writes made while attached go only to the annotation, so the local field keeps
                // the value it had before attaching.
                if (_annotation != null)
                {
                    _annotation.SetBackgroundColor(value);
                }
                else
                {
                    _color = value;
                }
            }
        }
    }
}
