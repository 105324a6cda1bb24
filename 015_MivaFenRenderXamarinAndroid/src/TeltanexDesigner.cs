/*
 * Splits one page's rendering across threadCount worker threads. AttachView moves the bounds to
 * the origin, divides them into one region per thread, gives each worker its own tile renderer
 * with a clone of the graphic renderer, and starts it. ToggleDrive forwards each node to every
 * worker, and SplitPage gathers the errors the workers recorded. Worker events fill
 * completionEvents from index 1, so that array needs threadCount + 1 slots and slot 0 is not
 * written here.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{

	internal class TeltanexDesigner : PdfTileRenderer{
		private int		taskId;
		private int		threadCount;

		private BookmarkTree[]	workers;
		private ManualResetEventSlim[]	completionEvents;



		internal TeltanexDesigner( int taskId, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents) : base( 0, threadCount ){
			this.taskId = taskId;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}



		internal override void AttachView( PdfRenderingSurface surface, BoundingBox bounds, BoundingBox region, PdfStandardRectangle rectangle, PdfRendererSettings settings, int mode, double factor ){
			if ( graphicRenderer == null ){
				// A renderer is built here only when the constructor received none.
				graphicRenderer = new OptionsTable( threadCount, settings );
			}
			// Moves the box to start at 0,0 while keeping its size: X1 20 and X2 120 become 0 and
			// 100.
			bounds.X2 -= bounds.X1;
			bounds.Y2 -= bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			// With one thread the whole box is used without splitting.
			BoundingBox[] regions = threadCount > 1 ? bounds.Split( threadCount ) : new BoundingBox[]{bounds};
			workers = new BookmarkTree[threadCount];
			for ( int i = 0; i < threadCount; i++ ){
				PdfTileRenderer renderer = new PdfTileRenderer( i, threadCount, settings.EnableRenderingCache );
				// Each worker gets its own clone, so tile renderers do not share one graphic
				// renderer.
				renderer.GraphicRenderer = graphicRenderer.Clone();
				renderer.AttachView( surface, bounds, regions[i], rectangle, settings, mode, factor );
				completionEvents[i+1] = new ManualResetEventSlim( false );
				workers[i] = new BookmarkTree( renderer, taskId, settings, completionEvents[i+1] );
				workers[i].AttachView = AssistantSerializer.CopyClient( 30735 ) + i.ToString();
				workers[i].DetachProject();
			}
		}




		internal override void DetachProject(){
			for ( int i = 0; i < threadCount; i++ ){
				workers[i].CloneImage.DetachProject();
			}
		}



		internal void RemoveDrive(){
			for ( int i = 0; i < threadCount; i++ ){
				workers[i].CloneImage.GraphicRenderer.PostProcessRenderingSurface();
			}
		}



		internal override void ToggleDrive( PdfRenderNode node, PdfRendererSettings settings ){
			for ( int i = 0; i < threadCount; i++ ){
				// The node must be an ActivityContext, or the cast throws.
				workers[i].ToggleDrive( (ActivityContext)node );
			}
		}



		internal List<PdfRenderingError> SplitPage(){
			List<PdfRenderingError>	errors = new List<PdfRenderingError>();
			for ( int i = 0; i < workers.Length; i++ ){
				if ( workers[i].ResolveReference != null ){
					errors.Add( workers[i].ResolveReference );
				}
			}
			return errors;
		}
	}
}
