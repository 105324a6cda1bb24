/*
 * Defines a base for a sink of drawing operations: every hook is an empty virtual method that
 * takes the graphics state and the item to draw, so calling any of them on a plain GroupService
 * does nothing. Overriding classes turn each call into a render node. The only state is a current
 * node and a first node. The constructor creates a single node with command None and a new matrix,
 * and stores it in both fields, so they start out as the same object.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.Errors;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Subclasses override only the hooks they need, and any hook left alone stays a silent no-op.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	class GroupService
	{
		/// <summary>
		/// This is the node that the next hook call fills in. Subclasses may reuse this one object
		/// or replace it, and the NavigateServer setter lets a caller swap it from outside.
		/// </summary>
		protected PdfRenderNode currentNode;
		/// <summary>
		/// Set once in the constructor and never reassigned here, so it keeps pointing at the
		/// initial node even after currentNode is replaced.
		/// </summary>
		protected PdfRenderNode firstNode;

		internal GroupService()
		{
			// The matrix is created up front because the overrides in NetworkHelper copy into it
			// in place through UpdateFrom rather than assigning a new one.
			currentNode = new PdfRenderNode(PdfRenderCommand.None);
			currentNode.CTM = new PdfMatrix();
			firstNode = currentNode;
		}

		/// <summary>
		/// Reads and writes currentNode directly with no checks. A node assigned here becomes the
		/// one that the next hook call in a subclass fills in.
		/// </summary>
		internal PdfRenderNode NavigateServer
		{
			get
			{
				return currentNode;
			}
			set
			{
				currentNode = value;
			}
		}

		/// <summary>
		/// Returns firstNode, which is the same object as NavigateServer only until currentNode is
		/// replaced.
		/// </summary>
		internal PdfRenderNode ConnectStore
		{
			get
			{
				return firstNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterMethod(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void Delete(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RebuildTextFile(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool buffered)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void GenerateComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool buffered)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EditControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool buffered)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SplitConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool buffered)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ListView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RebuildPackage()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void PublishFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool clip, bool stroke)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void FindStub(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SortServer(GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolveStore(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ToggleReference(GraphicPattern pattern)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DeployNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void JoinFile(double[] backdrop, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AttachDevice(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ExitSolution(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void HideCondition(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SavePath(PdfRenderingGraphicsState state)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CleanStore(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void EnablePackage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UnregisterPath()
		{
		}

	}
}
