/*
 * Links identifiers to structure elements by keeping a lookup of element objects next to a
 * MethodSerializer that holds the identifier entries written to the document. The indexer setter
 * updates both together, while the getter reads only the lookup.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.LogicalStructure
{
  public class PdfIdMap
  {
    private Dictionary<string, PdfStructureElement> _elementsById;
    private MethodSerializer _idsDict;

    public PdfIdMap()
    {
      this._idsDict = new MethodSerializer();
      this._elementsById = new Dictionary<string, PdfStructureElement>();
    }

    internal PdfIdMap(PdfCosDictionary idsDictionary)
    {
      this._idsDict = new MethodSerializer(idsDictionary);
      this._elementsById = new Dictionary<string, PdfStructureElement>();
    }

    internal PdfCosObject EnableClient => this._idsDict.UnregisterClient;

    public PdfStructureElement this[string identifier]
    {
      get
      {
        if (identifier == null)
          throw new ArgumentNullException("identifier cannot be null.");
        PdfStructureElement structureElement = (PdfStructureElement) null;
        // Built from a loaded dictionary, the lookup starts empty, so an identifier present only
        // in that dictionary reads as null until it is assigned here.
        if (this._elementsById.ContainsKey(identifier))
          structureElement = this._elementsById[identifier];
        return structureElement;
      }
      set
      {
        if (identifier == null)
          throw new ArgumentNullException("identifier cannot be null.");
        // Assigning null removes the identifier from both the lookup and the serializer.
        if (value != null)
        {
          this._elementsById[identifier] = value;
          this._idsDict.EnableClient(identifier, value.CosDictionary);
        }
        else
        {
          this._elementsById.Remove(identifier);
          this._idsDict.ToggleView(identifier);
        }
      }
    }
  }
}
