/*
 * Keeps the document's logical structure root dictionary in step with this object: each property
 * setter writes its PDF entry (K, IDTree, RoleMap, ClassMap, ParentTreeNextKey) along with the
 * field. A tree is either built fresh, with an empty parent tree and next key 0, or wrapped around
 * a loaded root whose kids become structure elements. Images, form XObjects and annotations are
 * linked to elements through MapObjectReference. RenumberMcids then gives those objects, and every
 * page or form holding marked-content parents, keys in the parent tree; Document must be assigned
 * before that call.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents tree of logical structure elements.
	/// </summary>
	public class PdfStructureTree
	{
		/// <summary>
		/// Keys are the dictionaries of mapped images, form XObjects and annotations, so mapping
		/// the same object again replaces its element. Only MapObjectReference fills this map;
		/// loading leaves it empty.
		/// </summary>
		private Dictionary<PdfCosDictionary, PdfStructureElement> _elementMap;
		private PdfCosDictionary _structTreeRoot;
		private PdfFixedDocument _ownerDocument;
		/// <summary>
		/// Holds one PdfStructureElement or a PdfStructureElementCollection, matching whether K was
		/// a dictionary or an array. It is null when K is absent or of another type.
		/// </summary>
		private IPdfStructureElement _structElements;
		private PdfIdMap _idTree;
		private PdfParentTree _parentTree;
		private PdfRoleMap _roleMap;
		private PdfAttributeClassMap _classMap;

		/// <summary>
		/// Initializes a new instance of the PdfStructureTree class.
		/// </summary>
		public PdfStructureTree()
		{
			_structTreeRoot = new PdfCosDictionaryContainer();
			_structTreeRoot[PdfNames.Type] = PdfNames.StructTreeRoot;
			_structTreeRoot[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);
			_parentTree = new PdfParentTree();
			_structTreeRoot[PdfNames.ParentTree] = _parentTree.CosDictionary;
			_elementMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();
		}

		internal PdfStructureTree(PdfCosDictionary dictionary, PdfFixedDocument document)
		{
			_structTreeRoot = dictionary;
			_elementMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();
			PdfCosObject kObject = dictionary[PdfNames.K];

			if(kObject != null)
			{
				// One map is shared by the whole recursive load, so each COS object gets a single
				// element. It is cleared afterwards because it is only needed while building.
				Dictionary<PdfCosObject, IPdfStructureElementContent> structElementMap = new Dictionary<PdfCosObject, IPdfStructureElementContent>();
				PdfCosDictionary elemDict = kObject as PdfCosDictionary;

				if (elemDict != null)
				{
					_structElements = new PdfStructureElement(elemDict);
					// The root is registered before Init, so the map already holds it when Init
					// receives the map.
					structElementMap[elemDict] = _structElements as PdfStructureElement;
					(_structElements as PdfStructureElement).Init(document, structElementMap);
				}
				else
				{
					PdfCosArray elemArray = kObject as PdfCosArray;

					if (elemArray != null)
					{
						_structElements = new PdfStructureElementCollection(elemArray, document, structElementMap);
					}
				}
				structElementMap.Clear();
			}

			// Each optional part stays null when its entry is missing or is not a dictionary.
			// RenumberMcids creates a parent tree on demand.
			PdfCosDictionary parentTreeDict = dictionary[PdfNames.ParentTree] as PdfCosDictionary;

			if (parentTreeDict != null)
			{
				_parentTree = new PdfParentTree(parentTreeDict);
			}

			PdfCosDictionary idtreeDictionary = dictionary[PdfNames.IDTree] as PdfCosDictionary;

			if (idtreeDictionary != null)
			{
				_idTree = new PdfIdMap(idtreeDictionary);
			}

			PdfCosDictionary roleMapDictionary = dictionary[PdfNames.RoleMap] as PdfCosDictionary;

			if(roleMapDictionary != null)
			{
				_roleMap = new PdfRoleMap(roleMapDictionary);
			}

			PdfCosDictionary classMapDictionary = dictionary[PdfNames.ClassMap] as PdfCosDictionary;

			if (classMapDictionary != null)
			{
				_classMap = new PdfAttributeClassMap(classMapDictionary);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return _structTreeRoot;
			}
		}

		/// <summary>
		/// Neither constructor sets this. RenumberMcids reads its pages, so it must be assigned
		/// first.
		/// </summary>
		internal PdfFixedDocument Document
		{
			get
			{
				return _ownerDocument;
			}
			set
			{
				_ownerDocument = value;
			}
		}

		/// <summary>
		/// Gets and sets value that was stored in structure Pdf file. Root structure element or its children.
		/// </summary>
		public IPdfStructureElement StructureElements
		{
			get
			{
				return _structElements;
			}
			set
			{
				_structElements = value;

				// A value that is neither an element nor a collection is stored, but K is left
				// unchanged.
				if (_structElements != null)
				{
					PdfStructureElement element = value as PdfStructureElement;

					if (element != null)
					{
						_structTreeRoot[PdfNames.K] = element.CosDictionary;
						element.HiddenObject = _structTreeRoot;
					}
					else
					{
						PdfStructureElementCollection pdfElements = value as PdfStructureElementCollection;

						if (pdfElements != null)
						{
							// K points at the collection's own array. UnderlyingObject makes later
							// inserts into the collection set HiddenObject as well, while the loop
							// covers the elements already present.
							_structTreeRoot[PdfNames.K] = pdfElements.CosContent;
							pdfElements.UnderlyingObject = _structTreeRoot;

							for (int i = 0; i < pdfElements.Count; i++)
							{
								pdfElements[i].HiddenObject = _structTreeRoot;
							}
						}
					}
				}
				else
				{
					// Assigning null removes K from the root dictionary.
					_structTreeRoot[PdfNames.K] = null;
				}
			}
		}

		/// <summary>
		/// Gets and sets Id tree.
		/// </summary>
		public PdfIdMap IdentifierMap
		{
			get
			{
				return _idTree;
			}
			set
			{
				_idTree = value;

				// Null removes the entry; RoleMap and ClassMap behave the same way.
				_structTreeRoot[PdfNames.IDTree] = _idTree != null ? _idTree.CosDictionary : null;
			}
		}

		internal PdfParentTree ParentTree
		{
			get
			{
				return _parentTree;
			}
		}

		internal int ParentTreeNextKey
		{
			get
			{
				return _structTreeRoot.ChangeConnection(PdfNames.ParentTreeNextKey, 0);
			}
			set
			{
				_structTreeRoot[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
			}

		}


		/// <summary>
		/// Gets or sets tree role map.
		/// </summary>
		public PdfRoleMap RoleMap
		{
			get
			{
				return _roleMap;
			}
			set
			{
				_roleMap = value;

				_structTreeRoot[PdfNames.RoleMap] = _roleMap != null ? _roleMap.CosDictionary : null;
			}
		}

		/// <summary>
		/// Gets or sets class map.
		/// </summary>
		public PdfAttributeClassMap AttributeClassMap
		{
			get
			{
				return _classMap;
			}
			set
			{
				_classMap = value;

				_structTreeRoot[PdfNames.ClassMap] = _classMap != null ? _classMap.CosDictionary : null;
			}
		}

		/// <summary>
		/// Adds mapping from image to structure element.
		/// </summary>
		/// <param name="image">Image that was used to build structured tree structure.</param>
		/// <param name="structureElement">Structure element that points to image entry.</param>
		public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
		{
			_elementMap[image.CosDictionary] = structureElement;
		}

		/// <summary>
		/// Adds mapping from form XObject to structure element.
		/// </summary>
		/// <param name="formXObject">Form XObject that was used to build structured tree structure.</param>
		/// <param name="structureElement">Structure element that points to form XObject entry.</param>
		public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
		{
			_elementMap[formXObject.CosDictionary] = structureElement;
		}

		/// <summary>
		/// Adds mapping from annotation to structure element.
		/// </summary>
		/// <param name="annotation">Annotation that was used to build structured tree structure.</param>
		/// <param name="structureElement">Structure element that points to annotation entry.</param>
		public void MapObjectReference(PdfAnnotation annotation, PdfStructureElement structureElement)
		{
			_elementMap[annotation.CosDictionary] = structureElement;
		}

		internal void RenumberMcids()
		{
			// Keys continue from the stored next key. For example, a next key of 3 with two mapped
			// objects gives them StructParent 3 and 4, and pages then start from 5.
			int key = ParentTreeNextKey;

			// A loaded tree may lack a ParentTree entry, so one is created and attached here.
			if (_parentTree == null)
			{
				_parentTree = new PdfParentTree();
				_structTreeRoot[PdfNames.ParentTree] = _parentTree.CosDictionary;
			}

			// Each mapped object gets a StructParent key, and the parent tree maps that key to its
			// element's dictionary.
			foreach (KeyValuePair<PdfCosDictionary, PdfStructureElement> item in _elementMap)
			{
				item.Key[PdfNames.StructParent] = new PdfCosNumber(key);
				_parentTree.AddStructureElement(key, item.Value.CosDictionary);
				key++;
			}

			// The set is shared across all pages, so a form XObject used on several pages, or
			// reached again through its own resources, is processed once.
			HashSet<PdfCosDictionary> set = new HashSet<PdfCosDictionary>();

			for (int i = 0; i < Document.Pages.Count; i++)
			{
				ReplaceMCIds(Document.Pages[i].CosDictionary, ref key, set);
			}
			// Stores the first unused key so later numbering does not reuse one.
			ParentTreeNextKey = key;
		}

		private void ReplaceMCIds(PdfCosDictionary dictionary, ref int key, HashSet<PdfCosDictionary> set)
		{
			if (set.Contains(dictionary))
			{
				return;
			}

			set.Add(dictionary);
			// The PdfMcrParents array alternates a number with its parent object. It is removed
			// once read, so a later pass does not add it again.
			PdfCosArray mcids = dictionary[PdfCustomNames.PdfMcrParents] as PdfCosArray;

			if (mcids != null)
			{
				dictionary[PdfCustomNames.PdfMcrParents] = null;

				int structParents = -1;

				// An existing StructParents key is reused, so new pairs merge into the array
				// already stored under it; otherwise the next free key is taken and advanced.
				if (dictionary[PdfNames.StructParents] == null)
				{
					structParents = key++;
					dictionary[PdfNames.StructParents] = new PdfCosNumber(structParents);
				}
				else
				{
					structParents = dictionary.ChangeConnection(PdfNames.StructParents, 0);
				}

				PdfCosArray mcida = _parentTree.GetValueAsArray(structParents, null);

				if (mcida == null)
				{
					mcida = new PdfCosArray();
				}

				// Each pair puts its parent at the array index given by its number. For [0, A, 2,
				// B], index 0 gets A and index 2 gets B, and entries already there from earlier
				// passes are kept.
				for (int i = 0; i < mcids.Length; i += 2)
				{
					PdfCosNumber sid = mcids[i] as PdfCosNumber;
					mcida.SetValue((int)sid.Value, mcids[i + 1], true);
				}
				_parentTree.AddStructureElement(structParents, mcida);
			}

			PdfCosDictionary resourcesDictionary = dictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resourcesDictionary != null)
			{
				PdfCosDictionary xObjectsDict = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;

				if (xObjectsDict != null)
				{
					foreach (string key1 in xObjectsDict.Keys)
					{
						PdfCosDictionary xObjectDict = xObjectsDict[key1] as PdfCosDictionary;

						if (xObjectDict != null)
						{
							// Only form XObjects are walked; images and other XObject resources
							// are skipped.
							if (xObjectDict.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == PdfNames.Form.Value)
							{
								ReplaceMCIds(xObjectDict, ref key, set);
							}
						}
					}
				}
			}
		}
	}
}
