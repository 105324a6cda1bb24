using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents extended graphic state dictionary.
    /// </summary>
    public class PdfExtendedGraphicState
    {
        private PdfCosDictionaryContainer versionCache;

		/// <summary>
		/// Initializes new instance of PdfExtendedGraphicState class.
		/// </summary>
		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
            // The chained constructor runs first and assigns the container, so the Type entry can
            // only be written here, after that assignment.
            versionCache[PdfNames.Type] = PdfNames.ExtGState;
        }

        /// <summary>
        /// Initializes new instance of PdfExtendedGraphicState class using existing cos dictionary container.
        /// </summary>
        internal PdfExtendedGraphicState(PdfCosDictionaryContainer versionCache)
        {
            this.versionCache = versionCache;
        }

        /// <summary>
		/// Gets or sets cos dictionary container.
		/// </summary>
        internal PdfCosDictionaryContainer OpenNode
        {
            get
            {
                return versionCache;
            }
			set
			{
				// Replacing the container redirects every property on this instance to the new
				// dictionary; nothing is carried over from the old one.
				versionCache = value;
			}
        }

        /// <summary>
		/// Gets underlying cos dictionary.
		/// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return versionCache;
            }
        }
        
		/// <summary>
		/// Gets or sets value indicating whether overprinting will be used when stroking operations occur. Overprinting occurs when two objects are painted on the same device (usually a printing device) in the same place. By default, overprinting is disabled, and when the new object is painted on the device it erases any marks that may have been made on the device by previous painting operations. When the new object is painted, the results of overprinting depend on the effect of the new object on each device colorant.
		/// </summary>
        public bool StrokeOverprint
        {
            get
            {
                return versionCache.FindForm(FunctionResolver.OpenNode(73798), false);
            }
            set
            {
                // An explicit entry is written even for false, so after any set the key is present
                // in the dictionary.
                versionCache[PdfNames.OP] = new PdfCosBoolean(value);
            }
        }

		/// <summary>
        /// Gets or sets value indicating whether overprinting will be used when filling operations occur. Overprinting occurs when two objects are painted on the same device (usually a printing device) in the same place. By default, overprinting is disabled, and when the new object is painted on the device it erases any marks that may have been made on the device by previous painting operations. When the new object is painted, the results of overprinting depend on the effect of the new object on each device colorant.
		/// </summary>
        public bool FillOverprint
        {
            get
            {
                return versionCache.FindForm(FunctionResolver.OpenNode(73805), false);
            }
            set
            {
                // Like StrokeOverprint, false is written as an explicit entry rather than removing
                // the key.
                versionCache[PdfNames.op] = new PdfCosBoolean(value);
            }
        }

		/// <summary>
		/// Gets or sets overprint mode. The new color of the new object depends on overprint mode. In DeviceCMYK color space, when overprint mode is ZeroPreserveColorants, if the new color has 0 value for a given colorant, the results of applying overprint [painted color does not change for that colorant]; if nonzero value for a given colorant, the results of applying overprint mode ZeroPaintsColorant [painted color sets that colorant to 0 value no matter what the current color value].
		/// </summary>
        public int OverprintMode
        {
            get
            {
                return versionCache.PublishPartition(FunctionResolver.OpenNode(73812), 0);
            }
            set
            {
                // Any int is stored as given; there is no range check here.
                versionCache[PdfNames.OPM] = new PdfCosNumber(value);
            }
        }

		/// <summary>
		/// Gets or sets blend mode used in the transparent imaging model.
		/// </summary>
        public PdfBlendMode BlendMode
        {
            get
            {
                // Starts as None so a missing or unrecognised name reads back as None.
                PdfBlendMode mode = PdfBlendMode.None;
                string blendMode = versionCache.NavigateControl(FunctionResolver.OpenNode(21383), FunctionResolver.OpenNode(1806));

                // Each branch compares the whole string, so only exact matches map to a member.
                if (blendMode == FunctionResolver.OpenNode(21390))
                {
                    mode = PdfBlendMode.Normal;
                }
                else if (blendMode == FunctionResolver.OpenNode(73821))
                {
                    mode = PdfBlendMode.Multiply;
                }
                else if (blendMode == FunctionResolver.OpenNode(73840))
                {
                    mode = PdfBlendMode.Screen;
                }
                else if (blendMode == FunctionResolver.OpenNode(73855))
                {
                    mode = PdfBlendMode.Overlay;
                }
                else if (blendMode == FunctionResolver.OpenNode(73872))
                {
                    mode = PdfBlendMode.Darken;
                }
                else if (blendMode == FunctionResolver.OpenNode(73887))
                {
                    mode = PdfBlendMode.Lighten;
                }
                else if (blendMode == FunctionResolver.OpenNode(73904))
                {
                    mode = PdfBlendMode.ColorBurn;
                }
                else if (blendMode == FunctionResolver.OpenNode(73925))
                {
                    mode = PdfBlendMode.ColorDodge;
                }
                else if (blendMode == FunctionResolver.OpenNode(73948))
                {
                    mode = PdfBlendMode.HardLight;
                }
                else if (blendMode == FunctionResolver.OpenNode(73969))
                {
                    mode = PdfBlendMode.SoftLight;
                }
                else if (blendMode == FunctionResolver.OpenNode(73990))
                {
                    mode = PdfBlendMode.Difference;
                }
                else if (blendMode == FunctionResolver.OpenNode(74013))
                {
                    mode = PdfBlendMode.Exclusion;
                }
                else if (blendMode == FunctionResolver.OpenNode(74034))
                {
                    mode = PdfBlendMode.Hue;
                }
                else if (blendMode == FunctionResolver.OpenNode(19277))
                {
                    mode = PdfBlendMode.Saturation;
                }
                else if (blendMode == FunctionResolver.OpenNode(74043))
                {
                    mode = PdfBlendMode.Color;
                }
                else if (blendMode == FunctionResolver.OpenNode(74056))
                {
                    mode = PdfBlendMode.Luminosity;
                }

                return mode;
            }
            set
            {
                // None writes null to the BM key, dropping the entry instead of storing a name for
                // it.
                if (value == PdfBlendMode.None)
                {
                    versionCache[PdfNames.BM] = null;
                }
                else
                {
                    // The stored name is a fixed prefix plus the enum member's name, so each
                    // member name must match the spelling the getter compares against. Renaming a
                    // member changes what is written and breaks reading it back.
                    versionCache[PdfNames.BM] = new PdfCosName(FunctionResolver.OpenNode(131) + value.ToString());
                }
            }
        }
		
		/// <summary>
		/// Gets or sets alpha constant (shape or opacity) value for stroking operations. Setting it to -1 removes the value.
		/// </summary>
        public double StrokeAlpha
        {
            get
            {
				return versionCache.ListRegistry(FunctionResolver.OpenNode(16605), 1d);
            }
            set
            {
				// -1 is checked before clamping. Otherwise it would be clamped to 0 and stored as
				// full transparency instead of removing the entry.
				if (value == -1)
				{
					versionCache[PdfNames.CA] = null;
				}
                else
                {
                    // Other values are clamped to the 0 to 1 range. For example, -0.5 is stored as
                    // 0 and 1.7 as 1.
                    if (value < 0d)
                    {
                        value = 0d;
                    }
                    if (value > 1d)
                    {
                        value = 1d;
                    }
					versionCache[PdfNames.CA] = new PdfCosNumber(value);
                }
            }
        }

		/// <summary>
		/// Gets or sets alpha constant (shape or opacity) value for nonstroking (fill) operations. Setting it to -1 removes the value.
		/// </summary>
        public double FillAlpha
        {
            get
            {
				return versionCache.ListRegistry(FunctionResolver.OpenNode(74079), 1d);
            }
            set
            {
				// As with StrokeAlpha, -1 removes the entry and is tested before the clamp.
				if (value == -1)
				{
					versionCache[PdfNames.ca] = null;
				}
                else
				{
                    // Clamped to 0 to 1, so 2.0 is stored as 1 and -3.0 as 0.
                    if (value < 0d)
                    {
                        value = 0d;
                    }
                    if (value > 1d)
                    {
                        value = 1d;
                    }
					versionCache[PdfNames.ca] = new PdfCosNumber(value);
                }
            }
        }
	}
}
