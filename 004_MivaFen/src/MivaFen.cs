/*
 * Models a PDF document over a PdfFile holding its dictionaries: PdfDocument loads a file or
 * stream, picks PdfFixedDocument or PdfPortfolio by whether the root dictionary has a Collection
 * entry, and saves through the PdfFile together with a two-part ID and a session number.
 * PdfJavaScriptBlock wraps one JavaScript action dictionary whose code lives in a stream, and
 * PdfJavaScriptBlockCollection mirrors its list into a flat array of name/dictionary pairs so the
 * two always have the same order. PdfOutlineItem reads and writes an outline dictionary, keeping
 * its action and destination exclusive and storing the expanded state in the sign of its item
 * count.
 */
namespace MivaFen
{

using System;

public abstract class PdfDocument
{
    /// <summary>
    /// Zero means no session number has been chosen yet; the stream Save replaces it with a random
    /// value, and the internal SessionID setter lets a caller fix it beforehand.
    /// </summary>
    protected int sessionID = 0;

    protected MivaFen.Core.PdfFile pdfFile;

    /// <summary>
    /// The two 16-byte halves of the document ID. They are assigned by InitDocument, and ID and
    /// Save both read them.
    /// </summary>
    protected byte[] id1 = null;
    protected byte[] id2 = null;

    internal int SessionID
    {
        set { this.sessionID = value; }
    }

    internal MivaFen.Core.PdfFile File
    {
        get { return this.pdfFile; }
    }

    public MivaFen.Core.Cos.PdfCosDictionary CosDictionary
    {
        get { return this.pdfFile.AttachAspect; }
    }

    /// <summary>
    /// The getter joins the halves into a new 32-byte array, bytes 0 to 15 from id1 and 16 to 31
    /// from id2. The setter copies the first 16 bytes of the value into id1 and the last 16 into
    /// id2, reusing the existing arrays.
    /// </summary>
    public byte[] ID
    {
        get
        {
            System.Byte[] id ;

            id = new byte[32];
            System.Buffer.BlockCopy((System.Array) this.id1, 0, (System.Array) id, 0, this.id1.Length);
            System.Buffer.BlockCopy((System.Array) this.id2, 0, (System.Array) id, 16, this.id2.Length);

            return id;
        }
        set
        {
            // Only a non-null array of exactly 32 bytes is accepted, so each half receives 16
            // bytes; a 16-byte or 33-byte value throws ArgumentException.
            if ((value == null) || (value.Length != 32))
                throw new System.ArgumentException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14644));

