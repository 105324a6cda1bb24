/*
 * Holds three settable values as a plain data holder: an integer, a DomainSerializer reference and
 * a flag. Each property reads and writes its backing field directly, with no checks or side
 * effects.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
  internal class BookmarkContext
  {
    private int clearPath;
    private DomainSerializer closeProject;
    private bool formatNetwork;

    public BookmarkContext()
    {
    }
    internal int ClearPath
    {
      get
      {
        return this.clearPath;
      }
      set
      {
        this.clearPath = value;
      }
    }

    internal DomainSerializer CloseProject
    {
      get
      {
        return this.closeProject;
      }
      set
      {
        this.closeProject = value;
      }
    }

    internal bool FormatNetwork
    {
      get
      {
        return this.formatNetwork;
      }
      set
      {
        this.formatNetwork = value;
      }
    }
  }
}
