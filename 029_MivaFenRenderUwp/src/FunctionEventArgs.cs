/*
 * Wraps a source command stream and hands runs of its commands to a processor, then returns the
 * processor's output one command per SaveDevice call. LoadAction must set both the source and the
 * processor before use. EnableTeltanex forwards its value to the source and restarts at the fetch
 * stage. State carries between calls in stage, lastCommand and the pending point, which holds a
 * command read ahead while the previous run was still open.
 */
#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class FunctionEventArgs : BookmarkProvider
  {
    private BookmarkProvider? source;
    private PackageEventArgs? processor;
    private Stage stage;
    private int lastCommand;
    private double pendingX;
    private double pendingY;

    private enum Stage
    {
      Fetch,
      Process,
      Emit
    }

    internal FunctionEventArgs()
    {
    }

    internal void LoadAction(BookmarkProvider source, PackageEventArgs processor)
    {
      this.source = source;
      this.processor = processor;
    }

    internal override void EnableTeltanex(int value)
    {
      source!.EnableTeltanex(value);
      stage = Stage.Fetch;
    }

    internal override int SaveDevice(ref double x, ref double y)
    {
      int result = 0;

      bool step = false;

      while (!step)
      {
        switch (stage)
        {
          case Stage.Fetch:
            // Reads one command ahead into the pending point; that command starts the first run.
            lastCommand = source!.SaveDevice(ref pendingX, ref pendingY);
            stage = Stage.Process;
            break;
          case Stage.Process:
            if (PageList.CheckDatabase(lastCommand))
            {
              // stage stays at Process, so later calls keep returning 0 until EnableTeltanex
              // resets it.
              return 0;
            }
            processor!.LoadMenu();
            processor.QuoteRegistry(pendingX, pendingY, 1);
            // Commands that match none of the three tests are read and dropped.
            while (true)
            {
              result = source!.SaveDevice(ref x, ref y);
              if (PageList.CopyBitmap(result))
              {
                lastCommand = result;
                // This command begins the next run, so it is held as pending and the run ends
                // without passing it on.
                if (PageList.RebuildSymbol(result))
                {
                  pendingX = x;
                  pendingY = y;
                  break;
                }
                else
                {
                  processor.QuoteRegistry(x, y, result);
                }
              }
              else if (PageList.CheckDatabase(result))
              {
                lastCommand = 0;
                break;
              }
              else if (PageList.LoadReference(result))
              {
                processor.QuoteRegistry(x, y, result);
                break;
              }
            }
            processor.HideDockingPane(0);
            stage = Stage.Emit;
            break;
          case Stage.Emit:
            result = processor!.ViewStream(ref x, ref y);
            // The processor's output is used up, so another run is built from the source.
            if (PageList.CheckDatabase(result))
            {
              stage = Stage.Process;
            }
            else
            {
              step = true;
            }
            break;
        }
      }
      return result;
    }
  }
}
