/*
 * Stores two long values and a long array behind plain get/set properties with no checks; the
 * array setter keeps the caller's reference, so later changes to that array show through
 * FormatNetwork.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  internal class AssistantSite
  {
    private long firstValue;
    private long secondValue;
    private long[] values;
 
    public AssistantSite()
    {
    }

    internal long ClearPath
    {
      get
      {
        return firstValue;
      }
      set
      {
        firstValue = value;
      }
    }

    internal long CloseProject
    {
      get
      {
        return secondValue;
      }
      set
      {
        secondValue = value;
      }
    }

    internal long[] FormatNetwork
    {
      get
      {
        return values;
      }
      set
      {
        values = value;
      }
    }
  }

}
