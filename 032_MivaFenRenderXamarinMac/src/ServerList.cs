/*
 * Base class for drawing-callback receivers. It owns the render node that subclasses refill and
 * send, and keeps a second reference to the node created at construction. Every callback is an
 * empty virtual, so a subclass acts only on the calls it overrides. In ImageLoader,
 * UnregisterOptions, OpenTreeNode, ReplaceBitmap and SavePane stay no-ops.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ServerList
	{
		/// <summary>
		/// The working node that subclasses overwrite on each callback; it can be replaced through
		/// OpenPane or by a subclass.
		/// </summary>
		protected PdfRenderNode Node;
		/// <summary>
		/// Keeps pointing at the node built in the constructor even after Node is replaced. Until
		/// then both fields share one object, so edits to Node also show through SearchDatabase.
		/// </summary>
		protected PdfRenderNode defaultNode;
		
		internal ServerList()
		{
			Node = new PdfRenderNode(PdfRenderCommand.None);
			// Subclasses call Node.CTM.UpdateFrom, so the node needs a matrix before the first
			// callback.
			Node.CTM = new PdfMatrix();
			
			defaultNode = Node;
		}

		/// <summary>
		/// Reading and writing here changes which node later callbacks fill and send.
		/// </summary>
		internal PdfRenderNode OpenPane
		{
			get { return Node; }
			set { Node = value; }
		}

		internal PdfRenderNode SearchDatabase { get { return defaultNode; } }
		
		internal virtual void BuildAspect(PdfRenderingGraphicsState state){}
		internal virtual void CheckVector(PdfRenderingGraphicsState state){}
		internal virtual void NavigateGroup(PdfRenderingGraphicsState state){}
		internal virtual void FindPane(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isStrokePattern){}
		internal virtual void RebuildSolution(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isFillPattern){}
		internal virtual void UnregisterOptions(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isFillPattern){}
		internal virtual void DisableComponent(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isFillPattern){}
		internal virtual void InsertXmlFile(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state){}
		internal virtual void OpenTreeNode(){}
		internal virtual void PrintXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool doFillBBox, bool isStrokePattern){}
		internal virtual void ClearBookmark(GraphicImage graphicImage, PdfRenderingGraphicsState state){}
		internal virtual void OrderProcess(GraphicImage graphicImage, PdfRenderingGraphicsState state){}
		internal virtual void CheckDomain(GraphicPattern pattern, PdfRenderingGraphicsState state){}
		internal virtual void ClearMenu(GraphicPattern pattern){}
		internal virtual void AddStub(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix ctm, bool isStrokePattern){}
		internal virtual void UncheckEmulator(Double[] bbox, PdfRenderingGraphicsState state){}
		internal virtual void DetachQueue(PdfRenderingGraphicsState state){}
		internal virtual void ExtractFile(PdfRenderingGraphicsState state){}
		internal virtual void ReplaceBitmap(Double[] ctm, PdfRenderingGraphicsState state){}
		internal virtual void SavePane(PdfRenderingGraphicsState state){}
		internal virtual void ReduceSymbol(Double[] ctm, Double[] bbox, PdfRenderingGraphicsState saveState, PdfTransparencyGroup transparencyGroup){}
		internal virtual void UnregisterAddin(PdfRenderingGraphicsState restoreState, PdfTransparencyGroup transparencyGroup){}
		internal virtual void DeleteQueue(){}
	}
}
