/*
 * Wraps a structure tree root dictionary and keeps its entries in step with typed properties: each
 * setter writes its value, or null, back into the root. The public constructor builds a new root
 * with Type StructTreeRoot, ParentTreeNextKey 0 and a fresh parent tree; the internal constructor
 * reads K, ParentTree, IDTree, RoleMap and ClassMap from an existing root, each of them optional.
 * MapObjectReference records images, form XObjects and annotations against elements in
 * objectReferences. ListDatabase then numbers those objects and the pages' pending entries,
 * starting at the ParentTreeNextKey stored in the root and writing the advanced counter back, and
 * it needs BuildActivity set first because it walks that document's pages.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;
using System;
using System.Collections.Generic;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    ///  Represents a logical structure tree.
    /// </summary>
    public class PdfStructureTree
    {
        /// <summary>
        /// Keyed by the COS dictionary of an image, form XObject or annotation; both constructors
        /// start it empty, so it only holds mappings made through MapObjectReference.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> objectReferences;
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Assigned only through BuildActivity; neither constructor sets it.
        /// </summary>
        private PdfFixedDocument document;
        private IPdfStructureElement structureElements;
        private PdfIdMap identifierMap;
        private MemoryLoader parentTree;
        private PdfRoleMap roleMap;
        private PdfAttributeClassMap attributeClassMap;

        /// <summary>
        ///  Initializes new instance of <see cref="PdfStructureTree"/> class.
        /// </summary>
        public PdfStructureTree()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.StructTreeRoot;
            // Zero is the first key ListDatabase hands out for a new tree.
            cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);
            parentTree = new MemoryLoader();
            cosDictionary[PdfNames.ParentTree] = parentTree.DetachQueue;
            objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();
        }

        internal PdfStructureTree(PdfCosDictionary treeRoot, PdfFixedDocument document)
        {
            this.cosDictionary = treeRoot;
            this.objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            // K may be a single dictionary, an array or absent; any other type leaves
            // structureElements null.
            PdfCosObject kids = treeRoot[PdfNames.K];

            if (kids != null)
            {
                // One map is shared by every element read below and cleared once loading is done.
                Dictionary<PdfCosObject, IPdfStructureElementContent> objectMap = new Dictionary<PdfCosObject, IPdfStructureElementContent>();

                var kidDictionary = kids as PdfCosDictionary;

                if (kidDictionary != null)
                {
                    structureElements = new PdfStructureElement(kidDictionary);
                    objectMap[kidDictionary] = structureElements as PdfStructureElement;
                    (structureElements as PdfStructureElement).AllocateReference(document, objectMap);
                }
                else
                {
                    var kidArray = kids as PdfCosArray;
                    if (kidArray != null)
                    {
                        structureElements = new PdfStructureElementCollection(kidArray, document, objectMap);
                    }
                }
                objectMap.Clear();
            }

            var dictionary = treeRoot[PdfNames.ParentTree] as PdfCosDictionary;
            if (dictionary != null)
            {
                // When the root has no ParentTree dictionary the field stays null and ListDatabase
                // creates one later.
                parentTree = new MemoryLoader(dictionary);
            }

            var dictionary2 = treeRoot[PdfNames.IDTree] as PdfCosDictionary;
            if (dictionary2 != null)
            {
                identifierMap = new PdfIdMap(dictionary2);
            }

            var dictionary3 = treeRoot[PdfNames.RoleMap] as PdfCosDictionary;
            if (dictionary3 != null)
            {
                roleMap = new PdfRoleMap(dictionary3);
            }

            var dictionary4 = treeRoot[PdfNames.ClassMap] as PdfCosDictionary;
            if (dictionary4 != null)
            {
                attributeClassMap = new PdfAttributeClassMap(dictionary4);
            }
        }

        /// <summary>
        ///  Gets the underlying PDF object.
        /// </summary>
        internal PdfCosDictionary ProcessLine
        {
            get
            {
                return cosDictionary;
            }
        }

        internal PdfFixedDocument BuildActivity
        {
            get
            {
                return document;
            }
            set
            {
                document = value;
            }
        }

        /// <summary>
        /// Gets or sets the StructureElement.
        /// </summary>
        public IPdfStructureElement StructureElements
        {
            get
            {
                return structureElements;
            }
            set
            {
                // The field is assigned before the type checks, so an IPdfStructureElement that is
                // neither a single element nor an element collection is stored while K keeps its
                // previous value.
                structureElements = value;
                if (structureElements != null)
                {
                    var element = value as PdfStructureElement;
                    if (element != null)
                    {
                        cosDictionary[PdfNames.K] = element.CosDictionary;
                        element.ToggleForm = cosDictionary;
                        return;
                    }
                    var collection = value as PdfStructureElementCollection;
                    if (collection != null)
                    {
                        // K points to the collection's own array, so later list changes show up in
                        // the root without setting this property again.
                        cosDictionary[PdfNames.K] = collection.BatchBuildTemplate;
                        collection.ToggleForm = cosDictionary;
                        // The collection's ToggleForm only reaches later inserts, so this loop
                        // gives the same parent to elements already in the list.
                        int i = 0;
                        while (i < collection.Count)
                        {
                            collection[i].ToggleForm = cosDictionary;
                            i++;
                        }
                        return;
                    }
                }
                else
                {
                    // Clearing the property also clears K in the root.
                    cosDictionary[PdfNames.K] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the table that maps element identifier to corresponding element.
        /// </summary>
        public PdfIdMap IdentifierMap
        {
            get
            {
                return identifierMap;
            }
            set
            {
                identifierMap = value;
                cosDictionary[PdfNames.IDTree] = ((identifierMap != null) ? identifierMap.ExtractWindow : null);
            }
        }

        internal MemoryLoader DisconnectCommand
        {
            get
            {
                return parentTree;
            }
        }

        internal int DisconnectPlugin
        {
            get
            {
                // The counter lives in the root dictionary rather than in a field, so a loaded
                // tree continues from its stored value.
                return cosDictionary.OrderStub(PdfNames.ParentTreeNextKey, 0);
            }
            set
            {
                cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the role map.
        /// </summary>
        public PdfRoleMap RoleMap
        {
            get
            {
                return roleMap;
            }
            set
            {
                roleMap = value;
                cosDictionary[PdfNames.RoleMap] = ((roleMap != null) ? roleMap.DetachQueue : null);
            }
        }

        /// <summary>
        /// Gets or sets the attribute class map.
        /// </summary>
        public PdfAttributeClassMap AttributeClassMap
        {
            get
            {
                return attributeClassMap;
            }
            set
            {
                attributeClassMap = value;
                cosDictionary[PdfNames.ClassMap] = ((attributeClassMap != null) ? attributeClassMap.CosDictionary : null);
            }
        }

        /// <summary>
        /// Associates an image object with its structure element.
        /// </summary>
        /// <param name="image">The <see cref="PdfImage"/> image to associate.</param>
        /// <param name="structureElement">The <see cref="PdfStructureElement"/> structure element to associate.</param>
        public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
        {
            // Mapping the same image again replaces the earlier element; only the last one is
            // kept.
            objectReferences[image.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Associates an form x-object with its structure element.
        /// </summary>
        /// <param name="formXObject">The <see cref="PdfFormXObject"/> form x-object to associate.</param>
        /// <param name="structureElement">The <see cref="PdfStructureElement"/> structure element to associate.</param>
        public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
        {
            objectReferences[formXObject.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Associates an annotation object with its structure element.
        /// </summary>
        /// <param name="annotation">The <see cref="PdfAnnotation"/> annotation to associate.</param>
        /// <param name="structureElement">The <see cref="PdfStructureElement"/> structure element to associate.</param>
        public void MapObjectReference(PdfAnnotation annotation, PdfStructureElement structureElement)
        {
            objectReferences[annotation.CosDictionary] = structureElement;
        }

        internal void ListDatabase()
        {
            // A tree loaded without a ParentTree entry gets one here, and it is also stored in the
            // root so it is written with the document.
            if (parentTree == null)
            {
                parentTree = new MemoryLoader();
                cosDictionary[PdfNames.ParentTree] = parentTree.DetachQueue;
            }

            int nextKey = DisconnectPlugin;

            // Objects get consecutive keys in the dictionary's enumeration order. With a stored
            // counter of 5 and three mapped objects, they receive StructParent 5, 6 and 7, and
            // nextKey is 8 before the pages are walked.
            foreach (var item in objectReferences)
            {
                item.Key[PdfNames.StructParent] = new PdfCosNumber(nextKey);
                parentTree.ExtractWindow(nextKey, item.Value.CosDictionary);
                nextKey++;
            }

            // One set is shared by all pages, so a form XObject used on several pages, or reached
            // again through its own resources, is processed once.
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                CollectStructParents(document.Pages[i].CosDictionary, ref nextKey, visited);
            }

            // Written back after the walk so the next call continues numbering from here.
            DisconnectPlugin = nextKey;
        }

        /// <summary>
        /// Handles one page or form XObject: moves its pending entries under the custom key into
        /// the parent-tree array for its StructParents key, then recurses into the form XObjects
        /// listed in its resources.
        /// </summary>
        private void CollectStructParents(PdfCosDictionary container, ref int nextKey, HashSet<PdfCosDictionary> visited)
        {
            if (visited.Contains(container))
            {
                return;
            }

            visited.Add(container);

            PdfCosArray pendingEntries = container[PdfCustomNames.addressInstance] as PdfCosArray;
            if (pendingEntries != null)
            {
                // The pending entries are cleared from the container so a later call does not add
                // them again.
                container[PdfCustomNames.addressInstance] = null;
                int structParents = -1;

                // A container without StructParents takes the next key; an existing value is
                // reused, and the array already stored under it is extended.
                if (container[PdfNames.StructParents] == null)
                {
                    structParents = nextKey++;
                    container[PdfNames.StructParents] = new PdfCosNumber(structParents);
                }
                else
                {
                    structParents = container.OrderStub(PdfNames.StructParents, 0);
                }

                PdfCosArray parentArray = parentTree.PrintDockingPane(structParents) as PdfCosArray;

                if (parentArray == null)
                {
                    parentArray = new PdfCosArray();
                }

                // Pending entries come in pairs: a number at the even index, then an object. For
                // [0, A, 2, B] this calls DeployActivity with 0 and A, then with 2 and B.
                for (int i = 0; i < pendingEntries.Length; i += 2)
                {
                    PdfCosNumber number = pendingEntries[i] as PdfCosNumber;
                    parentArray.DeployActivity((int)number.Value, pendingEntries[i + 1], true);
                }

                // The array is stored again even when it was fetched from the tree, which also
                // covers a newly created array.
                parentTree.ExtractWindow(structParents, parentArray);
            }

            PdfCosDictionary resources = container[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    // The keys are read once before the loop, and only XObjects whose Subtype is
                    // Form are visited; images and other kinds are skipped.
                    string[] keys = xObjects.Keys;
                    foreach (String key in keys)
                    {
                        PdfCosDictionary xObject = xObjects[key] as PdfCosDictionary;
                        if (xObject != null)
                        {
                            if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == PdfNames.Form.Value)
                            {
                                CollectStructParents(xObject, ref nextKey, visited);
                            }
                        }
                    }
                }
            }
        }

    }
}
