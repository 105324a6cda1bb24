/*
 * Builds and edits the structure tree root dictionary. On save, it links content to structure
 * elements through the parent tree. The loading constructor wraps the existing K, ParentTree,
 * IDTree, RoleMap and ClassMap entries, and the public setters keep each wrapped object in step
 * with its dictionary entry. Save numbers the objects registered by MapObjectReference, then walks
 * every page and the form XObjects reachable from them, so PdfFixedDocument must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents the logical structure tree.
	/// </summary>
	public class PdfStructureTree
	{
		/// <summary>
		/// Objects registered through MapObjectReference, keyed by their own dictionary, so mapping
		/// the same object again replaces its owner; only Save reads it.
		/// </summary>
		private Dictionary<PdfCosDictionary, PdfStructureElement> m_mcidMap = null;

		private PdfCosDictionary m_cDictionary;

		private PdfFixedDocument m_pdfFixedDocument;

		/// <summary>
		/// Holds a single PdfStructureElement or a PdfStructureElementCollection when built here;
		/// it is null when the loaded tree has no usable K entry.
		/// </summary>
		private IPdfStructureElement m_structureElement = null;

		private PdfIdMap m_idMap = null;

		private FunctionManager m_parentTree;

		private PdfRoleMap m_roleMap = null;

		private PdfAttributeClassMap m_classMap = null;

		/// <summary>
		/// Creates a new instance of the PdfStructureTree.
		/// </summary>
		public PdfStructureTree()
		{
			m_cDictionary = new PdfCosDictionaryContainer();

			m_cDictionary[PdfNames.Type] = PdfNames.StructTreeRoot;
			m_cDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);

			m_parentTree = new FunctionManager();
			// Links the new parent tree into the root dictionary at once, just as Save does when
			// loading left m_parentTree null.
			m_cDictionary[PdfNames.ParentTree] = m_parentTree.BatchBuildMethod;

			m_mcidMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();
		}

		internal PdfStructureTree(PdfCosDictionary cDictionary, PdfFixedDocument document)
		{
			m_cDictionary = cDictionary;

			m_mcidMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();

			PdfCosObject k = cDictionary[PdfNames.K];

			if (k != null)
			{
				// Scratch map handed to the elements while they read their children; it is
				// unrelated to m_mcidMap and is emptied once loading ends.
				Dictionary<PdfCosObject, IPdfStructureElementContent> mcidMap = new Dictionary<PdfCosObject, IPdfStructureElementContent>();

				// K holds either one element dictionary or an array of them; any other value
				// leaves StructureElements null.
				PdfCosDictionary cDict = k as PdfCosDictionary;

				if (cDict != null)
				{
					m_structureElement = new PdfStructureElement(cDict);

					mcidMap[cDict] = m_structureElement as PdfStructureElement;

					(m_structureElement as PdfStructureElement).SaveQueue(document, mcidMap);
				}
				else
				{
					PdfCosArray cArray = k as PdfCosArray;

					if (cArray != null)
					{
						// Setting Parent makes elements inserted into the collection later point
						// back at this root dictionary.
						m_structureElement = new PdfStructureElementCollection(cArray, document, mcidMap) { Parent = cDictionary };
					}
				}

				mcidMap.Clear();
			}

			// Each optional map is wrapped only when its entry is a dictionary, so a missing entry
			// leaves the matching property null.
			PdfCosDictionary pDictionary = cDictionary[PdfNames.ParentTree] as PdfCosDictionary;

			if (pDictionary != null)
			{
				m_parentTree = new FunctionManager(pDictionary);
			}

			PdfCosDictionary idDictionary = cDictionary[PdfNames.IDTree] as PdfCosDictionary;

			if (idDictionary != null)
			{
				m_idMap = new PdfIdMap(idDictionary);
			}

			PdfCosDictionary rmDictionary = cDictionary[PdfNames.RoleMap] as PdfCosDictionary;

			if (rmDictionary != null)
			{
				m_roleMap = new PdfRoleMap(rmDictionary);
			}

			PdfCosDictionary clDictionary = cDictionary[PdfNames.ClassMap] as PdfCosDictionary;

			if (clDictionary != null)
			{
				m_classMap = new PdfAttributeClassMap(clDictionary);
			}
		}

		#region Internal Properties

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return m_cDictionary;
			}
		}

		internal PdfFixedDocument PdfFixedDocument
		{
			get
			{
				return m_pdfFixedDocument;
			}
			set
			{
				m_pdfFixedDocument = value;
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the structure element or structure element collection.
		/// </summary>
		public IPdfStructureElement StructureElements
		{
			get
			{
				return m_structureElement;
			}
			set
			{
				m_structureElement = value;

				if (m_structureElement != null)
				{
					PdfStructureElement structureElement = value as PdfStructureElement;

					if (structureElement != null)
					{
						m_cDictionary[PdfNames.K] = structureElement.CosDictionary;
						structureElement.OpenDevice = m_cDictionary;
						return;
					}

					PdfStructureElementCollection sCollection = value as PdfStructureElementCollection;

					if (sCollection != null)
					{
						// For a collection, K becomes its array; existing members get the root as
						// parent here, and later insertions get it through the collection's
						// Parent.
						m_cDictionary[PdfNames.K] = sCollection.CosArray;
						sCollection.Parent = m_cDictionary;
						for (int seCount = 0; seCount < sCollection.Count; seCount++)
						{
							sCollection[seCount].OpenDevice = m_cDictionary;
						}
						return;
					}
				}
				else
				{
					// Reached only for null; an IPdfStructureElement of another type updates the
					// field but leaves K as it was.
					m_cDictionary[PdfNames.K] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the PdfIdMap.
		/// </summary>
		public PdfIdMap IdentifierMap
		{
			get
			{
				return m_idMap;
			}
			set
			{
				m_idMap = value;
				m_cDictionary[PdfNames.IDTree] = m_idMap == null ? null : m_idMap.GenerateIcon;
			}
		}

		internal FunctionManager ParentTree
		{
			get
			{
				return m_parentTree;
			}
		}

		internal int ParentTreeNextKey
		{
			get
			{
				// Reads the stored number with 0 as the default, so a missing entry starts keys at
				// 0.
				return m_cDictionary.AddQueue(PdfNames.ParentTreeNextKey, 0);
			}
			set
			{
				m_cDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the PdfRoleMap.
		/// </summary>
		public PdfRoleMap RoleMap
		{
			get
			{
				return m_roleMap;
			}
			set
			{
				m_roleMap = value;
				m_cDictionary[PdfNames.RoleMap] = m_roleMap == null ? null : m_roleMap.BatchBuildMethod;
			}
		}

		/// <summary>
		/// Gets or sets PdfAttributeClassMap.
		/// </summary>
		public PdfAttributeClassMap AttributeClassMap
		{
			get
			{
				return m_classMap;
			}
			set
			{
				m_classMap = value;
				m_cDictionary[PdfNames.ClassMap] = m_classMap == null ? null : m_classMap.CosDictionary;
			}
		}

		/// <summary>
		/// Map the PdfImage object to the specified PdfStructureElement.
		/// </summary>
		/// <param name="image">The instance of the PdfImage to map.</param>
		/// <param name="structureElement">The owner PdfStructureElement.</param>
		public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
		{
			m_mcidMap[image.CosDictionary] = structureElement;
		}

		/// <summary>
		/// Map the PdfFormXObject object to the specified PdfStructureElement.
		/// </summary>
		/// <param name="formXObject">The PdfFormXObject to map.</param>
		/// <param name="structureElement">The owner PdfStructureElement.</param>
		public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
		{
			m_mcidMap[formXObject.CosDictionary] = structureElement;
		}

		/// <summary>
		/// Map the PdfAnnotation object to the specified PdfStructureElement.
		/// </summary>
		/// <param name="annotation">The PdfAnnotation to map.</param>
		/// <param name="structureElement">The owner PdfStructureElement.</param>
		public void MapObjectReference(PdfAnnotation annotation, PdfStructureElement structureElement)
		{
			m_mcidMap[annotation.CosDictionary] = structureElement;
		}

		internal void Save()
		{
			// A tree loaded without ParentTree gets an empty one here, before any keys are handed
			// out.
			if (m_parentTree == null)
			{
				m_parentTree = new FunctionManager();
				m_cDictionary[PdfNames.ParentTree] = m_parentTree.BatchBuildMethod;
			}

			int mcid = ParentTreeNextKey;

			// Each mapped object gets the next key as StructParent, plus a parent tree entry for
			// its owner; with a next key of 5 and two mapped objects, keys 5 and 6 are used and
			// pages start at 7.
			foreach (KeyValuePair<PdfCosDictionary, PdfStructureElement> kvp in m_mcidMap)
			{
				kvp.Key[PdfNames.StructParent] = new PdfCosNumber(mcid);

				m_parentTree.GenerateIcon(mcid, kvp.Value.CosDictionary);

				++mcid;
			}

			// Shared across all pages, so a form XObject used on several pages, or reachable from
			// itself, is handled once.
			HashSet<PdfCosDictionary> visitedObjects = new HashSet<PdfCosDictionary>();

			for (int i = 0; i < m_pdfFixedDocument.Pages.Count; i++)
			{
				SaveResources(m_pdfFixedDocument.Pages[i].CosDictionary, ref mcid, visitedObjects);
			}

			ParentTreeNextKey = mcid;
		}

		/// <summary>
		/// Handles one page or form XObject dictionary, then recurses into the form XObjects in its
		/// resources; mcid is the next free parent tree key and advances whenever a key is taken.
		/// </summary>
		private void SaveResources(PdfCosDictionary cDictionary, ref int mcid, HashSet<PdfCosDictionary> visitedObjects)
		{
			if (visitedObjects.Contains(cDictionary))
			{
				return;
			}

			bool added = visitedObjects.Add(cDictionary);

			// The placeholder array lists pairs, each a number at an even index followed by its
			// object; an odd length or a non-number at an even index fails in the loop below.
			PdfCosArray structPlaceholders = cDictionary[PdfCustomNames.handlerHeader] as PdfCosArray;

			if (structPlaceholders != null)
			{
				// Removing the entry means the placeholders are consumed once.
				cDictionary[PdfCustomNames.handlerHeader] = null;

				int structParents = -1;

				// An object without StructParents takes the next free key; one that has it keeps
				// its key, and its pairs are added to that key's existing array.
				if (cDictionary[PdfNames.StructParents] == null)
				{
					structParents = mcid++;
					cDictionary[PdfNames.StructParents] = new PdfCosNumber(structParents);
				}
				else
				{
					structParents = cDictionary.AddQueue(PdfNames.StructParents, 0);
				}

				PdfCosArray structParentArray = m_parentTree.LoadDisk(structParents) as PdfCosArray;

				if (structParentArray == null)
				{
					structParentArray = new PdfCosArray();
				}

				// Placeholders [0, A, 1, B] give the UncheckPane calls (0, A) and (1, B).
				for (int i = 0; i < structPlaceholders.Length; i += 2)
				{
					PdfCosNumber mcidItem = structPlaceholders[i] as PdfCosNumber;

					structParentArray.UncheckPane((int)mcidItem.Value, structPlaceholders[i + 1], true);
				}

				m_parentTree.GenerateIcon(structParents, structParentArray);
			}

			PdfCosDictionary resources = cDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				PdfCosDictionary xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

				if (xObjectDictionary != null)
				{
					string[] keys = xObjectDictionary.Keys;

					for (int i = 0; i < keys.Length; i++)
					{
						string key = keys[i];
						PdfCosDictionary xObjectItem = xObjectDictionary[key] as PdfCosDictionary;

						if (xObjectItem != null)
						{
							// Only form XObjects are followed; images, other subtypes and entries
							// that are not dictionaries are skipped.
							if (xObjectItem.GetKeyValueAsString(PdfNames.Subtype, String.Empty) == PdfNames.Form.Value)
							{
								SaveResources(xObjectItem, ref mcid, visitedObjects);
							}
						}
					}
				}
			}
		}
	}
}
