/*
 * A thread-safe pool of ActivityContext nodes, seeded with one ready node. ChangeAssistant takes a
 * pooled node or builds a new one, resets its countdown to the pool's count and sets the command.
 * A node comes back through DisconnectPage once its countdown reaches zero.
 */
using System.Collections.Concurrent;

using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
internal class ProjectDictionary{
	private int	referenceCount;
	private ConcurrentQueue<ActivityContext>	pool;



	internal ProjectDictionary( int referenceCount ){
		pool = new ConcurrentQueue<ActivityContext>();
		this.referenceCount = referenceCount;
		ActivityContext	rc = new ActivityContext( PdfRenderCommand.None, this, referenceCount );
		rc.CTM = new PdfMatrix();
		rc.StrokeCtx = new StrokeContext();
		pool.Enqueue( rc );
	}
	
	internal ActivityContext ChangeAssistant( PdfRenderCommand command ){
		ActivityContext rc;
		if ( pool.TryDequeue( out rc ) ){
			// A reused node keeps its CTM and StrokeCtx; only the countdown and the command are
			// reset.
			rc.ChangeAssistant = referenceCount;
		} else {
			rc = new ActivityContext( command, this, referenceCount );
			rc.CTM = new PdfMatrix();
		}
		rc.Command = command;
		switch ( command ){
			case PdfRenderCommand.StrokePath:
			case PdfRenderCommand.FillAndStrokePath:
			case PdfRenderCommand.ClipStrokePath:
				// Only stroke commands get a StrokeContext here, so a node built fresh in this
				// method has none until a stroke command takes it.
				if ( rc.StrokeCtx == null ){
					rc.StrokeCtx = new StrokeContext();
				}
				break;
		}
		return rc;
	}



	internal void DisconnectPage( ActivityContext context ){
		this.pool.Enqueue( context );
	}

}

}
