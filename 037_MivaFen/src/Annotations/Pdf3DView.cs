namespace MivaFen.Annotations
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Wpf;
    using System;

    /// <summary>
    /// Specifies the parameters of 3d view.
    /// </summary>
    public class Pdf3DView
    {
        private PdfCosDictionary __cosDict;
        private Pdf3DProjection __projection;
        private Pdf3DBackground __background;
        private Pdf3DRendering __3dRenderMode;
        private Pdf3DLightingScheme __lightingScheme;
        private Pdf3DCrossSectionCollection __crossSections;
        private Pdf3DNodeCollection __nodes;

        /// <summary>
        /// Creates new 3D view.
        /// </summary>
        public Pdf3DView()
        {
            // A fresh view starts with only its Type entry; every other entry is added when its
            // property is first assigned.
            this.__cosDict = new PdfCosDictionaryContainer();
            this.__cosDict[PdfNames.Type] = PdfNames._3DView;
            // Both collections read and write entries of this same dictionary rather than holding
            // a separate array of their own.
            this.__crossSections = new Pdf3DCrossSectionCollection(this.__cosDict);
            this.__nodes = new Pdf3DNodeCollection(this.__cosDict);
        }

        /// <summary>
        /// Initializes new instance of Pdf3DView class over existing 3D view.
        /// </summary>
        /// <param name="cosDict">Existing 3D view.</param>
        internal Pdf3DView(PdfCosDictionary cosDict)
        {
            this.__cosDict = cosDict;
            this.__crossSections = new Pdf3DCrossSectionCollection(cosDict);
            this.__nodes = new Pdf3DNodeCollection(cosDict);

            // Each optional sub-dictionary is wrapped only when present and of dictionary type;
            // otherwise the matching property stays null.
            PdfCosDictionary projection = this.__cosDict[PdfNames.P] as PdfCosDictionary;

            if (projection != null)
            {
                this.__projection = new Pdf3DProjection(projection);
            }

            PdfCosDictionary background = this.__cosDict[PdfNames.BG] as PdfCosDictionary;

            if (background != null)
            {
                this.__background = new Pdf3DBackground(background);
            }

            PdfCosDictionary renderMode = this.__cosDict[PdfNames.RM] as PdfCosDictionary;

            if (renderMode != null)
            {
                this.__3dRenderMode = new Pdf3DRendering(renderMode);
            }

            PdfCosDictionary lightingScheme = this.__cosDict[PdfNames.LS] as PdfCosDictionary;

            if (lightingScheme != null)
            {
                this.__lightingScheme = new Pdf3DLightingScheme(lightingScheme);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.__cosDict;
            }
        }

        /// <summary>
        /// Gets or sets unique string to be used for referencing view.
        /// </summary>
        public string ExternalName
        {
            get
            {
                return this.__cosDict.GetKeyValueAsString(MemoryInfo.BatchBuildMethod(459403), null);
            }
            set
            {
                // An empty name is rejected like null, so a set can never clear XN once it is
                // written.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613366), MemoryInfo.BatchBuildMethod(613391));
                }

                this.__cosDict[PdfNames.XN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets user readable string which is used for the names of the view's 3d activation JavaScript action.
        /// </summary>
        public string InternalName
        {
            get
            {
                return this.__cosDict.GetKeyValueAsString(MemoryInfo.BatchBuildMethod(455543), null);
            }
            set
            {
                // As with ExternalName, IN can be set but never removed through this property.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613466), MemoryInfo.BatchBuildMethod(613491));
                }

                this.__cosDict[PdfNames.IN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets coordinate system of camera position.
        /// </summary>
        public double[] CameraToWorldMatrix
        {
            get
            {
                double[] cameraToWorldMatrix = null;
                PdfCosArray c2w = this.__cosDict[PdfNames.C2W] as PdfCosArray;

                if (c2w != null)
                {
                    // The array is copied on read, so changing the returned values does not change
                    // the view; assign the property to update it.
                    cameraToWorldMatrix = c2w.CloneObject();
                }

                return cameraToWorldMatrix;
            }
            set
            {
                if (value != null)
                {
                    // Twelve numbers are required, for example a 3x3 rotation plus a 3-element
                    // translation; any other length throws before anything is written.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(613566), MemoryInfo.BatchBuildMethod(613605));
                    }

                    PdfCosArray c2w = new PdfCosArray(value);
                    this.__cosDict[PdfNames.C2W] = c2w;
                    // Setting the matrix switches MS to M, and clearing it clears MS as well, even
                    // when MS was set by U3DPath.
                    this.__cosDict[PdfNames.MS] = PdfNames.M;
                }
                else
                {
                    this.__cosDict[PdfNames.C2W] = null;
                    this.__cosDict[PdfNames.MS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets internal path to view.
        /// </summary>
        public string U3DPath
        {
            get
            {
                return this.__cosDict.GetKeyValueAsString(MemoryInfo.BatchBuildMethod(458902), null);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.__cosDict[PdfNames.U3DPath] = null;
                    // C2W and U3DPath both control MS, so the one assigned last decides how the
                    // camera is taken.
                    this.__cosDict[PdfNames.MS] = null;
                }
                else
                {
                    this.__cosDict[PdfNames.U3DPath] = new PdfCosString(value);
                    this.__cosDict[PdfNames.MS] = PdfNames.U3D;
                }
            }
        }

        /// <summary>
        /// Gets or sets distance from the camera position.
        /// </summary>
        public double CenterOfOrbit
        {
            get
            {
                // A missing CO entry reads as 0.
                return this.__cosDict.GetKeyValueAsDouble(MemoryInfo.BatchBuildMethod(453411), 0);
            }
            set
            {
                this.__cosDict[PdfNames.CO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets projection mode of view camera.
        /// </summary>
        public Pdf3DProjection Projection
        {
            get
            {
                return this.__projection;
            }
            set
            {
                this.__projection = value;

                if (this.__projection != null)
                {
                    this.__cosDict[PdfNames.P] = this.__projection.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.P] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets background of view.
        /// </summary>
        public Pdf3DBackground Background
        {
            get
            {
                return this.__background;
            }
            set
            {
                this.__background = value;

                if (this.__background != null)
                {
                    this.__cosDict[PdfNames.BG] = this.__background.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.BG] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets render mode of view.
        /// </summary>
        public Pdf3DRendering RenderMode
        {
            get
            {
                return this.__3dRenderMode;
            }
            set
            {
                this.__3dRenderMode = value;

                if (this.__3dRenderMode != null)
                {
                    this.__cosDict[PdfNames.RM] = this.__3dRenderMode.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.RM] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets lighting scheme of view.
        /// </summary>
        public Pdf3DLightingScheme LightingScheme
        {
            get
            {
                return this.__lightingScheme;
            }
            set
            {
                this.__lightingScheme = value;

                if (this.__lightingScheme != null)
                {
                    this.__cosDict[PdfNames.LS] = this.__lightingScheme.CosDictionary;
                }
                else
                {
                    this.__cosDict[PdfNames.LS] = null;
                }
            }
        }

        /// <summary>
        /// Gets collection of visibility levels of cross section planes.
        /// </summary>
        public Pdf3DCrossSectionCollection CrossSections
        {
            get
            {
                return this.__crossSections;
            }
        }

        /// <summary>
        /// Gets collection of visibility levels of nodes.
        /// </summary>
        public Pdf3DNodeCollection Nodes
        {
            get
            {
                return this.__nodes;
            }
        }

        /// <summary>
        /// Gets or sets boolean value indicating the visibility levels of nodes of the element for all nodes in 3d artwork.
        /// True define that all nodes are visible initially. False, defines that all nodes are invisible initially.
        /// </summary>
        public bool ResetNodes
        {
            get
            {
                // A missing NR entry reads as false.
                return this.__cosDict.GetKeyValueAsBoolean(MemoryInfo.BatchBuildMethod(452085), false);
            }
            set
            {
                this.__cosDict[PdfNames.NR] = new PdfCosBoolean(value);
            }
        }
    }
}
