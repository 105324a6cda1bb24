/*
 * Models one view of a 3D stream on top of its view dictionary. Simple entries such as names, the
 * matrix, orbit distance and the reset flag are read and written directly. Projection, background,
 * rendering and lighting objects are kept in fields; each setter also places that object's
 * Dictionary under its key, or sets the key to null. The cross-section and node collections are
 * built on the same dictionary, so their changes land in this view's entries. /MS is shared by
 * CameraToWorldMatrix and U3DPath, so setting or clearing one changes the value the other wrote.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a 3D annotation view.
    /// </summary>
    public class Pdf3DView
    {
        /// <summary>
        /// Initializes a new instance of the Pdf3DView class.
        /// </summary>
        public Pdf3DView()
        {
            // A new view holds only its /Type entry; every optional part starts unset.
            dict = new PdfCosDictionaryContainer();

            dict[PdfNames.Type] = PdfNames._3DView;

            // Both collections receive this view's dictionary itself, not a copy of it.
            crossSections = new Pdf3DCrossSectionCollection(dict);
            nodes = new Pdf3DNodeCollection(dict);
        }

        internal Pdf3DView(PdfCosDictionary dict)
        {
            this.dict = dict;

            crossSections = new Pdf3DCrossSectionCollection(dict);
            nodes = new Pdf3DNodeCollection(dict);

            // A sub-object is wrapped only when its entry is a dictionary; otherwise the field
            // stays null and its getter returns null.
            PdfCosDictionary projectionDict = dict[PdfNames.P] as PdfCosDictionary;

            if (projectionDict != null)
            {
                projection = new Pdf3DProjection(projectionDict);
            }

            PdfCosDictionary backgroundDict = dict[PdfNames.BG] as PdfCosDictionary;

            if (backgroundDict != null)
            {
                background = new Pdf3DBackground(backgroundDict);
            }

            PdfCosDictionary renderingDict = dict[PdfNames.RM] as PdfCosDictionary;

            if (renderingDict != null)
            {
                rendering = new Pdf3DRendering(renderingDict);
            }

            PdfCosDictionary lightDict = dict[PdfNames.LS] as PdfCosDictionary;

            if (lightDict != null)
            {
                lightingScheme = new Pdf3DLightingScheme(lightDict);
            }
        }

        internal PdfCosDictionary Dictionary
        {
            get { return dict; }
        }

        /// <summary>
        /// Gets or sets a view external name.
        /// </summary>
        public string ExternalName
        {
            get { return dict.GetName("/XN", null); }
            set
            {
                // The name cannot be cleared here, because null or empty input throws instead of
                // removing /XN.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("ExternalName", "ExternalName cannot be null or empty.");

                dict[PdfNames.XN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a view internal name.
        /// </summary>
        public string InternalName
        {
            get { return dict.GetName("/IN", null); }
            set
            {
                // Same rule as ExternalName: null or empty throws, so /IN can only be replaced,
                // never removed.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("InternalName", "InternalName cannot be null or empty.");

                dict[PdfNames.IN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a view camera-to-world matrix.
        /// </summary>
        public double[] CameraToWorldMatrix
        {
            get
            {
                double[] array = null;

                PdfCosArray numArray = dict[PdfNames.C2W] as PdfCosArray;

                if (numArray != null)
                {
                    // The stored array is converted back to doubles on each read, so a new array
                    // is returned every time.
                    array = numArray.GetNumberArray();
                }

                return array;
            }
            set
            {
                if (value != null)
                {
                    // Exactly 12 numbers are accepted; any other length throws before anything is
                    // written.
                    if (value.Length != 12)
                        throw new ArgumentOutOfRangeException("CameraToWorldMatrix", "CameraToWorldMatrix array must have 12 elements.");

                    PdfCosArray array = new PdfCosArray(value);
                    dict[PdfNames.C2W] = array;
                    // Marks the matrix as the source of the view; this overwrites the /U3D value
                    // that U3DPath may have written to /MS.
                    dict[PdfNames.MS] = PdfNames.M;
                }
                else
                {
                    // Clearing the matrix also removes /MS, even when a U3DPath is still stored.
                    dict[PdfNames.C2W] = null;
                    dict[PdfNames.MS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a view associated 3D measurement data.
        /// </summary>
        public string U3DPath
        {
            get { return dict.GetName("/U3DPath", null); }
            set
            {
                // Null or empty input clears both /U3DPath and /MS instead of throwing, unlike the
                // name setters.
                if (string.IsNullOrEmpty(value))
                {
                    dict[PdfNames.U3DPath] = null;
                    dict[PdfNames.MS] = null;
                    return;
                }

                dict[PdfNames.U3DPath] = new PdfCosString(value);
                // Sets /MS to U3D, replacing the /M value that CameraToWorldMatrix writes.
                dict[PdfNames.MS] = PdfNames.U3D;
            }
        }

        /// <summary>
        /// Gets or sets a view center-of-orbit distance.
        /// </summary>
        public double CenterOfOrbit
        {
            // Falls back to 0 when /CO is absent.
            get { return dict.GetNumber("/CO", 0); }
            set { dict[PdfNames.CO] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a view projection.
        /// </summary>
        public Pdf3DProjection Projection
        {
            get { return projection; }
            set
            {
                // The field is updated first and the dictionary entry second; null clears both, so
                // the getter and /P stay in agreement.
                projection = value;
                if (projection != null)
                {
                    dict[PdfNames.P] = projection.Dictionary;
                }
                else
                {
                    dict[PdfNames.P] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a view background attributes.
        /// </summary>
        public Pdf3DBackground Background
        {
            get { return background; }
            set
            {
                // Same pattern as Projection, using the background's dictionary under /BG.
                background = value;
                if (background != null)
                {
                    dict[PdfNames.BG] = background.Dictionary;
                }
                else
                {
                    dict[PdfNames.BG] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a view rendering mode.
        /// </summary>
        public Pdf3DRendering RenderMode
        {
            get { return rendering; }
            set
            {
                // Same pattern, with the rendering dictionary stored under /RM.
                rendering = value;
                if (rendering != null)
                {
                    dict[PdfNames.RM] = rendering.Dictionary;
                }
                else
                {
                    dict[PdfNames.RM] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a view lighting attributes.
        /// </summary>
        public Pdf3DLightingScheme LightingScheme
        {
            get { return lightingScheme; }
            set
            {
                // Same pattern, with the lighting dictionary stored under /LS.
                lightingScheme = value;
                if (lightingScheme != null)
                {
                    dict[PdfNames.LS] = lightingScheme.Dictionary;
                }
                else
                {
                    dict[PdfNames.LS] = null;
                }
            }
        }

        /// <summary>
        /// Gets view cross sections.
        /// </summary>
        public Pdf3DCrossSectionCollection CrossSections
        {
            // The collection object is created in the constructor and never replaced, so callers
            // change cross sections through it.
            get { return crossSections; }
        }

        /// <summary>
        /// Gets view nodes.
        /// </summary>
        public Pdf3DNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Gets or sets a value whether nodes were reseted.
        /// </summary>
        public bool ResetNodes
        {
            // Falls back to false when /NR is absent.
            get { return dict.GetBool("/NR", false); }
            set { dict[PdfNames.NR] = new PdfCosBoolean(value); }
        }

        private PdfCosDictionary dict;

        /// <summary>
        /// These four fields are set only by the constructor and the matching property setters.
        /// </summary>
        private Pdf3DProjection projection;
        private Pdf3DBackground background;
        private Pdf3DRendering rendering;
        private Pdf3DLightingScheme lightingScheme;
        private Pdf3DCrossSectionCollection crossSections;
        private Pdf3DNodeCollection nodes;
    }
}
