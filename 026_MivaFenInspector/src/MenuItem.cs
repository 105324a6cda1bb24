/*
 * Public data record of doubles, integer counters, flags and three double arrays, hidden from
 * editor completion by EditorBrowsable(Never). Its copy constructor gives the copy arrays that are
 * independent of the source. The ImageFactory and ViewDesigner members are assigned as they are,
 * without cloning.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
  public class MenuItem
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double logID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ImageFactory firstContainer;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ViewDesigner nodeInstance;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double valuesID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double windowList;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double[] idCache;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double[] lineEnabled;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int variableLength;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int lastFilter;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool logMap;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double[] rootAddress;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double lineLength;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool cancelEnabled;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int valuesSet;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double filterCollection;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double logCache;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double uriCount;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public MenuItem()
    {
      // idCache and lineEnabled are allocated here with sizes from
      // ConfigSetDomainLoader.ReplaceFile, while rootAddress stays null until a caller assigns it.
      this.idCache = new double[ConfigSetDomainLoader.ReplaceFile(42189)];
      this.lineEnabled = new double[ConfigSetDomainLoader.ReplaceFile(42193)];
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public MenuItem(MenuItem logID)
    {
      this.logID = logID.logID;
      this.firstContainer = logID.firstContainer;
      this.nodeInstance = logID.nodeInstance;
      this.valuesID = logID.valuesID;
      this.windowList = logID.windowList;
      // The source arrays must not be null and must hold at least the copied length, or Array.Copy
      // throws. After the copy, changes to one object's arrays do not affect the other's.
      this.idCache = new double[ConfigSetDomainLoader.ReplaceFile(42197)];
      Array.Copy((Array) logID.idCache, (Array) this.idCache, ConfigSetDomainLoader.ReplaceFile(42201));
      this.lineEnabled = new double[ConfigSetDomainLoader.ReplaceFile(42205)];
      Array.Copy((Array) logID.lineEnabled, (Array) this.lineEnabled, ConfigSetDomainLoader.ReplaceFile(42209));
      this.variableLength = logID.variableLength;
      this.lastFilter = logID.lastFilter;
      this.logMap = logID.logMap;
      // A null rootAddress stays null in the copy. Otherwise the new array takes the source
      // array's own length, so an array of any size is copied in full.
      if (logID.rootAddress != null)
      {
        this.rootAddress = new double[logID.rootAddress.Length];
        Array.Copy((Array) logID.rootAddress, (Array) this.rootAddress, this.rootAddress.Length);
      }
      this.lineLength = logID.lineLength;
      this.cancelEnabled = logID.cancelEnabled;
      this.valuesSet = logID.valuesSet;
      this.filterCollection = logID.filterCollection;
      this.logCache = logID.logCache;
      this.uriCount = logID.uriCount;
    }
  }
}