            System.Buffer.BlockCopy((System.Array) value, 0, (System.Array) this.id1, 0, this.id1.Length);
            System.Buffer.BlockCopy((System.Array) value, 16, (System.Array) this.id2, 0, this.id2.Length);
        }
    }

    protected MivaFen.Core.Security.PdfSecurityHandler securityHandler = null;
    public MivaFen.Core.Security.PdfSecurityHandler SecurityHandler
    {
        get { return this.securityHandler; }
    }

    protected MivaFen.DigitalSignatures.PdfDocumentSecurityStore documentSecurityStore = null;
    public MivaFen.DigitalSignatures.PdfDocumentSecurityStore DocumentSecurityStore
    {
        get { return this.documentSecurityStore; }
        // The field and the DSS entry of the root dictionary are updated together: null writes
        // null to the entry, otherwise the store's QuoteSolution object is written.
        set
        {
            this.documentSecurityStore = value;
            if (this.documentSecurityStore == null)
                pdfFile.AttachAspect[MivaFen.Core.PdfNames.DSS] = null;
            else
                pdfFile.AttachAspect[MivaFen.Core.PdfNames.DSS] = this.documentSecurityStore.QuoteSolution;
        }
    }


    /// <summary>
    /// Gets or sets document natural language.
    /// </summary>
    public virtual string Language
    {
        get { return this.pdfFile.AttachAspect.GetKeyValueAsString(MivaFen.Core.PdfNames.Lang, null); }
        // Null writes null to the Lang entry; any other value is wrapped in a new PdfCosString.
        set { this.pdfFile.AttachAspect[MivaFen.Core.PdfNames.Lang] = (value == null) ? null : new MivaFen.Core.Cos.PdfCosString(value); }
    }

    protected PdfDocument()
    {
        this.pdfFile = new MivaFen.Core.PdfFile();
    }

    /// <summary>
    /// id2 starts as a byte-for-byte copy of id1, so both halves of ID are equal until ID is set.
    /// </summary>
    protected virtual void InitDocument(MivaFen.Core.PdfFile file)
    {
        System.Random rnd = new System.Random();

        this.id1 = new System.Byte[16];
        rnd.NextBytes(this.id1);

        this.id2 = new System.Byte[16];
        System.Buffer.BlockCopy((System.Array) this.id1, 0, (System.Array) this.id2, 0, 16);
    }


    /// <summary>
    /// Does nothing here; being virtual, subclasses can supply the work.
    /// </summary>
    protected virtual void UpdateFileAttachments()
    {
    }

    #region Static Methods

    public static PdfDocument Load(System.String fileName)
    {
        return Load(fileName, null);
    }

    public static PdfDocument Load(System.String fileName, System.String password)
    {
        PdfDocument doc = null;
        // The file is opened read-only with read sharing and is disposed as soon as Load(stream,
        // password) returns.
        using (System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            doc = Load(stream, password);

        return doc;
    }

    #endregion

    public void Save(System.String fileName)
    {
        this.Save(fileName, null, false);
    }

    public void Save(System.String fileName, MivaFen.Core.Security.PdfSecurityHandler securityHandler)
    {
        this.Save(fileName, securityHandler, false);
    }

    public void Save(System.String fileName, System.Boolean enableObjectCompression)
    {
        this.Save(fileName, null, enableObjectCompression);
    }

    public virtual void Save(System.String fileName, MivaFen.Core.Security.PdfSecurityHandler securityHandler, System.Boolean enableObjectCompression)
    {
        // FileMode.Create overwrites any existing file. The stream is flushed and closed inside
        // the using block before disposal.
        using (System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read))
        {
            this.Save(stream, securityHandler, enableObjectCompression);
            stream.Flush();
            stream.Close();
        }
    }

    #region Static Methods

    public static PdfDocument Load(System.IO.Stream stream)
    {
        return Load(stream, null);
    }

    public static PdfDocument Load(System.IO.Stream stream, System.String password)
    {
        PdfDocument doc = null;

        MivaFen.Core.PdfFile pdfFile = new MivaFen.Core.PdfFile(stream, password, null);

        // The root dictionary decides the type: without a Collection entry the result is a
        // PdfFixedDocument, with one it is a PdfPortfolio.
        if (pdfFile.AttachAspect[MivaFen.Core.PdfNames.Collection] == null)
            doc = new PdfFixedDocument(pdfFile);
        else
            doc = new MivaFen.Portfolios.PdfPortfolio(pdfFile);

        return doc;
    }

    #endregion

    public void Save(System.IO.Stream stream)
    {
        this.Save(stream, null);
    }

    public void Save(System.IO.Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler)
    {
        this.Save(stream, securityHandler, false);
    }

    public void Save(System.IO.Stream stream, System.Boolean enableObjectCompression)
    {
        this.Save(stream, null, enableObjectCompression);
    }

    public virtual void Save(System.IO.Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, System.Boolean enableObjectCompression)
    {
        // The session number is drawn only when none is set, so later saves of the same document
        // reuse the first value.
        System.Random rnd = pdfFile.FreeConfig();

        if (this.sessionID == 0)
            this.sessionID = rnd.Next();

        // The stored ID halves, the security handler and the compression flag are all handed on
        // together with the session number.
        this.pdfFile.DisconnectNetwork(stream, this.id1, this.id2, securityHandler, enableObjectCompression, this.sessionID);
    }
}

/// <summary>
/// One JavaScript action: the dictionary carries the code in a stream under its JS entry, and the
/// block's name is kept apart in a PdfCosString that the collection stores next to the dictionary.
/// </summary>
public class PdfJavaScriptBlock
{
    private MivaFen.Core.Cos.PdfCosDictionary cosDictionary;
    private MivaFen.Core.Cos.PdfCosString nameString;

