/*
 * Keeps two render-node references and a set of drawing hooks that take graphics state, paths,
 * shadings, images, patterns and transparency groups. The constructor builds one node with
 * PdfRenderCommand.None and a new PdfMatrix as its CTM, and points both references at it.
 * Afterwards RegisterTreeNode can replace the first reference while LoadOutline keeps returning
 * the original node. Every virtual hook has an empty body here, so on this type a call does
 * nothing and a derived type decides what each one does.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.ComponentModel;

	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Graphics;

	internal class GroupCollection
	{
		/// <summary>
		/// Node read and replaced through RegisterTreeNode; it starts as the same node as
		/// childWrapper.
		/// </summary>
		protected PdfRenderNode previousCancel;

        /// <summary>
        /// Set only in the constructor and never reassigned here, so it stays the first node even
        /// after RegisterTreeNode changes previousCancel.
        /// </summary>
        protected PdfRenderNode childWrapper;

        internal GroupCollection()
		{
            previousCancel = new PdfRenderNode(PdfRenderCommand.None);
            previousCancel.CTM = new PdfMatrix();
            childWrapper = previousCancel;

        }

        internal PdfRenderNode RegisterTreeNode
        {
            get
            {
                return previousCancel;
            }
            // The setter takes any value, null included, with no check, and leaves LoadOutline
            // unchanged.
            set
            {
                previousCancel = value;
            }
        }

        internal PdfRenderNode LoadOutline
        {
            get
            {
                return childWrapper;
            }
        }

        /// <summary>
        /// EditorBrowsableState.Never hides these hooks from editor browsing, but they stay
        /// callable inside the assembly and can be overridden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildTreeNode(PdfRenderingGraphicsState state)
        {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadComponent(PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortProcess(PdfRenderingGraphicsState state)
		{ }

		/// <summary>
		/// ExitOptions, QuoteSymbol, RemoveDevice and SaveMenu receive a path with the state; the
		/// last three also take a PdfFillMode, which this base ignores.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExitOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RemoveDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SaveMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{ }

		/// <summary>
		/// CloseMemory and GenerateActivity are the only hooks with no parameters, so an override
		/// of either can work only from its own fields and the two nodes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloseMemory()
		{ }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void NavigateView(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReduceSolution(GraphicImage image, PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinContext(GraphicImage image, PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckPane(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectCondition(GraphicPattern pattern)
		{ }

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
		{ }

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeletePackage(double[] values, PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OrderAction(PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckDirectory(PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewStore(double[] values, PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolveAction(PdfRenderingGraphicsState state)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void NavigateForm(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitToolbar(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void GenerateActivity()
		{ }
	}
}
