/*
 * Maps structure types to other names in a dictionary whose keys carry a leading slash. The setter
 * stores the mapped name as a name object and the getter turns it back into plain text, so a value
 * written through the indexer can be read back through it.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
  public class PdfRoleMap
  {
    private PdfCosDictionary _roleMapDictionary;

    public PdfRoleMap() => this._roleMapDictionary = (PdfCosDictionary) new PdfCosDictionaryContainer();

    internal PdfRoleMap(PdfCosDictionary roleMapDictionary) => this._roleMapDictionary = roleMapDictionary;

    internal PdfCosDictionary UnregisterClient => this._roleMapDictionary;

    public string this[string structureType]
    {
      get
      {
        if (structureType == null)
          throw new ArgumentNullException("structureType cannot be null.");
        // The lookup key gets a leading slash only when it lacks one, as in the setter.
        string key = this._roleMapDictionary.JoinForm(structureType.StartsWith("/") ? structureType : "/" + structureType, null);
        // The leading slash is removed and the rest is passed through
        // TeltanexQueue.RebuildActivity; a missing key returns null.
        if (key != null)
          key = TeltanexQueue.RebuildActivity(key.Substring(1));
        return key;
      }
      set
      {
        if (structureType == null)
          throw new ArgumentNullException("structureType cannot be null.");
        if (!structureType.StartsWith("/"))
          structureType = "/" + structureType;
        string str1 = "/";
        bool flag = false;
        // A value that already starts with a slash gets no prefix and passes true to HideRegistry;
        // for example, P is stored as a slash plus HideRegistry(P, false).
        if (value != null && value.StartsWith("/"))
        {
          str1 = "";
          flag = true;
        }
        if (value != null)
          this._roleMapDictionary[structureType] = (PdfCosObject) new PdfCosName(str1 + TeltanexQueue.HideRegistry(value, flag));
        else
          this._roleMapDictionary[structureType] = (PdfCosObject) null;
      }
    }

    public string[] Keys
    {
      get
      {
        string[] keys = this._roleMapDictionary.Keys;
        for (int index = 0; index < keys.Length; ++index)
          keys[index] = keys[index].Substring(1);
        return keys;
      }
    }
  }
}