    public PdfJavaScriptBlock()
    {
        // The default block starts with an empty stream for its code and an empty name string.
        MivaFen.Core.Cos.PdfCosStream stream = new MivaFen.Core.Cos.PdfCosStream();

        this.cosDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
        this.cosDictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.JavaScript;
        this.cosDictionary[MivaFen.Core.PdfNames.JS] = stream;

        this.nameString = new MivaFen.Core.Cos.PdfCosString();
    }

    public PdfJavaScriptBlock(System.String javaScript) : this()
    {
        this.SourceCode = javaScript;
    }

    internal PdfJavaScriptBlock(MivaFen.Core.Cos.PdfCosDictionary cosDictionary): this()
    {
        // The block works on the given action dictionary, replacing the one created by this().
        this.cosDictionary = cosDictionary;
        MivaFen.Core.Cos.PdfCosObject jsObject = cosDictionary[MivaFen.Core.PdfNames.JS];
        MivaFen.Core.Cos.PdfCosString jsString = jsObject as MivaFen.Core.Cos.PdfCosString;
        // A missing JS entry gets a new empty stream. A string value is moved into a new stream
        // through SourceCode, because SourceCode reads and writes that entry only as a
        // PdfCosStream.
        if (jsObject == null)
        {
            jsObject = new MivaFen.Core.Cos.PdfCosStream();
            this.cosDictionary[MivaFen.Core.PdfNames.JS] = jsObject;
        }
        else if (jsString != null)
        {
            jsObject = new MivaFen.Core.Cos.PdfCosStream();
            this.cosDictionary[MivaFen.Core.PdfNames.JS] = jsObject;
            this.SourceCode = jsString.Value;
        }
        else
            this.cosDictionary[MivaFen.Core.PdfNames.JS] = jsObject;
    }

    internal MivaFen.Core.Cos.PdfCosDictionary ActionDictionary
    {
        get { return this.cosDictionary; }
    }

    internal MivaFen.Core.Cos.PdfCosString NameString
    {
        get { return this.nameString; }
        set { this.nameString = value; }
    }

    public System.String Name
    {
        get { return this.nameString.Value;}
        set
        {
            // Null and empty names both throw ArgumentNullException, so a name set this way is
            // never empty.
            if (System.String.IsNullOrEmpty(value))
                throw new System.ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14715));

            this.nameString.Value = value;
        }
    }

    public System.String SourceCode
    {
        get
        {
            System.String sourceCode = "";

            // Takes the decoded bytes of the JS stream and turns the whole buffer into the
            // returned string.
            MivaFen.Core.Cos.PdfCosStream jsStream = this.cosDictionary[MivaFen.Core.PdfNames.JS] as MivaFen.Core.Cos.PdfCosStream;
            System.Byte[] buffer = (jsStream.DecodedStream as MivaFen.Core.PdfBlockStream).ToArray();
            sourceCode = MivaFen.Xamarin.Android.DirectoryInvoker.QuoteSolution(buffer, 0, buffer.Length);

            return sourceCode;
        }
        set
        {
            // Null throws; an empty string is allowed and gives an empty stream.
            if (value == null)
                throw new System.ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14724), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14737));

            byte[] cache = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(value);
            MivaFen.Core.PdfBlockStream jsStream = new MivaFen.Core.PdfBlockStream();
            jsStream.Write(cache, 0, cache.Length);
            cache = null;

            MivaFen.Core.Cos.PdfCosStream stream = this.cosDictionary[MivaFen.Core.PdfNames.JS] as MivaFen.Core.Cos.PdfCosStream;

            // The limit is on the encoded byte count, not the character count. A 20-byte script is
            // stored as is with the Filter entry cleared; a 100-byte script goes through
            // Filter.RemoveStream and gets FlateDecode.
            const int min_length_for_compression = 32;
            if (jsStream.Length > min_length_for_compression)
            {
                jsStream = MivaFen.Core.Filters.Filter.RemoveStream(jsStream);
                // The Filter entry is set alongside the data it describes, so anything decoding
                // the stream treats the stored bytes the right way.
                stream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            }
            else
                stream[MivaFen.Core.PdfNames.Filter] = null;

            stream.InternalStream = jsStream;
        }
    }
}

