/*
 * Maps class names to attribute objects in a dictionary, either new or one loaded from the
 * document. Each method normalizes a name the same way: trim it, prefix a slash when it is
 * missing, then pass it through TeltanexQueue.HideRegistry, and the result becomes the dictionary
 * key. A class can map to a single attribute dictionary or to the object an attribute collection
 * exposes.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
  public class PdfAttributeClassMap
  {
    private PdfCosDictionary _mapDictionary;

    public PdfAttributeClassMap() => this._mapDictionary = (PdfCosDictionary) new PdfCosDictionaryContainer();

    internal PdfAttributeClassMap(PdfCosDictionary mapDictionary) => this._mapDictionary = mapDictionary;

    public PdfCosDictionary CosDictionary => this._mapDictionary;

    public void CreateMapping(string name, PdfStructureElementAttribute attribute)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof (name));
      if (attribute == null)
        throw new ArgumentNullException(nameof (attribute));
      string str = name.Trim();
      if (!str.StartsWith("/"))
        str = "/" + str;
      string s = TeltanexQueue.HideRegistry(str, true);
      // Assigning to an existing key replaces the earlier mapping, so mapping " Heading" and then
      // "/Heading" both end up on the key /Heading.
      this._mapDictionary[s] = (PdfCosObject) attribute.CosDictionary;
    }

    public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof (name));
      if (attributes == null)
        throw new ArgumentNullException("attribute");
      string str = name.Trim();
      if (!str.StartsWith("/"))
        str = "/" + str;
      string s = TeltanexQueue.HideRegistry(str, true);
      this._mapDictionary[s] = (PdfCosObject) attributes.UnregisterClient;
    }

    public void RemoveMapping(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof (name));
      string str = name.Trim();
      if (!str.StartsWith("/"))
        str = "/" + str;
      string s = TeltanexQueue.HideRegistry(str, true);
      this._mapDictionary.SaveConfig(s);
    }

    public string[] GetNames()
    {
      string[] keys = this._mapDictionary.Keys;
      // The first character of each key, the slash added on write, is dropped, so a key /Heading
      // is returned as Heading.
      for (int index = 0; index < keys.Length; ++index)
        keys[index] = keys[index].Substring(1);
      return keys;
    }
  }
}
