/*
 * Keeps a last-in, first-out stack of StubToken entries: two factory methods build tokens,
 * HideDockingPane pushes while a size limit allows, and ReduceDisk and RegisterStub pop or peek,
 * returning null instead of throwing when the stack is empty.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
  internal class DriveContext
  {
    private Stack<StubToken> logCollection;

    internal DriveContext()
    {
      logCollection = new Stack<StubToken>();
    }

    internal int RegisterContext
    {
      get { return logCollection.Count; }
    }

    /// <summary>
    /// Same as BatchBuildIcon with the flag fixed to false.
    /// </summary>
    internal StubToken UpdateImage(int logCollection, CommandTree childUrl)
    {
      return new StubToken
      {
        BatchBuildIcon = logCollection,
        HideDockingPane = childUrl,
        ReduceDisk = false
      };
    }

    internal StubToken BatchBuildIcon(int logCollection, CommandTree childUrl, bool keywordsEnabled)
    {
      return new StubToken
      {
        BatchBuildIcon = logCollection,
        HideDockingPane = childUrl,
        ReduceDisk = keywordsEnabled
      };
    }

    /// <summary>
    /// Pushes only while the stack holds fewer than ToggleFile + 2 entries; with ToggleFile 3 the
    /// stack stops at five and a sixth push is silently dropped.
    /// </summary>
    internal void HideDockingPane(BitmapSerializer logCollection, StubToken childUrl)
    {
      if (this.logCollection.Count < logCollection.ToggleFile + 2)
      {
        this.logCollection.Push(childUrl);
      }
    }

    internal StubToken ReduceDisk()
    {
      StubToken mapClear = null;

      if (logCollection.Count > 0)
      {
        mapClear = logCollection.Pop();
      }

      return mapClear;
    }

    internal StubToken RegisterStub()
    {
      StubToken mapClear = null;

      if (logCollection.Count > 0)
      {
        mapClear = logCollection.Peek();
      }

      return mapClear;
    }
  }
}