/// <summary>
/// The list of blocks and namesArray are kept in step: item i is stored at positions 2i (name) and
/// 2i+1 (action dictionary) of the array, and every insert, replace, remove and clear below updates
/// both.
/// </summary>
public class PdfJavaScriptBlockCollection : System.Collections.ObjectModel.Collection<PdfJavaScriptBlock>
{
    private MivaFen.Core.Cos.PdfCosArray namesArray;

    internal PdfJavaScriptBlockCollection(MivaFen.Core.Cos.PdfCosDictionary cosDictionary)
    {
        // The pairs come from the JavaScript entry inside the Names dictionary of the given
        // dictionary; if either level is missing, the collection starts empty.
        MivaFen.Core.Cos.PdfCosDictionary namesDict = cosDictionary[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosDictionary;

        if (namesDict != null)
        {
            MivaFen.Core.Cos.PdfCosDictionary jsDict = namesDict[MivaFen.Core.PdfNames.JavaScript] as MivaFen.Core.Cos.PdfCosDictionary;
            if (jsDict != null)
            {
                // The tree is flattened into a new array, so later edits go into that array,
                // exposed by NamesArray, rather than into the arrays of the tree that was read.
                this.namesArray = GetLeafs(jsDict);
            }
        }

        if (this.namesArray == null)
            this.namesArray = new MivaFen.Core.Cos.PdfCosArray();

        for (int ix = 0; ix < this.namesArray.Length; ix += 2)
        {
            MivaFen.Core.Cos.PdfCosDictionary cosDict = this.namesArray[ix + 1] as MivaFen.Core.Cos.PdfCosDictionary;
            PdfJavaScriptBlock block = new PdfJavaScriptBlock(cosDict);
            block.NameString = this.namesArray[ix] as MivaFen.Core.Cos.PdfCosString;
            // base.InsertItem is called directly because the overridden InsertItem would add the
            // same pair to namesArray a second time.
            base.InsertItem(ix / 2, block);
        }
    }

    internal MivaFen.Core.Cos.PdfCosArray NamesArray
    {
        get { return this.namesArray; }
    }

    private MivaFen.Core.Cos.PdfCosArray GetLeafs(MivaFen.Core.Cos.PdfCosDictionary rootNode)
    {
        MivaFen.Core.Cos.PdfCosArray leafsArray = new MivaFen.Core.Cos.PdfCosArray();
        CollectLeafs(leafsArray, rootNode);
        return leafsArray;
    }

    /// <summary>
    /// Depth-first: a node's own Names pairs come first, then each kid in order, so the flat array
    /// follows the tree's left-to-right order.
    /// </summary>
    private void CollectLeafs(MivaFen.Core.Cos.PdfCosArray leafsArray, MivaFen.Core.Cos.PdfCosDictionary node)
    {
        MivaFen.Core.Cos.PdfCosArray namesArray = node[MivaFen.Core.PdfNames.Names] as MivaFen.Core.Cos.PdfCosArray;
        if (namesArray != null)
        {
            // Pairs are counted by halving, so a Names array of length 5 yields 2 pairs and its
            // last element is skipped.
            int count = namesArray.Length / 2;
            for (int ix = 0; ix < count; ix++)
            {
                MivaFen.Core.Cos.PdfCosString name = namesArray[2 * ix] as MivaFen.Core.Cos.PdfCosString;
                MivaFen.Core.Cos.PdfCosDictionary javaScript = namesArray[2 * ix + 1] as MivaFen.Core.Cos.PdfCosDictionary;
                // A pair is kept only when its key is a string and its value a dictionary; other
                // pairs are dropped, which keeps namesArray in strict name/dictionary alternation.
                if (name != null && javaScript != null)
                {
                    leafsArray.Add(name);
                    leafsArray.Add(javaScript);
                }
            }
        }

        MivaFen.Core.Cos.PdfCosArray kidsArray = node[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
        if (kidsArray != null)
        {
            for (int ix = 0; ix < kidsArray.Length; ix++)
            {
                MivaFen.Core.Cos.PdfCosDictionary kid = kidsArray[ix] as MivaFen.Core.Cos.PdfCosDictionary;
                CollectLeafs(leafsArray, kid);
            }
        }
    }


    protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
    {
        // A block already in the collection (by IndexOf) is ignored, so adding it twice leaves one
        // copy.
        if (this.IndexOf(newItem) == -1)
        {
            base.InsertItem(index, newItem);

            // A generated name is stored on the block and in the names array.
            if (System.String.IsNullOrEmpty(newItem.Name))
            {
                // Count already includes the new item here: with two items before the insert, the
                // name is the current tick count followed by "3".
                newItem.NameString = new MivaFen.Core.Cos.PdfCosString(System.DateTime.Now.Ticks.ToString() + this.Count.ToString());
                this.namesArray.Insert(index * 2, newItem.NameString);
            }
            else
                this.namesArray.Insert(index * 2, newItem.NameString);

            // The dictionary is inserted after the name so the pair reads name, dictionary at
            // positions 2i and 2i+1.
            this.namesArray.Insert(index * 2 + 1, newItem.ActionDictionary);
        }
    }

    /// <summary>
    /// Replaces both array slots in place; unlike InsertItem there is no duplicate check.
    /// </summary>
    protected override void SetItem(int index, PdfJavaScriptBlock newItem)
    {
        base.SetItem(index, newItem);
        this.namesArray[index * 2] = newItem.NameString;
        this.namesArray[index * 2 + 1] = newItem.ActionDictionary;
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        // The dictionary slot goes first. Removing item 1 from [n0, d0, n1, d1, n2, d2] deletes
        // position 3 then 2; in the other order, d1 would move down to position 2 and n2 would be
        // removed.
        this.namesArray.RemoveAt(index * 2 + 1);
        this.namesArray.RemoveAt(index * 2);
    }

    protected override void ClearItems()
    {
        this.namesArray.Clear();
        base.ClearItems();
    }

    /// <summary>
    /// A bubble sort by Name using String.CompareTo. It repeats passes until one makes no swap, and
    /// every swap goes through the indexer, so SetItem keeps namesArray in the same order.
    /// </summary>
    internal void Sort()
    {
        bool noSwap = false;
        while (!noSwap)
        {
            noSwap = true;
            for (int ix = 0; ix < this.Count - 1; ix++)
            {
                if (this[ix].Name.CompareTo(this[ix + 1].Name) > 0)
                {
                    PdfJavaScriptBlock hold = this[ix];
                    this[ix] = this[ix + 1];
                    this[ix + 1] = hold;
                    noSwap = false;
                }
            }
        }
    }

    public void Add(System.String javaScript)
    {
        // The new block keeps the name string from its default constructor; if its value is null
        // or empty, InsertItem generates one.
        PdfJavaScriptBlock scriptBlock = new PdfJavaScriptBlock();
        scriptBlock.SourceCode = javaScript;
        base.Add(scriptBlock);
    }

    /// <summary>
    /// Linear search on Name that returns the first match, or null when no block has that name.
    /// </summary>
    public PdfJavaScriptBlock this[System.String name]
    {
        get
        {
            PdfJavaScriptBlock block = null;
            for (int ix = 0; ix < this.Count; ix++)
            {
                if (this[ix].Name == name)
                {
                    block = this[ix];
                    break;
                }
            }
            return block;
        }
    }
}

/// <summary>
/// An outline entry over its dictionary. The constructor turns stored action and destination
/// entries into objects, and the setters write changes straight back to the dictionary.
/// </summary>
public class PdfOutlineItem
{
    private MivaFen.Core.Cos.PdfCosDictionary cosDictionary;
    private PdfOutlineItem parent;
    private PdfOutlineItemCollection items;
    private MivaFen.Actions.PdfAction action;
    private MivaFen.Destinations.PdfDestination destination;

    /// <summary>
    /// A new item starts with a Count of 0, which Expanded reads as expanded.
    /// </summary>
    public PdfOutlineItem() : this(new MivaFen.Core.Cos.PdfCosDictionaryContainer())
    {
        this.cosDictionary[MivaFen.Core.PdfNames.Count] = new MivaFen.Core.Cos.PdfCosNumber(0);
    }

    internal PdfOutlineItem(MivaFen.Core.Cos.PdfCosDictionary cosDictionary)
    {
        this.items = new PdfOutlineItemCollection(this);

        this.cosDictionary = cosDictionary;

        // Both the action and the destination are read if both are present; only the Action and
        // Destination setters make them exclusive.
        if (cosDictionary[MivaFen.Core.PdfNames.A] != null)
            this.action = MivaFen.Actions.PdfAction.CreateAction(cosDictionary[MivaFen.Core.PdfNames.A] as MivaFen.Core.Cos.PdfCosDictionary);

        if (cosDictionary[MivaFen.Core.PdfNames.Dest] != null)
        {
            MivaFen.Core.Cos.PdfCosArray arr = cosDictionary[MivaFen.Core.PdfNames.Dest] as MivaFen.Core.Cos.PdfCosArray;
            if (arr != null)
            {
                // An array whose first element is a number gives a PdfPageNumberDestination; any
                // other array gives a PdfPageDirectDestination.
                if (arr[0] is MivaFen.Core.Cos.PdfCosNumber)
                    this.destination = new MivaFen.Destinations.PdfPageNumberDestination(arr);
                else
                    this.destination = new MivaFen.Destinations.PdfPageDirectDestination(arr);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosString str = cosDictionary[MivaFen.Core.PdfNames.Dest] as MivaFen.Core.Cos.PdfCosString;
                if (str != null)
                {
                    this.destination = new MivaFen.Destinations.PdfNamedDestination();
                    (this.destination as MivaFen.Destinations.PdfNamedDestination).RebuildToolbar = str;
                }
                else
                {
                    MivaFen.Core.Cos.PdfCosName name = cosDictionary[MivaFen.Core.PdfNames.Dest] as MivaFen.Core.Cos.PdfCosName;
                    if (name != null)
                    {
                        // A name is turned into a PdfCosString of the same value, so both forms
                        // give a named destination holding a string.
                        this.destination = new MivaFen.Destinations.PdfNamedDestination();
                        (this.destination as MivaFen.Destinations.PdfNamedDestination).RebuildToolbar = new MivaFen.Core.Cos.PdfCosString(name.Value);
                    }
                }
            }
        }
    }

    internal MivaFen.Core.Cos.PdfCosDictionary InternalDictionary
    {
        get { return this.cosDictionary; }
        set { this.cosDictionary = value; }
    }

    public MivaFen.Core.Cos.PdfCosDictionary CosDictionary
    {
        get { return this.cosDictionary; }
    }

    public System.String Title
    {
        get { return this.cosDictionary.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(150), null); }
        set
        {
            if (value == null)
                this.cosDictionary[MivaFen.Core.PdfNames.Title] = null;
            else
                this.cosDictionary[MivaFen.Core.PdfNames.Title] = new MivaFen.Core.Cos.PdfCosString(value);
        }
    }

    public PdfOutlineItem Parent
    {
        get { return this.parent; }
        internal set
        {
            // Only a change is written: a parent stores its dictionary in this item's Parent
            // entry, null writes null there.
            if (value != this.parent)
            {
                this.parent = value;
                if (this.parent != null)
                    this.cosDictionary[MivaFen.Core.PdfNames.Parent] = this.parent.InternalDictionary;
                else
                    this.cosDictionary[MivaFen.Core.PdfNames.Parent] = null;
            }
        }
    }


    public PdfOutlineItemCollection Items
    {
        get { return this.items; }
    }

    public MivaFen.Graphics.PdfRgbColor Color
    {
        get
        {
            MivaFen.Core.Cos.PdfCosArray array = this.cosDictionary[MivaFen.Core.PdfNames.C] as MivaFen.Core.Cos.PdfCosArray;
            if ((array != null))
            {
                // Only a three-component array is read as a color; any other length, or no array,
                // gives black. Each component is scaled and rounded, e.g. 0.5 gives 255 * 0.5 +
                // 0.5 = 128.
                if ((array.Length == 3))
                {
                    System.Double[] color = array.DeleteBuilder();
                    return new MivaFen.Graphics.PdfRgbColor((System.Byte) (255.0 * color[0] + 0.5), (System.Byte) (255.0 * color[1] + 0.5), (System.Byte) (255.0 * color[2] + 0.5));
                }
            }

            return new MivaFen.Graphics.PdfRgbColor(0, 0, 0);
        }
        set
        {
            if (value != null)
                this.cosDictionary[MivaFen.Core.PdfNames.C] = new MivaFen.Core.Cos.PdfCosArray(value.RegisterTreeNode);
            else
                this.cosDictionary[MivaFen.Core.PdfNames.C] = null;
        }
    }

    public PdfOutlineItemVisualStyle VisualStyle
    {
        get
        {
            // Values above 3 read back as 0, so the result stays within the four styles 0 to 3.
            int visualStyle = this.cosDictionary.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(463), 0);
            if (visualStyle > 3)
                visualStyle = 0;
            return (PdfOutlineItemVisualStyle) visualStyle;

        }
        set
        {
            if (value != this.VisualStyle)
            {
                int visualStyle = (int)value;
                // Values outside 0 to 3 are written as 0; nothing is written when the value equals
                // the current style.
                if (visualStyle < 0 || visualStyle > 3)
                    visualStyle = 0;
                this.cosDictionary[MivaFen.Core.PdfNames.F] = new MivaFen.Core.Cos.PdfCosNumber(visualStyle);
            }
        }
    }

