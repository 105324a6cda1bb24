using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Provides data for the BeforeContentDraw and AfterContentDraw events.
	/// </summary>
	public class PdfFlowContentDrawEventArgs : EventArgs
	{
		private PdfPage page;
		private PdfFlowContent content;
		private PdfVisualRectangle contentBounds;
		private PdfVisualRectangle contentInnerBounds;
		private PdfVisualRectangle contentOuterBounds;

		/// <summary>
		/// Bounds are left unset here. OnBeforeContentDraw and OnAfterContentDraw fill all three
		/// before any handler runs.
		/// </summary>
		internal PdfFlowContentDrawEventArgs(PdfPage page, PdfFlowContent content)
		{
			this.page = page;
			this.content = content;
		}

		/// <summary>
		/// Gets page on which flow content will be drawn.
		/// </summary>
		public PdfPage Page
		{
			get { return page; }
		}

		/// <summary>
		/// Gets flow content that will be drawn.
		/// </summary>
		public PdfFlowContent Content
		{
			get { return content; }
		}

		/// <summary>
		/// Gets bounds for drawn flow content including borders, padding and margins.
		/// </summary>
		public PdfVisualRectangle ContentBounds
		{
			// Filled from contentBounds[0].
			get { return contentBounds; }
			internal set { contentBounds = value; }
		}

		/// <summary>
		/// Gets bounds for drawn flow content without borders, but with padding and margins.
		/// </summary>
		public PdfVisualRectangle ContentInnerBounds
		{
			// Filled from contentBounds[1].
			get { return contentInnerBounds; }
			internal set { contentInnerBounds = value; }
		}

		/// <summary>
		/// Gets bounds for drawn flow content without borders, padding but including margins.
		/// </summary>
		public PdfVisualRectangle ContentOuterBounds
		{
			// Filled from contentBounds[2].
			get { return contentOuterBounds; }
			internal set { contentOuterBounds = value; }
		}
	}
}
