using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a graphics state dictionary that allows to configure and to parametize the current graphics state: graphic parameters like line thickness, blending mode, transparency, etc. See PdfContentStream.SetExtendedGraphicsState(). 
    /// </summary>
    public class PdfExtendedGraphicState
    {
        PdfCosDictionaryContainer cosDictionary;

        /// <summary>
        /// Initializes a new instance of the PdfExtendedGraphicState class.
        /// </summary>
        public PdfExtendedGraphicState() : this(new PdfCosDictionaryContainer())
        {
            // Only the public constructor sets /Type; the internal one keeps a wrapped dictionary
            // as it is.
            this.cosDictionary[PdfNames.Type] = PdfNames.ExtGState;
        }

        /// <summary>
        /// Wraps an existing dictionary without adding /Type, so states read back keep their own
        /// entries.
        /// </summary>
        internal PdfExtendedGraphicState(PdfCosDictionaryContainer cosDictionary)
        {            
            this.cosDictionary = cosDictionary;
        }
        
        /// <summary>
        /// The setter swaps the backing dictionary, so later property reads and writes act on the
        /// new one.
        /// </summary>
        internal PdfCosDictionaryContainer CosDictionaryContainer
        {
            get { return this.cosDictionary; }
            set { this.cosDictionary = value; }
        }

        /// <summary>
        /// Gets the 'cos' representation of the Extended Graphics State.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the stroke overprint value that determines in which manner the ink is applied to an already "painted" area. Ink in this case refers as a "metaphor" for color.        
        /// </summary>
        public bool StrokeOverprint 
        {
            get
            {
                // An absent /OP reads as false.
                return this.cosDictionary.GetKeyValueAsBool("/OP", false);
            }
            set
            {
                this.cosDictionary[PdfNames.OP] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the nonstroking overprint value that determines in which manner the ink is applied to an already "painted" area.
        /// </summary>
        public bool FillOverprint 
        {
            get
            {
                // Lowercase /op is the fill entry, separate from uppercase /OP for stroking; an
                // absent one reads as false.
                return this.cosDictionary.GetKeyValueAsBool("/op", false);
            }
            set
            {
                this.cosDictionary[PdfNames.op] = new PdfCosBoolean(value);
            } 
        }

        /// <summary>
        /// Gets or sets the overprint mode that has the same scope and effect as the overprint value but only when operating within a DeviceCMYK color space - used when the overprint is "true".
        /// </summary>
        public int OverprintMode 
        {
            get
            {
                // An absent /OPM reads as 0; the setter writes any int without a range check.
                return this.cosDictionary.GetKeyValueAsInteger("/OPM", 0);
            }
            set
            {
                this.cosDictionary[PdfNames.OPM] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the blend mode value that shall be used in the transparent imageing model, to combine two overlapping graphics objects. Element which is below is called "backdrop", and which is above is "source".
        /// </summary>
        public PdfBlendMode BlendMode 
        {
            get
            {
                // Any /BM value that matches none of the names below, including an absent one,
                // reads back as None.
                PdfBlendMode blendMode = PdfBlendMode.None;

                // The names compared are built from the enum member names with a leading slash, so
                // renaming a member changes which names are matched and written.
                string bm = this.cosDictionary.GetKeyValueAsString("/BM", "/" + PdfBlendMode.None.ToString());
                if (bm == "/" + PdfBlendMode.Normal.ToString())
                {
                    blendMode = PdfBlendMode.Normal;
                }
                else
                    if (bm == "/" + PdfBlendMode.Multiply.ToString())
                    {
                        blendMode = PdfBlendMode.Multiply;
                    }
                    else
                        if (bm == "/" + PdfBlendMode.Screen.ToString())
                        {
                            blendMode = PdfBlendMode.Screen;
                        }
                        else
                            if (bm == "/" + PdfBlendMode.Overlay.ToString())
                            {
                                blendMode = PdfBlendMode.Overlay;
                            }
                            else
                                if (bm == "/" + PdfBlendMode.Darken.ToString())
                                {
                                    blendMode = PdfBlendMode.Darken;
                                }
                                else
                                    if (bm == "/" + PdfBlendMode.Lighten.ToString())
                                    {
                                        blendMode = PdfBlendMode.Lighten;
                                    }
                                    else
                                        if (bm == "/" + PdfBlendMode.ColorBurn.ToString())
                                        {
                                            blendMode = PdfBlendMode.ColorBurn;
                                        }
                                        else
                                            if (bm == "/" + PdfBlendMode.ColorDodge.ToString())
                                            {
                                                blendMode = PdfBlendMode.ColorDodge;
                                            }
                                            else
                                                if (bm == "/" + PdfBlendMode.HardLight.ToString())
                                                {
                                                    blendMode = PdfBlendMode.HardLight;
                                                }
                                                else
                                                    if (bm == "/" + PdfBlendMode.SoftLight.ToString())
                                                    {
                                                        blendMode = PdfBlendMode.SoftLight;
                                                    }
                                                    else
                                                        if (bm == "/" + PdfBlendMode.Difference.ToString())
                                                        {
                                                            blendMode = PdfBlendMode.Difference;
                                                        }
                                                        else
                                                            if (bm == "/" + PdfBlendMode.Exclusion.ToString())
                                                            {
                                                                blendMode = PdfBlendMode.Exclusion;
                                                            }
                                                            else
                                                                if (bm == "/" + PdfBlendMode.Hue.ToString())
                                                                {
                                                                    blendMode = PdfBlendMode.Hue;
                                                                }
                                                                else
                                                                    if (bm == "/" + PdfBlendMode.Saturation.ToString())
                                                                    {
                                                                        blendMode = PdfBlendMode.Saturation;
                                                                    }
                                                                    else
                                                                        if (bm == "/" + PdfBlendMode.Color.ToString())
                                                                        {
                                                                            blendMode = PdfBlendMode.Color;
                                                                        }
                                                                        else
                                                                            if (bm == "/" + PdfBlendMode.Luminosity.ToString())
                                                                            {
                                                                                blendMode = PdfBlendMode.Luminosity;
                                                                            }    

                return blendMode; 
            }
            set
            {
                // None removes /BM rather than writing "/None", which keeps the read and write
                // paths symmetrical.
                if (value == PdfBlendMode.None)
                {
                    this.cosDictionary[PdfNames.BM] = null;
                }
                else
                {
                    // The written name comes from the enum's ToString, e.g. Multiply becomes
                    // "/Multiply".
                    this.cosDictionary[PdfNames.BM] = new PdfCosName("/" + value.ToString());
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the stroke alpha (constant shape) that shall be used during stroke operations in the transparency model. If set to -1, the StrokeAlpha will be removed from the PDF.
        /// </summary>
        public double StrokeAlpha 
        {
            get
            {
                // An absent /CA reads as 1, fully opaque.
                return this.cosDictionary.GetKeyValueAsNumber("/CA", 1);
            }
            set
            {
                // Exactly -1 removes the entry; any other negative value is clamped to 0, so -0.5
                // gives 0 and 1.4 gives 1.
                if (value == -1)
                {
                    this.cosDictionary[PdfNames.CA] = null;
                }
                else
                {
                    value = (value < 0) ? 0 : value;
                    value = (value > 1) ? 1 : value;

                    this.cosDictionary[PdfNames.CA] = new PdfCosNumber(value);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the fill alpha (constant shape) that shall be used during fill operations in the transparency model. If set to -1, the FillAlpha will be removed from the PDF.
        /// </summary>
        public double FillAlpha 
        {
            get
            {
                // An absent /ca reads as 1; the lowercase key is the fill alpha, apart from the
                // stroke /CA.
                return this.cosDictionary.GetKeyValueAsNumber("/ca", 1);
            }
            set
            {
                // The same -1 removal rule as StrokeAlpha; other values are clamped to 0..1.
                if (value == -1)
                {
                    this.cosDictionary[PdfNames.ca] = null;
                }
                else
                {
                    value = (value < 0) ? 0 : value;
                    value = (value > 1) ? 1 : value;

                    this.cosDictionary[PdfNames.ca] = new PdfCosNumber(value);
                }
            }
        }
    }
}
