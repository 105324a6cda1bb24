/*
 * Holds a singly linked chain of PdfRenderNode objects and declares one callback per drawing
 * operation. Every callback here is an empty virtual, so this class on its own appends nothing.
 * The chain starts at a None-command head with a default matrix, and subclasses extend it by
 * linking new nodes after the tail. UncheckDialog exposes the head and SelectTextFile the current
 * tail.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
	class ConditionCollection
	{
		/// <summary>
		/// Head of the chain; its None node carries no drawing and anchors the list.
		/// </summary>
		protected PdfRenderNode parentUserData;
		/// <summary>
		/// Tail of the chain, which is the node the next append links after; it equals the head
		/// until something is appended.
		/// </summary>
		protected PdfRenderNode pathID;

		internal ConditionCollection()
		{
			parentUserData = new PdfRenderNode(PdfRenderCommand.None);
			parentUserData.CTM = new PdfMatrix();
			pathID = parentUserData;
		}

		/// <summary>
		/// Reading gives the head; assigning replaces only the head and leaves the tail as it was,
		/// so later appends still follow the old tail.
		/// </summary>
		internal PdfRenderNode UncheckDialog
		{
			get { return parentUserData; }
			set { parentUserData = value; }
		}

		/// <summary>
		/// The last node appended so far, or the head when nothing has been appended.
		/// </summary>
		internal PdfRenderNode SelectTextFile
		{
			get { return pathID; }
		}
		/// <summary>
		/// Each callback below does nothing here, and subclasses override the ones they record.
		/// PrintRegistry, RemovePackage, CleanLine and UncheckSolution have no override in
		/// ComponentSite and stay no-ops there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PublishSymbol(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterSymbol(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ClearMenuItem(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OrderDatabase(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, Boolean firstId) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindAspect(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfFillMode firstId, Boolean categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintRegistry(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfFillMode firstId, Boolean categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolvePartition(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfFillMode firstId, Boolean categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FreeAction(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RemovePackage() { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void QuoteOptions(GraphicShading previousWindow, PdfRenderingGraphicsState childManager, Boolean firstId, Boolean categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RebuildBookmark(GraphicImage previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildForm(GraphicImage previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloneTreeNode(GraphicPattern previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortOptions(GraphicPattern previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditAssistant(ExtensibleGraphicPath previousWindow, PdfRenderingGraphicsState childManager, PdfMatrix firstId, Boolean categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateDatabase(Double[] previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void LoadProcess(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditPane(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanLine(Double[] previousWindow, PdfRenderingGraphicsState childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckSolution(PdfRenderingGraphicsState previousWindow) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinServer(Double[] previousWindow, Double[] childManager, PdfRenderingGraphicsState firstId, PdfTransparencyGroup categoryToken) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExtractOutline(PdfRenderingGraphicsState previousWindow, PdfTransparencyGroup childManager) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectResource() { }
	}
}
