/*
 * Holds the head and tail of a PdfRenderNode list and declares one virtual callback per drawing or
 * state event, each empty here. A plain instance therefore accepts every call and records nothing,
 * and its list stays a lone None node. Subclasses such as AspectProvider append by setting
 * propStoreHeader.Next and then advancing propStoreHeader, which keeps the tail on the last node.
 * Callbacks a subclass does not override keep the empty behavior, as ResolveDirectory,
 * DetachDialog, LoadDevice and CloneStub do in AspectProvider.
 */
using MivaFen.Rendering.Core;
using ComponentModel = System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BuilderInvoker
    {
        /// <summary>
        /// First node of the list; appends never move it, so walking Next from here visits every
        /// recorded node in call order.
        /// </summary>
        protected PdfRenderNode handlerCollection;
        /// <summary>
        /// Last node of the list, where the next append attaches; it equals the head until
        /// something is appended.
        /// </summary>
        protected PdfRenderNode propStoreHeader;

        /// <summary>
        /// Starts the list with a None node given a parameterless PdfMatrix as its CTM, so head and
        /// tail are the same node until the first append.
        /// </summary>
        internal BuilderInvoker()
        {
            this.handlerCollection = new PdfRenderNode(PdfRenderCommand.None);
            this.handlerCollection.CTM = new PdfMatrix();
            this.propStoreHeader = this.handlerCollection;
        }

        /// <summary>
        /// Setting this replaces only the head; the tail is not moved, so later appends still
        /// attach to the old tail rather than to the end of the new chain.
        /// </summary>
        internal PdfRenderNode OrderVector
        {
            get
            {
                return this.handlerCollection;
            }
            set
            {
                this.handlerCollection = value;
            }
        }

        /// <summary>
        /// Returns the most recently appended node, or the head sentinel if nothing has been
        /// appended yet.
        /// </summary>
        internal PdfRenderNode SelectTextFile
        {
            get
            {
                return this.propStoreHeader;
            }
        }

        /// <summary>
        /// This and every callback below do nothing in the base class, so a call that a subclass
        /// does not override leaves the list unchanged.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void AddIcon(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void InsertMenu(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void ToggleToolbox(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DisableTemplate(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, bool namesCount)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void FreeDomain(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfFillMode namesCount, bool handlerCollection)
        {
        }

        /// <summary>
        /// AspectProvider does not override this, so on that builder the call records no node.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void ResolveDirectory(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfFillMode namesCount, bool handlerCollection)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void CleanTemplate(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfFillMode namesCount, bool handlerCollection)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void PublishBitmap(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        /// <summary>
        /// Takes no arguments; AspectProvider does not override it, so on that builder the call
        /// records no node.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DetachDialog()
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void SortDevice(GraphicShading keywordsAvailable, PdfRenderingGraphicsState lastUserData, bool namesCount, bool handlerCollection)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void FormatBookmark(GraphicImage keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void ClearTextFile(GraphicImage keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DeployIcon(GraphicPattern keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void EnableXmlFile(GraphicPattern keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void FindQueue(ExtensibleGraphicPath keywordsAvailable, PdfRenderingGraphicsState lastUserData, PdfMatrix namesCount, bool handlerCollection)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DisposeTextFile(double[] keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DetachTemplate(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void UpdateIcon(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        /// <summary>
        /// AspectProvider does not override this, so the double array and state passed here are not
        /// recorded by that builder.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void LoadDevice(double[] keywordsAvailable, PdfRenderingGraphicsState lastUserData)
        {
        }

        /// <summary>
        /// Left empty in AspectProvider as well, so the state passed here is not recorded by that
        /// builder.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void CloneStub(PdfRenderingGraphicsState keywordsAvailable)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void DeleteXmlFile(double[] keywordsAvailable, double[] lastUserData, PdfRenderingGraphicsState namesCount, PdfTransparencyGroup handlerCollection)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void HideReference(PdfRenderingGraphicsState keywordsAvailable, PdfTransparencyGroup lastUserData)
        {
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Advanced)]
        internal virtual void AttachStub()
        {
        }
    }
}
