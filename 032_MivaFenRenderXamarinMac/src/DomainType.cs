/*
 * Runs one parse pass on a background thread that DisconnectCommand starts. BuildActivity feeds
 * the document stream into the resource scope's CheckAssistant. It then always sends a
 * ParseComplete node and sets the shared reset event. Failures are kept as a PdfRenderingError,
 * exposed through ProcessLine, and not thrown. The error is written before the event is set, so a
 * caller that waits on the event sees the final value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {

    internal class DomainType {
        private Thread thread;
        private DomainStream stream;
        private ResourceScope manager;
        private Double scaleFactor;
        private Dictionary<String, String> parameters;
        private PdfRendererSettings settings;
        private ManualResetEventSlim resetEvent;
        private PdfRenderingError renderingError;

        internal DomainType(DomainStream stream, ResourceScope manager, Double scaleFactor, PdfRendererSettings settings, Dictionary<String, String> parameters, ManualResetEventSlim resetEvent) {
            this.thread = new Thread(this.BuildActivity);
            this.thread.Name = "RenderThread";
            this.thread.IsBackground = true;
            this.stream = stream;
            this.manager = manager;
            this.scaleFactor = scaleFactor;
            this.settings = settings;
            this.parameters = parameters;
            this.resetEvent = resetEvent;
        }

        internal PdfRenderingError ProcessLine {
            get {
                return this.renderingError;
            }
        }
        
        private void BuildActivity() {
            try {
                // The scale for each axis is scaleFactor times the DPI over 72 PDF units per inch;
                // for example, scaleFactor 1.5 at 96 DPI gives 1.5 * 96 / 72 = 2.0.
                this.stream.BatchBuildTemplate(this.manager.CheckAssistant, this.manager, this.scaleFactor * settings.DpiX / 72.0, this.scaleFactor * settings.DpiY / 72.0, this.settings, this.parameters);
            } catch (PdfException exception) {
                this.renderingError = new PdfRenderingError(this.stream.EnableMemory, PdfRenderingErrorType.GenericError, exception.Message);
            } catch (Exception exception) {
                this.renderingError = new PdfRenderingError(this.stream.EnableMemory, PdfRenderingErrorType.UnhandledException, exception.Message);
            }

            // This node is sent on success and on failure. PageEditor.ListDatabase breaks on
            // ParseComplete before it joins the node, so the null FileToken and the 999 count are
            // not used there.
            MenuLoader renderNode = new MenuLoader(PdfRenderCommand.ParseComplete, null, 999);
            this.manager.CheckAssistant.DisconnectPlugin(renderNode, this.settings);
            this.resetEvent.Set();
        }

        internal void DisconnectCommand() {
            this.thread.Start();
        }
    }
}
