/*
 * Models document-level JavaScript. Each PdfJavaScriptBlock wraps a /S /JavaScript action
 * dictionary, keeps the script in that dictionary's /JS stream, and pairs it with a string name.
 * PdfJavaScriptBlockCollection reads the catalog's /Names /JavaScript name tree into one flat
 * array of alternating name and action entries. It wraps each pair as a block, then mirrors every
 * insert, replace, remove and clear into that array, so block i sits at array slots 2i and 2i+1.
 * Renaming a block changes the shared name string in place, so the array follows without any
 * collection call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen
{
    public class PdfJavaScriptBlock
    {
        /// <summary>
        /// Builds a new action with an empty /JS stream, plus a fresh name string; InsertItem later
        /// tests that name with IsNullOrEmpty before generating one.
        /// </summary>
        public PdfJavaScriptBlock()
        {
            PdfCosStream jsStream = new PdfCosStream();

            this.jsAction = new PdfCosDictionaryContainer();
            this.jsAction[PdfNames.S] = PdfNames.JavaScript;
            this.jsAction[PdfNames.JS] = jsStream;

            // init default name.
            this.name = new PdfCosString();
        }
        public PdfJavaScriptBlock(string javaScript)
            : this()
        {
            // Goes through the SourceCode setter, so a null script throws and the text is encoded,
            // and possibly compressed, there.
            this.SourceCode = javaScript;
        }
        /// <summary>
        /// Wraps an existing action: the block works on jsDictionary itself, so edits reach the
        /// dictionary in the name tree and its other keys are kept.
        /// </summary>
        internal PdfJavaScriptBlock(PdfCosDictionary jsDictionary)
            : this()
        {
            // The dictionary built by this() is dropped here; only the fresh name string from it
            // is kept.
            this.jsAction = jsDictionary;
            PdfCosObject jsObject = jsDictionary[PdfNames.JS];

            // A missing /JS gets an empty stream so the SourceCode getter has a stream to cast.
            if (jsObject == null)
            {
                jsObject = new PdfCosStream();
                this.jsAction[PdfNames.JS] = jsObject;
            }
            else if (jsObject is PdfCosString)
            {
                // A script stored as a plain string is moved into a stream: the stream is
                // installed first because the SourceCode setter reads /JS as a stream, then the
                // setter encodes the text into it.
                PdfCosString jsString = (PdfCosString)jsObject;
                jsObject = new PdfCosStream();
                this.jsAction[PdfNames.JS] = jsObject;
                this.SourceCode = jsString.Value;
            }
            else
            {
                // Any other /JS object is written back unchanged.
                this.jsAction[PdfNames.JS] = jsObject;
            }
        }
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.jsAction;
            }
        }
        internal PdfCosString NameObject
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Name
        {
            get
            {
                return this.name.Value;
            }
            set
            {
                // Null or empty is rejected. The value goes into the existing name string, not a
                // new one, so a collection holding that object in its names array sees the rename.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }
                this.name.Value = value;
            }
        }
        public string SourceCode
        {
            get
            {
                // Takes the decoded bytes of the /JS stream and turns them back into text.
                byte[] codeMap = (((PdfCosStream)this.jsAction[PdfNames.JS]).DecodedStream as PdfBlockStream).ToArray();

                return PdfStreamLiteralValue.DecodeString(codeMap, 0, codeMap.Length);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Script", "script cannot be null.");
                }

                // Text is stored as WinAnsi bytes, one byte per character.
                byte[] mapArray = WinAnsiEncoding.Instance.GetBytes(value);

                PdfBlockStream stream = new PdfBlockStream();
                stream.Write(mapArray, 0, mapArray.Length);
                mapArray = null;

                PdfCosStream jsStream = (PdfCosStream)this.jsAction[PdfNames.JS];

                // Scripts over 32 bytes are Flate-compressed into the existing stream, which keeps
                // its other keys and gets /Filter /FlateDecode. Shorter ones get a brand-new
                // stream, so a /Filter left by an earlier long script does not stay on raw data.
                // For example, a 20-character script is stored raw and a 40-character one is
                // compressed.
                if (stream.Length > 32)
                {
                    stream = StreamFilters.FlateEncode(stream);
                    jsStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    jsStream = new PdfCosStream();
                    this.jsAction[PdfNames.JS] = jsStream;
                }

                jsStream.InternalStream = stream;
            }
        }
        /// <summary>
        /// The action dictionary; it is the object the collection stores in its names array.
        /// </summary>
        private PdfCosDictionary jsAction;
        /// <summary>
        /// The name string object, shared with the collection's names array.
        /// </summary>
        private PdfCosString name;
    }
    public class PdfJavaScriptBlockCollection : Collection<PdfJavaScriptBlock>
    {
        /// <summary>
        /// Flat list of pairs: the name of block i at 2i and its dictionary at 2i+1. Every override
        /// below keeps this layout in step with the base list.
        /// </summary>
        private PdfCosArray namesArray;

        internal PdfJavaScriptBlockCollection(PdfCosDictionary catalog)
        {
            PdfCosDictionary csNames = catalog[PdfNames.Names] as PdfCosDictionary;
            if (csNames != null)
            {
                PdfCosDictionary csJavaScript = csNames[PdfNames.JavaScript] as PdfCosDictionary;
                if (csJavaScript != null)
                {
                    this.namesArray = FlattenNameTree(csJavaScript);
                }
            }
            // Without a /Names dictionary or a /JavaScript tree, the collection starts from an
            // empty array.
            if (this.namesArray == null)
            {
                this.namesArray = new PdfCosArray();
            }

            int length = this.namesArray.Length;

            for (int i = 0; i < length; i += 2)
            {
                // Pairs are added through base.InsertItem so the override does not put them into
                // namesArray a second time. i/2 turns an array position into a list index: the
                // pair at 4 and 5 becomes block 2.
                PdfJavaScriptBlock javaScript = new PdfJavaScriptBlock((this.namesArray[i + 1]) as PdfCosDictionary);
                javaScript.NameObject = this.namesArray[i] as PdfCosString;
                base.InsertItem(i / 2, javaScript);
            }
        }

        internal PdfCosArray NamesArray
        {
            get
            {
                return this.namesArray;
            }
        }

        /// <summary>
        /// Collects every usable pair of the tree into a new array; the tree is only read.
        /// </summary>
        private PdfCosArray FlattenNameTree(PdfCosDictionary treeRoot)
        {
            PdfCosArray options = new PdfCosArray();

            this.CollectNames(options, treeRoot);

            return options;
        }
        private void CollectNames(PdfCosArray target, PdfCosDictionary treeNode)
        {
            this.CollectNames(target, treeNode, new HashSet<PdfCosDictionary>());
        }
        /// <summary>
        /// Depth-first walk: a node's own /Names pairs are appended before its /Kids are visited in
        /// order, so the flat order follows the tree. The visited set stops a node that is reached
        /// twice, such as through a cycle in /Kids, from being read again.
        /// </summary>
        private void CollectNames(PdfCosArray target, PdfCosDictionary treeNode, HashSet<PdfCosDictionary> visited)
        {
            if (!visited.Add(treeNode))
            {
                return;
            }
            PdfCosArray csNames = treeNode[PdfNames.Names] as PdfCosArray;
            if (csNames != null)
            {
                // Pairs are read at 2i and 2i+1, so a trailing odd element is ignored. A pair
                // whose name is not a string or whose value is not a dictionary is skipped, which
                // keeps the result aligned.
                for (int j = csNames.Length / 2, i = 0; i < j; ++i)
                {
                    PdfCosString name = csNames[2 * i] as PdfCosString;
                    PdfCosDictionary js = csNames[2 * i + 1] as PdfCosDictionary;
                    if ((name != null) && (js != null))
                    {
                        target.Add(name);
                        target.Add(js);
                    }
                }
            }
            PdfCosArray csKids = treeNode[PdfNames.Kids] as PdfCosArray;
            if (csKids != null)
            {
                for (int i = 0; i < csKids.Length; ++i)
                {
                    PdfCosDictionary kid = csKids[i] as PdfCosDictionary;
                    if (kid != null)
                    {
                        this.CollectNames(target, kid, visited);
                    }
                }
            }
        }

        protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
        {
            // A block already in the list is ignored without error, so one block never maps to two
            // pairs.
            if (this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // An unnamed block gets a name made of the current tick count followed by the
                    // new Count, since the block is already added: ticks then "3" when it becomes
                    // the third block.
                    newItem.NameObject = new PdfCosString(DateTime.Now.Ticks.ToString() + this.Count.ToString());
                    this.namesArray.Insert(index * 2, newItem.NameObject);
                }
                else
                {
                    this.namesArray.Insert(index * 2, newItem.NameObject);
                }
                // The name goes to 2*index and the dictionary right after it; inserting at 1 into
                // two blocks shifts the old pair at 2 and 3 to 4 and 5.
                this.namesArray.Insert(index * 2 + 1, newItem.CosDictionary);
            }
        }
        protected override void SetItem(int index, PdfJavaScriptBlock newItem)
        {
            base.SetItem(index, newItem);
            // Overwrites both slots in place; the array length stays the same.
            this.namesArray[index * 2] = newItem.NameObject;
            this.namesArray[index * 2 + 1] = newItem.CosDictionary;
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The dictionary slot is removed before the name slot so index*2 still points at the
            // name; for index 1, slot 3 goes first, then slot 2.
            this.namesArray.RemoveAt(index * 2 + 1);
            this.namesArray.RemoveAt(index * 2);
        }
        protected override void ClearItems()
        {
            this.namesArray.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Bubble-sorts the blocks by Name in ordinal order. The swaps go through the
        /// indexer, so namesArray is reordered too. Names must not be null.
        /// </summary>
        internal void SortByName()
        {
            bool sorted = false;

            // Passes repeat until one makes no swap. Each swap calls SetItem twice, so both array
            // pairs move with their blocks.
            while (sorted == false)
            {
                sorted = true;
                for (int i = 0; i < this.Count - 1; ++i)
                {
                    if (string.CompareOrdinal(this[i].Name, this[i + 1].Name) > 0)
                    {
                        PdfJavaScriptBlock temp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = temp;
                        sorted = false;
                    }
                }
            }
        }

        public void Add(string javaScript)
        {
            PdfJavaScriptBlock node = new PdfJavaScriptBlock();
            node.SourceCode = javaScript;
            // Appends through InsertItem, which gives the unnamed block a generated name.
            this.Add(node);
        }

        public PdfJavaScriptBlock this[string name]
        {
            get
            {
                // Linear search with ordinal string equality: the first block with that name wins,
                // and null is returned when none matches.
                PdfJavaScriptBlock javaScript = null;
                int length = this.Count;
                for (int i = 0; i < length; ++i)
                {
                    if (this[i].Name == name)
                    {
                        javaScript = this[i];
                        break;
                    }
                }
                return javaScript;
            }
        }
    }
}
