using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
        /// <summary>
        /// Border style of an annotation, stored in a border dictionary that an annotation can
        /// share by reference.
        /// </summary>
        public class PdfAnnotationBorder
        {
                public PdfAnnotationBorder()
                {
                        _cosObject = new PdfCosDictionary();
                        _cosObject[PdfNames.Type] = PdfNames.Border;
                }

                /// <summary>
                /// Wraps an existing dictionary without setting its Type, so loaded data is kept as
                /// it was.
                /// </summary>
                internal PdfAnnotationBorder(PdfCosDictionary dictionary)
                {
                        this._cosObject = dictionary;
                }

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

                private PdfCosDictionary _cosObject;
                private PdfAnnotation _annotation;
                private PdfColor _color;

                /// <summary>
                /// Owning annotation. Assigning it pushes any colour set before attachment onto the
                /// annotation, so that colour is not lost.
                /// </summary>
                internal PdfAnnotation Annotation
                {
                        get
                        {
                                return _annotation;
                        }
                        set
                        {
                                _annotation = value;

                                // The cached colour is applied only when both sides are non-null;
                                // clearing the owner leaves the cache as it is.
                                if (_annotation != null && _color != null)
                                {
                                        _annotation.SetBorderColor(_color);
                                }
                        }
                }

                public PdfAnnotationBorderStyle Style
                {
                        get
                        {
                                PdfAnnotationBorderStyle baseLine = PdfAnnotationBorderStyle.Solid;

                                // A missing or unknown style name reads as Solid.
                                switch (_cosObject.GetKeyValueAsString(PdfNames.S, ""))
                                {
                                        case "/S":
                                                {
                                                        baseLine = PdfAnnotationBorderStyle.Solid;

                                                        break;
                                                }
                                        case "/D":
                                                {
                                                        baseLine = PdfAnnotationBorderStyle.Dashed;

                                                        break;
                                                }
                                        case "/B":
                                                {
                                                        baseLine = PdfAnnotationBorderStyle.Beveled;

                                                        break;
                                                }
                                        case "/I":
                                                {
                                                        baseLine = PdfAnnotationBorderStyle.Inset;

                                                        break;
                                                }
                                        case "/U":
                                                {
                                                        baseLine = PdfAnnotationBorderStyle.Underline;

                                                        break;
                                                }
                                }

                                return baseLine;
                        }
                        set
                        {
                                // Unknown enum values are written as Solid, matching the getter's
                                // fallback.
                                var styleName = "/S";

                                switch (value)
                                {
                                        case PdfAnnotationBorderStyle.Solid:
                                                {
                                                        styleName = "/S";

                                                        break;
                                                }
                                        case PdfAnnotationBorderStyle.Dashed:
                                                {
                                                        styleName = "/D";

                                                        break;
                                                }
                                        case PdfAnnotationBorderStyle.Beveled:
                                                {
                                                        styleName = "/B";

                                                        break;
                                                }
                                        case PdfAnnotationBorderStyle.Inset:
                                                {
                                                        styleName = "/I";

                                                        break;
                                                }
                                        case PdfAnnotationBorderStyle.Underline:
                                                {
                                                        styleName = "/U";

                                                        break;
                                                }
                                }

                                _cosObject[PdfNames.S] = new PdfCosName(styleName);
                        }
                }

                public double[] DashPattern
                {
                        get
                        {
                                double[] width = null;
                                PdfCosArray isValid = _cosObject[PdfNames.D] as PdfCosArray;

                                if (isValid != null)
                                {
                                        width = isValid.ToDoubleArray();
                                }

                                return width;
                        }
                        // Null removes the dash array rather than storing an empty one, so the
                        // getter returns null again.
                        set
                        {
                                if (value != null)
                                {
                                        _cosObject[PdfNames.D] = new PdfCosArray(value);
                                }
                                else
                                {
                                        _cosObject.RemoveKey("/D");
                                }
                        }
                }

                public double Width
                {
                        get
                        {
                                // The width defaults to 1 when absent.
                                return _cosObject.GetKeyValueAsNumber("/W", 1);
                        }
                        set
                        {
                                // Zero is allowed and means no border stroke is drawn.
                                if (value < 0)
                                {
                                        throw new System.ArgumentOutOfRangeException("BorderWidth cannot be less than 0");
                                }

                                _cosObject[PdfNames.W] = new PdfCosNumber(value);
                        }
                }

                /// <summary>
                /// Once attached, the colour belongs to the annotation, not to this object. Before
                /// attachment it is only cached here.
                /// </summary>
                public PdfColor Color
                {
                        get
                        {
                                if (_annotation == null)
                                {
                                        return _color;
                                }
                                else
                                {
                                        return _annotation.GetBorderColor();
                                }
                        }
                        set
                        {
                                if (_annotation != null)
                                {
                                        _annotation.SetBorderColor(value);
                                }
                                else
                                {
                                        _color = value;
                                }
                        }
                }
        }
}
