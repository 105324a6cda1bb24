/*
 * Holds a render-node root and a second node reference, and declares a set of virtual drawing
 * hooks that do nothing in this class. The constructor creates a root node with command None and a
 * new PdfMatrix as its CTM, then points both fields at it. BatchBuildDockingPane can later replace
 * caption, while DisableMenu keeps returning colorSet. Every hook is hidden from editor browsing
 * and has an empty body, so a subclass overrides only the ones it needs and calls to the rest are
 * silently ignored.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class MemoryCollection
    {
        /// <summary>
        /// Root node, read and replaced through BatchBuildDockingPane. It is protected, so
        /// subclasses may also reassign it directly.
        /// </summary>
        protected MivaFen.Rendering.Core.PdfRenderNode caption;
        /// <summary>
        /// Starts as the same object as caption. It has no setter here, so only subclasses can
        /// point it elsewhere.
        /// </summary>
        protected MivaFen.Rendering.Core.PdfRenderNode colorSet;

        internal MemoryCollection()
        {
            caption = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            caption.CTM = new MivaFen.Graphics.PdfMatrix();
            // After construction both fields reference one node, so changes made to the node
            // returned by either property are seen through the other until caption is replaced.
            colorSet = caption;
        }

        internal MivaFen.Rendering.Core.PdfRenderNode BatchBuildDockingPane
        {
            get { return caption; }
            // Replaces only caption. colorSet keeps the node it held, so afterwards DisableMenu
            // and BatchBuildDockingPane can return different nodes. A null value is stored as
            // given.
            set { caption = value; }
        }
         
        internal MivaFen.Rendering.Core.PdfRenderNode DisableMenu
        {
            get { return colorSet; }
        }

        /// <summary>
        /// This and every following virtual method has an empty body here, and nothing in this
        /// class calls them. Their arguments are ignored, so all behavior comes from overrides.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ConnectStub(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ToggleView(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void CloneLine(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        /// <summary>
        /// The bool parameters on these path hooks reach overrides only; the base gives them no
        /// meaning.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ReduceSymbol(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            bool option) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void HideDockingPane(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            MivaFen.Graphics.PdfFillMode fillMode, bool option) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SearchFile(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            MivaFen.Graphics.PdfFillMode fillMode, bool option) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SplitDomain(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            MivaFen.Graphics.PdfFillMode fillMode, bool option) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ToggleStore(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ChangeDomain() { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void TestDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            bool firstOption, bool secondOption) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void NavigateTextFile(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void JoinFile(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ProcessXmlFile(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ToggleDisk(MivaFen.Rendering.Core.GraphicPattern pattern) { }
         
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SelectNode(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, 
            MivaFen.Graphics.PdfMatrix matrix, bool option) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SelectForm(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void NavigateClient(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void SaveSelection(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void DeleteMenu(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void LoadPackage(MivaFen.Rendering.PdfRenderingGraphicsState state) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void OpenContext(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state,
            MivaFen.Graphics.PdfTransparencyGroup group) { }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ListPartition(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) { }

        /// <summary>
        /// Parameterless like ChangeDomain, so an override must work from its own fields, such as
        /// caption and colorSet.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void OrderQueue() { }
    }
}
