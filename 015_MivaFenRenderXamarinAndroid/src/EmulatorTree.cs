/*
 * Tracks a first and last PdfRenderNode and defines a set of virtual drawing hooks whose bodies do
 * nothing. The constructor creates one node with PdfRenderCommand.None and a new PdfMatrix as its
 * CTM, and makes it both head and tail, so neither field is null after construction. Each hook
 * takes graphics state along with a path, shading, image, pattern, numeric array or transparency
 * group, or takes no arguments. A subclass overrides the hooks it needs, and any hook it leaves
 * alone returns at once.
 */
using System.ComponentModel;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EmulatorTree
    {
        /// <summary>
        /// First node; it starts as the None node made by the constructor and can be replaced
        /// through CopyToolbox.
        /// </summary>
        protected PdfRenderNode head;

        /// <summary>
        /// Last node; no code here moves it, so it stays at the constructor's node unless a
        /// subclass assigns it.
        /// </summary>
        protected PdfRenderNode tail;

        internal EmulatorTree()
        {
            this.head = new PdfRenderNode(PdfRenderCommand.None);
            // The starting node is given its own matrix, so head carries a CTM from the start.
            this.head.CTM = new PdfMatrix();
            // head and tail refer to the same object until something reassigns one of them.
            this.tail = this.head;
        }

        /// <summary>
        /// Setting this replaces only head; tail keeps the node it held before.
        /// </summary>
        internal PdfRenderNode CopyToolbox { get { return this.head; } set { this.head = value; } }

        /// <summary>
        /// Read-only access to tail; there is no setter, so only this class or a subclass can
        /// change it.
        /// </summary>
        internal PdfRenderNode ReduceStub { get { return this.tail; } }

        /// <summary>
        /// EditorBrowsable(Never) hides these hooks from IntelliSense listings but does not change
        /// their internal access. The base body returns immediately, so calling a hook on a plain
        /// EmulatorTree has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableBitmap(PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateTemplate(PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveAssistant(PdfRenderingGraphicsState state)
        {
            return;
        }

        /// <summary>
        /// The path hooks receive the path with the current graphics state; stroke and, where
        /// present, the PdfFillMode are accepted but not read in this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            return;
        }

        /// <summary>
        /// Takes no arguments; like every hook here, its body only returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeployProject()
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveCommand(GraphicShading shading, PdfRenderingGraphicsState state, bool sourceArray, bool drawBelow)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessCommand(GraphicImage image, PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceTeltanex(GraphicImage image, PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearSelection(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildActivator(GraphicPattern pattern)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EnableBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix clipWorldTransform, bool stroke)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteMemory(double[] array, PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractImage(PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveTextFile(PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveResource(double[] array, PdfRenderingGraphicsState state)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinDirectory(PdfRenderingGraphicsState state)
        {
            return;
        }

        /// <summary>
        /// Receives shape and mask arrays with a transparency group; the body never reads them, so
        /// null values pass through without error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void IncreaseConfig(double[] shapeArray, double[] maskArray, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewAction(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            return;
        }

        /// <summary>
        /// Parameterless like DeployProject; an override supplies all of its behaviour.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterDockingPane()
        {
            return;
        }
    }
}
