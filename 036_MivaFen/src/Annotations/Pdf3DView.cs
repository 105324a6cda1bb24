using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D view dictionary.
    /// </summary>
    public class Pdf3DView
    {
        /// <summary>
        /// Contains the underlying view dictionary.
        /// </summary>
        PdfCosDictionary dictionary;

        /// <summary>
        /// Contains the projection.
        /// </summary>
        private Pdf3DProjection projection;

        /// <summary>
        /// Contains the background.
        /// </summary>
        private Pdf3DBackground background;

        /// <summary>
        /// Contains the rendering mode.
        /// </summary>
        private Pdf3DRendering renderMode;

        /// <summary>
        /// Contains the lighting scheme.
        /// </summary>
        private Pdf3DLightingScheme lightingScheme;

        /// <summary>
        /// Contains the cross sections.
        /// </summary>
        private Pdf3DCrossSectionCollection crossSections;

        /// <summary>
        /// Contains the nodes.
        /// </summary>
        private Pdf3DNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the Pdf3DView class.
        /// </summary>
        public Pdf3DView()
        {
            // A new view starts with its own dictionary typed as a 3D view. Everything else on
            // this object writes into that same dictionary.
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.Type] = PdfNames._3DView;

            // Both collections are built over this dictionary, so their edits land in it and not
            // in a copy.
            this.crossSections = new Pdf3DCrossSectionCollection(this.dictionary);
            this.nodes = new Pdf3DNodeCollection(this.dictionary);
        }

        /// <summary>
        /// Initializes a new instance of the Pdf3DView class.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        internal Pdf3DView(PdfCosDictionary dictionary)
        {
            // The passed dictionary is kept as is, not copied, so every setter changes the
            // document's existing object.
            this.dictionary = dictionary;
            this.crossSections = new Pdf3DCrossSectionCollection(dictionary);
            this.nodes = new Pdf3DNodeCollection(dictionary);

            // A sub-object is created only when its entry is a dictionary. A missing entry or one
            // of another type leaves that property null.
            PdfCosDictionary p = this.dictionary[PdfNames.P] as PdfCosDictionary;
            if (p != null)
            {
                this.projection = new Pdf3DProjection(p);
            }

            PdfCosDictionary bG = this.dictionary[PdfNames.BG] as PdfCosDictionary;
            if (bG != null)
            {
                this.background = new Pdf3DBackground(bG);
            }

            PdfCosDictionary rM = this.dictionary[PdfNames.RM] as PdfCosDictionary;
            if (rM != null)
            {
                this.renderMode = new Pdf3DRendering(rM);
            }

            PdfCosDictionary lS = this.dictionary[PdfNames.LS] as PdfCosDictionary;
            if (lS != null)
            {
                this.lightingScheme = new Pdf3DLightingScheme(lS);
            }
        }

        /// <summary>
        /// Gets the PdfCosDictionary instance, representing this 3Dview.
        /// </summary>
        internal PdfCosDictionary FindTemplate
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets the name of the view.
        /// </summary>
        public string ExternalName
        {
            get
            {
                return this.dictionary.ClearEditor(PdfNames.XN);
            }
            set
            {
                // Null or empty input throws ArgumentNullException, so this setter cannot remove
                // the XN entry.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                this.dictionary[PdfNames.XN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the internal node.
        /// </summary>
        public string InternalName
        {
            get
            {
                return this.dictionary.ClearEditor(PdfNames.IN);
            }
            set
            {
                // Null or empty input throws, so this setter cannot remove the IN entry.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                this.dictionary[PdfNames.IN] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the camera-to-world matrix.
        /// </summary>
        public double[] CameraToWorldMatrix
        {
            get
            {
                double[] result = null;
                // The getter returns null when C2W is absent or is not an array.
                PdfCosArray c2w = this.dictionary[PdfNames.C2W] as PdfCosArray;
                if (c2w != null)
                {
                    result = c2w.ExtractCommand();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Only an array of exactly 12 numbers is accepted. Any other length throws and
                    // leaves the dictionary unchanged.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    PdfCosArray c2w = new PdfCosArray(value);
                    this.dictionary[PdfNames.C2W] = c2w;
                    // MS is kept in step with C2W. Both are written together here and removed
                    // together in the null branch.
                    this.dictionary[PdfNames.MS] = PdfNames.M;
                }
                else
                {
                    this.dictionary[PdfNames.C2W] = null;
                    this.dictionary[PdfNames.MS] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path pointing to the external U3D (3D Model) file.
        /// </summary>
        public string U3DPath
        {
            get
            {
                return this.dictionary.ClearEditor(PdfNames.U3DPath);
            }

            set 
            {
                // Null or empty removes U3DPath and also MS, even if MS was set by
                // CameraToWorldMatrix. Setting a path overwrites MS with U3D, so whichever of the
                // two setters runs last decides MS.
                if (string.IsNullOrEmpty(value))
                {
                    this.dictionary[PdfNames.U3DPath] = null;
                    this.dictionary[PdfNames.MS] = null;
                }
                else
                {
                    this.dictionary[PdfNames.U3DPath] = new PdfCosString(value);
                    this.dictionary[PdfNames.MS] = PdfNames.U3D;
                }
            }
        }
        
        /// <summary>
        /// CO entry in 3D View Dictionary.
        /// </summary>
        public double CenterOfOrbit
        {
            get
            {
                // Returns 0.0 when CO is absent.
                return this.dictionary.ToggleStream(PdfNames.CO, 0.0);
            }

            set
            {
                this.dictionary[PdfNames.CO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the P dictionary.
        /// </summary>
        public Pdf3DProjection Projection
        {
            get
            {
                return this.projection;
            }
            set
            {
                // The cached field and the P entry change together. A null value removes the
                // entry, so the getter and the dictionary stay consistent.
                this.projection = value;
                if (this.projection != null)
                {
                    this.dictionary[PdfNames.P] = this.projection.ConnectActivity;
                }
                else
                {
                    this.dictionary[PdfNames.P] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the BG dictionary, describing background.
        /// </summary>
        public Pdf3DBackground Background
        {
            get
            {
                return this.background;
            }
            set
            {
                // The field and the BG entry are updated together. Null removes the entry.
                this.background = value;
                if (this.background != null)
                {
                    this.dictionary[PdfNames.BG] = this.background.ConnectActivity;
                }
                else
                {
                    this.dictionary[PdfNames.BG] = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the RM dictionary, describing the rendering mode.
        /// </summary>
        public Pdf3DRendering RenderMode
        {
            get
            {
                return this.renderMode;
            }
            set
            {
                // The field and the RM entry are updated together. Null removes the entry.
                this.renderMode = value;
                if (this.renderMode != null)
                {
                    this.dictionary[PdfNames.RM] = this.renderMode.ConnectActivity;
                }
                else
                {
                    this.dictionary[PdfNames.RM] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the lighting scheme dictionary.
        /// </summary>
        public Pdf3DLightingScheme LightingScheme
        {
            get
            {
                return this.lightingScheme;
            }
            set
            {
                // The field and the LS entry are updated together. Null removes the entry.
                this.lightingScheme = value;
                if (this.lightingScheme != null)
                {
                    this.dictionary[PdfNames.LS] = this.lightingScheme.ConnectActivity;
                }
                else
                {
                    this.dictionary[PdfNames.LS] = null;
                }
            }
        }
        
        /// <summary>
        /// Gets the collection of cross sections that will be shown.
        /// </summary>
        public Pdf3DCrossSectionCollection CrossSections 
        {
            get
            {
               return this.crossSections;
            }
        }

        /// <summary>
        /// Gets the collection of named nodes in the 3D model.
        /// </summary>
        public Pdf3DNodeCollection Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        /// <summary>
        /// Gets or sets the NR entry, indicating whether the nodes are reset to their original state.
        /// </summary>
        public bool ResetNodes
        {
            get
            {
                // Returns false when NR is absent.
                return this.dictionary.ListCondition(PdfNames.NR, false);
            }

            set
            {
                this.dictionary[PdfNames.NR] = new PdfCosBoolean(value);
            }
        }
    }
}
