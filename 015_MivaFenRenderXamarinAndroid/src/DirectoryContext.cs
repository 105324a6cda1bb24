/*
 * Runs one parse pass on its own background thread. DetachProject starts the thread, and Render
 * calls the parser with the scale converted to device pixels. An exception is stored as a
 * PdfRenderingError instead of being thrown. After either outcome, a ParseComplete node is passed
 * to the context's renderer and the shared event is set, so a waiting caller can then read
 * ResolveReference, which stays null on success.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using MivaFen.Rendering;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.Android
{

	internal class DirectoryContext{
		private Thread	thread;
		private OptionsDictionary	parser;
		private DatabaseContext context;
		private double	scale;
		private Dictionary<string, string>	options;
		private PdfRendererSettings	settings;
		private ManualResetEventSlim	completedEvent;
		private PdfRenderingError	error;



		internal DirectoryContext( OptionsDictionary parser, DatabaseContext context, double scale, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent){
			thread = new Thread( new ThreadStart( Render ) );
			thread.Name = AssistantSerializer.CopyClient( 30754 );
			// A background thread does not keep the process alive on its own.
			thread.IsBackground = true;
			this.parser = parser;
			this.context = context;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}




		internal PdfRenderingError ResolveReference{
			get{
				return error;
			}
		}




		private void Render(){
			try{
				// Scale times DPI over 72 converts PDF points to pixels: scale 1 at 144 DPI gives
				// 2 pixels per point.
				parser.OrderXmlFile( context.ExitPane, context, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, options );
			} catch ( PdfException pex ){
				// PdfException is caught first, so it is reported as GenericError; every other
				// exception is reported as UnhandledException.
				error = new PdfRenderingError( parser.UpdateToolbar, PdfRenderingErrorType.GenericError, pex.Message);
			} catch ( Exception ex ){
				error = new PdfRenderingError( parser.UpdateToolbar, PdfRenderingErrorType.UnhandledException, ex.Message );
			}
			// Reached after success and after any caught error alike, so the completion node and
			// the event go out either way.
			ActivityContext	rc = new ActivityContext( MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999 );
			context.ExitPane.ToggleDrive( rc, settings );
			completedEvent.Set();
		}



		internal void DetachProject(){
			thread.Start();
		}
	}
}
