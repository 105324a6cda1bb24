using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
#if INTERNAL
using MivaFen.Internal;
using MivaFen.Internal.Primitives;
#else
using MivaFen.Primitives;
#endif

namespace MivaFen.Render.Xamarin.Android
{
    internal class QueueSet
    {
        protected PdfRenderNode valuesToken;
        protected PdfRenderNode queryInitialized;

#region ctors

        internal QueueSet()
        {
            this.valuesToken = new PdfRenderNode(PdfRenderCommand.None);
            this.valuesToken.CTM = new PdfMatrix();
            this.queryInitialized = valuesToken;
        }

#endregion

#region rendering methods
        internal PdfRenderNode AttachImage
        {
            get
            {
                return valuesToken;
            }
            set
            {
                valuesToken = value;
            }
        }

        internal PdfRenderNode AttachStream
        {
            get
            {
                return queryInitialized;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateResource(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TogglePane(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenTextFile(PdfRenderingGraphicsState state) { }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HidePackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PrintFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertDatabase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeDrive() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnablePackage(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneClient(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessClient(GraphicImage image, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void GenerateOptions(GraphicPattern pattern, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveDirectory(GraphicPattern pattern) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractBuilder(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveTreeNode(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildTemplate(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteSymbol(double[] values, PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckWindow(PdfRenderingGraphicsState state) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderEditor(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertClient(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteStore() { }
#endregion
    }
}
