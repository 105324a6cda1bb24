/*
 * Base class for render targets: it holds two PdfRenderNode references that start as the same
 * node, and declares an empty virtual for each drawing operation. A derived class overrides the
 * operations it supports; a call to any other one reaches an empty body and has no effect.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.ComponentModel;
using MivaFen.Graphics;


namespace MivaFen.Render.Mono
{
    internal class StoreSerializer
    {
        protected PdfRenderNode lastPath;
        protected PdfRenderNode namesCollection;

        /// <summary>
        /// Both references point to one node with command None and a new PdfMatrix as its CTM, so
        /// BuildConfig and LoadConnection return the same object until something changes them.
        /// </summary>
        internal StoreSerializer()
        {
            lastPath = new PdfRenderNode(PdfRenderCommand.None);
            lastPath.CTM = new PdfMatrix();
            namesCollection = lastPath;
        }

        internal PdfRenderNode BuildConfig
        {
            get => lastPath;
        }

        internal PdfRenderNode LoadConnection
        {
            get => namesCollection;
        }

        /// <summary>
        /// EditorBrowsable(Never) only hides these members from IntelliSense; it does not limit who
        /// can call them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowAddin(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindStub(PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectPartition(PdfRenderingGraphicsState state)
        {            
        }

        /// <summary>
        /// The path hooks take a GraphicPath with the graphics state, some also a PdfFillMode and
        /// flags, and the default bodies ignore all of it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectPane(GraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertDrive(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocatePath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveLine(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenRegistry(GraphicPath path, PdfRenderingGraphicsState state)
        {            
        }

        /// <summary>
        /// ToggleDirectory is the one hook with no arguments, so any override has to work from its
        /// own state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleDirectory()
        {            
        }

        /// <summary>
        /// The shading, image and pattern hooks take the graphic object, and OrderEmulator receives
        /// a pattern with no graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddActivity(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool secondFlag)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveAssembly(GraphicImage image, PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolvePartition(GraphicImage image, PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowDatabase(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderEmulator(GraphicPattern pattern)
        {            
        }

        /// <summary>
        /// This path hook also takes a PdfMatrix, kept separate from the graphics state, for an
        /// override to use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderDatabase(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleMemory(double[] values, PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachServer(PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanQueue(PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenToolbar(double[] values, PdfRenderingGraphicsState state)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveResource(PdfRenderingGraphicsState state)
        {            
        }

        /// <summary>
        /// Two double arrays and a transparency group arrive here; without an override the call
        /// does nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateProject(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitEmulator(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {            
        }
    }
}
