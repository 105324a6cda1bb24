/*
 * Walks and writes a graph of objects whose kind is given by CopyAssembly. SolutionInvoker runs a
 * stack-based depth-first search from a root and returns every ToolboxSettings it reaches, mapped
 * to false, and every ActivityAttribute, mapped to true, following children through
 * ActivityAttribute, QueueType and QueueOptions nodes. The other classes override DisablePane to
 * emit themselves into TextFileProvider.ReplaceConnection: CommandStack and StoreLayout write a
 * fixed token or nothing, ControlConverter writes its text as an escaped parenthesised string, and
 * ImageCollection and MethodTable write their entries and then a data section whose length is
 * recorded under an entry. lockAvailable keeps the ToggleResource seen at the last write, and a
 * differing value forces a rewrite. ResourceContext keeps a string list and a QueueOptions in
 * step, index for index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;


namespace MivaFen.Inspector;

/// <summary>
/// An ActivityAttribute that can collect the objects reachable from itself; the static OpenControl
/// overload can start from any WindowLoader.
/// </summary>
public class SolutionInvoker : ActivityAttribute
{
    internal SolutionInvoker()
    {
    }

    internal SolutionInvoker(QueueType firstContainer)
        : base(firstContainer)
    {
    }

    internal Dictionary<DriveSettings, bool> OpenControl()
    {
        // Starts the walk at this object itself.
        return OpenControl(this);
    }

    /// <summary>
    /// Uses an explicit stack instead of recursion, so deep nesting does not grow the call stack.
    /// QueueType and QueueOptions nodes are passed through but never recorded. Nodes of any other
    /// CopyAssembly kind are popped and ignored. An ActivityAttribute is expanded only the first
    /// time it is popped, so a path that leads back to one ends there.
    /// </summary>
    internal static Dictionary<DriveSettings, bool> OpenControl(WindowLoader firstContainer)
    {
        var containerStack = new Stack<WindowLoader>();
        containerStack.Push(firstContainer);
        var containerHash = new Dictionary<DriveSettings, bool>();

        while (containerStack.Count > 0)
        {
            var container = containerStack.Pop();
            switch (container.CopyAssembly)
            {
                case FileScope.KeepSplitter:
                    var linkContainer = container as ToolboxSettings;
                    // A ToolboxSettings is a leaf here: it is recorded, but nothing beyond it is
                    // followed.
                    if (!containerHash.ContainsKey(linkContainer))
                        containerHash[linkContainer] = false;
                    break;
                case FileScope.OpenItem:
                    var groupContainer = container as ActivityAttribute;
                    // The check on pop is needed as well as the one on push. Two parents can push
                    // the same ActivityAttribute before either copy is popped, and the second pop
                    // then finds it recorded and does nothing.
                    if (!containerHash.ContainsKey(groupContainer))
                    {
                        containerHash[groupContainer] = true;
                        // SelectProcess supplies the keys, and each child is read back through the
                        // indexer.
                        var contKeys = groupContainer.SelectProcess;
                        for (int i = 0; i < contKeys.Length; i++)
                        {
                            container = groupContainer[contKeys[i]];
                            switch (container.CopyAssembly)
                            {
                                case FileScope.KeepSplitter:
                                case FileScope.ClosePartition:
                                case FileScope.OpenGroup:
                                    containerStack.Push(container);
                                    break;
                                // ActivityAttribute children that are already recorded are not
                                // pushed again.
                                case FileScope.OpenItem:
                                    if (!containerHash.ContainsKey(container as ActivityAttribute))
                                        containerStack.Push(container);
                                    break;
                            }
                        }
                    }
                    break;
                // A QueueType is walked like an ActivityAttribute but is neither recorded nor
                // checked, so it is expanded every time it is reached.
                case FileScope.ClosePartition:
                    var sequenceContainer = container as QueueType;
                    var sequenceKeys = sequenceContainer.SelectProcess;
                    for (int i = 0; i < sequenceKeys.Length; i++)
                    {
                        container = sequenceContainer[sequenceKeys[i]];
                        switch (container.CopyAssembly)
                        {
                            case FileScope.KeepSplitter:
                            case FileScope.ClosePartition:
                            case FileScope.OpenGroup:
                                containerStack.Push(container);
                                break;
                            case FileScope.OpenItem:
                                if (!containerHash.ContainsKey(container as ActivityAttribute))
                                    containerStack.Push(container);
                                break;
                        }
                    }
                    break;
                // A QueueOptions is read by position, from 0 to AttachAspect - 1, rather than by
                // key.
                case FileScope.OpenGroup:
                    var orContainer = container as QueueOptions;
                    for (int i = 0; i < orContainer.AttachAspect; i++)
                    {
                        container = orContainer[i];
                        switch (container.CopyAssembly)
                        {
                            case FileScope.KeepSplitter:
                            case FileScope.ClosePartition:
                            case FileScope.OpenGroup:
                                containerStack.Push(container);
                                break;
                            case FileScope.OpenItem:
                                if (!containerHash.ContainsKey(container as ActivityAttribute))
                                    containerStack.Push(container);
                                break;
                        }
                    }
                    break;
            }
        }
        return containerHash;
    }

    /// <summary>
    /// Same walk as OpenControl, with two differences. The entry under
    /// SolutionEventArgs.childContainer is set to null for the duration, so whatever it held is not
    /// followed from the root. Also, some ActivityAttribute nodes are expanded again even when
    /// already recorded.
    /// </summary>
    internal Dictionary<DriveSettings, bool> OrderAction(QueueType firstContainer)
    {
        var containerStack = new Stack<WindowLoader>();
        containerStack.Push(firstContainer);
        firstContainer[SolutionEventArgs.childContainer] = null;
        var containerHash = new Dictionary<DriveSettings, bool>();

        while (containerStack.Count > 0)
        {
            var container = containerStack.Pop();
            switch (container.CopyAssembly)
            {
                case FileScope.KeepSplitter:
                    var linkContainer = container as ToolboxSettings;
                    if (!containerHash.ContainsKey(linkContainer))
                        containerHash[linkContainer] = false;
                    break;
                case FileScope.OpenItem:
                    var groupContainer = container as ActivityAttribute;
                    // A node whose value under this key matches either of the two strings is
                    // expanded each time it is popped. All other nodes follow the first-visit rule
                    // of OpenControl.
                    if (groupContainer.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30265), "") ==
                        ImageOptionsAspectDesigner.BuildDomain(496095) || groupContainer.PrintResource(
                        ImageOptionsAspectDesigner.BuildDomain(30265), "") ==
                        ImageOptionsAspectDesigner.BuildDomain(496106) ||
                        !containerHash.ContainsKey(groupContainer))
                    {
                        containerHash[groupContainer] = true;
                        var contKeys = groupContainer.SelectProcess;
                        for (int i = 0; i < contKeys.Length; i++)
                        {
                            container = groupContainer[contKeys[i]];
                            switch (container.CopyAssembly)
                            {
                                case FileScope.KeepSplitter:
                                case FileScope.ClosePartition:
                                case FileScope.OpenGroup:
                                    containerStack.Push(container);
                                    break;
                                case FileScope.OpenItem:
                                    if (!containerHash.ContainsKey(container as ActivityAttribute))
                                        containerStack.Push(container);
                                    break;
                            }
                        }
                    }
                    break;
                case FileScope.ClosePartition:
                    var sequenceContainer = container as QueueType;
                    var sequenceKeys = sequenceContainer.SelectProcess;
                    for (int i = 0; i < sequenceKeys.Length; i++)
                    {
                        container = sequenceContainer[sequenceKeys[i]];
                        switch (container.CopyAssembly)
                        {
                            case FileScope.KeepSplitter:
                            case FileScope.ClosePartition:
                            case FileScope.OpenGroup:
                                containerStack.Push(container);
                                break;
                            case FileScope.OpenItem:
                                if (!containerHash.ContainsKey(container as ActivityAttribute))
                                    containerStack.Push(container);
                                break;
                        }
                    }
                    break;
                case FileScope.OpenGroup:
                    var orContainer = container as QueueOptions;
                    for (int i = 0; i < orContainer.AttachAspect; i++)
                    {
                        container = orContainer[i];
                        switch (container.CopyAssembly)
                        {
                            case FileScope.KeepSplitter:
                            case FileScope.ClosePartition:
                            case FileScope.OpenGroup:
                                containerStack.Push(container);
                                break;
                            case FileScope.OpenItem:
                                if (!containerHash.ContainsKey(container as ActivityAttribute))
                                    containerStack.Push(container);
                                break;
                        }
                    }
                    break;
            }
        }
        // Afterwards the entry is set to SolutionEventArgs.nextSyncObject, not to whatever it held
        // before the call.
        firstContainer[SolutionEventArgs.childContainer] = SolutionEventArgs.nextSyncObject;
        return containerHash;
    }
}

internal class DriveProvider : ImageList
{
    public DriveProvider(string firstContainer)
        : base(firstContainer)
    {
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // Output is the inherited currentNode, written to ReplaceConnection by
        // CommandSettings.BuildDomain.
        CommandSettings.BuildDomain(firstContainer.ReplaceConnection, currentNode);
    }
}

internal class TeltanexService : ImageList
{
    internal TeltanexService(string firstContainer)
        : base(firstContainer)
    {
    }

    /// <summary>
    /// TeltanexService contributes no bytes when written.
    /// </summary>
    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // nothing to write
    }
}

/// <summary>
/// A WindowLoader with no data of its own and one shared instance; it writes the fixed text
/// returned by ToString.
/// </summary>
public class CommandStack : WindowLoader
{
    private static CommandStack colorMap;

    public CommandStack()
    {
        // StoreLayout chains to this constructor implicitly, so it gets the same log value.
        log = FileScope.ClosePartition;
    }

    /// <summary>
    /// Created on first read and then reused; ResourceContext uses this instance for a null string.
    /// </summary>
    internal static CommandStack ViewDeployment
    {
        get
        {
            if (colorMap == null)
            {
                colorMap = new CommandStack();
            }

            return colorMap;
        }
    }

    public override string ToString()
    {
        return ImageOptionsAspectDesigner.BuildDomain(649929);
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // Writes the same text that ToString returns, so an instance prints and serialises alike.
        CommandSettings.BuildDomain(firstContainer.ReplaceConnection, ToString());
    }

    protected internal override bool DisposeDirectory(WindowLoader firstContainer)
    {
        // Any CommandStack matches, including a StoreLayout, because there is no data to compare.
        // Null or any other type gives false.
        var converter = firstContainer as CommandStack;
        return converter != null;
    }
}

/// <summary>
/// A CommandStack that writes nothing. Its single instance is created with the type's static
/// initialisation, not on first read as CommandStack.ViewDeployment is.
/// </summary>
public class StoreLayout : CommandStack
{
    internal StoreLayout()
    {
    }

    private static readonly StoreLayout parentFont = new StoreLayout();

    internal static StoreLayout EnableDisk
    {
        get => parentFont;
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // nothing to write
    }
}

/// <summary>
/// An ImageCollection whose data bytes are not held in memory. They are produced at write time by
/// the containerHandle callback from the stream given to the constructor.
/// </summary>
internal class MethodTable : ImageCollection
{
    protected System.IO.Stream lockDisposed;
    /// <summary>
    /// When true, the stream is disposed once it has been written, so this object owns it;
    /// TestQueue reads and changes this flag.
    /// </summary>
    private bool generatorCollection;

    internal MethodTable(System.IO.Stream firstContainer, bool activeAddress)
    {
        lockDisposed = firstContainer;
        generatorCollection = activeAddress;

        // The entry under rootLock refers to a separate ConnectionLayout rather than holding the
        // length itself. This lets ExitReference fill in the length after DisableProject has
        // already run.
        ConnectionLayout password = new ConnectionLayout();
        ToolboxSettings encryptorTag = new ToolboxSettings(password);
        this[SolutionEventArgs.rootLock] = encryptorTag;
    }
    
    /// <summary>
    /// ExitReference calls this with the source stream, the writer and ListReference. Whatever it
    /// writes to ReplaceConnection becomes the data section. When it is null the section is empty
    /// and the recorded length is 0.
    /// </summary>
    internal PaneTree containerHandle;

    internal bool TestQueue
    {
        get => generatorCollection;
        set => generatorCollection = value;
    }

    public override string ToString()
    {
        // InvariantCulture keeps the numbers free of locale formatting.
        return string.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(650410), ListReference, InsertActivator, base.ToString());
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // && binds tighter than ||. The object is written when ShowBookmark is false and the
        // writer's UncheckEmulator is set. It is also written whenever lockAvailable differs from
        // the writer's ToggleResource.
        if (!ShowBookmark && firstContainer.UncheckEmulator || base.lockAvailable != firstContainer.ToggleResource)
        {
            ExitReference(firstContainer, activeAddress);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ExitReference(object firstContainer, long activeAddress)
    {
        TextFileProvider secureField = firstContainer as TextFileProvider;
        // Stamping first means a repeated DisablePane with the same writer sees a match, and
        // writes nothing unless the other condition holds.
        lockAvailable = secureField.ToggleResource;
        // The offset where this object starts is recorded under its ListReference before anything
        // is written, so it points at the header that follows.
        secureField.FormatPackage[ListReference] = secureField.ReplaceConnection.Position;
        CommandSettings.OrderPackage(secureField.ReplaceConnection, ListReference);

        // Fixed byte sequences from WindowLoader bracket the parts: one before DisableProject's
        // output, one before the data, and two after the data.
        secureField.ReplaceConnection.Write(WindowLoader.colorSet, 0, WindowLoader.queryMap);
        DisableProject(secureField, ListReference);
        secureField.ReplaceConnection.Write(WindowLoader.reasonInstance, 0, WindowLoader.userDataCount);
        // The two positions bracket only the callback's bytes, so the recorded length leaves out
        // the surrounding sequences. For example, a callback that writes 120 bytes from position
        // 500 ends at 620, and the length is 620 - 500 = 120.
        long dataBeginPosition = secureField.ReplaceConnection.Position;

        if (containerHandle != null)
            containerHandle(lockDisposed, secureField, ListReference);
        long dataEndPosition = secureField.ReplaceConnection.Position;
        secureField.ReplaceConnection.Write(WindowLoader.reasonHeader, 0, WindowLoader.childId);
        secureField.ReplaceConnection.Write(WindowLoader.lastTimer, 0, WindowLoader.versionToken);
        ToolboxSettings securityLink = this[SolutionEventArgs.rootLock] as ToolboxSettings;
        ConnectionLayout securityContainer = securityLink.RebuildNetwork as ConnectionLayout;
        securityContainer.DisconnectToolbar = dataEndPosition - dataBeginPosition;

        // The stream is disposed only after the length has been stored; with the flag false, the
        // caller keeps the stream open.
        if (generatorCollection)
            lockDisposed.Dispose();
    }
}

/// <summary>
/// An ActivityAttribute that carries a data stream in previousLock alongside its entries.
/// SearchMemory decodes it on demand, and ExitReference writes it as a data section.
/// </summary>
public class ImageCollection : ActivityAttribute
{
    public ImageCollection()
    {
    }

    internal ImageCollection(Dictionary<ImageList, WindowLoader> firstContainer)
        : base(firstContainer)
    {
    }

    private bool currentLog;

    internal bool SplitTeltanex
    {
        get => currentLog;
        set => currentLog = value;
    }

    private bool cancelCache;

    internal bool ExitFunction
    {
        get => cancelCache;
        set => cancelCache = value;
    }

    /// <summary>
    /// Controls SearchMemory. When true, reading starts at the stored stream's current position,
    /// and that position is moved on afterwards. When false, reading starts at 0 and the stored
    /// stream's position is left alone.
    /// </summary>
    private bool currentFont;

    internal bool HideDatabase
    {
        get => currentFont;
        set => currentFont = value;
    }

    private long nextData;

    internal long DeleteResource
    {
        get => nextData;
        set => nextData = value;
    }

    /// <summary>
    /// The stored data. ChangePartition exposes it directly, and IncreaseTemplate exposes it as a
    /// byte array.
    /// </summary>
    private MemoryTree previousLock;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public MemoryTree ChangePartition
    {
        get => previousLock;
        set => previousLock = value;
    }

    public MemoryTree SearchMemory
    {
        get
        {
            // No stored data gives null. Otherwise the work is done on the stream GenerateResource
            // returns. Two QueueOptions are filled from this object by ToolbarLayout.AddProcess,
            // and they then drive ToolbarLayout.BuildDomain on that stream.
            if (previousLock == null)
                return null;
            MemoryTree clone = previousLock.GenerateResource();
            if (!currentFont)
                clone.Position = 0;
            QueueOptions previousHandler = new QueueOptions();
            QueueOptions nextHandler = new QueueOptions();
            ToolbarLayout.AddProcess(this, previousHandler, nextHandler);

            if (currentFont)
                clone.Position = previousLock.Position;
            MemoryTree temp = ToolbarLayout.BuildDomain(clone, previousHandler, nextHandler, currentFont);

            if (currentFont)
                previousLock.Position = clone.Position;
            return temp;
        }
    }


    public byte[] IncreaseTemplate
    {
        // The getter gives null when no data is stored.
        get => previousLock != null ? (previousLock as DeploymentOptions).SearchAction() : null;
        set
        {
            // The array is written into a new DeploymentOptions, so later changes to the caller's
            // array do not reach this object. A null value clears the data.
            if (value != null)
            {
                previousLock = new DeploymentOptions();
                previousLock.Write(value, 0, value.Length);
            }
            else
            {
                previousLock = null;
            }
        }
    }

    /// <summary>
    /// Replaces the stored data from firstContainer according to activeAddress and sets the entry
    /// under uriAvailable to match. Any other activeAddress returns and leaves both unchanged. A
    /// null stream throws before anything changes.
    /// </summary>
    public void EditSelection(System.IO.Stream firstContainer, VectorToken activeAddress)
    {
        if (firstContainer == null)
        {
            throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(650586));
        }
        switch (activeAddress)
        {
            case VectorToken.PrintStill:
                this[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
                ChangePartition = ToolbarLayout.ReplaceConnection(firstContainer);
                break;
            case VectorToken.ModelStream:
                this[SolutionEventArgs.uriAvailable] = SolutionEventArgs.cancelList;
                // The stream is passed through ProjectSite.UncheckEmulator into a new
                // DeploymentOptions, which becomes the stored data.
                ProjectSite compressor = new ProjectSite(new QueueType());
                DeploymentOptions target = new DeploymentOptions();
                compressor.UncheckEmulator(firstContainer, target);
                ChangePartition = target;
                break;
            default:
                return;
        }
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(650410), ListReference, InsertActivator, base.ToString());
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // Same rule as in MethodTable, except that the first branch also needs QuoteLine to equal
        // ListReference.
        if (!ShowBookmark && firstContainer.UncheckEmulator && QuoteLine == ListReference || base.lockAvailable != firstContainer.ToggleResource)
        {
            ExitReference(firstContainer, activeAddress);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ExitReference(object firstContainer, long activeAddress)
    {
        TextFileProvider secureField = firstContainer as TextFileProvider;
        // Marks this object as written for the writer's current ToggleResource.
        lockAvailable = secureField.ToggleResource;

        MemoryTree dyna = previousLock;
        if (dyna != null)
        {
            // Unless DetachControl is a PathScope, the data is transformed with ListReference,
            // narrowed to int, before output. The length entry below then records the size of the
            // transformed bytes, which are the ones actually written.
            if (!(secureField.DetachControl is PathScope))
            {
                dyna = dyna.QuoteView(secureField.DetachControl, (int)ListReference, 0);
            }
            // This entry is set before DisableProject runs, so the written entries carry the byte
            // count of the data that follows.
            this[ImageOptionsAspectDesigner.BuildDomain(496179)] = new ConnectionLayout((double)dyna.Length);
        }

        secureField.FormatPackage[ListReference] = secureField.ReplaceConnection.Position;
        CommandSettings.OrderPackage(secureField.ReplaceConnection, ListReference);

        secureField.ReplaceConnection.Write(WindowLoader.colorSet, 0, WindowLoader.queryMap);
        DisableProject(secureField, ListReference);
        // Without data, both data sequences are skipped, and only the closing sequence follows
        // DisableProject's output.
        if (dyna != null)
        {
            secureField.ReplaceConnection.Write(WindowLoader.reasonInstance, 0, WindowLoader.userDataCount);
            dyna.WriteTo(secureField.ReplaceConnection);
            secureField.ReplaceConnection.Write(WindowLoader.reasonHeader, 0, WindowLoader.childId);
        }
        secureField.ReplaceConnection.Write(WindowLoader.lastTimer, 0, WindowLoader.versionToken);
    }

    protected internal override bool DisposeDirectory(WindowLoader firstContainer)
    {
        // Equal only when both are ImageCollections holding data of the same length and the base
        // comparison agrees; contents are not compared. Two objects without data are never equal.
        // For example, lengths of 40 and 40 go on to the base check, while 40 and 41 give false.
        ImageCollection searchField = firstContainer as ImageCollection;
        if (searchField == null)
            return false;
        if (searchField.ChangePartition != null && ChangePartition != null)
        {
            if (searchField.ChangePartition.Length != ChangePartition.Length) // compare length
                return false;
        }
        else
        {
            return false;
        }
        return base.DisposeDirectory(firstContainer);
    }
}

/// <summary>
/// Holds a text value, or raw bytes that take precedence over it, and writes it as a parenthesised
/// escaped string.
/// </summary>
public class ControlConverter : WindowLoader
{
    private string currentNode;
    private byte[] previousNode;

    public ControlConverter()
    {
        log = FileScope.OpenGroup;
    }

    public ControlConverter(string firstContainer)
        : this()
    {
        currentNode = firstContainer;
    }

    internal ControlConverter(byte[] firstContainer)
        : this()
    {
        previousNode = firstContainer;
    }

    public string DisconnectToolbar
    {
        get => currentNode;
        set
        {
            // Setting the text drops any raw bytes, so the new text is what gets written;
            // OrderCondition is called afterwards.
            currentNode = value;
            previousNode = null;
            OrderCondition();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte[] UpdateControl
    {
        get => previousNode;
        internal set => previousNode = value;
    }

    public override string ToString()
    {
        // Returns only the text, which is null for an object built from bytes alone.
        return currentNode;
    }

    internal override void DisablePane(TextFileProvider firstContainer, long activeAddress)
    {
        // Raw bytes win over the text; otherwise the text is encoded by
        // TemplateTable.OrderPackage. Non-null data passes through DetachControl.InsertProject
        // with activeAddress, narrowed to int, before escaping.
        byte[] data = previousNode != null ? previousNode : TemplateTable.OrderPackage(currentNode);
        if (data != null)
            data = firstContainer.DetachControl.InsertProject(data, (int)activeAddress, 0);
        // A null result still writes an empty pair of parentheses.
        DeployDockingPane(firstContainer.ReplaceConnection, data);
    }

    /// <summary>
    /// Wraps the bytes in parentheses and escapes every byte that would break the pair. Newline,
    /// carriage return, tab, backspace and form feed become a backslash plus a letter. Backslash
    /// and both parentheses get a preceding backslash. All other bytes are copied unchanged. For
    /// example, the bytes a, (, b, newline are written as (a\(b\n), eight bytes.
    /// </summary>
    internal void DeployDockingPane(System.IO.Stream firstContainer, byte[] activeAddress)
    {
        firstContainer.WriteByte((byte)'(');
        if (activeAddress != null)
        {
            for (int i = 0; i < activeAddress.Length; ++i)
            {
                if (activeAddress[i] == '\n')
                {
                    firstContainer.WriteByte((byte)'\\');
                    firstContainer.WriteByte((byte)'n');
                }
                else
                    if (activeAddress[i] == '\r')
                    {
                        firstContainer.WriteByte((byte)'\\');
                        firstContainer.WriteByte((byte)'r');
                    }
                    else
                        if (activeAddress[i] == '\t')
                        {
                            firstContainer.WriteByte((byte)'\\');
                            firstContainer.WriteByte((byte)'t');
                        }
                        else
                            if (activeAddress[i] == '\b')
                            {
                                firstContainer.WriteByte((byte)'\\');
                                firstContainer.WriteByte((byte)'b');
                            }
                            else
                                if (activeAddress[i] == '\f')
                                {
                                    firstContainer.WriteByte((byte)'\\');
                                    firstContainer.WriteByte((byte)'f');
                                }
                                else
                                    if (activeAddress[i] == '\\')
                                    {
                                        firstContainer.WriteByte((byte)'\\');
                                        firstContainer.WriteByte((byte)'\\');
                                    }
                                    else
                                        if (activeAddress[i] == '(')
                                        {
                                            firstContainer.WriteByte((byte)'\\');
                                            firstContainer.WriteByte((byte)'(');
                                        }
                                        else
                                            if (activeAddress[i] == ')')
                                            {
                                                firstContainer.WriteByte((byte)'\\');
                                                firstContainer.WriteByte((byte)')');
                                            }
                                            else
                                                firstContainer.WriteByte(activeAddress[i]);
            }
        }
        firstContainer.WriteByte((byte)')');
    }

    protected internal override bool DisposeDirectory(WindowLoader firstContainer)
    {
        ControlConverter otherConverter = firstContainer as ControlConverter;
        if (otherConverter == null)
            return false;
        // Only the text is compared. Two objects built from different raw bytes and no text
        // compare equal, since both texts are null.
        return otherConverter.DisconnectToolbar == DisconnectToolbar;
    }

    /// <summary>
    /// The copy keeps the text and any raw bytes.
    /// </summary>
    internal override WindowLoader OpenDeployment()
    {
        ControlConverter copy = new ControlConverter(currentNode);
        // The raw array is cloned, so changing the copy's bytes leaves the original's intact.
        copy.previousNode = previousNode != null ? (byte[])previousNode.Clone() : null;
        return copy;
    }
}

/// <summary>
/// A string list that copies every change into a QueueOptions at the same index, so both keep the
/// same length and order. Changes made directly to the QueueOptions are not reflected back into the
/// list.
/// </summary>
public class ResourceContext : Collection<string>
{
    private QueueOptions firstContainer;

    public ResourceContext()
    {
        firstContainer = new QueueOptions();
    }

    internal ResourceContext(QueueOptions firstContainer)
    {
        this.firstContainer = firstContainer;
        // Filling goes through base.InsertItem so the overridden InsertItem does not add a second
        // element to the QueueOptions being read. Elements that are not ControlConverters appear
        // as null.
        for (int i = 0; i < firstContainer.AttachAspect; i++)
        {
            ControlConverter scalar = firstContainer[i] as ControlConverter;
            if (scalar != null)
                base.InsertItem(i, scalar.DisconnectToolbar);
            else
                base.InsertItem(i, null);
        }
    }

    internal WindowLoader BuildDomain
    {
        get => firstContainer;
    }

    protected override void InsertItem(int index, string newItem)
    {
        base.InsertItem(index, newItem);
        // A null string is stored as the shared CommandStack.ViewDeployment; any other string
        // becomes a new ControlConverter holding it.
        WindowLoader scalar = newItem != null ? new ControlConverter(newItem) : CommandStack.ViewDeployment;
        firstContainer.DeleteProject(index, scalar);
    }

    protected override void SetItem(int index, string newItem)
    {
        base.SetItem(index, newItem);
        WindowLoader scalar = newItem != null ? new ControlConverter(newItem) : CommandStack.ViewDeployment;
        // Replaces the element at the same index, using the same mapping as InsertItem.
        firstContainer[index] = scalar;
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        // Removing from both at the same index keeps the later elements aligned.
        firstContainer.ReplaceTemplate(index);
    }

    protected override void ClearItems()
    {
        base.ClearItems();
        firstContainer.DeployPartition();
    }
}
