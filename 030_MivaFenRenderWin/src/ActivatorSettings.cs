/*
 * Renders one page on a dedicated background thread and signals a shared event when it is done.
 * The constructor only prepares the thread; UncheckConnection starts it, and CloseTextFile runs on
 * it. CloseTextFile asks the parser to process the page at a DPI-derived scale and records a
 * caught exception as a PdfRenderingError. It then pushes a ParseComplete node to the page's
 * OpenBookmark and sets completedEvent. Callers wait on that event before reading EnableEmulator.
 */
namespace MivaFen.Render.Win {
internal class ActivatorSettings {
	private System.Threading.Thread workerThread;
	private AssemblySerializer parser;
	private ProjectHelper page;
	private double zoom;
	private System.Collections.Generic.Dictionary<string, string> options;
	private MivaFen.Rendering.PdfRendererSettings settings;
	private System.Threading.ManualResetEventSlim completedEvent;
	private MivaFen.Rendering.PdfRenderingError renderingError;

	internal ActivatorSettings(AssemblySerializer parser,
		ProjectHelper page,
		double zoom,
		MivaFen.Rendering.PdfRendererSettings settings,
		System.Collections.Generic.Dictionary<string, string> options,
		System.Threading.ManualResetEventSlim completedEvent) {
		workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(CloseTextFile));
		workerThread.Name = AssemblyResolver.DeleteControl(29901);
		// Background, so a render still running does not keep the process alive when it exits.
		workerThread.IsBackground = true;
		this.parser = parser;
		this.page = page;
		this.zoom = zoom;
		this.settings = settings;
		this.options = options;
		this.completedEvent = completedEvent;
	}

	/// <summary>
	/// Null unless the worker caught an exception; it is written on the worker thread, so read it
	/// only after completedEvent is set.
	/// </summary>
	internal MivaFen.Rendering.PdfRenderingError EnableEmulator {
		get { return renderingError; }
	}

	private void CloseTextFile() {
		VectorLayout command;

		try {
			// The scale is zoom times DPI over 72 points per inch: zoom 1.5 at DpiX 96 gives 1.5 *
			// 96 / 72 = 2.0.
			parser.ReduceCondition(page.OpenBookmark,
				page,
				zoom * settings.DpiX / 72.0,
				zoom * settings.DpiY / 72.0,
				settings, options);
		} catch ( MivaFen.Core.Exceptions.PdfException ex ) {
			renderingError = new MivaFen.Rendering.PdfRenderingError(parser.UpdateTreeNode,
				MivaFen.Rendering.PdfRenderingErrorType.GenericError,
				ex.Message);
		} catch ( System.Exception unhandledException ) {
			renderingError = new MivaFen.Rendering.PdfRenderingError(parser.UpdateTreeNode,
				MivaFen.Rendering.PdfRenderingErrorType.UnhandledException,
				unhandledException.Message);
		}

		// Reached after success or after either catch, so the consumer of OpenBookmark receives
		// the end marker even when parsing failed.
		command = new VectorLayout(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999);

		page.OpenBookmark.CloseTextFile(command, settings);

		// Set reset event.
		completedEvent.Set ( );
	}

	/// <summary>
	/// Starts the worker; a Thread can be started only once, so a second call throws.
	/// </summary>
	internal void UncheckConnection() {
		// Activate thread.
		workerThread.Start ( );
	}
}
}
