/*
 * Models one element of a tagged PDF's logical structure tree as a view over its StructElem
 * dictionary, held in info. Every setter writes straight into that dictionary, and a null or empty
 * value mostly removes the key. New trees are built with the public constructors and linked
 * through Children or AppendChild, which set each child's Parent and so its P entry. Reading a
 * file works the other way: RebuildAssembly turns a COS object from a K entry into a content item,
 * and UncheckAssembly fills page, children, references, attributes and class names from the
 * dictionary. One cache keyed by COS object is shared through the whole walk, so each dictionary
 * maps to one wrapper.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.LogicalStructure
{
    public class PdfStructureElement : IPdfStructureElement, IPdfStructureElementContent
    {
        private Core.Cos.PdfCosDictionary info;
        private PdfStructureElement parent;
        private IPdfStructureElementContent children;
        private PdfPage page;
        private PdfStructureElementCollection references;
        private PdfStructureElementAttributeCollection attributes;
        private PdfAttributeClassCollection classNames;
        /// <summary>
        /// This flag is set to true only in the public constructor. Elements that wrap a dictionary
        /// read from a file start with it false.
        /// </summary>
        private bool generateMarkedContentSequence;

        public PdfStructureElement()
        {
            info = new Core.Cos.PdfCosDictionaryContainer();
            info[Core.PdfNames.Type] = Core.PdfNames.StructElem;
            generateMarkedContentSequence = true;
        }

        public PdfStructureElement(string type) : this()
        {
            Type = type;
        }

        /// <summary>
        /// This constructor wraps an existing dictionary and does not add Type. UncheckAssembly
        /// must run afterwards to fill the wrapper fields.
        /// </summary>
        internal PdfStructureElement(Core.Cos.PdfCosDictionary reference)
        {
            info = reference;
        }

        public Core.Cos.PdfCosDictionary CosDictionary => info;

        public PdfStructureElement Parent
        {
            get => parent;
            // Parent is kept twice: in the field, and as the parent's dictionary under P.
            internal set
            {
                parent = value;
                info[Core.PdfNames.P] = parent == null ? null : parent.CosDictionary;
            }
        }

        /// <summary>
        /// This writes the raw P object and clears the parent field. The P entry can then point at
        /// a COS object that has no wrapper.
        /// </summary>
        internal Core.Cos.PdfCosObject ReduceComponent
        {
            get => info[Core.PdfNames.P];
            set
            {
                parent = null;
                info[Core.PdfNames.P] = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Core.Cos.PdfCosObject CosContent => info;

        public IPdfStructureElementContent Children
        {
            get => children;
            set
            {
                children = value;

                // The K entry takes the child's own COS content, either a dictionary or a
                // collection's array, before the parent links are set.
                info[Core.PdfNames.K] = children == null ? null : children.CosContent;

                if (children is PdfStructureElement element)
                {
                    element.Parent = this;

                    return;
                }

                // A collection has its CleanServer set to this element, and each structure element
                // in it is re-parented. Other content items keep no parent.
                if (value is PdfStructureElementContentCollection coll)
                {
                    coll.CleanServer = this;

                    for (int i = 0; i < coll.Count; i++)
                    {
                        if (coll[i] is PdfStructureElement psee)
                        {
                            psee.Parent = this;
                        }
                    }
                }
            }
        }

        public PdfPage Page
        {
            get => page;
            set
            {
                page = value;
                info[Core.PdfNames.Pg] = page == null ? null : page.CosDictionary;
            }
        }

        public string Type
        {
            get
            {
                // When S is missing, the fallback "/" is stripped to an empty string before it is
                // passed to RebuildActivity.
                string type = info.GetKeyValueAsString(Core.PdfNames.S, "/");

                if (type.StartsWith("/"))
                {
                    type = type.Substring(1);
                }

                return Uwp.TeltanexQueue.RebuildActivity(type);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    info[Core.PdfNames.S] = null;

                    return;
                }

                // Input is trimmed and given a slash, so " P " is stored through HideRegistry as a
                // name built from "/P".
                value = value.Trim();

                if (!value.StartsWith("/"))
                {
                    value = "/" + value;
                }

                value = Uwp.TeltanexQueue.HideRegistry(value, true);

                info[Core.PdfNames.S] = new Core.Cos.PdfCosName(value);
            }
        }

        public string ID
        {
            get => info.GetKeyValueAsString(Core.PdfNames.ID, null);
            set => info[Core.PdfNames.ID] = string.IsNullOrEmpty(value) ? null : new Core.Cos.PdfCosString(value);
        }

        public PdfStructureElementCollection References
        {
            get => references;
            set
            {
                references = value;
                info[Core.PdfNames.Ref] = references == null ? null : references.ShowPlugin;
            }
        }

        public PdfStructureElementAttributeCollection Attributes
        {
            get => attributes;
            set
            {
                attributes = value;
                info[Core.PdfNames.A] = attributes == null ? null : attributes.UnregisterClient;
            }
        }

        public PdfAttributeClassCollection ClassNames
        {
            get => classNames;
            set
            {
                classNames = value;
                info[Core.PdfNames.C] = classNames == null ? null : classNames.EnableClient;
            }
        }

        public int Revision
        {
            get => info.HideIcon(Core.PdfNames.R, 0);
            // A negative value removes R, but zero is written as an explicit number.
            set => info[Core.PdfNames.R] = value < 0 ? null : new Core.Cos.PdfCosNumber(value);
        }

        public string Title
        {
            get => info.GetKeyValueAsString(Core.PdfNames.T, null);
            // Title, Lang, Alt and E treat an empty string the same as null and remove the key.
            set => info[Core.PdfNames.T] = string.IsNullOrEmpty(value) ? null : new Core.Cos.PdfCosString(value);
        }

        public string Language
        {
            get => info.GetKeyValueAsString(Core.PdfNames.Lang, null);
            set => info[Core.PdfNames.Lang] = string.IsNullOrEmpty(value) ? null : new Core.Cos.PdfCosString(value);
        }

        public string AlternateDescription
        {
            get => info.GetKeyValueAsString(Core.PdfNames.Alt, null);
            set => info[Core.PdfNames.Alt] = string.IsNullOrEmpty(value) ? null : new Core.Cos.PdfCosString(value);
        }

        public string ExpandedForm
        {
            get => info.GetKeyValueAsString(Core.PdfNames.E, null);
            set => info[Core.PdfNames.E] = string.IsNullOrEmpty(value) ? null : new Core.Cos.PdfCosString(value);
        }

        public string ActualText
        {
            get => info.GetKeyValueAsString(Core.PdfNames.ActualText, null);
            // ActualText, PhoneticAlphabet and Phoneme only remove the key on null. An empty
            // string is stored as an empty PDF string.
            set => info[Core.PdfNames.ActualText] = value == null ? null : new Core.Cos.PdfCosString(value);
        }

        public string PhoneticAlphabet
        {
            get => info.GetKeyValueAsString(Core.PdfNames.PhoneticAlphabet, null);
            set => info[Core.PdfNames.PhoneticAlphabet] = value == null ? null : new Core.Cos.PdfCosString(value);
        }

        public string Phoneme
        {
            get => info.GetKeyValueAsString(Core.PdfNames.Phoneme, null);
            set => info[Core.PdfNames.Phoneme] = value == null ? null : new Core.Cos.PdfCosString(value);
        }

        public bool GenerateMarkedContentSequence
        {
            get => generateMarkedContentSequence;
            set => generateMarkedContentSequence = value;
        }

        public void AppendChild(IPdfStructureElementContent child)
        {
            // The first child is stored directly. Appending A and then B gives Children = A, and
            // then a collection [A, B].
            if (Children == null)
            {
                Children = child;
            }
            else
            {
                // When a single child is already stored, it is wrapped in a new collection.
                // Assigning that collection through Children rewrites K and re-parents the
                // existing child.
                if (!(children is PdfStructureElementContentCollection contentCollection))
                {
                    contentCollection = new PdfStructureElementContentCollection();

                    contentCollection.Add(Children);

                    Children = contentCollection;
                }

                contentCollection.Add(child);
            }
        }

        private void LoadChildren(Core.Cos.PdfCosDictionary dictionary, PdfFixedDocument document, Dictionary<Core.Cos.PdfCosObject, IPdfStructureElementContent> cache)
        {
            // An array K becomes a collection built over that same array. The field is set
            // directly, so K is not written again.
            if (dictionary[Core.PdfNames.K] is Core.Cos.PdfCosArray k)
            {
                children = new PdfStructureElementContentCollection(this, k, document, cache);

                return;
            }

            // A single K object, whether a number, a dictionary or a reference, goes through
            // RebuildAssembly with this element as the parent.
            children = dictionary[Core.PdfNames.K] == null ? null : RebuildAssembly(this, dictionary[Core.PdfNames.K], document, cache);
        }

        internal void UncheckAssembly(PdfFixedDocument document, Dictionary<Core.Cos.PdfCosObject, IPdfStructureElementContent> cache)
        {
            // The element is registered in BuildStore under its dictionary before its children are
            // loaded, so the tree below can look it up.
            document.BuildStore[info] = this;

            var pg = info[Core.PdfNames.Pg] as Core.Cos.PdfCosDictionary;

            // When ToggleView returns -1, the Pg entry matches no page in the document and the
            // page stays null.
            int pageIndex = document.Pages.ToggleView(pg);

            if (pageIndex != -1)
            {
                page = document.Pages[pageIndex];
            }

            LoadChildren(info, document, cache);

            if (info[Core.PdfNames.Ref] is Core.Cos.PdfCosArray r)
            {
                references = new PdfStructureElementCollection(r, document, cache);
            }

            if (info[Core.PdfNames.A] is Core.Cos.PdfCosArray a)
            {
                attributes = new PdfStructureElementAttributeCollection(a);
            }

            // C can be an array of class names or a single name, and either form is wrapped.
            if (info[Core.PdfNames.C] is Core.Cos.PdfCosArray c)
            {
                classNames = new PdfAttributeClassCollection(c);
            }
            else if (info[Core.PdfNames.C] is Core.Cos.PdfCosName n)
            {
                classNames = new PdfAttributeClassCollection(n);
            }
        }

        internal static IPdfStructureElementContent RebuildAssembly(PdfStructureElement parent, Core.Cos.PdfCosObject cosObject, PdfFixedDocument storage, Dictionary<Core.Cos.PdfCosObject, IPdfStructureElementContent> cache)
        {
            IPdfStructureElementContent item = null;

            // A cache hit returns the existing wrapper, so an object reached twice yields the same
            // instance.
            if (cache.ContainsKey(cosObject))
            {
                item = cache[cosObject];
            }
            else
            {
                // A bare number is a marked-content identifier. Dictionaries of type /MCR and
                // /OBJR are marked-content and object references, and any other dictionary is
                // treated as a structure element.
                if (cosObject is Core.Cos.PdfCosNumber number)
                {
                    item = new PdfMarkedContentSequenceIdentifier(number);
                }
                else if (cosObject is Core.Cos.PdfCosDictionary dict)
                {
                    string type = dict.GetKeyValueAsString(Core.PdfNames.Type, "");

                    if (type == "/MCR")
                    {
                        item = new PdfMarkedContentReference(dict, storage);
                    }
                    else if (type == "/OBJR")
                    {
                        item = new PdfObjectReference(dict);
                    }
                    else
                    {
                        item = new PdfStructureElement(dict);
                        // The element is cached before its subtree loads, so a child that points
                        // back to it finds this instance instead of creating another. Parent is
                        // set only after loading, and this writes P again.
                        cache[cosObject] = item;

                        (item as PdfStructureElement).UncheckAssembly(storage, cache);

                        (item as PdfStructureElement).Parent = parent;
                    }
                }

                // Numbers and reference items are cached here too. The element case stores the
                // same instance a second time.
                cache[cosObject] = item;
            }

            return item;
        }
    }
}
