/*
 * Turns byte strings into text and glyph lists using one-byte and two-byte ranges. Writes a
 * signature dictionary and records the stream offsets of its ByteRange and Contents values. Writes
 * names verbatim. Keeps a name tree of key/value pairs. MemoryStack's two decoders apply the same
 * byte rules. ConditionLayout.WriteNoCheck stores positions in three fields that its properties
 * expose. PartitionHelper holds a root that has either a flat Names array or Kids nodes bounded by
 * Limits; lookups, inserts and removals descend by those Limits, and RemoveDatabase rebuilds the
 * tree from the flat, sorted Names that CopyPartition and CheckSelection produce.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
namespace MivaFen.Mono
{
    /// <summary>
    /// Decodes bytes as follows: values below 128 stand alone, values 161 to 223 index a one-byte
    /// table, and lead bytes 129–132, 135–159 and 224–234 pair with the following byte. Bytes 128,
    /// 133, 134, 160 and 235–255 yield nothing.
    /// </summary>
    internal class MemoryStack:DockingPaneService
    {
        #region Methods (4) 

        // Public Methods (4) 

        internal override List<MivaFen.Content.PdfTextGlyph> CloneAspect(byte[] wrapper)
        {
            // CloneAspect builds one glyph per decoded character, with SearchToolbox holding the
            // raw code. Skipped bytes and unmapped pairs add no glyph, so the glyph count need not
            // match the byte count.
            List<MivaFen.Content.PdfTextGlyph> glyphs = new List<MivaFen.Content.PdfTextGlyph>();

            MivaFen.Content.PdfTextGlyph cglyph;

            for (int i = 0; i < wrapper.Length; i++)
            {
                cglyph = null;

                // A byte below 128 maps straight to the char of the same value, e.g. 65 becomes
                // 'A'.
                if (wrapper[i] < 128)
                {
                    cglyph = new MivaFen.Content.PdfTextGlyph();
                    cglyph.SearchToolbox = wrapper[i];
                    cglyph.Text = ((char)wrapper[i]).ToString();
                }
                else if ((wrapper[i] >= 129 && wrapper[i] <= 132) || (wrapper[i] >= 135 && wrapper[i] <= 159) || (wrapper[i] >= 224 && wrapper[i] <= 234))
                {
                    // A lead byte at the very end has no trail byte; it is dropped, and the i++
                    // below ends the loop.
                    if (i + 1 < wrapper.Length)
                    {
                        // Lead and trail bytes combine high byte first, e.g. bytes 129 and 64 give
                        // 129*256+64 = 33088, the key looked up in versionAvailable.
                        int code = wrapper[i] * 256 + wrapper[i + 1];
                        int mapped;

                        if (versionAvailable != null && versionAvailable.TryGetValue(code, out mapped))
                        {
                            cglyph = new MivaFen.Content.PdfTextGlyph();
                            cglyph.SearchToolbox = code;
                            // SelectToolbox is set to 2 only for two-byte codes; one-byte glyphs
                            // keep its default.
                            cglyph.SelectToolbox = 2;
                            cglyph.Text = ((char)mapped).ToString();
                        }
                    }

                    // The trail byte is consumed even when the pair is missing from the map, so an
                    // unknown pair never lets its trail byte decode as a character of its own.
                    i++;
                }
                else if (wrapper[i] >= 161 && wrapper[i] <= 223)
                {
                    cglyph = new MivaFen.Content.PdfTextGlyph();
                    cglyph.SearchToolbox = wrapper[i];
                    // firstQuery is indexed from 0, so byte 161 reads entry 0 and byte 223 reads
                    // entry 62; the array needs at least 63 entries.
                    cglyph.Text = ((char)firstQuery[wrapper[i] - 161]).ToString();
                }

                if (cglyph != null)
                {
                    glyphs.Add(cglyph);
                }
            }

            return glyphs;
        }

        internal override string InsertStore(byte[] wrapper)
        {
            // InsertStore applies the same byte-range rules as CloneAspect but appends characters
            // to one string. The two methods must change together, or glyph text and string text
            // diverge.
            StringBuilder string_builder = new StringBuilder();
            
            for (int i = 0; i < wrapper.Length; i++)
            {
                if (wrapper[i] < 128)
                {
                    string_builder.Append((char)wrapper[i]);
                }
                else if ((wrapper[i] >= 129 && wrapper[i] <= 132) || (wrapper[i] >= 135 && wrapper[i] <= 159) || (wrapper[i] >= 224 && wrapper[i] <= 234))
                {
                    if (i + 1 < wrapper.Length)
                    {
                        int mapped;

                        // The key is the same as in CloneAspect, lead*256+trail. A null map drops
                        // every two-byte pair while still skipping its trail byte.
                        if (versionAvailable != null && versionAvailable.TryGetValue(wrapper[i] * 256 + wrapper[i + 1], out mapped))
                        {
                            string_builder.Append((char)mapped);
                        }
                    }
                    i++;
                }
                else if (wrapper[i] >= 161 && wrapper[i] <= 223)
                {
                    string_builder.Append((char)firstQuery[wrapper[i] - 161]);
                }
            }

            return string_builder.ToString();
        }

        #endregion Methods 

        #region Fields (2) 

        /// <summary>
        /// Shared by all instances; maps combined two-byte codes to character values and may be
        /// null, which both decoders check.
        /// </summary>
        static Dictionary<int, int> versionAvailable;

        /// <summary>
        /// Per-instance table for bytes 161–223, read without a null check.
        /// </summary>
        int[] firstQuery;

        #endregion Fields 


    }
}
namespace MivaFen.Mono
{
    /// <summary>
    /// Signature dictionary that is either copied from a dictionary or built around a signature. It
    /// writes itself entry by entry and records the stream offsets of its ByteRange and Contents
    /// values, read back through its properties.
    /// </summary>
    internal class ConditionLayout:MivaFen.Core.Cos.PdfCosDictionaryContainer
    {
        #region Constructors (2) 

        internal ConditionLayout(MivaFen.DigitalSignatures.PdfBaseDigitalSignature wrapper)
        {
            // Only this constructor sets urlMap, and WriteNoCheck calls urlMap.SplitImage first,
            // so only instances made here can be written.
            urlMap = wrapper;
        }

        internal ConditionLayout(MivaFen.Core.Cos.PdfCosDictionary wrapper)
            : base()
        {
            // Each entry is stored as the result of its SaveDomain call rather than as the source
            // object.
            foreach (string key in wrapper.Keys)
            {
                this[key] = wrapper[key].SaveDomain();
            }

            MivaFen.Core.Cos.PdfCosString content_cos_string = wrapper[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosString;

            // A Contents value that is a PdfCosString is replaced by a ComponentTable built from
            // its bytes through BuilderQueue.PublishBitmap; Contents values of other types stay as
            // copied.
            if (content_cos_string != null)
            {
                string content_string = BuilderQueue.PublishBitmap(content_cos_string.BinaryValue);
                this[MivaFen.Core.PdfNames.Contents] = new ComponentTable(content_string);
            }
        }

        #endregion Constructors 

        #region Properties (3) 

        internal long DetachNetwork
        {
            // Stream position where the Contents value starts; set during WriteNoCheck.
            get { return nodeInstance; }
            set { nodeInstance = value; }
        }

        internal long SearchPath
        {
            // Stream position just after the Contents value is written; together with
            // DetachNetwork it brackets the Contents bytes.
            get { return versionSet; }
            set { versionSet = value; }
        }

        internal long FormatSolution
        {
            // Stream position where the ByteRange value starts; set during WriteNoCheck.
            get { return valuesLength; }
            set { valuesLength = value; }
        }


        #endregion Properties 

        #region Methods (2) 

        // Public Methods (1) 

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            // WriteNoCheck: SplitImage on the signature gives the length of a zero-filled byte
            // array. That array's PublishBitmap text becomes the Contents value written below.
            int byteRangeLengthForSha1 = urlMap.SplitImage();

            // saveContextObj must be an AssistantEventArgs; any other type leaves this null, and
            // the first use below fails.
            AssistantEventArgs session_render_context = saveContextObj as AssistantEventArgs;
            
            string contents = BuilderQueue.PublishBitmap(new byte[byteRangeLengthForSha1]);
            this[MivaFen.Core.PdfNames.Contents] = new ComponentTable(contents);
            this[MivaFen.Core.PdfNames.ByteRange] = new ComponentTable(BookmarkList.ProcessBookmark(621905));

            // The current stream position is stored under this object's number in ResolveAction
            // before anything of the object is written, so the entry points at its start.
            session_render_context.ResolveAction[DeployPlugin] = session_render_context.FindConnection.Position;
            TreeNodeContext.PublishTeltanex(session_render_context.FindConnection, new long[] { DeployPlugin });

            TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, BookmarkList.ProcessBookmark(621974));

            TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, BookmarkList.ProcessBookmark(81032));

            // Values that are dictionary containers are written as references by object number;
            // other values are written inline, and ByteRange and Contents take that inline branch.
            foreach (KeyValuePair<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> wrapper in TestDrive)
            {
                // check is dictionary container.
                MivaFen.Core.Cos.PdfCosDictionaryContainer keyValueList = wrapper.Value as MivaFen.Core.Cos.PdfCosDictionaryContainer;

                if (keyValueList != null)
                {
                    TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, wrapper.Key.Value + BookmarkList.ProcessBookmark(18831));
                    
                    TreeNodeContext.PublishTeltanex(session_render_context.FindConnection, new long[] { keyValueList.DeployPlugin });

                    TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, BookmarkList.ProcessBookmark(621987));
                }
                else
                {
                    TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, wrapper.Key.Value + BookmarkList.ProcessBookmark(18831));

                    if (wrapper.Key.Equals(MivaFen.Core.PdfNames.ByteRange))
                    {
                        // The ByteRange position is taken after its key is written, so it points
                        // at the value, not the key.
                        valuesLength = session_render_context.FindConnection.Position;
                    }

                    if (wrapper.Key.Equals(MivaFen.Core.PdfNames.Contents))
                    {
                        // The Contents start here and its end after UncheckWindow below enclose
                        // exactly the written Contents value.
                        nodeInstance = session_render_context.FindConnection.Position;
                    }

                    wrapper.Value.UncheckWindow(session_render_context, objectNumber);

                    if (wrapper.Key.Equals(MivaFen.Core.PdfNames.Contents))
                    {
                        versionSet = session_render_context.FindConnection.Position;
                    }

                }
            }
            
            // Two closing strings from BookmarkList follow all entries, like the opening ones.
            TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, BookmarkList.ProcessBookmark(621712));

            TreeNodeContext.ProcessBookmark(session_render_context.FindConnection, BookmarkList.ProcessBookmark(621996));
        }

        // Internal Methods (1) 

        internal override void UncheckWindow(AssistantEventArgs wrapper, long keyLength)
        {
            // Writing through UncheckWindow takes the same path as WriteNoCheck, so offsets are
            // recorded either way.
            WriteNoCheck(wrapper, keyLength);
        }

        #endregion Methods 

        #region Fields (4) 

        /// <summary>
        /// Backing fields for DetachNetwork, FormatSolution and SearchPath; they stay zero until
        /// WriteNoCheck runs.
        /// </summary>
        long nodeInstance;
        long valuesLength;
        long versionSet;
        /// <summary>
        /// Signature that supplies the Contents length; null when the instance is built from a
        /// dictionary.
        /// </summary>
        MivaFen.DigitalSignatures.PdfBaseDigitalSignature urlMap;
        #endregion Fields 
    }
}
namespace MivaFen.Mono
{
    /// <summary>
    /// Name object that writes its stored text directly.
    /// </summary>
    internal class ViewService:MivaFen.Core.Cos.PdfCosName
    {
        #region Constructors (1) 

        public ViewService(string wrapper)
            : base(wrapper)
        {

        }

        #endregion Constructors 

        #region Methods (1) 

        // Internal Methods (1) 

        internal override void UncheckWindow(AssistantEventArgs wrapper, long keyLength)
        {
            // Writes the value field as is through TreeNodeContext.ProcessBookmark; keyLength is
            // not used.
            TreeNodeContext.ProcessBookmark(wrapper.FindConnection, value);
        }

        #endregion Methods 
    }
}
namespace MivaFen.Mono
{
    /// <summary>
    /// Name tree over PdfCosDictionary nodes. A node holds either a Names array of alternating key
    /// strings and values or a Kids array of children, each child with a Limits pair of its lowest
    /// and highest key. Lookups, inserts and removals use the root's Names when present and
    /// otherwise descend by Limits.
    /// </summary>
    internal class PartitionHelper
    {
        #region Constructors (2) 

        internal PartitionHelper()
        {
            // Default tree: a root with one kid whose Names is empty and whose Limits are two
            // empty strings, so an inserted key always finds a leaf to descend to.
            MivaFen.Core.Cos.PdfCosArray tuple_area = new MivaFen.Core.Cos.PdfCosArray(new MivaFen.Core.Cos.PdfCosObject[] { new MivaFen.Core.Cos.PdfCosString(""), new MivaFen.Core.Cos.PdfCosString("") });
            
            MivaFen.Core.Cos.PdfCosDictionaryContainer request_handler = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            request_handler[MivaFen.Core.PdfNames.Names] = new MivaFen.Core.Cos.PdfCosArray();
            request_handler[MivaFen.Core.PdfNames.Limits] = tuple_area;
            
            MivaFen.Core.Cos.PdfCosArray kidsCosArray = new MivaFen.Core.Cos.PdfCosArray();
            kidsCosArray.Add(request_handler);

            package_commands = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            package_commands[MivaFen.Core.PdfNames.Kids] = kidsCosArray;
        }

        internal PartitionHelper(MivaFen.Core.Cos.PdfCosDictionary wrapper)
        {
            // Wraps an existing root without copying it or checking its shape.
            package_commands = wrapper;
        }

        #endregion Constructors 

        #region Properties (1) 

        internal MivaFen.Core.Cos.PdfCosDictionary ProcessBookmark
        {
            get { return package_commands; }
        }

        #endregion Properties 

        #region Methods (6) 

        // Internal Methods (6) 

        internal void CopyPartition()
        {
            // CopyPartition gathers every pair of the tree depth-first into one new array set as
            // the root's Names. The root's Kids entry stays in place, but lookups check Names
            // first, so the flat array takes precedence.
            MivaFen.Core.Cos.PdfCosArray names_array = new MivaFen.Core.Cos.PdfCosArray();
            IncreaseEmulator(names_array, package_commands);
            package_commands[MivaFen.Core.PdfNames.Names] = names_array;
        }

        internal bool CheckCommand()
        {
            // Expects a root Names array, e.g. after CopyPartition; if the root has only Kids, the
            // as-cast yields null.
            return (package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray).Length == 0;
        }

        internal void CheckSelection()
        {
            // CheckSelection is a bubble sort over pairs: it compares keys at even indices
            // ordinally, swaps key and value together, and repeats full passes until one makes no
            // swap. Keys must be PdfCosString and the array must have even length.
            MivaFen.Core.Cos.PdfCosArray names_array = package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;

            bool sorted = false;

            while (!sorted)
            {
                sorted = true;

                for (int i = 2; i < names_array.Length; i = i + 2)
                {
                    // Example: keys "b" and "a" at indices 0 and 2 compare above zero, so pair (b,
                    // vb) and pair (a, va) trade places.
                    if (string.CompareOrdinal(((names_array[i - 2] as MivaFen.Core.Cos.PdfCosString).Value), ((names_array[i] as MivaFen.Core.Cos.PdfCosString).Value)) > 0)
                    {
                        MivaFen.Core.Cos.PdfCosObject obj = names_array[i - 2];
                        names_array[i - 2] = names_array[i];
                        names_array[i] = obj;

                        obj = names_array[i - 1];
                        names_array[i - 1] = names_array[i + 1];
                        names_array[i + 1] = obj;

                        sorted = false;
                    }
                }
            }

        }

        internal void PublishBitmap(PartitionHelper wrapper)
        {
            // PublishBitmap appends the other tree's root Names to this root's. The result is not
            // re-sorted, so run CheckSelection before relying on order.
            MivaFen.Core.Cos.PdfCosArray this_names_array = package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;
            MivaFen.Core.Cos.PdfCosArray wrapper_names_array = wrapper.ProcessBookmark[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;

            if (wrapper_names_array != null)
            {
                if (this_names_array == null)
                {
                    package_commands[MivaFen.Core.PdfNames.Names] = wrapper_names_array;
                }
                else
                {
                    this_names_array.AddRange(wrapper_names_array);
                }
            }
        }

        internal void PublishTeltanex(string wrapper)
        {
            // PublishTeltanex removes the pair for a key. It works on the root's Names when
            // present, otherwise on the leaf found by ResolveAction; Limits along the path are not
            // changed.
            if (package_commands[MivaFen.Core.PdfNames.Names] != null)
            {
                ListActivity(package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray, wrapper);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosArray KidsArray = package_commands[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

                List<MivaFen.Core.Cos.PdfCosDictionary> nodes_list = ResolveAction(KidsArray, wrapper);

                MivaFen.Core.Cos.PdfCosDictionary request_handler = nodes_list[nodes_list.Count - 1];

                // ResolveAction ends its list with null when some level has no kid whose Limits
                // cover the key, so a missing key removes nothing.
                if (request_handler != null)
                {
                    MivaFen.Core.Cos.PdfCosArray this_names_array = request_handler[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;
                    ListActivity(this_names_array, wrapper);
                }
            }
        }

        internal void RemoveDatabase(int wrapper)
        {
            // RemoveDatabase rebuilds the tree bottom-up from the root's flat, sorted Names, with
            // at most wrapper pairs per leaf and at most wrapper kids per inner node, then
            // replaces the root.
            MivaFen.Core.Cos.PdfCosArray name_value_pairs = package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;

            int number_of_name_value_pairs = name_value_pairs.Length / 2;

            List<MivaFen.Core.Cos.PdfCosDictionaryContainer> treeDictionaryList = new List<MivaFen.Core.Cos.PdfCosDictionaryContainer>();

            List<MivaFen.Core.Cos.PdfCosDictionaryContainer> treeDictionaryKidsList = new List<MivaFen.Core.Cos.PdfCosDictionaryContainer>();

            MivaFen.Core.Cos.PdfCosArray Namesarray = new MivaFen.Core.Cos.PdfCosArray();

            MivaFen.Core.Cos.PdfCosDictionaryContainer treeDictionaryItem = new MivaFen.Core.Cos.PdfCosDictionaryContainer(new MivaFen.Core.Cos.PdfCosObject[] { MivaFen.Core.PdfNames.Names, Namesarray });

            // Leaves are cut every wrapper pairs, e.g. 5 pairs with wrapper 2 give leaves of 2, 2
            // and 1 pairs.
            for (int i = 0; i < number_of_name_value_pairs; i++)
            {
                if (i != 0 && i % wrapper == 0)
                {
                    // Limits take the first key and the last key, at Length-2 because the last
                    // element is a value; they are correct only when Names is sorted.
                    treeDictionaryItem[MivaFen.Core.PdfNames.Limits] = new MivaFen.Core.Cos.PdfCosArray(new MivaFen.Core.Cos.PdfCosObject[] { (Namesarray[0]), (Namesarray[Namesarray.Length - 2]) });

                    treeDictionaryList.Add(treeDictionaryItem);

                    Namesarray = new MivaFen.Core.Cos.PdfCosArray();
                    treeDictionaryItem = new MivaFen.Core.Cos.PdfCosDictionaryContainer(new MivaFen.Core.Cos.PdfCosObject[] { MivaFen.Core.PdfNames.Names, Namesarray });
                }

                Namesarray.Add(name_value_pairs[2 * i]);
                Namesarray.Add(name_value_pairs[2 * i + 1]);
            }

            // The last, possibly short, leaf is closed after the loop; at least one pair is needed
            // because Namesarray[0] is read.
            treeDictionaryItem[MivaFen.Core.PdfNames.Limits] = new MivaFen.Core.Cos.PdfCosArray(new MivaFen.Core.Cos.PdfCosObject[] { (Namesarray[0]), (Namesarray[Namesarray.Length - 2]) });
            treeDictionaryList.Add(treeDictionaryItem);

            // Each pass groups the current level into parents of up to wrapper kids until one node
            // is left; 3 leaves with wrapper 2 give 2 parents, then a single root. wrapper must be
            // at least 2, because groups of one never shrink the level.
            while (treeDictionaryList.Count > 1)
            {
                MivaFen.Core.Cos.PdfCosArray treeDictionaryKidsArray = new MivaFen.Core.Cos.PdfCosArray();
                treeDictionaryItem = new MivaFen.Core.Cos.PdfCosDictionaryContainer(new MivaFen.Core.Cos.PdfCosObject[] { MivaFen.Core.PdfNames.Kids, treeDictionaryKidsArray });
                for (int i = 0; i < treeDictionaryList.Count; i++)
                {
                    if (i != 0 && i % wrapper == 0)
                    {
                        // A parent's Limits are the low limit of its first kid and the high limit
                        // of its last kid.
                        MivaFen.Core.Cos.PdfCosString minValName = ((treeDictionaryKidsArray[0] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray)[0] as MivaFen.Core.Cos.PdfCosString;
                        MivaFen.Core.Cos.PdfCosString maxValName = ((treeDictionaryKidsArray[treeDictionaryKidsArray.Length - 1] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray)[1] as MivaFen.Core.Cos.PdfCosString;

                        treeDictionaryItem[MivaFen.Core.PdfNames.Limits] = new MivaFen.Core.Cos.PdfCosArray(new MivaFen.Core.Cos.PdfCosObject[] { minValName, maxValName });
                        treeDictionaryKidsList.Add(treeDictionaryItem);

                        treeDictionaryItem = null;

                        if (i < treeDictionaryList.Count)
                        {
                            treeDictionaryKidsArray = new MivaFen.Core.Cos.PdfCosArray();
                            treeDictionaryItem = new MivaFen.Core.Cos.PdfCosDictionaryContainer(new MivaFen.Core.Cos.PdfCosObject[] { MivaFen.Core.PdfNames.Kids, treeDictionaryKidsArray });
                        }
                    }

                    treeDictionaryKidsArray.Add(treeDictionaryList[i]);
                }
                // Closes the last, possibly partial, parent of this level.
                if (treeDictionaryItem != null)
                {
                    MivaFen.Core.Cos.PdfCosString minValName = ((treeDictionaryKidsArray[0] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray)[0] as MivaFen.Core.Cos.PdfCosString;
                    MivaFen.Core.Cos.PdfCosString maxValName = ((treeDictionaryKidsArray[treeDictionaryKidsArray.Length - 1] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray)[1] as MivaFen.Core.Cos.PdfCosString;

                    treeDictionaryItem[MivaFen.Core.PdfNames.Limits] = new MivaFen.Core.Cos.PdfCosArray(new MivaFen.Core.Cos.PdfCosObject[] { minValName, maxValName });
                    treeDictionaryKidsList.Add(treeDictionaryItem);
                }

                treeDictionaryList = treeDictionaryKidsList;
                treeDictionaryKidsList = new List<MivaFen.Core.Cos.PdfCosDictionaryContainer>();
            }
            // The single remaining node becomes the new root.
            package_commands = treeDictionaryList[0];

            // finally if we didnt create kids array
            // remove the root limits attribute.
            if (package_commands[MivaFen.Core.PdfNames.Kids] == null)
            {
                // A root that is itself a leaf, because all pairs fit in one leaf, gets its Limits
                // cleared.
                package_commands[MivaFen.Core.PdfNames.Limits] = null;
            }
        }

        internal MivaFen.Core.Cos.PdfCosObject DisposeSelection(string wrapper)
        {
            // DisposeSelection returns the value stored under a key, from the root's Names or by
            // ResolveAction descent, or null when the key is not found.
            MivaFen.Core.Cos.PdfCosObject searched_object = null;

            if (package_commands[MivaFen.Core.PdfNames.Names] != null)
            {
                searched_object = SelectToolbox(package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray, wrapper);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosArray KidsArray = package_commands[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

                List<MivaFen.Core.Cos.PdfCosDictionary> nodes_list = ResolveAction(KidsArray, wrapper);

                MivaFen.Core.Cos.PdfCosDictionary last_node = nodes_list[nodes_list.Count - 1];

                if (last_node != null)
                {
                    MivaFen.Core.Cos.PdfCosArray this_names_array = last_node[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;
                    searched_object = SelectToolbox(this_names_array, wrapper);
                }
            }

            return searched_object;
        }

        internal void SplitImage(string wrapper, MivaFen.Core.Cos.PdfCosObject pathEnabled)
        {
            // SplitImage inserts a key and value in key order. Without root Names it descends by
            // FindConnection, widens Limits along the path, and creates the leaf's Names if
            // absent. A duplicate key is inserted again rather than replaced.
            if (package_commands[MivaFen.Core.PdfNames.Names] != null)
            {
                SearchToolbox(package_commands[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray, wrapper, pathEnabled);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosArray KidsArray = package_commands[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

                List<MivaFen.Core.Cos.PdfCosDictionary> FoundNodeList = FindConnection(KidsArray, wrapper);

                // Limits are widened before insertion so every node on the path covers the new
                // key, e.g. inserting "z" into a leaf limited to "a".."m" sets its high limit to
                // "z".
                SplitIcon(FoundNodeList, wrapper);

                MivaFen.Core.Cos.PdfCosDictionary sreq_handler = FoundNodeList[FoundNodeList.Count - 1];

                MivaFen.Core.Cos.PdfCosArray NamesArray = sreq_handler[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;

                if (NamesArray == null)
                {
                    NamesArray = new MivaFen.Core.Cos.PdfCosArray();
                    sreq_handler[MivaFen.Core.PdfNames.Names] = NamesArray;
                }

                SearchToolbox(NamesArray, wrapper, pathEnabled);
            }   
        }

        #endregion Methods 

        #region Methods (17) 

        // Private Methods (17) 

        private List<MivaFen.Core.Cos.PdfCosDictionary> FindConnection(MivaFen.Core.Cos.PdfCosArray KidsArray, string wrapper)
        {
            // FindConnection builds the insertion path; unlike ResolveAction, it returns at least
            // one node for any non-empty Kids array.
            List<MivaFen.Core.Cos.PdfCosDictionary> FoundNodeList = new List<MivaFen.Core.Cos.PdfCosDictionary>();

            FindConnection(KidsArray, wrapper, FoundNodeList);

            return FoundNodeList;
        }

        private void FindConnection(MivaFen.Core.Cos.PdfCosArray KidsArray, string wrapper, List<MivaFen.Core.Cos.PdfCosDictionary> FoundNodeList)
        {
            MivaFen.Core.Cos.PdfCosDictionary treeDictionary = null;

            for (int i = 0; i < KidsArray.Length; i++)
            {
                treeDictionary = null;

                MivaFen.Core.Cos.PdfCosDictionary treeDictionaryItem = KidsArray[i] as MivaFen.Core.Cos.PdfCosDictionary;

                MivaFen.Core.Cos.PdfCosArray minMaxValArray = treeDictionaryItem[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray;
                string minVal = (minMaxValArray[0] as MivaFen.Core.Cos.PdfCosString).Value;
                string maxVal = (minMaxValArray[1] as MivaFen.Core.Cos.PdfCosString).Value;

                // The first kid whose high limit is at or above the key is chosen, so with kids
                // "a".."c" and "e".."g" the key "d" goes to the second; a key above every high
                // limit goes to the last kid.
                if (string.CompareOrdinal(wrapper, maxVal) <= 0)
                {
                    treeDictionary = treeDictionaryItem;
                }
                else if (i == KidsArray.Length - 1)
                {
                    treeDictionary = treeDictionaryItem;
                }

                if (treeDictionary != null)
                {
                    FoundNodeList.Add(treeDictionary);

                    MivaFen.Core.Cos.PdfCosArray treeDictionaryKidsArray = treeDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

                    // Descent stops at a node without Kids, which is the leaf that holds Names;
                    // the loop breaks after the first chosen kid either way.
                    if (treeDictionaryKidsArray == null)
                    {
                        break;
                    }
                    else
                    {
                        FindConnection(treeDictionaryKidsArray, wrapper, FoundNodeList);
                        break;
                    }
                }
            }
        }

        private List<MivaFen.Core.Cos.PdfCosDictionary> ResolveAction(MivaFen.Core.Cos.PdfCosArray KidsArray, string wrapper)
        {
            // ResolveAction builds the lookup path, following only kids whose Limits contain the
            // key, inclusive at both ends and compared ordinally.
            List<MivaFen.Core.Cos.PdfCosDictionary> FoundNodeList = new List<MivaFen.Core.Cos.PdfCosDictionary>();

            ResolveAction(KidsArray, wrapper, FoundNodeList);

            return FoundNodeList;
        }

        private void ResolveAction(MivaFen.Core.Cos.PdfCosArray KidsArray, string wrapper, List<MivaFen.Core.Cos.PdfCosDictionary> FoundNodeList)
        {
            bool found = false;

            for (int i = 0; i < KidsArray.Length; i++)
            {
                MivaFen.Core.Cos.PdfCosDictionary treeDictionaryItem = KidsArray[i] as MivaFen.Core.Cos.PdfCosDictionary;

                MivaFen.Core.Cos.PdfCosArray minMaxValArray = treeDictionaryItem[MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray;
                string minVal = (minMaxValArray[0] as MivaFen.Core.Cos.PdfCosString).Value;
                string maxVal = (minMaxValArray[1] as MivaFen.Core.Cos.PdfCosString).Value;

                if (string.CompareOrdinal(wrapper, minVal) >= 0 && string.CompareOrdinal(wrapper, maxVal) <= 0)
                {
                    FoundNodeList.Add(treeDictionaryItem);

                    MivaFen.Core.Cos.PdfCosArray treeDictionaryKidsArray = treeDictionaryItem[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

                    if (treeDictionaryKidsArray != null)
                    {
                        ResolveAction(treeDictionaryKidsArray, wrapper, FoundNodeList);
                    }

                    found = true;
                    break;
                }
            }

            // A level with no covering kid appends null and stops descending, so callers test the
            // last element for null; with kids "a".."c" and "e".."g", the key "d" yields [null].
            if (!found)
            {
                FoundNodeList.Add(null);
            }
        }

        private void IncreaseEmulator(MivaFen.Core.Cos.PdfCosArray names_array, MivaFen.Core.Cos.PdfCosDictionary wrapper)
        {
            // IncreaseEmulator adds a node's own pairs before visiting its kids, so the flat array
            // follows tree order. Pairs whose key is not a PdfCosString or whose value is not a
            // PdfCosDictionary are left out.
            MivaFen.Core.Cos.PdfCosArray name_value_pairs = wrapper[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;

            if (name_value_pairs != null)
            {
                int number_of_name_value_pairs = name_value_pairs.Length / 2;

                for (int i = 0; i < number_of_name_value_pairs; i++)
                {
                    MivaFen.Core.Cos.PdfCosString name = name_value_pairs[2 * i] as MivaFen.Core.Cos.PdfCosString;
                    MivaFen.Core.Cos.PdfCosDictionary value = name_value_pairs[2 * i + 1] as MivaFen.Core.Cos.PdfCosDictionary;

                    if (name != null && value != null)
                    {
                        names_array.Add(name);
                        names_array.Add(value);
                    }
                }
            }

            MivaFen.Core.Cos.PdfCosArray kids_array = wrapper[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;

            if (kids_array != null)
            {
                for (int i = 0; i < kids_array.Length; i++)
                {
                    MivaFen.Core.Cos.PdfCosDictionary kid = kids_array[i] as MivaFen.Core.Cos.PdfCosDictionary;
                    IncreaseEmulator(names_array, kid);
                }
            }
        }

        private void ListActivity(MivaFen.Core.Cos.PdfCosArray wrapper, string pathEnabled)
        {
            // ListActivity removes only the first pair with an equal key; the value is removed
            // before the key so that index i still points at the key.
            for (int i = 0; i < wrapper.Length; i = i + 2)
            {
                if (string.CompareOrdinal((wrapper[i] as MivaFen.Core.Cos.PdfCosString).Value, pathEnabled) == 0)
                {
                    wrapper.RemoveAt(i + 1);
                    wrapper.RemoveAt(i);
                    break;
                }
            }
        }

        private void SearchToolbox(MivaFen.Core.Cos.PdfCosArray wrapper, string pathEnabled, MivaFen.Core.Cos.PdfCosObject sessionSet)
        {
            int i = 0;
            
            // Finds the first key ordinally greater than the new one, passing equal keys so a
            // duplicate lands after them. With keys "a", "c" and new "b", the loop stops at i=2
            // and the pair goes in at 2 and 3.
            for (i = 0; i < wrapper.Length; i = i + 2)
            {
                if (string.CompareOrdinal((wrapper[i] as MivaFen.Core.Cos.PdfCosString).Value, pathEnabled) > 0)
                {
                    break;
                }
            }

            wrapper.Insert(i, new MivaFen.Core.Cos.PdfCosString(pathEnabled));
            wrapper.Insert(i + 1, sessionSet);
        }

        private MivaFen.Core.Cos.PdfCosObject SelectToolbox(MivaFen.Core.Cos.PdfCosArray wrapper, string pathEnabled)
        {
            // Returns the value paired with the first equal key, or null.
            MivaFen.Core.Cos.PdfCosObject return_value = null;

            for (int i = 0; i < wrapper.Length; i = i + 2)
            {
                if (string.CompareOrdinal((wrapper[i] as MivaFen.Core.Cos.PdfCosString).Value, pathEnabled) == 0)
                {
                    return_value = wrapper[i + 1];
                    break;
                }
            }

            return return_value;
        }

        private void SplitIcon(List<MivaFen.Core.Cos.PdfCosDictionary> wrapper, string pathEnabled)
        {
            // SplitIcon widens the Limits of every node on the path to include the key, and sets
            // SplitQueue to true on each array it changes.
            for (int i = 0; i < wrapper.Count; i++)
            {
                MivaFen.Core.Cos.PdfCosArray treeDictionaryLimitsArray = wrapper[i][MivaFen.Core.PdfNames.Limits] as MivaFen.Core.Cos.PdfCosArray;
                string minVal = (treeDictionaryLimitsArray[0] as MivaFen.Core.Cos.PdfCosString).Value;
                string maxVal = (treeDictionaryLimitsArray[1] as MivaFen.Core.Cos.PdfCosString).Value;

                if (string.CompareOrdinal(pathEnabled, minVal) < 0)
                {
                    treeDictionaryLimitsArray[0] = new MivaFen.Core.Cos.PdfCosString(pathEnabled);
                    treeDictionaryLimitsArray.SplitQueue = true;
                }

                if (string.CompareOrdinal(pathEnabled, maxVal) > 0)
                {
                    treeDictionaryLimitsArray[1] = new MivaFen.Core.Cos.PdfCosString(pathEnabled);
                    treeDictionaryLimitsArray.SplitQueue = true;
                }
            }
        }

        #endregion Methods 

        #region Fields (1) 

        /// <summary>
        /// Root node of the tree; RemoveDatabase replaces it, while the other methods change it in
        /// place.
        /// </summary>
        MivaFen.Core.Cos.PdfCosDictionary package_commands;

        #endregion Fields 
    }
}
