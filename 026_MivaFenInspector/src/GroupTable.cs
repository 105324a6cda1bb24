/*
 * Keeps an ordered list of XmlFileConverter entries that changes only near its end. CloneDialog
 * appends, ReplaceFile overwrites, and UnregisterDirectory removes entries, using ClearFile
 * between two entries to decide when to drop one or when to stop.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class GroupTable
  {
    internal List<XmlFileConverter> logID;

    internal GroupTable()
    {
      this.logID = new List<XmlFileConverter>();
    }

    internal void CloneDialog(XmlFileConverter logID)
    {
      // Count is read before the append, so the ClearFile check compares entries already in the
      // list and never the new argument.
      int index = this.logID.Count;
      if (index > ConfigSetDomainLoader.ReplaceFile(41652))
      {
        if ((this.logID[index - ConfigSetDomainLoader.ReplaceFile(41656)].ClearFile(this.logID[index - ConfigSetDomainLoader.ReplaceFile(41660)]) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(41664))
          this.logID.RemoveAt(index - ConfigSetDomainLoader.ReplaceFile(41668));
      }
      this.logID.Add(logID);
    }

    internal void ReplaceFile(XmlFileConverter logID)
    {
      if (this.logID.Count > ConfigSetDomainLoader.ReplaceFile(41672))
        this.logID[this.logID.Count - ConfigSetDomainLoader.ReplaceFile(41676)] = logID;
      else
        this.logID.Add(logID);
    }

    internal void UnregisterDirectory(bool logID)
    {
      int count1;
      // index and count1 both start at Count and drop by one on each pass, in step with the single
      // RemoveAt, so index keeps tracking the current Count.
      for (int index = count1 = this.logID.Count; count1 > ConfigSetDomainLoader.ReplaceFile(41700); --index)
      {
        if (this.logID[index - ConfigSetDomainLoader.ReplaceFile(41680)].ClearFile(this.logID[index - ConfigSetDomainLoader.ReplaceFile(41684)]))
          break;
        XmlFileConverter xmlFileConverter = this.logID[index - ConfigSetDomainLoader.ReplaceFile(41688)];
        this.logID.RemoveAt(index - ConfigSetDomainLoader.ReplaceFile(41692));
        int count2 = this.logID.Count;
        this.logID[count2 - ConfigSetDomainLoader.ReplaceFile(41696)] = xmlFileConverter;
        count1 = this.logID.Count;
      }
      if (!logID)
        return;
      int count3;
      // This trimming runs only when the argument is true. It stops at the first tail entry whose
      // ClearFile against the fixed-position entry returns true.
      while ((count3 = this.logID.Count) > ConfigSetDomainLoader.ReplaceFile(41716))
      {
        if (this.logID[count3 - ConfigSetDomainLoader.ReplaceFile(41704)].ClearFile(this.logID[ConfigSetDomainLoader.ReplaceFile(41708)]))
          break;
        this.logID.RemoveAt(count3 - ConfigSetDomainLoader.ReplaceFile(41712));
      }
    }
  }
}
