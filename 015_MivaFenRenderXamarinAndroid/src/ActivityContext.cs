/*
 * A render node that carries a countdown; each DisconnectPage call decrements it atomically, and
 * only the call that brings it to exactly zero hands the node back to its pool.
 */
using System.Threading;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
internal class ActivityContext : PdfRenderNode{
	private ProjectDictionary	pool;
	private int	referenceCount;
	
	
	internal ActivityContext( PdfRenderCommand command, ProjectDictionary pool, int referenceCount ) : base( command ){
		this.pool = pool;
		this.referenceCount = referenceCount;
	}




	internal int ChangeAssistant{
		get{
			return referenceCount;	
		}
		set{
			referenceCount = value;	
		}
	}
	
	internal void DisconnectPage(){
		if ( Interlocked.Decrement( ref referenceCount ) == 0 ){
			pool.DisconnectPage( this );
		}
	}
}

}
