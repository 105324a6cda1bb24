/*
 * Wraps a COS dictionary holding extended graphics state entries and exposes them as typed
 * properties that read and write keys in that dictionary directly. Getters pass fixed fallbacks to
 * the container readers: false for both overprint flags, 0 for the overprint mode, "/None" for the
 * blend mode and 1 for both alphas. The public constructor starts a new dictionary tagged /Type
 * ExtGState, while the internal one adopts a given container as is.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfExtendedGraphicState
	{
		private PdfCosDictionaryContainer m_container;

		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
			// Runs after the chained constructor, so only newly created dictionaries get /Type
			// set.
			m_container[PdfNames.Type] = PdfNames.ExtGState;
		}

		internal PdfExtendedGraphicState(PdfCosDictionaryContainer container)
		{
			// Adopts the container without adding /Type or checking for null.
			m_container = container;
		}

		internal PdfCosDictionaryContainer CosDictionaryContainer { get => m_container; set => m_container = value; }

		public PdfCosDictionary CosDictionary
		{
			get { return m_container; }
		}

		public bool StrokeOverprint
		{
			get { return m_container.ProcessDirectory("/OP", false); }
			set { m_container[PdfNames.OP] = new PdfCosBoolean(value); }
		}

		public bool FillOverprint
		{
			get { return m_container.ProcessDirectory("/op", false); }
			set { m_container[PdfNames.op] = new PdfCosBoolean(value); }
		}

		public int OverprintMode
		{
			get { return m_container.HideIcon("/OPM", 0); }
			set { m_container[PdfNames.OPM] = new PdfCosNumber(value); }
		}

		public PdfBlendMode BlendMode
		{
			get
			{
				var v = PdfBlendMode.None;
				// Names not listed below, and the "/None" fallback, leave v as None; "/Multiply"
				// yields Multiply.
				var s = m_container.JoinForm("/BM", "/None");

				if (s == "/Normal")
				{
					v = PdfBlendMode.Normal;
				}
				else if (s == "/Multiply")
				{
					v = PdfBlendMode.Multiply;
				}
				else if (s == "/Screen")
				{
					v = PdfBlendMode.Screen;
				}
				else if (s == "/Overlay")
				{
					v = PdfBlendMode.Overlay;
				}
				else if (s == "/Darken")
				{
					v = PdfBlendMode.Darken;
				}
				else if (s == "/Lighten")
				{
					v = PdfBlendMode.Lighten;
				}
				else if (s == "/ColorBurn")
				{
					v = PdfBlendMode.ColorBurn;
				}
				else if (s == "/ColorDodge")
				{
					v = PdfBlendMode.ColorDodge;
				}
				else if (s == "/HardLight")
				{
					v = PdfBlendMode.HardLight;
				}
				else if (s == "/SoftLight")
				{
					v = PdfBlendMode.SoftLight;
				}
				else if (s == "/Difference")
				{
					v = PdfBlendMode.Difference;
				}
				else if (s == "/Exclusion")
				{
					v = PdfBlendMode.Exclusion;
				}
				else if (s == "/Hue")
				{
					v = PdfBlendMode.Hue;
				}
				else if (s == "/Saturation")
				{
					v = PdfBlendMode.Saturation;
				}
				else if (s == "/Color")
				{
					v = PdfBlendMode.Color;
				}
				else if (s == "/Luminosity")
				{
					v = PdfBlendMode.Luminosity;
				}

				return v;
			}

			set
			{
				if (value == PdfBlendMode.None)
				{
					// None assigns null to /BM instead of writing a name.
					m_container[PdfNames.BM] = null;
					return;
				}

				// The name is built from the enum member's name, e.g. ColorBurn writes
				// "/ColorBurn".
				m_container[PdfNames.BM] = new PdfCosName("/" + value.ToString());
			}
		}

		public double StrokeAlpha
		{
			get { return m_container.CleanContext("/CA", 1); }
			set
			{
				// -1 is tested before clamping, so it assigns null to /CA rather than storing 0;
				// other values are clamped to 0..1, e.g. 1.3 becomes 1 and -0.5 becomes 0.
				if (value == -1)
				{
					m_container[PdfNames.CA] = null;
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

				m_container[PdfNames.CA] = new PdfCosNumber(value);
			}
		}

		public double FillAlpha
		{
			get { return m_container.CleanContext("/ca", 1); }
			set
			{
				// Same rule for the fill alpha under /ca.
				if (value == -1)
				{
					m_container[PdfNames.ca] = null;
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

				m_container[PdfNames.ca] = new PdfCosNumber(value);
			}
		}
	}
}