    public MivaFen.Actions.PdfAction Action
    {
        get { return this.action; }
        set
        {
            if (this.action != value)
            {
                this.action = value;
                if (this.action == null)
                    this.cosDictionary[MivaFen.Core.PdfNames.A] = null;
                else
                {
                    // Setting an action clears the destination in both the dictionary and the
                    // field, so only one of them is stored. Setting null clears only the action.
                    this.cosDictionary[MivaFen.Core.PdfNames.A] = this.action.CosAction;
                    this.cosDictionary[MivaFen.Core.PdfNames.Dest] = null;
                    this.destination = null;
                }
            }
        }
    }

    public MivaFen.Destinations.PdfDestination Destination
    {
        get { return this.destination; }
        set
        {
            if (this.destination != value)
            {
                this.destination = value;

                if (this.destination == null)
                    this.cosDictionary[MivaFen.Core.PdfNames.Dest] = null;
                else
                {
                    MivaFen.Destinations.PdfNamedDestination ndest = value as MivaFen.Destinations.PdfNamedDestination;
                    // A named destination is stored by its string; any other destination by its
                    // ExtractDisk object. Either way the action is cleared.
                    if (ndest != null)
                        this.cosDictionary[MivaFen.Core.PdfNames.Dest] = ndest.RebuildToolbar;
                    else
                        this.cosDictionary[MivaFen.Core.PdfNames.Dest] = this.destination.ExtractDisk;

                    this.cosDictionary[MivaFen.Core.PdfNames.A] = null;
                    this.action = null;
                }
            }
        }
    }

    public bool Expanded
    {
        // A count of 0 or more reads as expanded. The setter only negates the count, so with a
        // count of 0 the value stays 0 and Expanded stays true.
        get { return ItemCount >= 0; }
        set
        {
            if (value != Expanded)
                ItemCount = -ItemCount;
        }
    }

    internal int ItemCount
    {
        get { return this.cosDictionary.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14248), 0); }
        set
        {
            // Writes only on a change, storing a new PdfCosNumber under the Count entry.
            if (value != ItemCount)
                this.cosDictionary[MivaFen.Core.PdfNames.Count] = new MivaFen.Core.Cos.PdfCosNumber(value);
        }
    }

    public override System.String ToString()
    {
        // Returns Title, which can be null when no title is set.
        return this.Title;
    }
}
}
