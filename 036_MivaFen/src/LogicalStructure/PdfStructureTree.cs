/*
 * Wraps a PDF structure tree root dictionary and keeps its entries in step with the objects
 * exposed here: the root elements under K, the parent tree, the ID tree, the role map and the
 * class map. Loading reads each entry that is present, and each setter writes its entry back.
 * MapObjectReference links images, form XObjects and annotations to elements. UpdateParentTree,
 * which needs Document set, turns those links and the per-stream arrays left under a custom key
 * into parent tree entries, numbering them from ParentTreeNextKey.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.LogicalStructure
{
	public class PdfStructureTree
	{
		/// <summary>
		/// Keyed by the dictionary of the image, form or annotation; mapping the same object again
		/// replaces the earlier element.
		/// </summary>
		private Dictionary<PdfCosDictionary, PdfStructureElement> objectReferences;
		private PdfCosDictionary cosDictionary;
		private PdfFixedDocument document;
		/// <summary>
		/// Holds either a single PdfStructureElement or a PdfStructureElementCollection, matching
		/// whether K is a dictionary or an array.
		/// </summary>
		private IPdfStructureElement rootElements;
		private PdfIdMap identifierMap;
		/// <summary>
		/// Stays null after loading when the file has no ParentTree entry; UpdateParentTree creates
		/// it on demand.
		/// </summary>
		private StoreManager parentTree;
		private PdfRoleMap roleMap;
		private PdfAttributeClassMap attributeClassMap;

		/// <summary>
		/// A new tree starts with next key 0 and an empty parent tree already linked into the
		/// dictionary.
		/// </summary>
		public PdfStructureTree()
		{
			cosDictionary = new PdfCosDictionaryContainer();
			cosDictionary[PdfNames.Type] = PdfNames.StructTreeRoot;
			cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);
			parentTree = new StoreManager();
			cosDictionary[PdfNames.ParentTree] = parentTree.ConnectActivity;
			objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();
		}

		/// <summary>
		/// The document argument is used only to load elements; the Document property must still be
		/// set before UpdateParentTree.
		/// </summary>
		internal PdfStructureTree(PdfCosDictionary cosDictionary, PdfFixedDocument document)
		{
			this.cosDictionary = cosDictionary;
			objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();

			var structureElements = cosDictionary[PdfNames.K];
			if (structureElements != null)
			{
				// The map is shared across all loaded elements so that each PDF object gets one
				// wrapper; it is only needed during loading and is cleared afterwards.
				var mapDictionary = new Dictionary<PdfCosObject, IPdfStructureElementContent>();

				var elementDictionary = structureElements as PdfCosDictionary;
				if (elementDictionary != null)
				{
					rootElements = new PdfStructureElement(elementDictionary);
					mapDictionary[elementDictionary] = rootElements as PdfStructureElement;
					(rootElements as PdfStructureElement).ConnectMemory(document, mapDictionary);
				}
				else
				{
					// If K is neither a dictionary nor an array, rootElements stays null.
					var elementArray = structureElements as PdfCosArray;
					if (elementArray != null)
					{
						rootElements = new PdfStructureElementCollection(elementArray, document, mapDictionary);
					}
				}
				mapDictionary.Clear();
			}

			var parentTreeDictionary = cosDictionary[PdfNames.ParentTree] as PdfCosDictionary;
			if (parentTreeDictionary != null)
			{
				parentTree = new StoreManager(parentTreeDictionary);
			}

			var idTreeDictionary = cosDictionary[PdfNames.IDTree] as PdfCosDictionary;
			if (idTreeDictionary != null)
			{
				identifierMap = new PdfIdMap(idTreeDictionary);
			}

			var roleMapDictionary = cosDictionary[PdfNames.RoleMap] as PdfCosDictionary;
			if (roleMapDictionary != null)
			{
				roleMap = new PdfRoleMap(roleMapDictionary);
			}

			var classMapDictionary = cosDictionary[PdfNames.ClassMap] as PdfCosDictionary;
			if (classMapDictionary != null)
			{
				attributeClassMap = new PdfAttributeClassMap(classMapDictionary);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		internal PdfFixedDocument Document
		{
			get { return document; }
			set { document = value; }
		}

		public IPdfStructureElement StructureElements
		{
			get { return rootElements; }
			// Writes K, and makes the root dictionary the OrderEditor of the element, or of every
			// element in a collection. A collection also gets the root as ParentObject so that
			// elements added later receive it. Any other IPdfStructureElement is stored without
			// changing K.
			set
			{
				rootElements = value;

				if (rootElements != null)
				{
					var simpleElement = value as PdfStructureElement;
					if (simpleElement != null)
					{
						cosDictionary[PdfNames.K] = simpleElement.CosDictionary;
						simpleElement.OrderEditor = cosDictionary;
					}
					else
					{
						var elementCollection = value as PdfStructureElementCollection;

						if (elementCollection != null)
						{
							cosDictionary[PdfNames.K] = elementCollection.CosObject;
							elementCollection.ParentObject = cosDictionary;
							for (var i = 0; i < elementCollection.Count; i++)
							{
								elementCollection[i].OrderEditor = cosDictionary;
							}
						}
					}
				}
				else
				{
					cosDictionary[PdfNames.K] = null;
				}
			}
		}

		public PdfIdMap IdentifierMap
		{
			get { return identifierMap; }
			set
			{
				identifierMap = value;
				cosDictionary[PdfNames.IDTree] = identifierMap == null ? null : identifierMap.RegisterClient;
			}
		}

		internal StoreManager ParentTree
		{
			get { return parentTree; }
		}

		internal int ParentTreeNextKey
		{
			// Read from the dictionary on each access, with 0 when the entry is missing.
			get { return cosDictionary.SplitCommand(PdfNames.ParentTreeNextKey, 0); }
			set { cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value); }
		}

		public PdfRoleMap RoleMap
		{
			get { return roleMap; }
			set
			{
				roleMap = value;
				cosDictionary[PdfNames.RoleMap] = roleMap == null ? null : roleMap.ConnectActivity;
			}
		}

		public PdfAttributeClassMap AttributeClassMap
		{
			get { return attributeClassMap; }
			set
			{
				attributeClassMap = value;
				cosDictionary[PdfNames.ClassMap] = attributeClassMap != null ? attributeClassMap.CosDictionary : null;
			}
		}

		public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
		{
			objectReferences[image.CosDictionary] = structureElement;
		}

		public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
		{
			objectReferences[formXObject.CosDictionary] = structureElement;
		}

		public void MapObjectReference(PdfAnnotation annotation, PdfStructureElement structureElement)
		{
			objectReferences[annotation.CosDictionary] = structureElement;
		}

		/// <summary>
		/// Example: with next key 5 and two mapped objects, the objects get StructParent 5 and 6,
		/// pages are numbered from 7, and the final key is stored back. objectReferences is not
		/// cleared, so each call numbers the mapped objects again.
		/// </summary>
		internal void UpdateParentTree()
		{
			var parentKey = ParentTreeNextKey;

			// A loaded file without a parent tree gets one here, linked into the root.
			if (parentTree == null)
			{
				parentTree = new StoreManager();
				cosDictionary[PdfNames.ParentTree] = parentTree.ConnectActivity;
			}

			foreach (var mappedElements in objectReferences)
			{
				mappedElements.Key[PdfNames.StructParent] = new PdfCosNumber(parentKey);
				parentTree.RegisterClient(parentKey, mappedElements.Value.CosDictionary);

				parentKey++;
			}

			// The set is shared across all pages, so a form XObject used on several pages is
			// processed once.
			var resourcesCollection = new HashSet<PdfCosDictionary>(); // Keep track of visited XObject resources.
			for (var i = 0; i < document.Pages.Count; i++)
			{
				AssignStructParents(document.Pages[i].CosDictionary, ref parentKey, resourcesCollection);
			}
			ParentTreeNextKey = parentKey;
		}

		/// <summary>
		/// Handles a page or form XObject dictionary. It merges the custom-key array of pairs into
		/// the parent tree array at the dictionary's StructParents key, then recurses into the form
		/// XObjects listed in its Resources.
		/// </summary>
		private void AssignStructParents(PdfCosDictionary dictionary, ref int nextKey, HashSet<PdfCosDictionary> visited)
		{
			// This resource is already visited.
			if (visited.Contains(dictionary))
			{
				return;
			}

			var added = visited.Add(dictionary);

			// Re-assign ParentTree to /StructParents of content streams.
			var structParentCollection = dictionary[PdfCustomNames.lastFont] as PdfCosArray;
			if (structParentCollection != null)
			{
				// Removing the entry means a later pass finds nothing to merge again for this
				// dictionary.
				dictionary[PdfCustomNames.lastFont] = null; // We don't need this anymore, remove this dictionary entry.

				// Find /StructParents number from existing entry,
				// else create it.

				var parentTreeKey = -1;
				// An existing StructParents key is reused, so its array is extended. Otherwise the
				// next key is taken, for example nextKey 7 gives key 7 and leaves nextKey at 8.
				if (dictionary[PdfNames.StructParents] == null)
				{
					parentTreeKey = nextKey++;
					dictionary[PdfNames.StructParents] = new PdfCosNumber(parentTreeKey);
				}
				else
				{
					parentTreeKey = dictionary.SplitCommand(PdfNames.StructParents, 0);
				}
				// Get parent tree value (structure elements).
				var elementArray = parentTree.SelectSolution(parentTreeKey) as PdfCosArray ?? new PdfCosArray();

				// The array is read as flat pairs: a number, then the object to place at that
				// index in the parent tree array.
				for (var i = 0; i < structParentCollection.Length; i += 2)
				{
					var contentKey = structParentCollection[i] as PdfCosNumber;
					elementArray.SelectProcess((int)contentKey.Value, structParentCollection[i + 1], true);
				}

				// Map the parent tree value (structure elements) back to the object which it represents.
				parentTree.RegisterClient(parentTreeKey, elementArray);
			}

			var resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				var xObjectResources = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjectResources != null)
				{
					var xObjectKeys = xObjectResources.Keys;
					foreach (var key in xObjectKeys)
					{ // Process form XObjects recursively.
						var xObjectResource = xObjectResources[key] as PdfCosDictionary;
						if (xObjectResource != null)
						{
							var subType = xObjectResource.GetKeyValueAsString(PdfNames.Subtype, "");
							// Only Form XObjects are followed; other subtypes, such as images, are
							// skipped.
							if (subType == PdfNames.Form.Value)
							{
								AssignStructParents(xObjectResource, ref nextKey, visited);
							}
						}
					}
				}
			}
		}
	}
}
