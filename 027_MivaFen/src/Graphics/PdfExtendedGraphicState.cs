using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an extended graphics state. Allows to specify several graphics state parameters simultaneously.
	/// </summary>
	public class PdfExtendedGraphicState
	{
		private PdfCosDictionaryContainer syncObjectHandle;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfExtendedGraphicState"/> class.
		/// </summary>
		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
			// Only the public constructor stamps Type; the internal one adopts the given
			// dictionary as it is.
			syncObjectHandle[PdfNames.Type] = PdfNames.ExtGState;
		}

		/// <summary>
		/// Wraps an existing dictionary without copying, so every property reads and writes that
		/// same instance.
		/// </summary>
		internal PdfExtendedGraphicState(PdfCosDictionaryContainer syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
		}

		#endregion Constructors

		/// <summary>
		/// Replacing the dictionary redirects all later property reads and writes, including
		/// CosDictionary, to the new instance.
		/// </summary>
		internal PdfCosDictionaryContainer CloneDirectory
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		/// <summary>
		/// Gets underlying dictionary of this extended graphics state.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return syncObjectHandle; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to overprint when stroking.
		/// </summary>
		/// <remarks>
		/// <para>
		/// CMYK only.
		/// If true then stroke operation will be overprinted.
		/// </para>
		/// </remarks>
		public bool StrokeOverprint
		{
			get { return syncObjectHandle.ViewDomain("OP", false); }
			// OP (upper case) is the stroking flag; FillOverprint uses lower-case op, so the two
			// keys must not be swapped.
			set { syncObjectHandle[PdfNames.OP] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to overprint when filling.
		/// </summary>
		/// <remarks>
		/// <para>
		/// CMYK only.
		/// If true then fill operation will be overprinted.
		/// </para>
		/// </remarks>
		public bool FillOverprint
		{
			get { return syncObjectHandle.ViewDomain("op", false); }
			set { syncObjectHandle[PdfNames.op] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Gets or sets the overprint mode. Default is 0.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default value: 0.
		/// If OPM is 1 and the current color space is DeviceCMYK (or alternate for another DeviceN colorspace),  
		/// then nonzero (positive or negative) component values paint the corresponding ink by overprint,
		/// leaving unchanged any corresponding process cyan, magenta, yellow, or black ink 
		/// that has already been painted on the same page in a separation that is painted by zero values
		/// only.
		/// </para>
		/// </remarks>
		public int OverprintMode
		{
			get { return syncObjectHandle.ChangeConnection("OPM", 0); }
			// Any int is stored as given; no range check is made here.
			set { syncObjectHandle[PdfNames.OPM] = new PdfCosNumber(value); }
		}

		/// <summary>
		/// Gets or sets BlendMode for transparency.
		/// </summary>
		/// <remarks>
		/// <para>Default value: <see cref="PdfBlendMode.None"></see>.</para>
		/// </remarks>
		public PdfBlendMode BlendMode
		{
			get
			{
				var blendMode = PdfBlendMode.None;

				// Any name not matched below leaves the result as None.
				string blendMode1 = syncObjectHandle.ViewCommand("BM", "Normal");

				if (blendMode1 == "Normal")
				{
					blendMode = PdfBlendMode.Normal;
				}
				else if (blendMode1 == "Multiply")
				{
					blendMode = PdfBlendMode.Multiply;
				}
				else if (blendMode1 == "Screen")
				{
					blendMode = PdfBlendMode.Screen;
				}
				else if (blendMode1 == "Overlay")
				{
					blendMode = PdfBlendMode.Overlay;
				}
				else if (blendMode1 == "Darken")
				{
					blendMode = PdfBlendMode.Darken;
				}
				else if (blendMode1 == "Lighten")
				{
					blendMode = PdfBlendMode.Lighten;
				}
				else if (blendMode1 == "ColorBurn")
				{
					blendMode = PdfBlendMode.ColorBurn;
				}
				else if (blendMode1 == "ColorDodge")
				{
					blendMode = PdfBlendMode.ColorDodge;
				}
				else if (blendMode1 == "HardLight")
				{
					blendMode = PdfBlendMode.HardLight;
				}
				else if (blendMode1 == "SoftLight")
				{
					blendMode = PdfBlendMode.SoftLight;
				}
				else if (blendMode1 == "Difference")
				{
					blendMode = PdfBlendMode.Difference;
				}
				else if (blendMode1 == "Exclusion")
				{
					blendMode = PdfBlendMode.Exclusion;
				}
				else if (blendMode1 == "Hue")
				{
					blendMode = PdfBlendMode.Hue;
				}
				else if (blendMode1 == "Saturation")
				{
					blendMode = PdfBlendMode.Saturation;
				}
				else if (blendMode1 == "Color")
				{
					blendMode = PdfBlendMode.Color;
				}
				else if (blendMode1 == "Luminosity")
				{
					blendMode = PdfBlendMode.Luminosity;
				}

				return blendMode;
			}
			set
			{
				// None is not written as a name; it clears the BM entry instead.
				if (value == PdfBlendMode.None)
				{
					syncObjectHandle[PdfNames.BM] = null;
					return;
				}

				syncObjectHandle[PdfNames.BM] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Gets or sets stroke (outline) alpha. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default value: 1.
		/// </para>
		/// </remarks>
		public double StrokeAlpha
		{
			get { return syncObjectHandle.ToggleAssembly("CA", 1); }
			set
			{
				// -1 is a sentinel that removes the CA entry rather than storing a value. It must
				// be tested before the clamp below, or it would be clamped to 0 and written.
				if (value == -1)
				{
					syncObjectHandle[PdfNames.CA] = null;
					return;
				}

				// Clamp into [0, 1]: for example -0.2 is stored as 0 and 1.5 as 1.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				syncObjectHandle[PdfNames.CA] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets fill alpha.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default value: 1.
		/// </para>
		/// </remarks>
		public double FillAlpha
		{
			get { return syncObjectHandle.ToggleAssembly("ca", 1); }
			set
			{
				// Same -1 sentinel as StrokeAlpha, removing the ca entry; it must come before the
				// clamp.
				if (value == -1)
				{
					syncObjectHandle[PdfNames.ca] = null;
					return;
				}

				// Clamp into [0, 1], exactly as StrokeAlpha does.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				syncObjectHandle[PdfNames.ca] = new PdfCosNumber(value);
			}
		}
	}
}
