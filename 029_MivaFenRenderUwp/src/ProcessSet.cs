/*
 * Base for render targets that keeps a chain of render nodes and offers a set of virtual drawing
 * hooks. The constructor makes one sentinel node with command None and a fresh matrix, and points
 * both the current node and the head at it. JoinGroup then moves the current node, while
 * SplitToolbox keeps returning the head. Every hook has an empty body, so a subclass overrides
 * only the operations it handles and any other call does nothing.
 */
using System;
using System.ComponentModel;
using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	class ProcessSet
	{
		/// <summary>
		/// Current node of the chain. It starts as the sentinel and changes only through JoinGroup
		/// or a subclass.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode pathMap;
		/// <summary>
		/// Head of the chain. Nothing in this class reassigns it after the constructor, so it stays
		/// the sentinel unless a subclass changes it.
		/// </summary>
		protected MivaFen.Rendering.Core.PdfRenderNode handlerList;

		internal ProcessSet()
		{
			pathMap = new PdfRenderNode(PdfRenderCommand.None);
			pathMap.CTM = new MivaFen.Graphics.PdfMatrix();
			handlerList = pathMap;
		}

		internal MivaFen.Rendering.Core.PdfRenderNode JoinGroup
		{
			get
			{
				return pathMap;
			}
			set
			{
				// No null check: after null is set, JoinGroup returns null until another node is
				// assigned.
				pathMap = value;
			}
		}

		internal MivaFen.Rendering.Core.PdfRenderNode SplitToolbox
		{
			get { return handlerList; }
		}

		/// <summary>
		/// EditorBrowsable Never only hides these hooks from code completion. It does not limit who
		/// can call or override them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RebuildResource(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceAspect(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadRegistry(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Boolean flag) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisableToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flag) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowBitmap() { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void Unregister(GraphicShading shading, PdfRenderingGraphicsState state, Boolean flag1, Boolean flag2) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExitTextFile(GraphicImage image, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintDrive(GraphicImage image, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CopyStream(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectGroup(GraphicPattern pattern) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, Boolean flag) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideControl(Double[] values, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditSelection(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowStub(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OpenProcess(Double[] values, PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintIcon(PdfRenderingGraphicsState state) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateToolbox(Double[] firstValues, Double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanSolution(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
		/// <summary>
		/// Like every hook above, the base body is empty, so a call that is not overridden returns
		/// at once with no effect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceAddin() { }
	}
}
