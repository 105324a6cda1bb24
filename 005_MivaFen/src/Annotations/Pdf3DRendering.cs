using System;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Provides settings that control the rendering of a 3D object.
	/// </summary>
	public class Pdf3DRendering
	{
		/// <summary>
		/// Backing dictionary; every property reads and writes it directly, so changes show up in
		/// the document without a separate save step.
		/// </summary>
		private Core.Cos.PdfCosDictionary cosRenderingObject;

		/// <summary>
		/// Initializes a new instance of the Pdf3DRendering class.
		/// </summary>
		public Pdf3DRendering()
		{
			// A new render mode gets its type plus defaults that match the getters' fallbacks, so
			// reading a fresh object and reading an empty dictionary agree.
			cosRenderingObject = new Core.Cos.PdfCosDictionaryContainer();
			cosRenderingObject[Core.PdfNames.Type] = Core.PdfNames._3DRenderMode;
			// The subtype is built from the enum name alone here, the same way the Mode setter
			// builds it.
			cosRenderingObject[Core.PdfNames.Subtype] = Core.PdfNames.GetMatchingName(Pdf3DRenderingMode.Solid.ToString());
			cosRenderingObject[Core.PdfNames.O] = new Core.Cos.PdfCosNumber(0.5);
			cosRenderingObject[Core.PdfNames.CV] = new Core.Cos.PdfCosNumber(45);
		}

		/// <summary>
		/// Wraps an existing dictionary without adding defaults; missing keys fall back to the
		/// getters' default values.
		/// </summary>
		internal Pdf3DRendering(Core.Cos.PdfCosDictionary cosRenderingObject)
		{
			this.cosRenderingObject = cosRenderingObject;
		}

		internal Core.Cos.PdfCosDictionary CosRenderingObject
        {
			get
            {
				return cosRenderingObject;
            }
			set
            {
				cosRenderingObject = value;
            }
        }

		/// <summary>
		/// Specifies the auxiliary color used when rendering the 3D object. Result color is a PDF Device RGB.
		/// </summary>
		public Graphics.PdfRgbColor AuxiliaryColor
		{
			get
			{
				Graphics.PdfRgbColor result = null;

				// The array is expected as a colour-space name followed by three components, hence
				// the length check of 4 and reading from index 1.
				var auxiliaryColorArray = cosRenderingObject[Core.PdfNames.AC] as Core.Cos.PdfCosArray;

				if (auxiliaryColorArray != null)
				{
					if (auxiliaryColorArray.Length == 4)
					{
						// Components in 0..1 are scaled to bytes with rounding, for example 0.5 *
						// 255 + 0.5 = 128.
						byte r = (byte)(auxiliaryColorArray.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(auxiliaryColorArray.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(auxiliaryColorArray.GetElementAsNumber(3) * 255 + 0.5);

						result = new Graphics.PdfRgbColor(r, g, b);
					}
				}

				return result;
			}

			set
			{
				if (value != null)
				{
					// Stored as a DeviceRGB array with each byte divided by 255, for example 128
					// becomes about 0.502.
					var cosFaceColorArray = new Core.Cos.PdfCosArray();
					cosFaceColorArray.Add(Core.PdfNames.DeviceRGB);
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.R / 255d));
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.G / 255d));
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.B / 255d));

					cosRenderingObject[Core.PdfNames.AC] = cosFaceColorArray;

				}
				else
				{
					// Assigning null to the key clears the colour so the getter returns null
					// again.
					cosRenderingObject[Core.PdfNames.AC] = null;
				}
			}
		}

		/// <summary>
		/// Specifies the face color used when rendering the 3D object. Result color is a PDF Device RGB.
		/// </summary>
		public Graphics.PdfRgbColor FaceColor
		{
			get
			{
				Graphics.PdfRgbColor result = null;

				var faceColorArray = cosRenderingObject[Core.PdfNames.FC] as Core.Cos.PdfCosArray;

				if (faceColorArray != null)
				{
					if (faceColorArray.Length == 4)
					{
						byte r = (byte)(faceColorArray.GetElementAsNumber(1) * 255 + 0.5);
						byte g = (byte)(faceColorArray.GetElementAsNumber(2) * 255 + 0.5);
						byte b = (byte)(faceColorArray.GetElementAsNumber(3) * 255 + 0.5);

						result = new Graphics.PdfRgbColor(r, g, b);
					}
				}

				return result;
			}

			set
			{
				if (value != null)
				{
					var cosFaceColorArray = new Core.Cos.PdfCosArray();
					cosFaceColorArray.Add(Core.PdfNames.DeviceRGB);
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.R / 255d));
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.G / 255d));
					cosFaceColorArray.Add(new Core.Cos.PdfCosNumber(value.B / 255d));

					cosRenderingObject[Core.PdfNames.FC] = cosFaceColorArray;

				}
				else
				{
					cosRenderingObject[Core.PdfNames.FC] = null;
				}
			}

		}

		/// <summary>
		/// Specifies the rendering mode for the 3D annotation's content.
		/// Default value: Pdf3DRenderingMode.Solid.
		/// </summary>
		public Pdf3DRenderingMode Mode
		{
			get
			{
				Pdf3DRenderingMode mode = Pdf3DRenderingMode.Solid;

				// A missing subtype reads as Solid, and any name not listed below also falls
				// through to Solid.
				string subType = cosRenderingObject.GetValueAsString(Core.PdfNames.Subtype, Core.PdfNames.Solid);

				if (subType == Core.PdfNames.Solid)
				{
					mode = Pdf3DRenderingMode.Solid;
				}
				else if (subType == Core.PdfNames.SolidWireframe)
				{
					mode = Pdf3DRenderingMode.SolidWireframe;
				}
				else if (subType == Core.PdfNames.Transparent)
				{
					mode = Pdf3DRenderingMode.Transparent;
				}
				else if (subType == Core.PdfNames.TransparentWireframe)
				{
					mode = Pdf3DRenderingMode.TransparentWireframe;
				}
				else if (subType == Core.PdfNames.BoundingBox)
				{
					mode = Pdf3DRenderingMode.BoundingBox;
				}
				else if (subType == Core.PdfNames.TransparentBoundingBox)
				{
					mode = Pdf3DRenderingMode.TransparentBoundingBox;
				}
				else if (subType == Core.PdfNames.TransparentBoundingBoxOutline)
				{
					mode = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
				}
				else if (subType == Core.PdfNames.Wireframe)
				{
					mode = Pdf3DRenderingMode.Wireframe;
				}
				else if (subType == Core.PdfNames.ShadedWireframe)
				{
					mode = Pdf3DRenderingMode.ShadedWireframe;
				}
				else if (subType == Core.PdfNames.HiddenWireframe)
				{
					mode = Pdf3DRenderingMode.HiddenWireframe;
				}
				else if (subType == Core.PdfNames.Vertices)
				{
					mode = Pdf3DRenderingMode.Vertices;
				}
				else if (subType == Core.PdfNames.ShadedVertices)
				{
					mode = Pdf3DRenderingMode.ShadedVertices;
				}
				else if (subType == Core.PdfNames.Illustration)
				{
					mode = Pdf3DRenderingMode.Illustration;
				}
				else if (subType == Core.PdfNames.SolidOutline)
				{
					mode = Pdf3DRenderingMode.SolidOutline;
				}
				else if (subType == Core.PdfNames.ShadedIllustration)
				{
					mode = Pdf3DRenderingMode.ShadedIllustration;
				}

				return mode;
			}
			set
			{
				// The enum name is used directly for the name lookup, so enum member names
				// must match the PDF names.
				cosRenderingObject[Core.PdfNames.Subtype] = Core.PdfNames.GetMatchingName(value.ToString());
			}
		}

		/// <summary>
		/// Specifies the degree of opacity for the rendered 3D artwork.
		/// Default value: 0.5.
		/// </summary>
		public Double Opacity
		{
			get
			{
				return cosRenderingObject.GetValueAsNumber(Core.PdfNames.O, 0.5);
			}
			set
			{
				// Values are clamped to 0..1 instead of rejected, for example 1.7 is stored as 1.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				cosRenderingObject[Core.PdfNames.O] = new Core.Cos.PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Specifies a threshold angle between faces, in degrees, necessary for an edge line to be drawn. 
		/// Possible values are 0..360 degrees.
		/// Default value: 45.
		/// </summary>
		public Double CreaseValue
		{
			get
			{
				return cosRenderingObject.GetValueAsNumber(Core.PdfNames.CV, 45);
			}
			set
			{
				// Values are clamped to 0..360 degrees, for example -10 is stored as 0.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 360)
				{
					value = 360;
				}

				cosRenderingObject[Core.PdfNames.CV] = new Core.Cos.PdfCosNumber(value);
			}
		}
	}
}
