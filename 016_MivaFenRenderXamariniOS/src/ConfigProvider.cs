/*
 * Builds a display list for one rendering pass as a singly linked chain of PdfRenderNode objects.
 * firstColor holds the head of the chain and rootSession holds the tail, where the next node is
 * attached. A new provider starts with a single placeholder node carrying PdfRenderCommand.None,
 * so head and tail begin as the same object. Every virtual hook here does nothing, so this class
 * records no drawing operations. Subclasses override the hooks to append nodes at rootSession;
 * callers then walk the chain from CloseContext.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConfigProvider
    {
        /// <summary>
        /// Head of the chain. It is never null after construction, because both this class and
        /// DialogInfo seed it with a None node.
        /// </summary>
        protected PdfRenderNode firstColor;
        /// <summary>
        /// Tail of the chain. Appending sets rootSession.Next and then moves rootSession to the new
        /// node, so nodes stay in call order.
        /// </summary>
        protected PdfRenderNode rootSession;

        internal ConfigProvider()
        {
            // The placeholder head lets appends proceed without a null check on the first node.
            firstColor = new PdfRenderNode(PdfRenderCommand.None);
            firstColor.CTM = new PdfMatrix();
            rootSession = firstColor;

        }
        /// <summary>
        /// Assigning this property replaces only the head. rootSession keeps pointing at the
        /// previous tail, so later appends still extend the chain that ends there.
        /// </summary>
        internal PdfRenderNode CloseContext
        {
            get
            {
                return firstColor;
            }
            set
            {
                firstColor = value;
            }
        }
        /// <summary>
        /// Read-only access to the current tail. After an append it returns the node that was just
        /// added.
        /// </summary>
        internal PdfRenderNode PrintDatabase
        {
            get
            {
                return rootSession;
            }
        }

        /// <summary>
        /// From here down, each hook is an empty virtual method, so calling one on a plain
        /// ConfigProvider leaves the chain unchanged. Each hook receives the graphics state that an
        /// override reads from.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowQueue(PdfRenderingGraphicsState previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildAddin(PdfRenderingGraphicsState previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildTextFile(PdfRenderingGraphicsState previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RegisterAssembly(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, bool lastNames)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeDisk(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfFillMode lastNames, bool firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertCommand(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfFillMode lastNames, bool firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildMethod(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfFillMode lastNames, bool firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveReference(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditIcon()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachConfig(GraphicShading previousOutput, PdfRenderingGraphicsState activeLock, bool lastNames, bool firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachMenuItem(GraphicImage previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectImage(GraphicImage previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideReference(GraphicPattern previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowDatabase(GraphicPattern previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadNetwork(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfMatrix lastNames, bool firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyDevice(double[] previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanAssistant(PdfRenderingGraphicsState previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderTemplate(PdfRenderingGraphicsState previousOutput)
        {
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceAddin(double[] previousOutput, PdfRenderingGraphicsState activeLock)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClosePane(PdfRenderingGraphicsState previousOutput)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildMenuItem(double[] previousOutput, double[] activeLock, PdfRenderingGraphicsState lastNames, PdfTransparencyGroup firstColor)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveBitmap(PdfRenderingGraphicsState previousOutput, PdfTransparencyGroup activeLock)
        {
        }

        /// <summary>
        /// This is the last hook. DialogInfo uses it to append a terminating ParseComplete node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectCondition()
        {
        }
    }
}
