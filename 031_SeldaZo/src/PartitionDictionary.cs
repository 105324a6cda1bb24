/*
 * Runs a background worker thread that takes PartitionTree items from a concurrent queue and
 * renders each with a PdfTileRenderer and its settings. CheckServer can add items from any thread,
 * but the thread starts only on AttachSolution. The worker stops at a ParseComplete item or at the
 * first exception, whose details are kept for SaveDomain. In both cases it sets the supplied
 * event.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
  internal class PartitionDictionary
  {
    private int activeVersion;

    private MivaFen.Rendering.PdfTileRenderer currentUri;

    private MivaFen.Rendering.PdfRendererSettings valuesLength;

    private System.Threading.Thread rootLine;

    private ConcurrentQueue<PartitionTree> addressDisposed;

    private ManualResetEventSlim childKeywords;

    private MivaFen.Rendering.PdfRenderingError uriLength;

    internal PartitionDictionary(MivaFen.Rendering.PdfTileRenderer activeVersion, int currentUri, MivaFen.Rendering.PdfRendererSettings valuesLength, ManualResetEventSlim rootLine) {
      this.currentUri = activeVersion;
      this.activeVersion = currentUri;
      this.valuesLength = valuesLength;
      this.rootLine = new System.Threading.Thread(new System.Threading.ThreadStart(this.ExitStore));
      this.rootLine.IsBackground = true;
      this.addressDisposed = new ConcurrentQueue<PartitionTree>();
      this.childKeywords = rootLine;
      this.uriLength = null;
    }

    internal MivaFen.Rendering.PdfTileRenderer TestSelection {
      get {
        return this.currentUri;
      }
    }

    internal MivaFen.Rendering.PdfRenderingError SaveDomain {
      get {
        return this.uriLength;
      }
    }

    internal string ExtractControl {
      get {
        return this.rootLine.Name;
      }
      set {
        this.rootLine.Name = value;
      }
    }

    internal void AttachSolution() {
      this.rootLine.Start();
    }

    internal void CheckServer(PartitionTree activeVersion) {
      this.addressDisposed.Enqueue(activeVersion);
    }

    internal void ExitStore() {
      // The loop polls the queue without blocking, so an empty queue just repeats the attempt.
      // Items queued after ParseComplete are left unprocessed.
      for (;;) {
        PartitionTree needle;
        if (this.addressDisposed.TryDequeue(out needle)) {
          if (needle.Command == MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete) {
            break;
          }
          try {
            this.currentUri.ExitStore(needle, this.valuesLength);
          } catch (System.Exception e) {
            // The message combines formatted text, the managed thread id and the full exception
            // text. The error stays null while no item fails.
            this.uriLength = new MivaFen.Rendering.PdfRenderingError(this.activeVersion, MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, string.Format(DockingPaneInfo.EnableVector(31549), System.Threading.Thread.CurrentThread.ManagedThreadId) + e.ToString());
            break;
          }
          // Runs only after a successful render, and never for the ParseComplete item.
          needle.LoadDeployment();
        }
      }
      this.childKeywords.Set();
    }
  }
}
