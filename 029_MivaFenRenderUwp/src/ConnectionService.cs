/*
 * Runs one parse job on a background thread named "Parser". The thread calls OpenResource with
 * scale factors taken from the DPI settings and keeps any exception as a PdfRenderingError,
 * exposed through FreePane. Whether the parse succeeds or fails, it then queues a ParseComplete
 * node to the consumer and sets the shared event. SearchMenuItem starts the thread and can run
 * only once, since a second Thread.Start throws. Callers should wait on the event before reading
 * FreePane.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;

    internal class ConnectionService
    {
        // Fields

        Thread timer;
        MethodDictionary nextContainer;
        QueueSite valuesMap;
        Double captionEnabled;
        Dictionary<String, string> containerID;
        PdfRendererSettings cancelMap;
        ManualResetEventSlim windowLength;
        PdfRenderingError keywordsList;

        // Constructors

        internal ConnectionService(MethodDictionary timer, QueueSite nextContainer, Double valuesMap, PdfRendererSettings captionEnabled, Dictionary<String, string> containerID, ManualResetEventSlim cancelMap)
        {
            this.timer = new Thread(ReduceCommand);
            this.timer.Name = "Parser";
            // As a background thread, the parser does not keep the process alive on its own.
            this.timer.IsBackground = true;
            this.nextContainer = timer;
            this.valuesMap = nextContainer;
            this.captionEnabled = valuesMap;
            this.cancelMap = captionEnabled;
            this.containerID = containerID;
            this.windowLength = cancelMap;
        }

        // Properties methods

        internal PdfRenderingError FreePane
        {
            get { return keywordsList; }
        }

        // Methods

        void ReduceCommand()
        {
            try
            {
                // Converts the factor to device pixels at 72 units per inch; for example, 1.5 at
                // 96 DPI gives 2.0.
                nextContainer.OpenResource(valuesMap.CloseDatabase, valuesMap, captionEnabled * cancelMap.DpiX / 72, captionEnabled * cancelMap.DpiY / 72, cancelMap, containerID);
            }
            catch (MivaFen.Core.Exceptions.PdfException ex)
            {
                // The PDF-specific exception is caught first and reported as a generic error;
                // anything else is reported as an unhandled exception.
                keywordsList = new PdfRenderingError(nextContainer.CheckIcon, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                keywordsList = new PdfRenderingError(nextContainer.CheckIcon, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Queued after both success and failure, so consumers waiting on the queue always get
            // a stop signal.
            BookmarkInvoker complete = new BookmarkInvoker(PdfRenderCommand.ParseComplete, null, 999);
            valuesMap.CloseDatabase.QuoteIcon(complete, cancelMap);
            // The event is set last, after the error is recorded and the stop node is queued.
            windowLength.Set();
        }

        internal void SearchMenuItem()
        {
            timer.Start();
        }
    }    
}
