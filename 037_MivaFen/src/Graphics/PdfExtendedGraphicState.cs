using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// The PdfExtendedGraphicState class represents pdf extended graphic state.
	/// </summary>
	public class PdfExtendedGraphicState
	{
		private PdfCosDictionaryContainer handlerHeader;

		/// <summary>
		/// Initializes a new instance of the PdfExtendedGraphicState class.
		/// </summary>
		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
			// Only this public constructor sets Type; the internal one wraps an existing
			// dictionary and leaves its entries as they are.
			handlerHeader[PdfNames.Type] = PdfNames.ExtGState;
		}

		internal PdfExtendedGraphicState(PdfCosDictionaryContainer handlerHeader)
		{
			this.handlerHeader = handlerHeader;
		}

		internal PdfCosDictionaryContainer BatchBuildMethod
		{
			get { return handlerHeader; }
			set { handlerHeader = value; }
		}

		/// <summary>
		/// Gets the CosDictionary of the ExtendedGraphicState.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return handlerHeader; }
		}

		/// <summary>
		/// Gets or sets whether the pdf extended graphic state stroke operations are overprint or not.
		/// </summary>
		public bool StrokeOverprint
		{
			// A missing OP entry reads as false.
			get { return handlerHeader.RemoveContext("OP", false); }
			set { handlerHeader[PdfNames.OP] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Gets or sets whether the pdf extended graphic state non-stroke operations are overprint or not.
		/// </summary>
		public bool FillOverprint
		{
			// The lowercase key op is distinct from OP and holds the fill setting.
			get { return handlerHeader.RemoveContext("op", false); }
			set { handlerHeader[PdfNames.op] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Gets or sets the pdf extended graphic state painted areas overprint mode.
		/// </summary>
		/// <value>The overprint mode. Possible values are 0 or 1. Default value is 0.</value>
		public int OverprintMode
		{
			get { return handlerHeader.AddQueue("OPM", 0); }
			set { handlerHeader[PdfNames.OPM] = new PdfCosNumber(value); }
		}

		/// <summary>
		/// Gets or sets the pdf extended graphic state blend mode.
		/// </summary>
		public PdfBlendMode BlendMode
		{
			get
			{
				PdfBlendMode blendMode = PdfBlendMode.None;

				// Any BM string not matched below, including a missing entry, yields None.
				string BM = handlerHeader.DetachIcon("BM", "");

				if (BM == "Normal")
				{
					blendMode = PdfBlendMode.Normal;
				}
				else if (BM == "Multiply")
				{
					blendMode = PdfBlendMode.Multiply;
				}
				else if (BM == "Screen")
				{
					blendMode = PdfBlendMode.Screen;
				}
				else if (BM == "Overlay")
				{
					blendMode = PdfBlendMode.Overlay;
				}
				else if (BM == "Darken")
				{
					blendMode = PdfBlendMode.Darken;
				}
				else if (BM == "Lighten")
				{
					blendMode = PdfBlendMode.Lighten;
				}
				else if (BM == "ColorBurn")
				{
					blendMode = PdfBlendMode.ColorBurn;
				}
				else if (BM == "ColorDodge")
				{
					blendMode = PdfBlendMode.ColorDodge;
				}
				else if (BM == "HardLight")
				{
					blendMode = PdfBlendMode.HardLight;
				}
				else if (BM == "SoftLight")
				{
					blendMode = PdfBlendMode.SoftLight;
				}
				else if (BM == "Difference")
				{
					blendMode = PdfBlendMode.Difference;
				}
				else if (BM == "Exclusion")
				{
					blendMode = PdfBlendMode.Exclusion;
				}
				else if (BM == "Hue")
				{
					blendMode = PdfBlendMode.Hue;
				}
				else if (BM == "Saturation")
				{
					blendMode = PdfBlendMode.Saturation;
				}
				else if (BM == "Color")
				{
					blendMode = PdfBlendMode.Color;
				}
				else if (BM == "Luminosity")
				{
					blendMode = PdfBlendMode.Luminosity;
				}

				return blendMode;
			}

			set
			{
				// None has no PDF name; it removes the BM entry, and the getter reads a missing BM
				// back as None.
				if (value == PdfBlendMode.None)
				{
					handlerHeader[PdfNames.BM] = null;
					return;
				}

				// The enum member name is written as the PDF name, so each member other than None
				// must be spelled exactly like its PDF blend mode name.
				handlerHeader[PdfNames.BM] = new PdfCosName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the pdf stroke alpha constant.
		/// </summary>
		public double StrokeAlpha
		{
			// When CA is absent the getter returns 1, so an unset entry reads the same as full
			// opacity.
			get { return handlerHeader.OrderView("CA", 1); }
			set
			{
				// -1 is the only value that removes the CA entry; any other negative value is
				// clamped to 0 instead, so -0.5 stores 0.
				if (value == -1) //unset
				{
					handlerHeader[PdfNames.CA] = null;
					return;
				}

				// Values outside 0..1 are clamped rather than rejected, so 1.7 is stored as 1 and
				// -3 as 0.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				handlerHeader[PdfNames.CA] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the pdf non-stroke alpha constant.
		/// </summary>
		public double FillAlpha
		{
			get { return handlerHeader.OrderView("ca", 1); }
			set
			{
				// As with StrokeAlpha, only exactly -1 removes the ca entry; other negatives clamp
				// to 0.
				if (value == -1) //unset
				{
					handlerHeader[PdfNames.ca] = null;
					return;
				}

				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				handlerHeader[PdfNames.ca] = new PdfCosNumber(value);
			}
		}
	}
}
