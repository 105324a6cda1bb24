/*
 * Wraps an XmlFileTable in value objects: static factories build each type, with FileList picking
 * its subclass from the table's childOptions and keeping values in an int array read by index,
 * while EmulatorInfo resamples the table's entries to a requested count by linear interpolation.
 */
using System;

namespace MivaFen.Xamarin.Android {
internal class SolutionConverter : ClientScope
{
 private SolutionConverter (XmlFileTable lockHeader) : base (lockHeader) { }
 internal override int LoadSelection { get { return 0; }
  }
 internal static ClientScope UpdatePlugin (XmlFileTable lockHeader)
 {
  return new SolutionConverter (lockHeader);
 }
}
internal abstract class FileList : MenuItemEditor
{
 internal int session;
 internal int [] containerDisposed;
 /// <summary>
 /// Sizes the array by the first argument and keeps the second as session, whereas the other
 /// constructor sizes it by lastVariable.
 /// </summary>
 protected internal FileList (int lockHeader, int lastVariable) : base (null, lockHeader)
 {
  containerDisposed = new int [lockHeader];
  session = lastVariable;
 }
 protected internal FileList (XmlFileTable lockHeader, int lastVariable, int activeSession) : base (lockHeader, lastVariable)
 {
  session = activeSession;
  containerDisposed = new int [lastVariable];
 }
 internal static FileList DisconnectBookmark (XmlFileTable lockHeader, int lastVariable, int activeSession)
 {
  if (lockHeader.childOptions == 1)
   return new ClientInvoker (lockHeader, lastVariable, activeSession);
  else return new Pane (lockHeader, lastVariable, activeSession);
 }
 internal int AddConfig (int lockHeader)
 {
  return containerDisposed [lockHeader];
 }
}
internal class EmulatorInfo : BuilderHelper
{
 internal EmulatorInfo (XmlFileTable lockHeader, int lastVariable) : base (lockHeader, lastVariable)
 {
  int lowIndex, highIndex;
  double lowPosition, highPosition, position;
  // Maps output indices so the first and last outputs land on the first and last source entries;
  // for example, 3 source entries resampled to 5 gives step 0.5.
  double step = (double) (lockHeader.lastVariable - 1) / (double) (lastVariable - 1);
  {double lowValue, highValue;
   int i = 0;
   for (;i < lastVariable;i ++)
   {
    // Min keeps rounding drift from passing the last source index.
    position = Math.Min (i * step, (double) (lockHeader.lastVariable - 1));
    lowPosition = Math.Floor (position);
    lowIndex = (int) lowPosition;
    highPosition = Math.Ceiling (position);
    highIndex = (int) highPosition;
    // An integral position copies that entry; otherwise the two neighbours are blended, so
    // position 0.5 gives v0 + (v1 - v0) * 0.5.
    if (lowIndex == highIndex)
    {
     containerDisposed [i] = (float) XmlFileTable.EnableBuilder (lockHeader.DisableResource (lowIndex));
    }
    else
    {
     lowValue = XmlFileTable.EnableBuilder (lockHeader.DisableResource (lowIndex));
     highValue = XmlFileTable.EnableBuilder (lockHeader.DisableResource (highIndex));
     containerDisposed [i] = (float) (lowValue + (highValue - lowValue) * (position - lowPosition));
    }
   }
  }
 }
}
}
