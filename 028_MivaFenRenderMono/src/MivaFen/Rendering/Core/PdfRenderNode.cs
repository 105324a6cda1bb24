using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Diagnostics;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// One drawing command in a singly linked chain, carrying the graphics state it is drawn with
	/// and its bounds in LLX, LLY, URX, URY.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerDisplay("{Command}")]
	public class PdfRenderNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderCommand Command;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object DisplayItem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix CTM;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfColorSpace ColorSpace;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Color;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Alpha;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPattern Pattern;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public StrokeContext StrokeCtx;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfBlendMode BlendMode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicSoftMask SoftMask;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint Flags;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double LLX;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double LLY;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double URX;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double URY;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public volatile PdfRenderNode Next;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderNode(PdfRenderCommand command)
		{
			this.Command = command;
			this.Flags = 0;
			// The bounds start at plus or minus 999999, a box wide enough to count as unbounded
			// until real bounds are set.
			this.LLX = -999999;
			this.LLY = -999999;
			this.URX = 999999;
			this.URY = 999999;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderNode (PdfRenderNode source)
		{
			// Copies the fields one by one, so Color, CTM, Pattern and the other reference fields
			// are shared with the source, not cloned. Next is not copied, so the copy starts
			// unlinked.
			this.Command = source.Command;
			this.DisplayItem = source.DisplayItem;
			this.CTM = source.CTM;
			this.ColorSpace = source.ColorSpace;
			this.Color = source.Color;
			this.Alpha = source.Alpha;
			this.Pattern = source.Pattern;
			this.StrokeCtx = source.StrokeCtx;
			this.BlendMode = source.BlendMode;
			this.SoftMask = source.SoftMask;
			this.Flags = source.Flags;
			this.LLX = source.LLX;
			this.LLY = source.LLY;
			this.URX = source.URX;
			this.URY = source.URY;
		}

		/// <summary>
		/// Provides the way to iterate entities in the linked list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PdfRenderNodeProvider
		{
			/// <summary>
			/// Creates a new instance of <see cref="PdfRenderNodeProvider"/> class.
			/// </summary>
			public PdfRenderNodeProvider ()
			{
			}
			
			/// <summary>
			/// Returns next entity in the linked list. <see langword="null"/> if the node is the last one.
			/// </summary>
			/// <param name="node">Node from which the next one is required.</param>
			/// <returns>Returns next entity in the linked list. <see langword="null"/> if the node is the last one.</returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual PdfRenderNode GetNextNode (PdfRenderNode node)
			{
				// Returns null at the end of the list.
				return node.Next;
			}
		}

		/// <summary>
		/// Provides the way to iterate entities in the linked list. The viewer implementation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PdfRenderNodeViewerProvider : PdfRenderNodeProvider
		{
			/// <summary>
			/// Creates a new instance of <see cref="PdfRenderNodeViewerProvider"/> class.
			/// </summary>
			public PdfRenderNodeViewerProvider ()
			{
			}
			
			/// <summary>
			/// Returns next entity in the linked list. Blocks on waiting if node is not available yet.
			/// </summary>
			/// <param name="node">Node from which the next one is required.</param>
			/// <returns>Returns next entity in the linked list.</returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override PdfRenderNode GetNextNode (PdfRenderNode node)
			{
				// Busy-waits with no sleep or yield until another thread links the next node, so
				// this call never returns null and never returns if the list is never extended.
				// The volatile Next field is what lets this loop see the producer's write.
				while (node.Next == null)
				{
				}

				return node.Next;
			}

		}
	}
}
