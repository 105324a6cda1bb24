/*
 * Serves as the base receiver for drawing operations: it keeps a current render node and a first
 * node, and declares virtual hooks for paths, fills, shading, images, patterns, dash arrays,
 * transparency groups and graphics-state updates. Every hook has an empty body here, so calling
 * one on this class draws and records nothing; a subclass overrides the ones it handles. Both node
 * fields start as one shared root node.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class TreeNodeInfo
	{
		/// <summary>
		/// Current node, readable and replaceable through CleanSymbol.
		/// </summary>
		protected PdfRenderNode addressList;
		/// <summary>
		/// First node; within this class only the constructor assigns it, so AddResource keeps
		/// returning the root even after CleanSymbol is replaced.
		/// </summary>
		protected PdfRenderNode nameInstance;

		internal TreeNodeInfo()
		{
			// The root node carries no command and starts with a fresh PdfMatrix as its transform.
			addressList = new PdfRenderNode(PdfRenderCommand.None);
			addressList.CTM = new PdfMatrix();
			// Both fields refer to the same object at first, so changes to the root through either
			// are seen through both.
			nameInstance = addressList;
		}

		internal PdfRenderNode CleanSymbol
		{
			get { return addressList; }
			set { addressList = value; }
		}

		internal PdfRenderNode AddResource
		{
			get { return nameInstance; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterStub(PdfRenderingGraphicsState logCollection)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddIcon(PdfRenderingGraphicsState logCollection)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildEmulator(PdfRenderingGraphicsState logCollection)
		{
		}

		/// <summary>
		/// Path hooks receive the path and the state at call time; the flag's meaning is left to
		/// the override.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditFunction(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl, bool keywordsEnabled)
		{
		}

		/// <summary>
		/// This and the next two path hooks also take a fill mode, passed through unchanged to any
		/// override.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideDeployment(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl, PdfFillMode keywordsEnabled, bool addressList)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewSelection(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl, PdfFillMode keywordsEnabled, bool addressList)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ViewPartition(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl, PdfFillMode keywordsEnabled, bool addressList)
		{
		}

		/// <summary>
		/// Takes a path and state with no fill mode; empty by default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteMemory(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestDrive()
		{
		}

		/// <summary>
		/// Shading hook with two flags; empty by default, so shading is skipped unless overridden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeleteFile(GraphicShading logCollection, PdfRenderingGraphicsState childUrl, bool keywordsEnabled, bool addressList)
		{
		}

		/// <summary>
		/// Both image hooks receive the image and current state; neither draws anything unless a
		/// subclass overrides it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnableOptions(GraphicImage logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OpenFunction(GraphicImage logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		/// <summary>
		/// Pattern hooks, one taking the current state and one taking the pattern alone; both empty
		/// here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectIcon(GraphicPattern logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BuildToolbox(GraphicPattern logCollection)
		{
		}

		/// <summary>
		/// Receives a path together with a separate matrix and a flag; the base ignores all of
		/// them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceSolution(ExtensibleGraphicPath logCollection, PdfRenderingGraphicsState childUrl, PdfMatrix keywordsEnabled, bool addressList)
		{
		}

		/// <summary>
		/// Hooks taking double arrays leave the arrays untouched in this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinReference(double[] logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListCommand(PdfRenderingGraphicsState logCollection)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowPackage(PdfRenderingGraphicsState logCollection)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleFile(double[] logCollection, PdfRenderingGraphicsState childUrl)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectSelection(PdfRenderingGraphicsState logCollection)
		{
		}

		/// <summary>
		/// Takes two double arrays, the state and a transparency group; empty, so groups are not
		/// composited unless overridden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ProcessStream(double[] logCollection, double[] childUrl, PdfRenderingGraphicsState keywordsEnabled, PdfTransparencyGroup addressList)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceMenu(PdfRenderingGraphicsState logCollection, PdfTransparencyGroup childUrl)
		{
		}

		/// <summary>
		/// Parameterless hook; like TestDrive it does nothing here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PrintProject()
		{
		}
	}
}
