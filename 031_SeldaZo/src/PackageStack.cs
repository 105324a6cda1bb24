/*
 * Parses a document on a background thread. JoinGroup starts the thread, and NavigateSelection
 * feeds commands into the renderer's queue at the settings' DPI. Failures are caught into error,
 * readable through TestGroup. completedEvent is set at the end in every case.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using System.Collections.Generic;

namespace SeldaZo
{
  internal class PackageStack
  {
    private Thread thread;
    private AssemblyStream parser;
    private PaneInvoker renderer;
    private double scale;
    private Dictionary<string, string> properties;
    private PdfRendererSettings settings;
    private ManualResetEventSlim completedEvent;
    private PdfRenderingError error;

    internal PackageStack(AssemblyStream parser, PaneInvoker renderer, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim completedEvent)
    {
      thread = new Thread(NavigateSelection);
      thread.Name = DeviceHelper.DisconnectOutline(31723);
      // Background, so an unfinished parse does not keep the process alive.
      thread.IsBackground = true;
      this.parser = parser;
      this.renderer = renderer;
      this.scale = scale;
      this.settings = settings;
      this.properties = properties;
      this.completedEvent = completedEvent;
    }

    internal PdfRenderingError TestGroup => error;

    private void NavigateSelection()
    {
      GroupSettings endNode;
      try
      {
        // Scale is multiplied by DPI / 72 per axis: scale 1 at 144 DPI gives a factor of 2.
        parser.SplitResource(renderer.PublishControl, renderer, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, properties);
      }
      catch (MivaFen.Core.Exceptions.PdfException exception)
      {
        error = new PdfRenderingError(parser.IncreaseNode, PdfRenderingErrorType.GenericError, exception.Message);
      }
      catch (Exception exception)
      {
        error = new PdfRenderingError(parser.IncreaseNode, PdfRenderingErrorType.UnhandledException, exception.Message);
      }

      // Posted whether or not parsing failed, so the consumer always receives the end marker; it
      // has no pool behind it.
      endNode = new GroupSettings(PdfRenderCommand.ParseComplete, null, 999);
      renderer.PublishControl.GenerateRegistry(endNode, settings);
      // Signalled last, after error and the end node are in place, so a waiter sees both.
      completedEvent.Set();
    }

    internal void JoinGroup()
    {
      thread.Start();
    }
  }
}
