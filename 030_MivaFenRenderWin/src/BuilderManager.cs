/*
 * Serves as a base for render handlers. It keeps a root render node and a second reference that
 * starts as that same node, and it exposes virtual hooks for graphics-state changes, paths,
 * images, shadings, patterns and transparency groups. Every hook here has an empty body, so
 * subclasses override the ones they act on. The root can be replaced through its property, while
 * the second reference keeps the node the constructor built.
 */
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Collections;
using MivaFen.Core.FileStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using System.Drawing.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Colors;
using MivaFen.Rendering.Core;
using System.ComponentModel;


namespace MivaFen.Render.Win
{
		internal class BuilderManager
		{
			/// <summary>
			/// Current root render node. ViewDockingPane can replace it, so it may stop being the
			/// same node as keywordsInitialized.
			/// </summary>
			protected PdfRenderNode uriCollection;
			/// <summary>
			/// Set only in the constructor, to the initial root. Nothing in this class reassigns
			/// it.
			/// </summary>
			protected PdfRenderNode keywordsInitialized;

			internal BuilderManager()
			{
				// The root is built with PdfRenderCommand.None and is given a newly constructed
				// PdfMatrix as its CTM, so its transform is never null at the start.
				uriCollection = new PdfRenderNode (PdfRenderCommand.None);
				uriCollection.CTM = new PdfMatrix ();

				// Both fields point at the same node at first. DeleteStore returns the current
				// root until ViewDockingPane is assigned a different node.
				keywordsInitialized = uriCollection;
			}

			internal PdfRenderNode ViewDockingPane
			{
				get { return uriCollection; }
				// Assigning here changes only uriCollection. DeleteStore keeps returning the
				// constructor's node, so the two properties differ after any other node is
				// assigned.
				set { uriCollection = value; }
			}

			internal PdfRenderNode DeleteStore
			{
				get { return keywordsInitialized; }
			}

			/// <summary>
			/// Each virtual hook below has an empty body and is hidden from editor browsing. A call
			/// on an instance that does not override it does nothing.
			/// </summary>
			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void DeployClient (PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void JoinAspect (PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void EnableLine (PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void CheckBookmark (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void RemoveDeployment (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void SortClient (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void LoadComponent (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void LoadAssembly (ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void InsertStream ()
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void JoinDevice (GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void BatchBuildForm (GraphicImage image, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void ExitDirectory (GraphicImage image, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void ConnectCondition (GraphicPattern pattern, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void DeployEditor (GraphicPattern pattern)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void GenerateNetwork (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void QuoteBookmark (double[] values, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void RemoveActivator (PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void RegisterMenu (PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void CloseNode (double[] values, PdfRenderingGraphicsState state)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void ReplaceDrive (PdfRenderingGraphicsState state)
			{
			}

			/// <summary>
			/// This hook also ignores both value arrays and the transparency group unless a
			/// subclass overrides it.
			/// </summary>
			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void Build (double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void PublishAssistant (PdfRenderingGraphicsState state, PdfTransparencyGroup group)
			{
			}

			[EditorBrowsable (EditorBrowsableState.Never)]
			internal virtual void ChangeStub ()
			{
			}
		}
	}
