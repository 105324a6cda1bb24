/*
 * Presents a COS dictionary describing a 3D view as typed properties, and every setter writes
 * straight into that dictionary so it always holds the stored form. Projection, background,
 * rendering and lighting are cached wrapper objects: they are built from nested dictionaries when
 * an existing view is loaded, and their setters store both the wrapper and its NavigateProcess
 * object. The cross-section and node collections are built over the same dictionary.
 * CameraToWorldMatrix and U3DPath both write the MS entry, so whichever of them was set last
 * decides its value.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	public class Pdf3DView
	{
		private PdfCosDictionary dictionary;
	    /// <summary>
	    /// Cached wrappers; each stays null when its entry was absent or not a dictionary at load
	    /// time, and is replaced only through its property setter.
	    /// </summary>
	    private Pdf3DProjection projection;
	    private Pdf3DBackground background;
	    private Pdf3DRendering renderMode;
	    private Pdf3DLightingScheme lightingScheme;
	    private Pdf3DCrossSectionCollection crossSections;
	    private Pdf3DNodeCollection nodes;

		/// <summary>
		/// Creates a new view dictionary with only its Type set; projection, background, render
		/// mode and lighting stay null until assigned.
		/// </summary>
		public Pdf3DView()
		{
			this.dictionary = new PdfCosDictionaryContainer();
			this.dictionary[(PdfCosName)PdfNames.Type] = (PdfCosObject)PdfNames._3DView;
			this.crossSections = new Pdf3DCrossSectionCollection(this.dictionary);
			this.nodes = new Pdf3DNodeCollection(this.dictionary);
		}

		/// <summary>
		/// Wraps an existing dictionary; each nested wrapper is created only when its entry casts
		/// to PdfCosDictionary, so an entry of any other kind leaves the property null.
		/// </summary>
		internal Pdf3DView(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			this.crossSections = new Pdf3DCrossSectionCollection(dictionary);
			this.nodes = new Pdf3DNodeCollection(dictionary);
			PdfCosDictionary cosDictionary1 = dictionary[(PdfCosName)PdfNames.P] as PdfCosDictionary;

			if(cosDictionary1 != null)
			{
				this.projection = new Pdf3DProjection(cosDictionary1);
			}

            PdfCosDictionary cosDictionary2 = dictionary[(PdfCosName)PdfNames.BG] as PdfCosDictionary;

			if(cosDictionary2 != null)
			{
				this.background = new Pdf3DBackground(cosDictionary2);
			}

            PdfCosDictionary cosDictionary3 = dictionary[(PdfCosName)PdfNames.RM] as PdfCosDictionary;

			if(cosDictionary3 != null)
			{
				this.renderMode = new Pdf3DRendering(cosDictionary3);
			}

            PdfCosDictionary cosDictionary4 = dictionary[(PdfCosName)PdfNames.LS] as PdfCosDictionary;

			if(cosDictionary4 != null)
			{
				this.lightingScheme = new Pdf3DLightingScheme(cosDictionary4);
			}
		}

		/// <summary>
		/// Hands out the underlying dictionary itself, which Pdf3DViewCollection inserts into and
		/// removes from its COS array.
		/// </summary>
		internal PdfCosDictionary SplitBookmark
		{
			get
			{
				return this.dictionary;
			}
		}

		public string ExternalName
		{
			get
			{
				return this.dictionary.ReplaceContext((PdfCosName)PdfNames.XN, null);
			}
			set
			{
				// Null or empty input throws, so this setter cannot remove the XN entry.
				if(string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(nameof(value), "The ExternalName value can not be null or empty.");
				}

				this.dictionary[(PdfCosName)PdfNames.XN] = (PdfCosObject)new PdfCosString(value);
			}
		}

		public string InternalName
		{
			get
			{
				return this.dictionary.ReplaceContext((PdfCosName)PdfNames.IN, null);
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(nameof(value), "The InternalName value can not be null or empty.");
				}

				this.dictionary[(PdfCosName)PdfNames.IN] = (PdfCosObject)new PdfCosString(value);
			}
		}

		public double[] CameraToWorldMatrix
		{
			get
			{
				double[] matrix = null;
                // Returns null when C2W is missing or is not an array.
                PdfCosArray cosArray = dictionary[(PdfCosName)PdfNames.C2W] as PdfCosArray;

				if(cosArray != null)
				{
					matrix = cosArray.PublishToolbox();
				}

				return matrix;
			}
			set
			{
				// Assigning exactly 12 values stores them and sets MS to M; for example, a
				// 9-element array throws and leaves the dictionary unchanged, while null sets both
				// C2W and MS to null.
				if(value != null)
				{
					if(value.Length != 12)
					{
						throw new ArgumentOutOfRangeException(nameof(value), "The CameraToWorldMatrix must be array of 12 numbers.");
					}

					PdfCosArray val = new PdfCosArray(value);
					this.dictionary[(PdfCosName)PdfNames.C2W] = (PdfCosObject)val;
					this.dictionary[(PdfCosName)PdfNames.MS] = (PdfCosObject)(PdfCosName)PdfNames.M;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.C2W] = (PdfCosObject)null;
					this.dictionary[(PdfCosName)PdfNames.MS] = (PdfCosObject)null;
				}
			}
		}

		public string U3DPath
		{
			get
			{
				return this.dictionary.ReplaceContext((PdfCosName)PdfNames.U3DPath, null);
			}
			set
			{
				// Null or empty sets both U3DPath and MS to null; after a matrix was set this also
				// nulls MS while C2W keeps its values.
				if(string.IsNullOrEmpty(value))
				{
					this.dictionary[(PdfCosName)PdfNames.U3DPath] = (PdfCosObject)null;
					this.dictionary[(PdfCosName)PdfNames.MS] = (PdfCosObject)null;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.U3DPath] = (PdfCosObject)new PdfCosString(value);
					this.dictionary[(PdfCosName)PdfNames.MS] = (PdfCosObject)(PdfCosName)PdfNames.U3D;
				}
			}
		}

		public double CenterOfOrbit
		{
			get
			{
				return this.dictionary.UpdateAssistant((PdfCosName)PdfNames.CO, 0.0);
			}
			set
			{
				// Any double is written as a number entry; no range is checked.
				this.dictionary[(PdfCosName)PdfNames.CO] = (PdfCosObject)new PdfCosNumber(value);
			}
		}

		public Pdf3DProjection Projection
		{
			get
			{
				return this.projection;
			}
			set
			{
				// The field and the P entry are updated together; the getter returns the cached
				// wrapper, so a P entry changed directly in the dictionary is not reflected here.
				this.projection = value;

				if(this.projection != null)
				{
					this.dictionary[(PdfCosName)PdfNames.P] = (PdfCosObject)this.projection.NavigateProcess;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.P] = (PdfCosObject)null;
				}
			}
		}

		public Pdf3DBackground Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;

				if(this.background != null)
				{
					this.dictionary[(PdfCosName)PdfNames.BG] = (PdfCosObject)this.background.NavigateProcess;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.BG] = (PdfCosObject)null;
				}
			}
		}

		public Pdf3DRendering RenderMode
		{
			get
			{
				return this.renderMode;
			}
			set
			{
				this.renderMode = value;

				if(this.renderMode != null)
				{
					this.dictionary[(PdfCosName)PdfNames.RM] = (PdfCosObject)this.renderMode.NavigateProcess;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.RM] = (PdfCosObject)null;
				}
			}
		}

		public Pdf3DLightingScheme LightingScheme
		{
			get
			{
				return this.lightingScheme;
			}
			set
			{
				this.lightingScheme = value;

				if(this.lightingScheme != null)
				{
					this.dictionary[(PdfCosName)PdfNames.LS] = (PdfCosObject)this.lightingScheme.NavigateProcess;
				}
				else
				{
					this.dictionary[(PdfCosName)PdfNames.LS] = (PdfCosObject)null;
				}
			}
		}

		/// <summary>
		/// Built once in the constructor over this view's dictionary; there is no setter to replace
		/// it.
		/// </summary>
		public Pdf3DCrossSectionCollection CrossSections
		{
			get
			{
				return this.crossSections;
			}
		}

		public Pdf3DNodeCollection Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		public bool ResetNodes
		{
			get
			{
				return this.dictionary.ResolveAssistant((PdfCosName)PdfNames.NR, false);
			}
			set
			{
				// Writes an explicit boolean entry even for false.
				this.dictionary[(PdfCosName)PdfNames.NR] = (PdfCosObject)new PdfCosBoolean(value);
			}
		}
	}
}
