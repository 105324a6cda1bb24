using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// This class represents a structure tree in tagged PDF document and encapsulates all properties concerned.
    /// </summary>
    public class PdfStructureTree
    {
        private Dictionary<PdfCosDictionary, PdfStructureElement> objectReferences;
        private PdfCosDictionary cosDictionary;
        private PdfFixedDocument document;
        private IPdfStructureElement structureElements;
        private PdfIdMap identifierMap;
        private NumberTree parentTree;
        private PdfRoleMap roleMap;
        private PdfAttributeClassMap attributeClassMap;

        /// <summary>
        /// Represents a structure tree in tagged PDF document and encapsulates all properties concerned.
        /// </summary>
        public PdfStructureTree()
        {
            // A new tree starts with ParentTreeNextKey at 0 and an empty parent tree. Keys are
            // handed out from there by BuildParentTree.
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames.StructTreeRoot;
            cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(0);
            parentTree = new NumberTree();
            cosDictionary[PdfNames.ParentTree] = parentTree.CosDictionary;
            objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();
        }

        /// <summary>
        /// Loads an existing tree. K may be a single dictionary or an array; any other type leaves
        /// StructureElements null. Missing ParentTree, IDTree, RoleMap and ClassMap entries leave
        /// their fields null. This constructor does not store the document; BuildParentTree reads
        /// it through Document.
        /// </summary>
        internal PdfStructureTree(PdfCosDictionary cosDictionary, PdfFixedDocument document)
        {
            this.cosDictionary = cosDictionary;
            this.objectReferences = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            var kids = cosDictionary[PdfNames.K];
            if (kids != null)
            {
                var element = kids as PdfCosDictionary;
                if (element != null)
                {
                    structureElements = new PdfStructureElement(element, document);
                }
                else
                {
                    var elements = kids as PdfCosArray;
                    if (elements != null)
                        structureElements = new PdfStructureElementCollection(elements, document) { RawParent = cosDictionary };
                }
            }

            var parentTreeDictionary = cosDictionary[PdfNames.ParentTree] as PdfCosDictionary;
            if (parentTreeDictionary != null)
                parentTree = new NumberTree(parentTreeDictionary);

            var idTree = cosDictionary[PdfNames.IDTree] as PdfCosDictionary;
            if (idTree != null)
                identifierMap = new PdfIdMap(idTree);

            var roleMapDictionary = cosDictionary[PdfNames.RoleMap] as PdfCosDictionary;
            if (roleMapDictionary != null)
                roleMap = new PdfRoleMap(roleMapDictionary);

            var classMapDictionary = cosDictionary[PdfNames.ClassMap] as PdfCosDictionary;
            if (classMapDictionary != null)
                attributeClassMap = new PdfAttributeClassMap(classMapDictionary);
        }

        internal PdfCosDictionary CosDictionary => cosDictionary;

        internal PdfFixedDocument Document
        {
            get => document;
            set => document = value;
        }

        /// <summary>
        /// Gets or sets structure elements of the structure tree.
        /// </summary>
        public IPdfStructureElement StructureElements
        {
            get => structureElements;
            // Writes K and points the element or collection back at this root dictionary. Any
            // other IPdfStructureElement type is stored, but K is left unchanged.
            set
            {
                structureElements = value;
                if (structureElements != null)
                {
                    var element = value as PdfStructureElement;
                    if (element != null)
                    {
                        cosDictionary[PdfNames.K] = element.CosDictionary;
                        element.RawParent = cosDictionary;
                    }
                    else
                    {
                        var collection = value as PdfStructureElementCollection;
                        if (collection != null)
                        {
                            cosDictionary[PdfNames.K] = collection.CosObject;

                            // The collection and each of its children are linked to the root.
                            collection.RawParent = cosDictionary;
                            for (var i = 0; i < collection.Count; i++)
                                collection[i].RawParent = cosDictionary;
                        }
                    }
                }
                else
                {
                    // Null removes K from the root dictionary.
                    cosDictionary[PdfNames.K] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the mapping of unique element identifiers to their corresponding structure elements.
        /// </summary>
        public PdfIdMap IdentifierMap
        {
            get => identifierMap;
            set
            {
                identifierMap = value;
                cosDictionary[PdfNames.IDTree] = identifierMap == null ? null : identifierMap.CosObject;
            }
        }

        internal NumberTree ParentTree => parentTree;

        internal int ParentTreeNextKey
        {
            // A missing ParentTreeNextKey reads as 0.
            get => cosDictionary.GetKeyValueAsInteger(PdfNames.ParentTreeNextKey, 0);
            set => cosDictionary[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
        }

        /// <summary>
        /// Gets or sets mapping of custom element types to standard type.
        /// </summary>
        public PdfRoleMap RoleMap
        {
            get => roleMap;
            set
            {
                roleMap = value;
                cosDictionary[PdfNames.RoleMap] = roleMap == null ? null : roleMap.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets mapping of attribute set names to corresponding attribute objects.
        /// </summary>
        public PdfAttributeClassMap AttributeClassMap
        {
            get => attributeClassMap;
            set
            {
                attributeClassMap = value;
                cosDictionary[PdfNames.ClassMap] = attributeClassMap?.CosDictionary;
            }
        }

        /// <summary>
        /// Maps image to corresponding structure element.
        /// </summary>
        /// <param name="image">The image to map.</param>
        /// <param name="structureElement">The structure element the image belongs to.</param>
        public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
        {
            objectReferences[image.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Maps xObject to corresponding structure element.
        /// </summary>
        /// <param name="formXObject">The form XObject to map.</param>
        /// <param name="structureElement">The structure element the form XObject belongs to.</param>
        public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
        {
            objectReferences[formXObject.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Maps annotation to corresponding structure element.
        /// </summary>
        /// <param name="annotation">The annotation to map.</param>
        /// <param name="structureElement">The structure element the annotation belongs to.</param>
        public void MapObjectReference(PdfAnnotation annotation, PdfStructureElement structureElement)
        {
            objectReferences[annotation.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Gives each mapped image, form or annotation its own StructParent key, counting up from
        /// the next free key. Page content is handled after that. For example, with a next key of 5
        /// and two mapped objects, they get 5 and 6 and pages start at 7. The final value is stored
        /// back as the next free key. Keys for mapped objects follow the dictionary's enumeration
        /// order.
        /// </summary>
        internal void BuildParentTree()
        {
            if (parentTree == null)
            {
                parentTree = new NumberTree();
                cosDictionary[PdfNames.ParentTree] = parentTree.CosDictionary;
            }

            var nextKey = ParentTreeNextKey;
            foreach (var entry in objectReferences)
            {
                entry.Key[PdfNames.StructParent] = new PdfCosNumber(nextKey);
                parentTree.AddNode(nextKey, entry.Value.CosDictionary);
                nextKey++;
            }

            var visited = new HashSet<PdfCosDictionary>();
            for (var i = 0; i < document.Pages.Count; i++)
                AddMarkedContentReferences(document.Pages[i].CosDictionary, ref nextKey, visited);

            ParentTreeNextKey = nextKey;
        }

        /// <summary>
        /// Pending marked-content links are stored under the token as flat pairs: [mcid, element,
        /// mcid, element, ...].
        /// </summary>
        private void AddMarkedContentReferences(PdfCosDictionary contentOwner, ref int nextKey, HashSet<PdfCosDictionary> visited)
        {
            // A form reached again, such as one whose Resources is the page's own, is walked once.
            if (!visited.Add(contentOwner))
                return;

            var parentReferences = contentOwner[ReservedNames.StructureElements] as PdfCosArray;
            if (parentReferences != null)
            {
                // The pending entry is removed so that a later pass does not add the same pairs
                // again.
                contentOwner[ReservedNames.StructureElements] = null;

                var structParents = -1;
                // An owner without StructParents gets a fresh key. An owner that already has one
                // reuses it, and the new pairs are merged into the existing array.
                if (contentOwner[PdfNames.StructParents] == null)
                {
                    structParents = nextKey++;
                    contentOwner[PdfNames.StructParents] = new PdfCosNumber(structParents);
                }
                else
                {
                    structParents = contentOwner.GetKeyValueAsInteger(PdfNames.StructParents, 0);
                }

                var parentArray = parentTree.GetValue(structParents) as PdfCosArray;
                if (parentArray == null)
                    parentArray = new PdfCosArray();

                for (var i = 0; i < parentReferences.Length; i += 2)
                {
                    var mcid = parentReferences[i] as PdfCosNumber;
                    // The element is placed at the position given by its MCID in the parent array.
                    parentArray.SetElement((int) mcid.Value, parentReferences[i + 1], true);
                }

                parentTree.AddNode(structParents, parentArray);
            }

            // Form XObjects in the owner's resources are processed recursively, so their marked
            // content gets keys as well.
            var resources = contentOwner[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    var keys = xObjects.Keys;
                    foreach (var key in keys)
                    {
                        // Entries that are not dictionaries are skipped.
                        if (!(xObjects[key] is PdfCosDictionary xObject)) continue;
                        if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == PdfNames.Form.Value)
                            AddMarkedContentReferences(xObject, ref nextKey, visited);
                    }
                }
            }
        }
    }
}
