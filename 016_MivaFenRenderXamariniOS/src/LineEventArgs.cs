/*
 * Holds a list of PdfRenderNode objects through m_head and m_tail, starting from a node whose
 * command is None and whose CTM is a new PdfMatrix. It declares render hooks for paths, text,
 * shading, images, patterns, forms, masks and transparency groups, all of them empty in this
 * class.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineEventArgs
	{
		protected PdfRenderNode m_head;
		protected PdfRenderNode m_tail;

		internal LineEventArgs()
		{
			// Head and tail start as the same node, so a new instance already holds one node and
			// Tail is usable at once.
			PdfRenderNode x = new PdfRenderNode(PdfRenderCommand.None);
			x.CTM = new PdfMatrix();
			m_tail = m_head = x;
		}

		internal PdfRenderNode Head
		{
			get { return m_head; }
			// Setting Head does not move Tail; only code with access to the protected m_tail, such
			// as a subclass, can change it.
			set { m_head = value; }
		}

		internal PdfRenderNode Tail
		{
			get { return m_tail; }
		}

		/// <summary>
		/// EditorBrowsable(Never) only hides these members from editor completion; they remain
		/// callable and overridable, and each base body does nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void HatchingRender(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void StandardModeRender(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void ArcRender(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void BSplineRender(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void DrawRender(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool NRZI)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void FillOddEvenRender(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool NRZI)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void FillPathRender(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool NRZI)
		{
		}

		/// <summary>
		/// BeginTextRender and EndTextRender, like the form, mask and group pairs below, are
		/// separate empty hooks, and any state kept between them must live in a subclass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void BeginTextRender(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void EndTextRender()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void ProcessPolygonRender(GraphicShading shading, PdfRenderingGraphicsState state, bool x, bool y)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void ColoredRender(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void MaskedRender(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void PatternColoredRender(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void ImageMaskRender(GraphicPattern pattern)
		{
		}

		/// <summary>
		/// DrawGraphicPath is the only hook here that takes a PdfMatrix; the form and mask hooks
		/// take a raw double array instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void DrawGraphicPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool fill)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void AddFormRender(double[] matrix, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void EndFormRender(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void BeginGroupRender(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void BeginMaskRender(double[] matrix, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void EndMaskRender(PdfRenderingGraphicsState state)
		{
		}

		/// <summary>
		/// Besides the matrix, this takes a bounds array and a PdfTransparencyGroup; EndGroupRender
		/// takes a PdfTransparencyGroup as well.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void BeginGroupFormRender(double[] matrix, double[] bounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void EndGroupRender(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		virtual internal void FillRuleRender()
		{
		}
	}
}
