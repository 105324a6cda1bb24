/*
 * Holds the single render node that subclass hooks refill, and declares those hooks as empty
 * virtual methods, one per drawing operation. The constructor creates the node with command None
 * and a new matrix, and points lastWrapper at the same instance. A subclass such as ComponentQueue
 * overrides the hooks it supports. Any hook left alone does nothing when called, so a caller can
 * invoke any hook without checking which ones a subclass implements.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class XmlFileList
	{
		/// <summary>
		/// The shared node that each hook refills; the constructor makes sure it is non-null before
		/// any hook runs.
		/// </summary>
		protected PdfRenderNode lastRenderNode ;
		/// <summary>
		/// Set to the same instance as lastRenderNode and never reassigned in this class, so the
		/// two differ only if a subclass points lastRenderNode at another object.
		/// </summary>
		protected PdfRenderNode lastWrapper;

		internal XmlFileList()
		{
			lastRenderNode = new PdfRenderNode(PdfRenderCommand.None);
			// Giving the node a matrix up front lets the first hook call CTM.UpdateFrom without
			// finding a null CTM.
			lastRenderNode.CTM = new PdfMatrix();

			lastWrapper = lastRenderNode;
		}

		/// <summary>
		/// Returns the node most recently filled by a hook.
		/// </summary>
		internal PdfRenderNode ReplaceXmlFile
		{
			get { return lastRenderNode; }
		}
		/// <summary>
		/// Returns the node captured at construction.
		/// </summary>
		internal PdfRenderNode ReduceSymbol
		{
			get { return lastWrapper; }
		}

		/// <summary>
		/// Every hook body is empty, so on this base type a call neither builds nor queues a node.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void CheckQueue(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void InsertProject(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void DeploySymbol(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void FindToolbox(GraphicPath path, PdfRenderingGraphicsState state, bool isRgb) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void SplitDatabase(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool inClipping) { }
		/// <summary>
		/// UpdatePage has the same parameters as FindPath, but ComponentQueue overrides only
		/// FindPath, so UpdatePage does nothing there.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void UpdatePage(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool toggleClip) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void FindPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool toggleClip) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void RegisterDatabase(GraphicPath path, PdfRenderingGraphicsState state) { }
		/// <summary>
		/// JoinClient, ChangeComponent and LoadSolution are not overridden in ComponentQueue
		/// either, so for that subclass they stay no-ops.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void JoinClient() { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void ExitFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool beneathMask, bool useStroke) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void BatchBuildCondition(GraphicImage image, PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void RemoveStub(GraphicImage image, PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void SavePackage(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void JoinEmulator(GraphicPattern pattern) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void ProcessConfig(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void SplitSolution(double[] backdrop, PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void ToggleSelection(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void CloseStub(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void ChangeComponent(double[] backdrop, PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void LoadSolution(PdfRenderingGraphicsState state) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void NavigateMemory(double[] group, double[] backdrop, PdfRenderingGraphicsState state, PdfTransparencyGroup definition) { }
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		virtual internal void SelectWindow(PdfRenderingGraphicsState state, PdfTransparencyGroup definition) { }
	}
}
