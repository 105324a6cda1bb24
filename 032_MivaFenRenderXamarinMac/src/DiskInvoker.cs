using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Base interpreter that turns drawing operations into render nodes.
    /// </summary>
    internal class DiskInvoker
    {
        /// <summary>
        /// The current node. Subclasses overwrite it for every command, and it may be replaced from
        /// outside through QuoteImage.
        /// </summary>
        protected PdfRenderNode urlHandle;

        /// <summary>
        /// This points to the first node made in the constructor and is never reassigned in the
        /// code here, so it stays that node unless a subclass changes it.
        /// </summary>
        protected PdfRenderNode lockHeader;

        /// <summary>
        /// Initializes the interpreter for drawing commands.
        /// </summary>
        internal DiskInvoker()
        {
            // The starting node has command None and its own identity matrix, so CTM updates on
            // the shared node always have a matrix to write into.
            this.urlHandle = new PdfRenderNode(PdfRenderCommand.None);
            this.urlHandle.CTM = new PdfMatrix();
            // Both fields start on the same object, so before any command runs, ListSelection and
            // QuoteImage return the same node.
            this.lockHeader = this.urlHandle;
        }

        /// <summary>
        /// Gets or sets the command to be processed.
        /// </summary>
        internal PdfRenderNode QuoteImage
        {
            get
            {
                return this.urlHandle;
            }
            set
            {
                // Setting this replaces the node that later commands relabel and send, and the new
                // value must carry a CTM, which the commands update in place.
                this.urlHandle = value;
            }
        }

        /// <summary>
        /// Gets the command just processed.
        /// </summary>
        internal PdfRenderNode ListSelection
        {
            get
            {
                // This returns the node captured at construction, whatever QuoteImage has since
                // been set to.
                return this.lockHeader;
            }
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void PrintServer(PdfRenderingGraphicsState init)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ConnectActivity(PdfRenderingGraphicsState init)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="init">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ProcessLine(PdfRenderingGraphicsState init)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be stroked.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="dash">Specifies if the resulting path should be dashed.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BuildActivity(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, bool dash)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="fillMode">Specifies the fill rule to be applied.</param>
        /// <param name="fill">Specifies if the resulting path should be filled or outlined.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void DisconnectCommand(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fill)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of the clipping shape.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="fillMode">Specifies the fill rule to be applied.</param>
        /// <param name="stroke">Specifies if the resulting path should be outlined along the path using optional dash parameters.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ReplaceMenuItem(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of the clipping shape.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="fillMode">Specifies the fill rule to be applied.</param>
        /// <param name="stroke">Specifies if the resulting path should be outlined along the path using optional dash parameters.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void DisconnectPlugin(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of the clipping shape.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ListDatabase(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void LoadImage()
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the shading model to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="chain">Specifies the chained shading flag.</param>
        /// <param name="stroke">Specifies if the stroke alpha should be used instead of the fill alpha.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void PrintActivity(GraphicShading @object, PdfRenderingGraphicsState state, bool chain, bool stroke)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the image object to be drawn.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void TestStub(GraphicImage @object, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the image object to be drawn.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ToggleForm(GraphicImage @object, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the resource to be filled with.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void AllocateResource(GraphicPattern @object, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the pattern object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void AllocateReference(GraphicPattern @object)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="object">Specifies the graphic path of shape to be filled.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="matrix">Specifies the space transform.</param>
        /// <param name="stroke">Specifies if the stroke pattern is active instead of the fill pattern.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void EnableMemory(ExtensibleGraphicPath @object, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="control">Specifies the backdrop contents.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BatchBuildTemplate(double[] control, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void NavigateConnection(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void CloseResource(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="control">Specifies the backdrop contents.</param>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void CheckDatabase(double[] control, PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void OpenStream(PdfRenderingGraphicsState state)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="clip">Specifies the group clip.</param>
        /// <param name="display">Specifies the original group backdrop.</param>
        /// <param name="state">Contains the render state.</param>
        /// <param name="group">Specifies the group object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ProcessMenu(double[] clip, double[] display, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        /// <param name="state">Contains the render state.</param>
        /// <param name="group">Specifies the group object.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void BuildConnection(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Processes the render command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual void ReduceMenu()
        {
        }
    }
}
