/*
 * Wraps one PDF COS dictionary and exposes typed properties for overprint, overprint mode, blend
 * mode and stroke and fill alpha, each reading from and writing to that same dictionary. The
 * public constructor builds a new dictionary tagged as ExtGState, while the internal one adopts an
 * existing dictionary unchanged. Getters turn stored entries into typed values with fixed
 * fallbacks, and setters replace the entry with a newly built COS object, so nothing is cached
 * outside the dictionary.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfExtendedGraphicState
	{
		/// <summary>
		/// The only state; every property goes through it, so swapping it via NavigateProcess
		/// changes what all properties read and write.
		/// </summary>
		private PdfCosDictionaryContainer nodeInitialized;

		#region PdfExtendedGraphicState()

		public PdfExtendedGraphicState()
			: this(new PdfCosDictionaryContainer())
		{
			// This runs after the chained constructor has stored the new dictionary, so the Type
			// entry lands in that dictionary.
			nodeInitialized[PdfNames.Type] = PdfNames.ExtGState;
		}

		#endregion //PdfExtendedGraphicState()

		#region PdfExtendedGraphicState(PdfCosDictionaryContainer nodeInitialized)

		/// <summary>
		/// The given dictionary is used as is; no Type entry is added here.
		/// </summary>
		internal PdfExtendedGraphicState(PdfCosDictionaryContainer nodeInitialized)
		{
			this.nodeInitialized = nodeInitialized;
		}

		#endregion //PdfExtendedGraphicState(PdfCosDictionaryContainer nodeInitialized)

		#region NavigateProcess

		internal PdfCosDictionaryContainer NavigateProcess
		{
			get { return nodeInitialized; }
			set { nodeInitialized = value; }
		}

		#endregion //NavigateProcess

		#region CosDictionary

		public PdfCosDictionary CosDictionary
		{
			get { return nodeInitialized; }
		}

		#endregion //CosDictionary

		#region StrokeOverprint

		public bool StrokeOverprint
		{
			// false is passed alongside the OP key as the fallback value.
			get { return nodeInitialized.ResolveAssistant(PdfNames.OP, false); }

			set
			{
				nodeInitialized[PdfNames.OP] = new PdfCosBoolean(value);
			}
		}

		#endregion //StrokeOverprint

		#region FillOverprint

		public bool FillOverprint
		{
			get { return nodeInitialized.ResolveAssistant(PdfNames.op, false); }

			set
			{
				nodeInitialized[PdfNames.op] = new PdfCosBoolean(value);
			}
		}

		#endregion //FillOverprint

		#region OverprintMode

		public int OverprintMode
		{
			get
			{
				return nodeInitialized.ListActivator(PdfNames.OPM, 0);
			}
			set
			{
				// The int is widened to double because the number object is built from a double.
				nodeInitialized[PdfNames.OPM] = new PdfCosNumber((double)value);
			}
		}

		#endregion //OverprintMode

		#region BlendMode

		public PdfBlendMode BlendMode
		{
			get
			{
				PdfBlendMode blendMode = PdfBlendMode.None;

				// The entry is read as a string and compared with names that carry the leading
				// slash.
				string nodeDictionaryValue = nodeInitialized.ReplaceContext(PdfNames.BM, PdfDefaultValues.NavigateProcess);
				if (nodeDictionaryValue == "/Normal")
				{
					blendMode = PdfBlendMode.Normal;
				}
				else if (nodeDictionaryValue == "/Multiply")
				{
					blendMode = PdfBlendMode.Multiply;
				}
				else if (nodeDictionaryValue == "/Screen")
				{
					blendMode = PdfBlendMode.Screen;
				}
				else if (nodeDictionaryValue == "/Overlay")
				{
					blendMode = PdfBlendMode.Overlay;
				}
				else if (nodeDictionaryValue == "/Darken")
				{
					blendMode = PdfBlendMode.Darken;
				}
				else if (nodeDictionaryValue == "/Lighten")
				{
					blendMode = PdfBlendMode.Lighten;
				}
				else if (nodeDictionaryValue == "/ColorBurn")
				{
					blendMode = PdfBlendMode.ColorBurn;
				}
				else if (nodeDictionaryValue == "/ColorDodge")
				{
					blendMode = PdfBlendMode.ColorDodge;
				}
				else if (nodeDictionaryValue == "/HardLight")
				{
					blendMode = PdfBlendMode.HardLight;
				}
				else if (nodeDictionaryValue == "/SoftLight")
				{
					blendMode = PdfBlendMode.SoftLight;
				}
				else if (nodeDictionaryValue == "/Difference")
				{
					blendMode = PdfBlendMode.Difference;
				}
				else if (nodeDictionaryValue == "/Exclusion")
				{
					blendMode = PdfBlendMode.Exclusion;
				}
				else if (nodeDictionaryValue == "/Hue")
				{
					blendMode = PdfBlendMode.Hue;
				}
				else if (nodeDictionaryValue == "/Saturation")
				{
					blendMode = PdfBlendMode.Saturation;
				}
				else if (nodeDictionaryValue == "/Color")
				{
					blendMode = PdfBlendMode.Color;
				}
				else if (nodeDictionaryValue == "/Luminosity")
				{
					blendMode = PdfBlendMode.Luminosity;
				}

				// Any string not matched above, including the fallback, leaves None.
				return blendMode;
			}

			set
			{
				if (value == PdfBlendMode.None)
				{
					// None has no PDF name, so null is assigned to the BM entry instead of writing
					// a name.
					nodeInitialized[PdfNames.BM] = null;
				}
				else
				{
					// The enum member name gets a slash prefix, so Multiply becomes "/Multiply",
					// the same string the getter matches.
					nodeInitialized[PdfNames.BM] = new PdfCosName("/" + value.ToString());
				}
			}
		}

		#endregion

		#region StrokeAlpha

		public double StrokeAlpha
		{
			get
			{
				return nodeInitialized.UpdateAssistant(PdfNames.CA, 1.0);
			}

			set
			{
				// -1 is checked before clamping, so it assigns null to the CA entry instead of
				// being clamped to 0.
				if (value == -1)
				{
					nodeInitialized[PdfNames.CA] = null;
				}
				else
				{
					// Clamps into 0 to 1: for example -0.3 is stored as 0.0 and 1.7 as 1.0.
					if (value < 0)
					{
						value = 0.0;
					}

					if (value > 1)
					{
						value = 1.0;
					}

					nodeInitialized[PdfNames.CA] = new PdfCosNumber(value);
				}
			}
		}

		#endregion

		#region FillAlpha

		public double FillAlpha
		{
			get
			{
				return nodeInitialized.UpdateAssistant(PdfNames.ca, 1.0);
			}

			set
			{
				// Same rules as StrokeAlpha but on the lowercase ca entry: -1 assigns null, and
				// other values are clamped into 0 to 1.
				if (value == -1)
				{
					nodeInitialized[PdfNames.ca] = null;
				}
				else
				{
					if (value < 0)
					{
						value = 0.0;
					}

					if (value > 1)
					{
						value = 1.0;
					}

					nodeInitialized[PdfNames.ca] = new PdfCosNumber(value);
				}
			}
		}

		#endregion
	}
}
