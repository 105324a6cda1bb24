/*
 * Wraps a PDF structure tree root dictionary, either creating a new one or loading the kid
 * elements, parent tree, ID tree, role map and class map from an existing one. Property setters
 * write each change straight back into the root dictionary, so the wrapper and the COS data stay
 * in step. MapObjectReference records images, form XObjects and annotations against structure
 * elements. BuildParentTree then gives each mapped object a StructParent key and walks every page
 * and nested form XObject to fill the parent tree. Keys come from ParentTreeNextKey and the next
 * free key is written back at the end.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.LogicalStructure;

/// <summary>
/// Represents PDF file structure tree object.
/// </summary>
public class PdfStructureTree
{
	/// <summary>
	/// Intializes new instance of the PdfStructureTree class.
	/// </summary>
	public PdfStructureTree()
	{
		// A new root starts with next key 0 and an empty parent tree whose dictionary is linked
		// under ParentTree.
		cosDictionary = new PdfCosDictionaryContainer();
		cosDictionary[PdfNames.Type] = PdfNames.StructTreeRoot;
		cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);
		parentTree = new OutlineOptions();
		cosDictionary[PdfNames.ParentTree] = parentTree.NavigateProcess;
		objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();
	}

	/// <summary>
	/// The document argument is used only to resolve the loaded elements; the Document property is
	/// not set here.
	/// </summary>
	internal PdfStructureTree(PdfCosDictionary cosDictionary, PdfFixedDocument document)
	{
		this.cosDictionary = cosDictionary;
		this.objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();

		//k 
		var _k = cosDictionary[PdfNames.K];

		// A missing K leaves structureElements null.
		if (_k != null)
		{
			// Maps each COS object to its wrapper while elements are loaded, and is cleared once
			// loading is done.
			var _contents = new Dictionary<PdfCosObject, IPdfStructureElementContent>();
			// K holds either one element dictionary or an array of them, and the wrapper type
			// follows that choice.
			if (_k is PdfCosDictionary)
			{
				structureElements = new PdfStructureElement((PdfCosDictionary)_k);
				_contents[(PdfCosDictionary)_k] = (IPdfStructureElementContent)(PdfStructureElement)structureElements;
				((PdfStructureElement)structureElements).ChangeResource(document, _contents);
			}
			else if (_k is PdfCosArray)
			{
				structureElements = new PdfStructureElementCollection((PdfCosArray)_k, document, _contents);
			}
			_contents.Clear();
		}

		//parent tree
		var _parentTree = cosDictionary[PdfNames.ParentTree] as PdfCosDictionary;
		// If an entry is missing or is not a dictionary, its field stays null.
		if (_parentTree != null)
		{
			parentTree = new OutlineOptions(_parentTree);
		}

		//id tree
		var _idTree = cosDictionary[PdfNames.IDTree] as PdfCosDictionary;
		if (_idTree != null)
		{
			identifierMap = new PdfIdMap(_idTree);
		}

		//role map
		var _roleMap = cosDictionary[PdfNames.RoleMap] as PdfCosDictionary;
		if (_roleMap != null)
		{
			roleMap = new PdfRoleMap(_roleMap);
		}

		//class map
		var _classMap = cosDictionary[PdfNames.ClassMap] as PdfCosDictionary;
		if (_classMap != null)
		{
			attributeClassMap = new PdfAttributeClassMap(_classMap);
		}
	}

	internal PdfCosDictionary CosDictionary => cosDictionary;
	internal PdfFixedDocument Document
	{
		get => document;
		set => document = value;
	}

	/// <summary>
	/// Gets structure elements.
	/// </summary>
	public IPdfStructureElement StructureElements
	{
		get => structureElements;
		// Each element's PrintControl points at the root dictionary. For a collection,
		// ParentObject is also set so that items inserted later get the same PrintControl. Null
		// removes K; any other IPdfStructureElement type is stored without changing K.
		set
		{
			structureElements = value;
			if (structureElements != null)
			{
				if (value is PdfStructureElement)
				{
					cosDictionary[PdfNames.K] = ((PdfStructureElement)value).CosDictionary;
					((PdfStructureElement)value).PrintControl = cosDictionary;
				}
				else if (value is PdfStructureElementCollection)
				{
					var _container = ((PdfStructureElementCollection)value);
					cosDictionary[PdfNames.K] = _container.CosArray;
					_container.ParentObject = cosDictionary;

					for (var i = 0; i < _container.Count; i++)
					{
						_container[i].PrintControl = cosDictionary;
					}
				}
			}
			else
			{
				cosDictionary[PdfNames.K] = null;
			}
		}
	}

	/// <summary>
	/// Gets or sets unique identifier map to structure elements.
	/// </summary>
	public PdfIdMap IdentifierMap
	{
		get => identifierMap;
		set
		{
			identifierMap = value;
			cosDictionary[PdfNames.IDTree] = identifierMap == null ? null : identifierMap.DisconnectForm;
		}
	}

	internal OutlineOptions ParentTree => parentTree;
	internal int ParentTreeNextKey
	{
		// Falls back to 0 when the key is absent.
		get => cosDictionary.ListActivator(PdfNames.ParentTreeNextKey, 0);
		set => cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
	}

	/// <summary>
	/// Gets or sets role map.
	/// </summary>
	public PdfRoleMap RoleMap
	{
		get => roleMap;
		set
		{
			roleMap = value;
			cosDictionary[PdfNames.RoleMap] = roleMap == null ? null : roleMap.NavigateProcess;
		}
	}

	/// <summary>
	/// Gets or sets class map.
	/// </summary>
	public PdfAttributeClassMap AttributeClassMap
	{
		get => attributeClassMap;
		set
		{
			attributeClassMap = value;
			cosDictionary[PdfNames.ClassMap] = attributeClassMap != null ? attributeClassMap.CosDictionary : null;
		}
	}

	/// <summary>
	/// Maps image to structure element.
	/// </summary>
	/// <param name="image">Image to map to structure element.</param>
	/// <param name="structureElement">Structure element to map the image to.</param>
	public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
	{
		// Keyed by the object's COS dictionary, so mapping the same object again replaces its
		// earlier element.
		objectReferences[image.CosDictionary] = structureElement;
	}

	/// <summary>
	/// Maps form xobject to structure element.
	/// </summary>
	/// <param name="formXObject">Form xobject to map to structure element.</param>
	/// <param name="structureElement">Structure element to map the xobject to.</param>
	public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
	{
		objectReferences[formXObject.CosDictionary] = structureElement;
	}

	/// <summary>
	/// Maps annotation to structure element.
	/// </summary>
	/// <param name="annotation">Annotation to map to structure element.</param>
	/// <param name="structureElement">Structure element to map the annotation to.</param>
	public void MapObjectReference(Annotations.PdfAnnotation annotation, PdfStructureElement structureElement)
	{
		objectReferences[annotation.CosDictionary] = structureElement;
	}

	/// <summary>
	/// Needs Document to be set, because the pages are read from it. Example: with next key 5 and
	/// two mapped objects, those get 5 and 6; a page that lacks StructParents then gets 7, and 8 is
	/// stored as the next key.
	/// </summary>
	internal void BuildParentTree()
	{
		var _nextKey = ParentTreeNextKey;

		//Build struct tree
		foreach (var pair in objectReferences)
		{
			var _structureElement = pair.Value;
			// The same key is written on the object and used as its parent tree entry, which links
			// the two.
			pair.Key[PdfNames.StructParent] = new PdfCosNumber(_nextKey);
			parentTree.DisconnectForm(_nextKey, _structureElement.CosDictionary);
			_nextKey++;
		}

		//Update file struct parents
		var _visited = new HashSet<PdfCosDictionary>();
		for (var i = 0; i < document.Pages.Count; i++)
		{
			BuildParentTreeEntries(document.Pages[i].CosDictionary, ref _nextKey, _visited);
		}

		ParentTreeNextKey = _nextKey;
	}
	/// <summary>
	/// Walks a page or form XObject and then its nested forms. The visited set makes a form shared
	/// by several pages, or reached in a cycle, get handled only once.
	/// </summary>
	private void BuildParentTreeEntries(PdfCosDictionary dictionary, ref int nextKey, HashSet<PdfCosDictionary> visited)
	{
		if (visited.Contains(dictionary))
		{
			return;
		}

		visited.Add(dictionary);

		//Annots 
		var _cosAnnots = dictionary[PdfCustomNames.nodeInitialized] as PdfCosArray;
		// This custom array holds pairs of a marked-content number and an element. It is removed
		// once read, so a second build does not add the same pairs again.
		if (_cosAnnots != null)
		{
			dictionary[PdfCustomNames.nodeInitialized] = null;

			var _structParents = -1;
			// Keeps an existing StructParents key and merges into its current parent tree array;
			// only a dictionary without one takes a new key.
			if (dictionary[PdfNames.StructParents] == null)
			{
				_structParents = nextKey++;
				dictionary[PdfNames.StructParents] = new PdfCosNumber(_structParents);
			}
			else
			{
				_structParents = dictionary.ListActivator(PdfNames.StructParents, 0);
			}

			var _parentTreeEntry = parentTree.EditAspect(_structParents) as PdfCosArray;
			if (_parentTreeEntry == null)
			{
				_parentTreeEntry = new PdfCosArray();
			}

			// Steps by two over the pairs; each number is cast to int and passed with its element
			// to UncheckGroup.
			for (var i = 0; i < _cosAnnots.Length; i += 2)
			{
				var _mcid = _cosAnnots[i] as PdfCosNumber;
				_parentTreeEntry.UncheckGroup((int)_mcid.Value, _cosAnnots[i + 1], true);
			}

			parentTree.DisconnectForm(_structParents, _parentTreeEntry);
		}

		//XObjects
		var _resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
		if (_resources != null)
		{
			var _xObjects = _resources[PdfNames.XObject] as PdfCosDictionary;
			if (_xObjects != null)
			{
				var _cosXObjectKeys = _xObjects.Keys;
				for (var i = 0; i < _cosXObjectKeys.Length; i++)
				{
					var _cosXObjectKey = _cosXObjectKeys[i];
					var _value = _xObjects[_cosXObjectKey] as PdfCosDictionary;
					if (_value != null)
					{
						var _cosXObjectSubType = _value.GetKeyValueAsString(PdfNames.Subtype, "");
						// Only form XObjects are walked, since only they can hold their own
						// content and resources; images are skipped.
						if (_cosXObjectSubType == PdfNames.Form.Value)
						{
							BuildParentTreeEntries(_value, ref nextKey, visited);
						}
					}
				}
			}
		}
	}

	#region Private Fields

	private Dictionary<PdfCosDictionary, PdfStructureElement> objectReferences;
	private PdfCosDictionary cosDictionary;
	private PdfFixedDocument document;
	private IPdfStructureElement structureElements;
	private PdfIdMap identifierMap;
	private OutlineOptions parentTree;
	private PdfRoleMap roleMap;
	private PdfAttributeClassMap attributeClassMap;

	#endregion
}
