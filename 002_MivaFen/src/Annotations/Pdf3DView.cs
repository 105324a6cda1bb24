using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Specifies a 3D view that can be associated with a 3D artwork.
	/// </summary>
	public class Pdf3DView
	{
		/// <summary>
		/// Wraps a view dictionary and reads and writes its entries directly, so every change is
		/// reflected in the document's data.
		/// </summary>
		private PdfCosDictionary viewDictionary;
		/// <summary>
		/// These cached wrappers mirror the /P, /BG, /RM and /LS entries and are kept in step only
		/// through the property setters below.
		/// </summary>
		private Pdf3DProjection projection;
		private Pdf3DBackground background;
		private Pdf3DRendering renderMode;
		private Pdf3DLightingScheme lightingScheme;
		private Pdf3DCrossSectionCollection crossSections;
		private Pdf3DNodeCollection nodes;

		/// <summary>
		/// Initializes new instance of the Pdf3DView class.
		/// </summary>
		public Pdf3DView()
		{
			this.viewDictionary = new PdfCosDictionaryContainer();
			this.viewDictionary[PdfNames.Type] = PdfNames._3DView;
			// Both collections share the view dictionary, so their contents are stored inside this
			// view rather than separately.
			this.crossSections = new Pdf3DCrossSectionCollection(this.viewDictionary);
			this.nodes = new Pdf3DNodeCollection(this.viewDictionary);
		}

		/// <summary>
		/// Entries present but not dictionaries are left unread, so the matching properties stay
		/// null.
		/// </summary>
		internal Pdf3DView(PdfCosDictionary viewDictionary)
		{
			this.viewDictionary = viewDictionary;

			this.crossSections = new Pdf3DCrossSectionCollection(viewDictionary);
			this.nodes = new Pdf3DNodeCollection(viewDictionary);

			PdfCosDictionary projectionOptions = viewDictionary[PdfNames.P] as PdfCosDictionary;
			if (projectionOptions != null)
			{
				this.projection = new Pdf3DProjection(projectionOptions);
			}

			PdfCosDictionary backgroundOptions = viewDictionary[PdfNames.BG] as PdfCosDictionary;
			if (backgroundOptions != null)
			{
				this.background = new Pdf3DBackground(backgroundOptions);
			}

			PdfCosDictionary renderingModeOptions = viewDictionary[PdfNames.RM] as PdfCosDictionary;
			if (renderingModeOptions != null)
			{
				this.renderMode = new Pdf3DRendering(renderingModeOptions);
			}

			PdfCosDictionary lightingSchemeOptions = viewDictionary[PdfNames.LS] as PdfCosDictionary;
			if (lightingSchemeOptions != null)
			{
				this.lightingScheme = new Pdf3DLightingScheme(lightingSchemeOptions);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.viewDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the external name of the 3D view. This is used in tasks such as interactive choice of views.
		/// </summary>
		public string ExternalName
		{
			get
			{
				return this.viewDictionary.GetKeyValueAsString("/XN", null);
			}
			set
			{
				// Null or empty is rejected rather than treated as removal, so once set the name
				// cannot be cleared through this property.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("ExternalName", "ExternalName cannot be null or empty.");
				}

				this.viewDictionary[PdfNames.XN] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the internal name of the 3D view. This will be used to refer to the view in other contexts, e. g. in PDF's JavaScript.
		/// </summary>
		public string InternalName
		{
			get
			{
				return this.viewDictionary.GetKeyValueAsString("/IN", null);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("InternalName", "InternalName cannot be null or empty.");
				}

				this.viewDictionary[PdfNames.IN] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets a 4x3 matrix that transforms the camera relative to the world space.
		/// The identity transformation matrix (which is the default value) defines a coordinate system where the positive X axis points to the right, the positive Y axis points up, and the
		/// camera looks in the negative Z direction.
		/// </summary>
		public Double[] CameraToWorldMatrix
		{
			get
			{
				// Null means no /C2W entry, and callers receive a copy rather than the stored
				// array.
				Double[] value = null;

				PdfCosArray matrixArray = this.viewDictionary[PdfNames.C2W] as PdfCosArray;
				if (matrixArray != null)
				{
					value = matrixArray.ToDoubleArray();
				}

				return value;
			}
			set
			{
				if (value != null)
				{
					// A 4x3 matrix holds 12 numbers; any other length is refused before the
					// dictionary is touched.
					if (value.Length != 12)
					{
						throw new ArgumentOutOfRangeException("CameraToWorldMatrix", "CameraToWorldMatrix array must have 12 elements.");
					}

					PdfCosArray valueList = new PdfCosArray(value);
					this.viewDictionary[PdfNames.C2W] = valueList;
					// /MS names which source supplies the camera matrix; "M" selects this matrix,
					// so both entries must change together.
					this.viewDictionary[PdfNames.MS] = PdfNames.M;
				}
				else
				{
					// Clearing the matrix also clears /MS, so no selector remains for a missing
					// matrix.
					this.viewDictionary[PdfNames.C2W] = null;
					this.viewDictionary[PdfNames.MS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the path within the U3D file of the node whose associated transformation matrix shall be used as the camera-to-world transformation matrix for this view. If this entry
		/// is present in a view, the CameraToWorldMatrix value shall be ignored.
		/// </summary>
		public string U3DPath
		{
			get
			{
				return this.viewDictionary.GetKeyValueAsString("/U3DPath", null);
			}
			set
			{
				// Null or empty removes the path instead of throwing, unlike the name setters.
				if (string.IsNullOrEmpty(value))
				{
					this.viewDictionary[PdfNames.U3DPath] = null;
					// This clears /MS even when it was set by CameraToWorldMatrix, and setting a
					// path switches /MS to U3D, so the last setter called decides the selector.
					this.viewDictionary[PdfNames.MS] = null;
				}
				else
				{
					this.viewDictionary[PdfNames.U3DPath] = new PdfCosString(value);
					this.viewDictionary[PdfNames.MS] = PdfNames.U3D;
				}
			}
		}

		/// <summary>
		/// Gets or sets the location of the center of orbit used when interpreting mouse events as camera actions, in terms of the target coordinate system.
		/// </summary>
		public Double CenterOfOrbit
		{
			get
			{
				// A missing /CO reads as 0.
				return this.viewDictionary.GetKeyValueAsNumber("/CO", 0d);
			}
			set
			{
				this.viewDictionary[PdfNames.CO] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the projection for the scene.
		/// </summary>
		public Pdf3DProjection Projection
		{
			get
			{
				return this.projection;
			}
			set
			{
				// The cached object and the dictionary entry are updated together; null removes
				// the /P entry.
				this.projection = value;

				if (this.projection != null)
				{
					this.viewDictionary[PdfNames.P] = this.projection.CosDictionary;
				}
				else
				{
					this.viewDictionary[PdfNames.P] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background on which to render the artwork.
		/// </summary>
		public Pdf3DBackground Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;

				if (this.background != null)
				{
					this.viewDictionary[PdfNames.BG] = this.background.CosDictionary;
				}
				else
				{
					this.viewDictionary[PdfNames.BG] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rendering mode that shall be used when displaying the artwork.
		/// </summary>
		public Pdf3DRendering RenderMode
		{
			get
			{
				return this.renderMode;
			}
			set
			{
				this.renderMode = value;

				if (this.renderMode != null)
				{
					this.viewDictionary[PdfNames.RM] = this.renderMode.CosDictionary;
				}
				else
				{
					this.viewDictionary[PdfNames.RM] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the lighting scheme that shall be used when displaying the artwork.
		/// </summary>
		public Pdf3DLightingScheme LightingScheme
		{
			get
			{
				return this.lightingScheme;
			}
			set
			{
				this.lightingScheme = value;

				if (this.lightingScheme != null)
				{
					this.viewDictionary[PdfNames.LS] = this.lightingScheme.CosDictionary;
				}
				else
				{
					this.viewDictionary[PdfNames.LS] = null;
				}
			}
		}

		/// <summary>
		/// Gets collection of cross sections.
		/// </summary>
		public Pdf3DCrossSectionCollection CrossSections
		{
			get
			{
				return this.crossSections;
			}
		}

		/// <summary>
		/// Gets collection of nodes.
		/// </summary>
		public Pdf3DNodeCollection Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating that all activated nodes shall be reset to the default conditions. The default value is false.
		/// </summary>
		public bool ResetNodes
		{
			get
			{
				// A missing /NR reads as false.
				return this.viewDictionary.GetKeyValueAsBool("/NR", false);
			}
			set
			{
				this.viewDictionary[PdfNames.NR] = new PdfCosBoolean(value);
			}
		}
	}
}
