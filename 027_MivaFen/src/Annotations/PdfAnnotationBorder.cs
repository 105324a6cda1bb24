/*
 * Holds a border-style dictionary for an annotation. Line style, dash pattern and width are read
 * and written directly in that dictionary, while the color is routed to the owning annotation. A
 * border can exist before it has an owner. A color set during that time is held back and handed to
 * the annotation once AddOutline is assigned. The public constructor starts a fresh dictionary,
 * and the internal one wraps a dictionary loaded from a document.
 */
namespace MivaFen.Annotations
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    public class PdfAnnotationBorder
    {
        private PdfCosDictionary dictionary;

        private PdfAnnotation annotation;

        /// <summary>
        /// Color kept only while no annotation is attached. Once one is attached, Color reads and
        /// writes go to the annotation instead.
        /// </summary>
        private PdfColor pendingColor;


        public PdfAnnotationBorder()
        {
            this.dictionary = new PdfCosDictionary();
            this.dictionary[PdfNames.Type] = PdfNames.Border;
        }

        internal PdfAnnotationBorder(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// The wrapped dictionary itself, so an owner can store it under its own key and later
        /// edits made here show up there.
        /// </summary>
        internal PdfCosDictionary DeployDatabase
        {
            get
            {
                return this.dictionary;
            }
            set
            {
                this.dictionary = value;
            }
        }

        /// <summary>
        /// Attaching an owner flushes any color set earlier through DeleteDevice. The pending value
        /// is not cleared, and assigning null only detaches the owner.
        /// </summary>
        internal PdfAnnotation AddOutline
        {
            get
            {
                return this.annotation;
            }
            set
            {
                this.annotation = value;

                if (this.annotation != null)
                {
                    if (this.pendingColor != null)
                    {
                        this.annotation.DeleteDevice(this.pendingColor);
                    }
                }
            }
        }

        public PdfAnnotationBorderStyle Style
        {
            get
            {
                PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
                // A missing or unrecognised S name matches no case, so the getter reports Solid.
                string styleName = (string)this.dictionary.GetKeyValueAsString(PdfNames.S, "");

                switch (styleName)
                {
                    case "S":
                        borderStyle = PdfAnnotationBorderStyle.Solid;
                        break;
                    case "D":
                        borderStyle = PdfAnnotationBorderStyle.Dashed;
                        break;
                    case "B":
                        borderStyle = PdfAnnotationBorderStyle.Beveled;
                        break;
                    case "I":
                        borderStyle = PdfAnnotationBorderStyle.Inset;
                        break;
                    case "U":
                        borderStyle = PdfAnnotationBorderStyle.Underline;
                        break;
                }

                return borderStyle;
            }
            set
            {
                // Each listed enum value maps to its one-letter name, and any other value is
                // written as S.
                string styleName = "S";

                switch (value)
                {
                    case PdfAnnotationBorderStyle.Solid:
                        styleName = "S";
                        break;
                    case PdfAnnotationBorderStyle.Dashed:
                        styleName = "D";
                        break;
                    case PdfAnnotationBorderStyle.Beveled:
                        styleName = "B";
                        break;
                    case PdfAnnotationBorderStyle.Inset:
                        styleName = "I";
                        break;
                    case PdfAnnotationBorderStyle.Underline:
                        styleName = "U";
                        break;
                }

                this.dictionary[PdfNames.S] = new PdfCosName(styleName);
            }
        }

        public double[] DashPattern
        {
            get
            {
                double[] dashPattern = null;

                // Returns null when D is absent or not an array; otherwise it returns the numbers
                // held in that array.
                PdfCosArray dashArray = this.dictionary[PdfNames.D] as PdfCosArray;

                if (dashArray != null)
                {
                    dashPattern = dashArray.UnregisterSymbol();
                }

                return dashPattern;
            }
            set
            {
                if (value != null)
                {
                    this.dictionary[PdfNames.D] = new PdfCosArray(value);
                }
                else
                {
                    this.dictionary.FindDeployment("D");
                }
            }
        }

        public double Width
        {
            get
            {
                return this.dictionary.ToggleAssembly("W", 1);
            }
            set
            {
                // Zero passes this check; a circle appearance then draws no outline and no stroke
                // color.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                this.dictionary[PdfNames.W] = new PdfCosNumber(value);
            }
        }

        public PdfColor Color
        {
            get
            {
                // Before an owner exists, this returns whatever was held back, which may be null.
                if (this.annotation == null)
                {
                    return this.pendingColor;
                }

                return this.annotation.PublishActivator();
            }
            set
            {
                if (this.annotation != null)
                {
                    this.annotation.DeleteDevice(value);
                }
                else
                {
                    this.pendingColor = value;
                }
            }
        }
    }
}
