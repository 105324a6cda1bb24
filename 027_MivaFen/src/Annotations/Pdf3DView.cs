using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	///<summary>
	/// Pdf 3D View.
	///</summary>
	public class Pdf3DView
	{
		private PdfCosDictionary _view;
		private Pdf3DProjection _projection;
		private Pdf3DBackground _background;
		private Pdf3DRendering _rendering;
		private Pdf3DLightingScheme _lightingScheme;
		private Pdf3DCrossSectionCollection _crossSections;
		private Pdf3DNodeCollection _nodes;

		///<summary>
		/// Initializes a new instance of the Pdf3DView class.
		///</summary>
		public Pdf3DView()
		{
			// The dictionary is created before the collections because both are bound to it and
			// write their entries into it.
			_view = new PdfCosDictionaryContainer();
			_view[PdfNames.Type] = PdfNames._3DView;
			_crossSections = new Pdf3DCrossSectionCollection(_view);
			_nodes = new Pdf3DNodeCollection(_view);
		}

		/// <summary>
		/// Wraps an existing dictionary; sub-objects are built only for entries that are
		/// dictionaries, so the others leave their property null.
		/// </summary>
		internal Pdf3DView(PdfCosDictionary view)
		{
			_view = view;

			_crossSections = new Pdf3DCrossSectionCollection(view);
			_nodes = new Pdf3DNodeCollection(view);

			var projection = view[PdfNames.P] as PdfCosDictionary;

			if (projection != null)
			{
				_projection = new Pdf3DProjection(projection);
			}

			var background = view[PdfNames.BG] as PdfCosDictionary;

			if (background != null)
			{
				_background = new Pdf3DBackground(background);
			}

			var rm = view[PdfNames.RM] as PdfCosDictionary;

			if (rm != null)
			{
				_rendering = new Pdf3DRendering(rm);
			}

			var ls = view[PdfNames.LS] as PdfCosDictionary;

			if (ls != null)
			{
				_lightingScheme = new Pdf3DLightingScheme(ls);
			}
		}

		/// <summary>
		/// The dictionary this object writes into; collections insert it directly into their array.
		/// </summary>
		internal PdfCosDictionary View
		{
			get { return _view; }
		}

		///<summary>
		/// Gets or sets name for the default view that is displayed.
		///</summary>
		public string ExternalName
		{
			get
			{
				return _view.GetString(PdfNames.XN, null);
			}
			set
			{
				// An empty or null name throws rather than clearing the entry, so once set it
				// cannot be removed through this property.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value", PdfStringConstants.InvalidValue);
				}
				_view[PdfNames.XN] = new PdfCosString(value);
			}
		}

		///<summary>
		/// Gets or sets name for the view that is to be displayed.
		///</summary>
		public string InternalName
		{
			get
			{
				return _view.GetString(PdfNames.IN, null);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value", PdfStringConstants.InvalidValue);
				}
				_view[PdfNames.IN] = new PdfCosString(value);
			}
		}

		///<summary>
		/// Gets or sets the Pdf3DView's camera-to-world coordinate space.
		///</summary>
		///<remarks>
		/// Matrix array format: [Cx Cy Cz Xx Xy Xz Yx Yy Yz Zx Zy Zz]
		///</remarks>
		public double[] CameraToWorldMatrix
		{
			get
			{
				double[] matrix = null;
				var c2w = _view[PdfNames.C2W] as PdfCosArray;

				if (c2w != null)
				{
					matrix = c2w.ToDoubleArray();
				}

				return matrix;
			}
			set
			{
				if (value != null)
				{
					// Exactly 12 numbers are required: a 3-number position followed by three
					// 3-number axes.
					if (value.Length != 12)
					{
						throw new ArgumentOutOfRangeException("value", PdfStringConstants.Array12IsRequired);
					}

					var c2w = new PdfCosArray(value);
					_view[PdfNames.C2W] = c2w;
					// Setting the matrix also sets MS to M, so the matrix becomes the active
					// camera source; clearing it removes both entries.
					_view[PdfNames.MS] = PdfNames.M;
				}
				else
				{
					_view[PdfNames.C2W] = null;
					_view[PdfNames.MS] = null;
				}
			}
		}

		///<summary>
		/// Gets or sets a relative URI to the U3D or PRC file.
		///</summary>
		public string U3DPath
		{
			get
			{
				return _view.GetString(PdfNames.U3DPath, null);
			}
			set
			{
				// Null or empty clears the path and the MS entry together, even if MS was set by
				// CameraToWorldMatrix.
				if (string.IsNullOrEmpty(value))
				{
					_view[PdfNames.U3DPath] = null;
					_view[PdfNames.MS] = null;
				}
				else
				{
					_view[PdfNames.U3DPath] = new PdfCosString(value);
					// Switches MS to U3D, replacing any M set by CameraToWorldMatrix; the last
					// setter called decides MS.
					_view[PdfNames.MS] = PdfNames.U3D;
				}
			}
		}

		///<summary>
		/// Gets or sets the center of the orbit in the object's local coordinate space.
		///</summary>
		public double CenterOfOrbit
		{
			// Returns 0 when the entry is absent.
			get { return _view.GetNumber(PdfNames.CO, 0d); }
			set
			{
				_view[PdfNames.CO] = new PdfCosNumber(value);
			}
		}

		///<summary>
		/// Gets or sets the Projection used to display the Pdf3DView.
		///</summary>
		public Pdf3DProjection Projection
		{
			get { return _projection; }
			set
			{
				// The field and the dictionary entry are kept together: the wrapper's own
				// dictionary is stored, so later changes to the wrapper show in this view.
				_projection = value;

				if (_projection != null)
				{
					_view[PdfNames.P] = _projection.View;
				}
				else
				{
					_view[PdfNames.P] = null;
				}
			}
		}

		///<summary>
		/// Gets or sets the Background of the Pdf3DView.
		///</summary>
		public Pdf3DBackground Background
		{
			get { return _background; }
			set
			{
				_background = value;

				if (_background != null)
				{
					_view[PdfNames.BG] = _background.View;
				}
				else
				{
					_view[PdfNames.BG] = null;
				}
			}
		}

		///<summary>
		/// Gets or sets the Rendering Mode used to display the Pdf3DView.
		///</summary>
		public Pdf3DRendering RenderMode
		{
			get { return _rendering; }
			set
			{
				_rendering = value;

				if (_rendering != null)
				{
					_view[PdfNames.RM] = _rendering.View;
				}
				else
				{
					_view[PdfNames.RM] = null;
				}
			}
		}

		///<summary>
		/// Gets or sets the lighting schema used to display the Pdf3DView.
		///</summary>
		public Pdf3DLightingScheme LightingScheme
		{
			get { return _lightingScheme; }
			set
			{
				_lightingScheme = value;

				if (_lightingScheme != null)
				{
					_view[PdfNames.LS] = _lightingScheme.View;
				}
				else
				{
					_view[PdfNames.LS] = null;
				}
			}
		}

		///<summary>
		/// Gets the cross sections collection.
		///</summary>
		public Pdf3DCrossSectionCollection CrossSections
		{
			get { return _crossSections; }
		}

		///<summary>
		/// Gets the node Pdf3DNodeCollection.
		///</summary>
		public Pdf3DNodeCollection Nodes
		{
			get { return _nodes; }
		}

		///<summary>
		/// Gets or sets a boolean value indicating whether to reset all appearance states.
		///</summary>
		public bool ResetNodes
		{
			// Reads as false when the entry is absent.
			get { return _view.GetBoolean(PdfNames.NR, false); }
			set
			{
				_view[PdfNames.NR] = new PdfCosBoolean(value);
			}
		}
	}
}
