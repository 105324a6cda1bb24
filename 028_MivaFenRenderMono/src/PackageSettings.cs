/*
 * Runs one render pass on its own background thread. CloneProject starts the thread. Run calls
 * Register on the render args with the file table's ExitDrive, a per-axis scale, the settings and
 * the properties. It then posts a ParseComplete command, whether or not Register failed, and sets
 * the shared event. Failures are caught and kept in FormatProject rather than thrown, so a caller
 * should wait on the event before reading it.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Core.Exceptions;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class PackageSettings
    {
        #region fields
        private Thread thread;
        private AssemblyEventArgs renderArgs;
        private FileTable fileTable;
        private double zoom;
        private Dictionary<string, string> properties;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;
        #endregion

        #region methods
        internal PackageSettings(AssemblyEventArgs renderArgs, FileTable fileTable, double zoom, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(Run);
            this.thread.Name = NetworkInfo.BatchBuildEditor(28932);
            // As a background thread it does not keep the process alive on shutdown.
            this.thread.IsBackground = true;
            this.renderArgs = renderArgs;
            this.fileTable = fileTable;
            this.zoom = zoom;
            this.settings = settings;
            this.properties = properties;
            this.completedEvent = completedEvent;
        }

        internal PdfRenderingError FormatProject
        {
            get
            {
                return error;
            }
        }

        private void Run()
        {
            IconList completeCommand;

            try
            {
                // Dividing DPI by 72 gives a scale per PDF point. For example, zoom 1.5 at 96 DPI
                // gives 2.
                this.renderArgs.Register(fileTable.ExitDrive, fileTable, zoom * settings.DpiX / 72, zoom * settings.DpiY / 72, settings, properties);
            }
            catch (PdfException e)
            {
                // PdfException maps to GenericError and any other exception to UnhandledException.
                // Both keep the exception message.
                error = new PdfRenderingError(this.renderArgs.ViewAddin, PdfRenderingErrorType.GenericError, e.Message);
            }
            catch (System.Exception e)
            {
                error = new PdfRenderingError(this.renderArgs.ViewAddin, PdfRenderingErrorType.UnhandledException, e.Message);
            }

            // Reached after success or failure, so whatever reads ExitDrive always receives this
            // end marker.
            completeCommand = new IconList(PdfRenderCommand.ParseComplete, null, 999);
            fileTable.ExitDrive.CloneProject(completeCommand, settings);
            // Set last, so error is already stored when a waiting thread wakes.
            completedEvent.Set();
        }

        internal void CloneProject()
        {
            // Thread.Start throws if called twice, so each instance runs at most one pass.
            thread.Start();
        }
        #endregion
    }
}
