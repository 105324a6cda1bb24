using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides rendering list container that encapsulates PDF document renders list.
	/// </summary>
	/// <remarks>Use rendering list to render the PDF document to graphics surface.</remarks>
	public class PdfRenderList
	{
		/// <summary>
		/// The root of the render list.
		/// </summary>
		protected PdfRenderNode root;
		/// <summary>
		/// The rotation.
		/// </summary>
		protected int rotation;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRenderList"/> class.
		/// </summary>
		public PdfRenderList()
			: this(new PdfRenderNode(PdfRenderCommand.None))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRenderList"/> class.
		/// </summary>
		/// <param name="root">Render list root node.</param>
		internal PdfRenderList(PdfRenderNode root)
		{
			// The root is stored as given; the internal constructor does not check for null.
			this.root = root;
		}

		/// <summary>
		/// Gets the root of the render list.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfRenderNode Root
		{
			get { return this.root; }
			internal set { this.root = value; }
		}

		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>The rotation.</value>
		internal int FreeDialog
		{
			// The value is stored with no checks, so any integer, including values that are not
			// multiples of 90, is kept as given.
			get { return this.rotation; }
			set { this.rotation = value; }
		}
	}
}
