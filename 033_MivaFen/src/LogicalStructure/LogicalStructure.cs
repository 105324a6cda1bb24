using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents a collection of structural content.
    /// </summary>
    public class PdfStructureElementContentCollection : System.Collections.ObjectModel.Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
    {
        private PdfCosArray array;
        private PdfStructureElement parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureElementContentCollection"/> class.
        /// </summary>
        public PdfStructureElementContentCollection()
        {
            this.array = new PdfCosArray();
        }

        /// <summary>
        /// Wraps an existing array read from a file, so the COS data is already populated. Items
        /// are added through base.InsertItem, which skips the overridden InsertItem and so avoids
        /// inserting each child's COS object into the array a second time.
        /// </summary>
        internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray data, PdfFixedDocument document, System.Collections.Generic.Dictionary<PdfCosObject, IPdfStructureElementContent> map)
        {
            this.parent = parent;
            this.array = data;

            // Entries for which RebuildAssembly returns null are skipped, so from that point the
            // collection index can fall behind the array index. Later inserts, sets and removals
            // by index then touch a different array slot than the matching item.
            for (int i = 0; i < data.Length; i++)
            {
                var child = PdfStructureElement.RebuildAssembly(parent, data[i], document, map);
                if (child != null)
                {
                    base.InsertItem(this.Count, child);
                }
            }
        }

        internal PdfStructureElement CleanServer
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        /// Gets the underlying COS object.
        /// </summary>
        public PdfCosObject CosContent
        {
            get
            {
                return this.array;
            }
        }

        /// <summary>
        /// Inserts an element at the specific <paramref name="index"/> into the collection.
        /// </summary>
        /// <param name="index">The index to insert new item at.</param>
        /// <param name="newItem">The new item to insert.</param>
        protected override void InsertItem(int index, IPdfStructureElementContent newItem)
        {
            // A nested collection would put one array inside another array of kids. The check runs
            // before any change, so a rejected item leaves both the list and the array untouched.
            if (newItem is PdfStructureElementContentCollection)
            {
                throw new ArgumentOutOfRangeException("A collection cannot be child of another collection.");
            }

            // The list and the COS array are updated in the same order and at the same index, so
            // the two stay in step item for item.
            base.InsertItem(index, newItem);
            this.array.Insert(index, newItem.CosContent);

            // Only structure elements get a parent link. Other content, such as marked-content
            // references, is stored in the array alone.
            var structureElement = newItem as PdfStructureElement;
            if (structureElement != null)
            {
                structureElement.Parent = this.parent;
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, IPdfStructureElementContent newItem)
        {
            // The element that is replaced keeps its old Parent value. Only the incoming element
            // is re-parented.
            base.SetItem(index, newItem);
            this.array[index] = newItem.CosContent;

            var structureElement = newItem as PdfStructureElement;
            if (structureElement != null)
            {
                structureElement.Parent = this.parent;
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // A removed structure element keeps its Parent value, because the collection does not
            // reset it.
            base.RemoveItem(index);
            this.array.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.array.Clear();
        }
    }

    /// <summary>
    /// Represents a structure tree of a pdf document.
    /// </summary>
    public class PdfStructureTree
    {
        private System.Collections.Generic.Dictionary<PdfCosDictionary, PdfStructureElement> objectReferences;

        private PdfCosDictionary treeRoot;
        private PdfFixedDocument document;

        private IPdfStructureElement structureElements;
        private PdfIdMap identifierMap;
        private Uwp.GroupSite parentTree;
        private PdfRoleMap roleMap;
        private PdfAttributeClassMap attributeClassMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStructureTree"/> class.
        /// </summary>
        public PdfStructureTree()
        {
            // Starts a new tree with an empty parent tree and a next key of zero, so SelectLine
            // hands out keys from 0 upward.
            this.treeRoot = new PdfCosDictionaryContainer();
            this.treeRoot[PdfNames.Type] = PdfNames.StructTreeRoot;
            this.treeRoot[PdfNames.ParentTreeNextKey] = new PdfCosNumber(default);

            this.parentTree = new Uwp.GroupSite();
            this.treeRoot[PdfNames.ParentTree] = this.parentTree.UnregisterClient;

            this.objectReferences = new System.Collections.Generic.Dictionary<PdfCosDictionary, PdfStructureElement>();
        }

        /// <summary>
        /// Loads an existing tree root. Each of ID tree, parent tree, role map and class map stays
        /// null when its entry is absent or is not a dictionary.
        /// </summary>
        internal PdfStructureTree(PdfCosDictionary dictionary, PdfFixedDocument document)
        {
            this.treeRoot = dictionary;
            this.objectReferences = new System.Collections.Generic.Dictionary<PdfCosDictionary, PdfStructureElement>();

            PdfCosObject kObject = dictionary[PdfNames.K];
            if (kObject != null)
            {
                // The map records which COS object has already been turned into which element.
                // This lets objects referenced more than once share one wrapper while the tree is
                // rebuilt.
                var map = new System.Collections.Generic.Dictionary<PdfCosObject, IPdfStructureElementContent>();
                var structureElementDictionary = kObject as PdfCosDictionary;
                if (structureElementDictionary != null)
                {
                    this.structureElements = new PdfStructureElement(structureElementDictionary);
                    // The root is registered before its children are rebuilt, so a child that
                    // points back to the root reuses this instance instead of creating a second
                    // one.
                    map[structureElementDictionary] = this.structureElements as PdfStructureElement;
                    (this.structureElements as PdfStructureElement).UncheckAssembly(document, map);
                }
                else
                {
                    var structureElementArray = kObject as PdfCosArray;
                    if (structureElementArray != null)
                    {
                        this.structureElements = new PdfStructureElementCollection(structureElementArray, document, map);
                    }
                }

                // The map is only needed while the tree is being built and is released afterwards.
                map.Clear();
            }

            // When the file has no parent tree, the field stays null, and SelectLine would then
            // fail on this tree.
            var parentTreeDictionary = dictionary[PdfNames.ParentTree] as PdfCosDictionary;
            if (parentTreeDictionary != null)
            {
                this.parentTree = new Uwp.GroupSite(parentTreeDictionary);
            }

            var idTreeDictionary = dictionary[PdfNames.IDTree] as PdfCosDictionary;
            if (idTreeDictionary != null)
            {
                this.identifierMap = new PdfIdMap(idTreeDictionary);
            }

            var roleMapDictionary = dictionary[PdfNames.RoleMap] as PdfCosDictionary;
            if (roleMapDictionary != null)
            {
                this.roleMap = new PdfRoleMap(roleMapDictionary);
            }

            var classMapDictionary = dictionary[PdfNames.ClassMap] as PdfCosDictionary;
            if (classMapDictionary != null)
            {
                this.attributeClassMap = new PdfAttributeClassMap(classMapDictionary);
            }
        }

        internal PdfCosDictionary Allocate
        {
            get
            {
                return this.treeRoot;
            }
        }

        internal PdfFixedDocument RemoveProject
        {
            get
            {
                return this.document;
            }
            set
            {
                this.document = value;
            }
        }

        /// <summary>
        /// Gets or sets the immediate child or children of the structure tree root in the structure hierarchy.
        /// </summary>
        /// <remarks>If there are mutiple immediate children the the value must be of type <see cref="PdfStructureElementCollection"/></remarks>
        public IPdfStructureElement StructureElements
        {
            get
            {
                return this.structureElements;
            }
            set
            {
                this.structureElements = value;

                if (this.structureElements != null)
                {
                    // A single element is written directly as K. A collection is written as its
                    // array and each child is re-linked to the root. Any other implementation sets
                    // the field but leaves K unchanged.
                    var structureElement = value as PdfStructureElement;
                    if (structureElement != null)
                    {
                        this.treeRoot[PdfNames.K] = structureElement.CosDictionary;
                        structureElement.ReduceComponent = this.treeRoot;
                        return;
                    }

                    var structureElementCollection = value as PdfStructureElementCollection;
                    if (structureElementCollection != null)
                    {
                        this.treeRoot[PdfNames.K] = structureElementCollection.ShowPlugin;
                        structureElementCollection.ReduceComponent = this.treeRoot;

                        for (int i = 0; i < structureElementCollection.Count; i++)
                        {
                            structureElementCollection[i].ReduceComponent = this.treeRoot;
                        }

                        return;
                    }
                }
                else
                {
                    // Assigning null removes K from the root dictionary.
                    this.treeRoot[PdfNames.K] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the mapping from element identifiers to the structure elements they denote.
        /// </summary>
        public PdfIdMap IdentifierMap
        {
            get
            {
                return this.identifierMap;
            }
            set
            {
                this.identifierMap = value;
                this.treeRoot[PdfNames.IDTree] = this.identifierMap?.EnableClient;
            }
        }

        internal Uwp.GroupSite ClearStub
        {
            get
            {
                return this.parentTree;
            }
        }

        internal int SelectBitmap
        {
            get
            {
                // Falls back to 0 when ParentTreeNextKey is missing, so key numbering starts from
                // zero.
                return this.treeRoot.HideIcon(PdfNames.ParentTreeNextKey, 0);
            }
            set
            {
                this.treeRoot[PdfNames.ParentTreeNextKey] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the standard structure type name mapping.
        /// </summary>
        public PdfRoleMap RoleMap
        {
            get
            {
                return this.roleMap;
            }
            set
            {
                this.roleMap = value;
                this.treeRoot[PdfNames.RoleMap] = this.roleMap?.UnregisterClient;
            }
        }

        /// <summary>
        /// Gets or sets the mapping from each class name to the corresponding attribute class.
        /// </summary>
        public PdfAttributeClassMap AttributeClassMap
        {
            get
            {
                return this.attributeClassMap;
            }
            set
            {
                this.attributeClassMap = value;
                this.treeRoot[PdfNames.ClassMap] = this.attributeClassMap?.CosDictionary;
            }
        }

        /// <summary>
        /// Maps the specified <paramref name="image"/> to the <paramref name="structureElement"/> that represents it.
        /// </summary>
        /// <param name="image">The image to map.</param>
        /// <param name="structureElement">The structural element that represents the <paramref name="image"/>.</param>
        public void MapObjectReference(PdfImage image, PdfStructureElement structureElement)
        {
            // Keyed by the object's dictionary, so mapping the same image again replaces the
            // earlier element instead of adding a second entry.
            this.objectReferences[image.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Maps the specified <paramref name="formXObject"/> to the <paramref name="structureElement"/> that represents it.
        /// </summary>
        /// <param name="formXObject">The form XObject to map.</param>
        /// <param name="structureElement">The structural element that represents the <paramref name="formXObject"/>.</param>
        public void MapObjectReference(PdfFormXObject formXObject, PdfStructureElement structureElement)
        {
            this.objectReferences[formXObject.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Maps the specified <paramref name="annotation"/> to the <paramref name="structureElement"/> that represents it.
        /// </summary>
        /// <param name="annotation">The annotation to map.</param>
        /// <param name="structureElement">The structural element that represents the <paramref name="annotation"/>.</param>
        public void MapObjectReference(Annotations.PdfAnnotation annotation, PdfStructureElement structureElement)
        {
            this.objectReferences[annotation.CosDictionary] = structureElement;
        }

        /// <summary>
        /// Assigns parent-tree keys starting at the stored next key. Mapped images, forms and
        /// annotations come first and each gets a StructParent; pages and the forms reachable from
        /// them follow. For example, a next key of 5 with 2 mapped objects gives them keys 5 and 6,
        /// and the first page that needs a key gets 7. Needs RemoveProject to be set to the
        /// document beforehand.
        /// </summary>
        internal void SelectLine()
        {
            int currentIndex = this.SelectBitmap;

            // Dictionary enumeration order decides which object gets which key. The keys are
            // unique within one call, but there is no guarantee about their order.
            foreach (var pair in this.objectReferences)
            {
                pair.Key[PdfNames.StructParent] = new PdfCosNumber(currentIndex);
                this.parentTree.EnableClient(currentIndex, pair.Value.CosDictionary);
                currentIndex++;
            }

            // Forms shared by several pages, or forms that reference each other, are handled only
            // once. This also stops endless recursion through XObject cycles.
            var objectsList = new System.Collections.Generic.HashSet<PdfCosDictionary>();

            for (int i = 0; i < this.document.Pages.Count; i++)
            {
                this.UpdateParentTree(this.document.Pages[i].CosDictionary, ref currentIndex, objectsList);
            }

            // The next key is saved at the end, so a later call continues after the keys used here
            // instead of reusing them.
            this.SelectBitmap = currentIndex;
        }

        private void UpdateParentTree(PdfCosDictionary dictionary, ref int nextKey, System.Collections.Generic.HashSet<PdfCosDictionary> visited)
        {
            if (visited.Contains(dictionary))
            {
                return;
            }

            visited.Add(dictionary);

            var structuralElements = dictionary[PdfCustomNames.versionID] as PdfCosArray;
            if (structuralElements != null)
            {
                // The temporary array is removed before its contents are merged, so it is not
                // written to the file and is not merged a second time.
                dictionary[PdfCustomNames.versionID] = null;

                // An object that already has StructParents keeps its key, and its existing
                // parent-tree array is extended rather than replaced.
                int parentTreeKey = -1;
                if (dictionary[PdfNames.StructParents] == null)
                {
                    parentTreeKey = nextKey++;
                    dictionary[PdfNames.StructParents] = new PdfCosNumber(parentTreeKey);
                }
                else
                {
                    parentTreeKey = dictionary.HideIcon(PdfNames.StructParents, 0);
                }

                var structuralParentElements = this.parentTree.CloseConnection(parentTreeKey) as PdfCosArray;

                if (structuralParentElements == null)
                {
                    structuralParentElements = new PdfCosArray();
                }

                // The array holds pairs: an index, then the element. An odd-length array would
                // read past its end, and a non-number in an index slot fails on the cast.
                for (int i = 0; i < structuralElements.Length; i = i + 2)
                {
                    var pageIndex = structuralElements[i] as PdfCosNumber;

                    structuralParentElements.NavigateNode((int)pageIndex.Value, structuralElements[i + 1], true);
                }

                this.parentTree.EnableClient(parentTreeKey, structuralParentElements);
            }

            var resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                var objects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (objects != null)
                {
                    var keys = objects.Keys;

                    for (int i = 0; i < keys.Length; i++)
                    {
                        var name = keys[i];
                        var image = objects[name] as PdfCosDictionary;

                        if (image != null)
                        {
                            // Only form XObjects can hold content of their own, so only they are
                            // searched. Images are leaves.
                            if (image.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == PdfNames.Form.Value)
                            {
                                this.UpdateParentTree(image, ref nextKey, visited);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents an user properties element.
    /// </summary>
    public class PdfUserProperties : PdfStructureElementAttribute
    {
        private PdfUserPropertyCollection properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUserProperties"/> class.
        /// </summary>
        public PdfUserProperties()
        {
            // Sets the owner to UserProperties and attaches an empty property array under P. The
            // collection and the dictionary share that array, so later edits show up in both.
            this.CosDictionary[PdfNames.O] = PdfNames.UserProperties;
            this.properties = new PdfUserPropertyCollection();
            this.CosDictionary[PdfNames.P] = this.properties.UnregisterClient;
        }

        /// <summary>
        /// When loaded from a dictionary, Properties stays null and does not reflect any P entry
        /// already there.
        /// </summary>
        internal PdfUserProperties(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Gets the collection of user properties or null if the element has no user properties.
        /// </summary>
        public PdfUserPropertyCollection Properties
        {
            get
            {
                return this.properties;
            }
        }
    }

    /// <summary>
    /// Represents an user property.
    /// </summary>
    public class PdfUserProperty
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUserProperty"/> class.
        /// </summary>
        public PdfUserProperty()
        {
            // N and V are given placeholder values because a property entry has to carry both.
            this.dictionary = new PdfCosDictionary();
            this.dictionary[PdfNames.N] = new PdfCosString("NoName");
            this.dictionary[PdfNames.V] = new PdfCosString("No Value");
        }

        internal PdfUserProperty(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary UnregisterClient
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets an <see cref="string"/> representing the name of the property.
        /// </summary>
        /// <value>The name of an unformatted value may or may not be meaningful to the user; it is merely a computer mechanism for identifying the property.</value>
        public string Name
        {
            get { return this.dictionary.GetKeyValueAsString(PdfNames.N, null); }
            set
            {
                // An empty name is rejected along with null, even though the exception type refers
                // only to null.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name cannot be null.");
                }

                this.dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets the value of an unformatted property, or null if the property is stored as a string in the F entry and no suitable formatted version is available to the reading application.
        /// </summary>
        /// <value>The value of the property can be a text string, number, date, or array.</value>
        public PdfCosObject Value
        {
            get { return this.dictionary[PdfNames.V]; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Value cannot be null.");
                }

                this.dictionary[PdfNames.V] = value;
            }
        }

        /// <summary>
        /// Gets an <see cref="string"/> providing a human-readable version of the value, or null if the V entry is present.
        /// </summary>
        /// <value>A human-readable version of the value for display purposes. If there is no F entry, the user agent will display the contents of the V entry converted to text form. If the property type is Date, sorting or searching also uses the F, if available.</value>
        public string FormattedValue
        {
            get { return this.dictionary.GetKeyValueAsString(PdfNames.F, null); }
            // Assigning null removes F.
            set { this.dictionary[PdfNames.F] = value == null ? null : new PdfCosString(value); }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> value determining whether the property should be hidden from the user. The default value is <see langword="false"/>.
        /// </summary>
        public bool Hidden
        {
            get { return this.dictionary.GetKeyValueAsBool(PdfNames.H, false); }
            set { this.dictionary[PdfNames.H] = new PdfCosBoolean(value); }
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="PdfUserProperty"/>.
    /// </summary>
    public class PdfUserPropertyCollection : System.Collections.ObjectModel.Collection<PdfUserProperty>
    {
        private PdfCosArray array;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUserPropertyCollection"/> class.
        /// </summary>
        public PdfUserPropertyCollection()
        {
            this.array = new PdfCosArray();
        }

        /// <summary>
        /// Wraps an existing array without filling the list from it. Count starts at 0 whatever the
        /// array holds, so index-based edits can land on other entries in the array.
        /// </summary>
        internal PdfUserPropertyCollection(PdfCosArray array)
        {
            this.array = array;
        }

        internal PdfCosObject UnregisterClient
        {
            get
            {
                return this.array;
            }
        }

        /// <summary>
        /// Inserts an element at the specific <paramref name="index"/> into the collection.
        /// </summary>
        /// <param name="index">The index to insert new item at.</param>
        /// <param name="newItem">The new item to insert.</param>
        protected override void InsertItem(int index, PdfUserProperty newItem)
        {
            base.InsertItem(index, newItem);
            this.array.Insert(index, newItem.UnregisterClient);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfUserProperty newItem)
        {
            base.SetItem(index, newItem);
            this.array[index] = newItem.UnregisterClient;
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.array.RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.array.Clear();
        }
    }
}
