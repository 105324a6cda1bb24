/*
 * Holds a pair of doubles, readable and writable through ReplaceReference and CopyEmulator.
 */
namespace MivaFen.Render.Win
{
  internal class SymbolScope
  {
    private double sessionHandle;
    private double messageUnsubscribed;

    /// <summary>
    /// The parameterless constructor leaves both values at 0.
    /// </summary>
    internal SymbolScope()
    {
    }

    /// <summary>
    /// Stores handle and unsubscribed as given, without checks.
    /// </summary>
    internal SymbolScope(double handle, double unsubscribed)
    {
      this.sessionHandle = handle;
      this.messageUnsubscribed = unsubscribed;
    }

    internal double ReplaceReference
    {
      get
      {
        return this.sessionHandle;
      }

      set
      {
        this.sessionHandle = value;
      }
    }

    internal double CopyEmulator
    {
      get
      {
        return this.messageUnsubscribed;
      }

      set
      {
        this.messageUnsubscribed = value;
      }
    }
  }
}
