/*
 * Plain storage for rendering: the context carries a byte work buffer, parsing and rendering
 * graphic paths, and caller data. The list keeps one root node and an integer.
 */
namespace MivaFen.Rendering
{
	public class PdfRendererContext
	{
		public PdfRendererContext()
		{
		}

		public byte[] RenderListWorkbuffer { get; set; }

		public Rendering.Core.ExtensibleGraphicPath ParsingGraphicPath { get; set; }

		public Rendering.Core.ExtensibleGraphicPath RenderingGraphicPath { get; set; }

		public object Data { get; set; }
	}

	public class PdfRenderList
	{
		// root node
		protected Rendering.Core.PdfRenderNode root;
		protected int rotation;
		public PdfRenderList() : this(new Rendering.Core.PdfRenderNode(Rendering.Core.PdfRenderCommand.None))
		{
		}
		
		/// <summary>
		/// Lets internal code supply an already built root instead of the default None node.
		/// </summary>
		internal PdfRenderList(Rendering.Core.PdfRenderNode root)
		{
			this.root = root;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Rendering.Core.PdfRenderNode Root
		{
			get { return root; }
			internal set { root = value; }
		}

		/// <summary>
		/// Internal get and set over the protected rotation field, zero until assigned.
		/// </summary>
		internal int Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}
	}
}
