using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D projection.
	/// </summary>
	public class Pdf3DProjection
	{
		private PdfCosDictionary syncObjectHandle;

		/// <summary>
		/// Initializes new instance of Pdf3DProjection class.
		/// </summary>
		public Pdf3DProjection()
		{
			// Defaults: perspective projection, automatic clipping and a 90 degree field of view.
			syncObjectHandle = new PdfCosDictionaryContainer();
			// Subtype is written as a name here, as the Type setter does.
			syncObjectHandle[PdfNames.Subtype] = new PdfCosName("Perspective");
			syncObjectHandle[PdfNames.CS] = new PdfCosName("A");
			syncObjectHandle[PdfNames.FOV] = new PdfCosNumber(90);
		}

		internal Pdf3DProjection(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
		}

		internal PdfCosDictionary CloneDirectory
		{
			get { return syncObjectHandle; }
		}

		/// <summary>
		/// Gets or sets 3D projection type.
		/// </summary>
		public Pdf3DProjectionType Type
		{
			get
			{
				// A missing Subtype entry defaults to "Orthographic", so any value other than that
				// string reads as Perspective.
				if (syncObjectHandle.ViewCommand("Subtype", "Orthographic") == "Orthographic")
				{
					return Pdf3DProjectionType.Orthographic;
				}

				return Pdf3DProjectionType.Perspective;
			}
			set
			{
				string projectionType = value == Pdf3DProjectionType.Orthographic ? "Orthographic" : "Perspective";

				syncObjectHandle[PdfNames.Subtype] = new PdfCosName(projectionType);
			}
		}

		/// <summary>
		/// Gets or sets 3D projection clipping style.
		/// </summary>
		public Pdf3DProjectionClippingStyle ClippingStyle
		{
			get
			{
				// Only "A" or a missing entry means automatic; any other value reads as explicit
				// near and far.
				if (syncObjectHandle.ViewCommand(PdfNames.CS, "A") == "A")
				{
					return Pdf3DProjectionClippingStyle.AutomaticNearFar;
				}

				return Pdf3DProjectionClippingStyle.ExplicitNearFar;
			}
			set
			{
				string clippingStyle = value == Pdf3DProjectionClippingStyle.AutomaticNearFar ? "A" : "E";

				syncObjectHandle[PdfNames.CS] = new PdfCosName(clippingStyle);
			}
		}

		/// <summary>
		/// Gets or sets 3D projection far distance clipping.
		/// </summary>
		public double FarClippingDistance
		{
			get
			{
				// Missing F and N entries read as 0.
				return syncObjectHandle.ToggleAssembly(PdfNames.F, 0);
			}
			set
			{
				syncObjectHandle[PdfNames.F] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets 3D projection near distance clipping.
		/// </summary>
		public double NearClippingDistance
		{
			get
			{
				return syncObjectHandle.ToggleAssembly(PdfNames.N, 0);
			}
			set
			{
				syncObjectHandle[PdfNames.N] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets 3D projection field of view.
		/// </summary>
		public double FieldOfView
		{
			get
			{
				return syncObjectHandle.ToggleAssembly(PdfNames.FOV,0);
			}
			set
			{
				// Clamped to 0..180, for example 200 is stored as 180.
				if (value > 180)
				{
					value = 180;
				}

				if (value < 0)
				{
					value = 0;
				}

				syncObjectHandle[PdfNames.FOV] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets 3D projection scaling.
		/// </summary>
		public double Scaling
		{
			get
			{
				// Reads OS or PS depending on the current Type, so changing Type afterwards makes
				// the other key visible and the earlier value seem lost.
				return Type == Pdf3DProjectionType.Orthographic ? syncObjectHandle.ToggleAssembly(PdfNames.OS, 0) : syncObjectHandle.ToggleAssembly(PdfNames.PS, 0); 
			}
			set
			{
				// Negative scales are clamped to 0; the key written depends on Type at the time of
				// the set.
				if (value < 0)
				{
					value = 0;
				}

				if (Type == Pdf3DProjectionType.Orthographic)
				{
					syncObjectHandle[PdfNames.OS] = new PdfCosNumber(value);
				}
				else
				{
					syncObjectHandle[PdfNames.PS] = new PdfCosNumber(value);
				}

			}
		}

		/// <summary>
		/// Gets or sets 3D projection orthgraphic scale strategy.
		/// </summary>
		public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
		{
			get
			{
				Pdf3DProjectionOrthoScaleStrategy strategy = Pdf3DProjectionOrthoScaleStrategy.Absolute;

				string ortagonalScaleStrategy = syncObjectHandle.ViewCommand(PdfNames.OB, "");

				// Unknown or missing values, including "A", fall back to Absolute.
				switch (ortagonalScaleStrategy)
				{
					case "W": //width
						strategy = Pdf3DProjectionOrthoScaleStrategy.Width;
						break;
					case "H": //height
						strategy = Pdf3DProjectionOrthoScaleStrategy.Height;
						break;
					case "MI": //min,
						strategy = Pdf3DProjectionOrthoScaleStrategy.Min;
						break;
					case "MA": //max
						strategy = Pdf3DProjectionOrthoScaleStrategy.Max;
						break;
				}

				return strategy;
			}
			set
			{
				// Absolute and any unlisted enum value are written as "A".
				string scaleStrategy = "A"; //absolute or undefined

				switch (value)
				{
					case Pdf3DProjectionOrthoScaleStrategy.Width:
						scaleStrategy = "W";
						break;
					case Pdf3DProjectionOrthoScaleStrategy.Height:
						scaleStrategy = "H";
						break;
					case Pdf3DProjectionOrthoScaleStrategy.Min:
						scaleStrategy = "MI";
						break;
					case Pdf3DProjectionOrthoScaleStrategy.Max:
						scaleStrategy = "MA";
						break;
				}

				syncObjectHandle[PdfNames.OB] = PdfNames.GetMatchingName(scaleStrategy);
			}
		}
	}
}
