/*
 * Wraps a 3D view dictionary. It exposes the view's names, camera matrix, U3D path, orbit centre
 * and reset flag as properties, along with child objects for projection, background, rendering,
 * lighting, cross sections and nodes. Scalar properties read and write the shared cosDictionary
 * directly. Child wrappers are cached in fields, and their dictionaries are linked in under fixed
 * keys when assigned. The cross section and node collections are built over this same dictionary,
 * so their edits land in this view. CameraToWorldMatrix and U3DPath both write the MS entry, so
 * whichever is set last decides its value.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent 3D PDF view.
    /// </summary>
    public class Pdf3DView
    {
        /// <summary>
        /// Backing dictionary shared with both collections. Pdf3DStream.DefaultView obtains it
        /// through RebuildToolbar and stores it under DV.
        /// </summary>
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Cached child wrappers. Each stays null until it is assigned or until the internal
        /// constructor finds a matching dictionary entry. Their getters return these fields without
        /// rereading the dictionary.
        /// </summary>
        private Pdf3DProjection viewProjection;
        private Pdf3DBackground viewBackground;
        private Pdf3DRendering viewRenderMode;
        private Pdf3DLightingScheme viewLightingScheme;
        /// <summary>
        /// Created once in each constructor and never replaced, because their properties have no
        /// setters.
        /// </summary>
        private Pdf3DCrossSectionCollection crossSections;
        private Pdf3DNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DView"/> class.
        /// </summary>
        public Pdf3DView()
        {
            // A new view carries only its Type entry. Projection, background, render mode and
            // lighting stay null until they are assigned.
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames._3DView;
            // Both collections receive this view's dictionary, so Pdf3DNodeCollection creates,
            // fills or removes its NA array here as nodes change.
            crossSections = new Pdf3DCrossSectionCollection(cosDictionary);
            nodes = new Pdf3DNodeCollection(cosDictionary);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DView"/> class.
        /// </summary>
        /// <param name="cosDictionary">A cos dictionary that represents the view.</param>
        internal Pdf3DView(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            crossSections = new Pdf3DCrossSectionCollection(cosDictionary);
            nodes = new Pdf3DNodeCollection(cosDictionary);
            // Each child wrapper is built only when its entry is a dictionary. A missing entry, or
            // an entry of another kind, leaves the field null.
            PdfCosDictionary projection = cosDictionary[PdfNames.P] as PdfCosDictionary;
            if (projection != null)
            {
                viewProjection = new Pdf3DProjection(projection);
            }
            PdfCosDictionary background = cosDictionary[PdfNames.BG] as PdfCosDictionary;
            if (background != null)
            {
                viewBackground = new Pdf3DBackground(background);
            }
            PdfCosDictionary rendermode = cosDictionary[PdfNames.RM] as PdfCosDictionary;
            if (rendermode != null)
            {
                viewRenderMode = new Pdf3DRendering(rendermode);
            }
            PdfCosDictionary lights = cosDictionary[PdfNames.LS] as PdfCosDictionary;
            if (lights != null)
            {
                viewLightingScheme = new Pdf3DLightingScheme(lights);
            }
        }

        #region properties

        /// <summary>
        /// Gets a cos dictionary that represent <see cref="Pdf3DView"/>.
        /// </summary>
        internal PdfCosDictionary RebuildToolbar
        {
            // Pdf3DStream.DefaultView links this dictionary into the stream under DV.
            get { return cosDictionary; }
        }

        /// <summary>
        /// Gets or sets view name.
        /// </summary>
        public string ExternalName
        {
            get { return cosDictionary.NavigateControl(FunctionResolver.OpenNode(458132), null); }
            set
            {
                // Null or empty names throw, so the external name can be replaced but not removed
                // through this setter.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625048), FunctionResolver.OpenNode(625073));
                }
                cosDictionary[PdfNames.XN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the internal name.
        /// </summary>
        public string InternalName
        {
            get { return cosDictionary.NavigateControl(FunctionResolver.OpenNode(454108), null); }
            set
            {
                // Same rule as ExternalName: the internal name can be set but not cleared here.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625148), FunctionResolver.OpenNode(625173));
                }
                cosDictionary[PdfNames.IN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets camera to world matrix.
        /// </summary>
        public double[] CameraToWorldMatrix
        {
            get
            {
                // Returns null when the entry is absent or is not an array.
                double[] matrix = null;
                PdfCosArray m = cosDictionary[PdfNames.C2W] as PdfCosArray;
                if (m != null)
                {
                    matrix = m.DeleteBuilder();
                }
                return matrix;
            }
            set
            {
                if (value != null)
                {
                    // Exactly 12 values are required, and any other length throws before anything
                    // is written.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(625248), FunctionResolver.OpenNode(625287));
                    }
                    PdfCosArray m = new PdfCosArray(value);
                    cosDictionary[PdfNames.C2W] = m;
                    // Writes M into MS alongside the matrix. Assigning null removes both entries,
                    // even if U3DPath last set MS.
                    cosDictionary[PdfNames.MS] = PdfNames.M;
                }
                else
                {
                    cosDictionary[PdfNames.C2W] = null;
                    cosDictionary[PdfNames.MS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the U3D path for View.
        /// </summary>
        public string U3DPath
        {
            get { return cosDictionary.NavigateControl(FunctionResolver.OpenNode(457631), null); }
            set
            {
                // A null or empty value clears both the path and MS, which also drops the M that
                // CameraToWorldMatrix wrote. A non-empty path replaces MS with U3D.
                if (string.IsNullOrEmpty(value))
                {
                    cosDictionary[PdfNames.U3DPath] = null;
                    cosDictionary[PdfNames.MS] = null;
                }
                else
                {
                    cosDictionary[PdfNames.U3DPath] = new PdfCosString(value);
                    cosDictionary[PdfNames.MS] = PdfNames.U3D;
                }
            }
        }

        /// <summary>
        /// Gets or sets center of orbit.
        /// </summary>
        public double CenterOfOrbit
        {
            // Stored as given with no range check, and the getter passes 0 as fallback.
            get { return cosDictionary.ListRegistry(FunctionResolver.OpenNode(451872), 0); }
            set
            {
                cosDictionary[PdfNames.CO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets projection.
        /// </summary>
        public Pdf3DProjection Projection
        {
            get { return viewProjection; }
            // Keeps the wrapper in the field and links its dictionary under P, while null removes
            // the entry. Background, RenderMode and LightingScheme follow the same pattern with
            // BG, RM and LS.
            set
            {
                this.viewProjection = value;
                if (this.viewProjection != null)
                {
                    cosDictionary[PdfNames.P] = this.viewProjection.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.P] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets background.
        /// </summary>
        public Pdf3DBackground Background
        {
            get { return viewBackground; }
            set
            {
                this.viewBackground = value;
                if (this.viewBackground != null)
                {
                    cosDictionary[PdfNames.BG] = this.viewBackground.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.BG] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets rendering mode.
        /// </summary>
        public Pdf3DRendering RenderMode
        {
            get { return viewRenderMode; }
            set
            {
                this.viewRenderMode = value;
                if (this.viewRenderMode != null)
                {
                    cosDictionary[PdfNames.RM] = this.viewRenderMode.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.RM] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets lightning scheme.
        /// </summary>
        public Pdf3DLightingScheme LightingScheme
        {
            get { return viewLightingScheme; }
            set
            {
                viewLightingScheme = value;
                if (viewLightingScheme != null)
                {
                    cosDictionary[PdfNames.LS] = viewLightingScheme.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.LS] = null;
                }
            }
        }

        /// <summary>
        /// Get cross sections collection.
        /// </summary>
        public Pdf3DCrossSectionCollection CrossSections
        {
            get { return crossSections; }
        }

        /// <summary>
        /// Gets nodes collection.
        /// </summary>
        public Pdf3DNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Nodes"/> collection should be reset.
        /// </summary>
        public bool ResetNodes
        {
            // The getter passes false as fallback. The setter always writes an explicit boolean,
            // even for false.
            get { return cosDictionary.FindForm(FunctionResolver.OpenNode(450527), false); }
            set { cosDictionary[PdfNames.NR] = new PdfCosBoolean(value); }
        }

        #endregion properties
    }
}
