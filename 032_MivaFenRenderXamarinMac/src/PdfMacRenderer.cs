/*
 * Holds two pieces of renderer state. TeltanexAttribute is a TemplateTree whose glyph streams are
 * indexed by code and filled from a COS dictionary by PublishComponent; after that, BuildAssistant
 * looks them up. IconResolver tracks a surface, its bounds and an optional mask.
 * ReplaceDockingPane and OrderBuilder update these, and ToggleNode rebuilds the combined result in
 * childData together with its bounds in firstGenerator.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using Matrix = MivaFen.Graphics.PdfMatrix;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TeltanexAttribute : TemplateTree
    {
        #region Constructors
        internal TeltanexAttribute()
        {
            // The constructor also sets rootOptions from AspectScope.nextOptions. It starts with
            // the box {0, 0, 1, 1}, an empty stream map, and a one-slot encoding table whose
            // single entry is null.
            rootOptions = AspectScope.nextOptions;
            userDataCollection = new Matrix();
            cancelHeader = new double[] { 0, 0, 1, 1 };
            nameInitialized = new System.Collections.Generic.Dictionary<int, PdfStream>();
            windowSet = new OtfEncodingRecordTable[1];
        }

        #endregion

        #region Methods

        internal Matrix ListDockingPane
        {
            get { return userDataCollection; }
            set { userDataCollection = value; }
        }

        internal double[] PrintDevice
        {
            get { return cancelHeader; }
            set { cancelHeader = value; }
        }

        internal override OtfEncodingRecordTable[] ConnectAssembly
        {
            get { return windowSet; }
        }

        /// <summary>
        /// Returns null for any code that PublishComponent has not stored.
        /// </summary>
        internal PdfStream BuildAssistant(int code)
        {
            PdfStream stream = null;
            if (nameInitialized.ContainsKey(code))
            {
                stream = nameInitialized[code];
            }

            return stream;
        }

        /// <summary>
        /// Maps only 0xF000 to 0x0000; every other code passes through unchanged, so 0x0041 stays
        /// 0x0041.
        /// </summary>
        internal override int SplitWindow(int code)
        {
            if (code == 0xF000)
            {
                code = 0x0000;
            }

            return code;
        }

        /// <summary>
        /// Never builds a glyph; the result is always null whatever the code, size or path.
        /// </summary>
        protected override GlyphDefinition JoinAssembly(int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        /// <summary>
        /// Returns -1 for every name.
        /// </summary>
        internal override int DeleteServer(string name)
        {
            return -1;
        }

        /// <summary>
        /// Fills the map by index from the inherited childWindow name array. Null names are
        /// skipped, as are keys whose entry is not a PdfCosStream, so those indices keep any
        /// earlier stream. For an index that is stored again, the earlier value is overwritten with
        /// the newly decoded data.
        /// </summary>
        internal void PublishComponent(PdfCosDictionary dictionary)
        {
            for (int i = 0; i < childWindow.Length; i++)
            {
                if (childWindow[i] != null)
                {
                    PdfCosStream stream = dictionary[(FunctionLayout.RegisterOutline(1) + childWindow[i])] as PdfCosStream;
                    if (stream != null)
                    {
                        nameInitialized[i] = stream.DecodedStream;
                    }
                }
            }
        }

        #endregion

        #region Fields

        private Dictionary<int, PdfStream> nameInitialized;
        private Matrix userDataCollection;
        private double[] cancelHeader;
        private OtfEncodingRecordTable[] windowSet;

        #endregion
    }

    internal class IconResolver
    {
        #region Constructors

        internal IconResolver()
        {

        }

        /// <summary>
        /// Copies every field, which shares the same surface and mask references rather than
        /// cloning them.
        /// </summary>
        internal IconResolver(IconResolver other)
        {
            this.firstGenerator = other.firstGenerator;
            childData = other.childData;
            addressDisposed = other.addressDisposed;
            sessionList = other.sessionList;
            nextOptions = other.nextOptions;
            currentNames = other.currentNames;
        }

        #endregion

        #region Methods

        /// <summary>
        /// When the previous call and this call both combine, the surface is unioned into the
        /// existing one. Otherwise the tracked bounds are clipped to the given bounds, and the
        /// surface is kept only if that area is non-empty. With no surface but an existing result,
        /// the result is clipped to the new bounds and the rebuild is skipped.
        /// </summary>
        internal void ReplaceDockingPane(IMaskRenderingSurface surface, BoundingBox bounds, bool combine)
        {
            bool rebuild = true;

            if ((currentNames & combine))
            {
                DeleteProcess(surface);
            }
            else
            {
                sessionList = BoundingBox.Intersect(sessionList, bounds);

                if ((sessionList.X2 > sessionList.X1) && (sessionList.Y2 > sessionList.Y1))
                {
                    this.addressDisposed = surface;
                }
                else
                {
                    this.addressDisposed = null;
                }

                if ((this.addressDisposed == null) && (this.childData != null))
                {
                    this.childData = this.childData.Extract(sessionList);
                    this.firstGenerator = sessionList;
                    rebuild = false;
                }
            }

            currentNames = combine;

            if (rebuild)
            {
                ToggleNode();
            }
        }

        /// <summary>
        /// Replaces the mask and rebuilds unless both the old and the new mask are null.
        /// </summary>
        internal void OrderBuilder(IMaskRenderingSurface mask)
        {
            bool changed = (nextOptions != null) || (mask != null);

            nextOptions = mask;

            if (changed)
            {
                ToggleNode();
            }
        }

        /// <summary>
        /// Does nothing while no surface is held. The bounds are then read by casting to
        /// PdfRenderingSurface, so the union result must be of that type.
        /// </summary>
        internal void DeleteProcess(IMaskRenderingSurface surface)
        {
            if (addressDisposed != null)
            {
                addressDisposed = addressDisposed.Union(addressDisposed, surface);
                sessionList = (addressDisposed as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Builds the result from whichever inputs exist. With both a surface and a mask, they are
        /// merged over their positive-area overlap, or the surface is used alone when they do not
        /// overlap. With a surface only, the surface is used. With a mask only, the mask is
        /// expanded to the bounds. With neither, the result is null. In every case the result
        /// bounds equal sessionList.
        /// </summary>
        private void ToggleNode()
        {
            if ((addressDisposed != null) && (nextOptions != null))
            {
                BoundingBox overlap = BoundingBox.Intersect(sessionList, (nextOptions as PdfRenderingSurface).Bounds);

                if ((overlap.Width > 0) && (overlap.Height > 0))
                {
                    childData = addressDisposed.Merge(nextOptions, overlap);
                }
                else
                {
                    childData = addressDisposed;
                }

                firstGenerator = sessionList;
            }
            else if (addressDisposed != null)
            {
                childData = addressDisposed;
                firstGenerator = sessionList;
            }
            else if (nextOptions != null)
            {
                firstGenerator = sessionList;
                childData = nextOptions.Expand(firstGenerator);
            }
            else
            {
                firstGenerator = sessionList;
                childData = null;
            }
        }

        #endregion

        #region Fields

        internal BoundingBox firstGenerator;
        internal IMaskRenderingSurface childData;
        internal IMaskRenderingSurface addressDisposed;
        internal BoundingBox sessionList;
        internal IMaskRenderingSurface nextOptions;
        /// <summary>
        /// Records whether the last ReplaceDockingPane call combined; that flag selects the union
        /// path on the next call.
        /// </summary>
        internal bool currentNames;

        #endregion
    }
}
