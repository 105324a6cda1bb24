/*
 * Defines a base class whose virtual drawing hooks all do nothing, so a subclass overrides only
 * the events it handles, plus a small holder of two doubles. The base keeps two node references:
 * the current node, which subclasses replace and fill in, and the node created at construction,
 * which stays fixed. The current node starts as a None command with its own matrix. FindMethod
 * lets outside code read or replace it.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TreeNodeInvoker
    {
        /// <summary>
        /// The current node; subclasses reassign it for each command, and FindMethod exposes it.
        /// </summary>
        protected PdfRenderNode timerList;
        /// <summary>
        /// Set once in the constructor to the first node and never reassigned in this class, so
        /// FindCommand keeps returning that node even after timerList changes.
        /// </summary>
        protected PdfRenderNode colorToken;

        internal TreeNodeInvoker()
        {
            timerList = new PdfRenderNode(PdfRenderCommand.None);
            // The matrix is created here so subclasses can call UpdateFrom on CTM without first
            // allocating it.
            timerList.CTM = new PdfMatrix();
            colorToken = timerList;
        }

        /// <summary>
        /// The setter lets callers swap the current node. A subclass whose DisconnectAssistant
        /// returns timerList then writes its next command into the node set here.
        /// </summary>
        internal PdfRenderNode FindMethod
        {
            get { return timerList; }
            set { timerList = value; }
        }

        internal PdfRenderNode FindCommand { get { return colorToken; } }

        /// <summary>
        /// Every hook below is empty, so calling one on this base type has no effect and sends no
        /// node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckComponent(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Replace(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneDockingPane(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatDatabase() { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DeleteEditor(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloseEditor(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClearMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddAspect(GraphicPattern pattern) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditNetwork(double[] values, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ListServer(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CloneLine(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildConfig(double[] values, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeMemory(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectCommand(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveImage(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildSelection() { }
    }

    internal class PackageFactory
    {
        /// <summary>
        /// A plain pair of values with no checks; the parameterless constructor leaves both at 0.
        /// </summary>
        private double first, second;

        internal PackageFactory() { }

        internal PackageFactory(double first, double second)
        {
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Reads and writes the first value.
        /// </summary>
        internal double UpdateWindow
        {
            get { return first; }
            set { first = value; }
        }

        /// <summary>
        /// Reads and writes the second value.
        /// </summary>
        internal double FreeBitmap
        {
            get { return second; }
            set { second = value; }
        }
    }
}
