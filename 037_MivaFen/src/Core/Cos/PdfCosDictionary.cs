/*
 * Models a PDF dictionary as a map from name keys to objects. It offers typed lookups that return
 * a caller-supplied default, a dirty flag that nested dictionaries and arrays feed upward, and
 * serialization into a ComponentTable's output stream. PdfCosDictionaryContainer adds
 * indirect-object identity: BuildRegistry assigns an object number once per save pass, and
 * ConnectClient/WriteNoCheck record the stream offset for that number and then write the number,
 * the dictionary body and a fixed trailer. Each per-pass guard compares the context's
 * CloseConnection value with a field stored on the object, so numbering, processing and guarded
 * writing each happen once per pass value. Entries that are ReferenceQueue instances are written
 * by number instead of inline.
 */
namespace MivaFen.Core.Cos
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Text;
  using MivaFen.Wpf;

  #region PdfCosDictionary class

  public class PdfCosDictionary : PdfCosObject
  {
    /// <summary>
    /// Holds the last sequence number passed to BuildAssembly, so a node reached again with the
    /// same number is skipped along with its subtree.
    /// </summary>
    private int lastModified;
    /// <summary>
    /// Tracks changes to this dictionary's own entries only; BatchBuildDomain combines it with the
    /// state of nested objects.
    /// </summary>
    private bool m_isDirty;
    /// <summary>
    /// This is the live map returned by CloseFunction; HideVector and the container constructors
    /// that take a dictionary store the same instance rather than a copy.
    /// </summary>
    protected Dictionary<PdfCosName, PdfCosObject> items;

    /// <summary>
    /// A new dictionary starts dirty because its contents have not been written yet.
    /// </summary>
    public PdfCosDictionary()
    {
      items = new Dictionary<PdfCosName, PdfCosObject>();
      m_isDirty = true;
      this.managerPosition = PdfCosObjectType.Dictionary;
    }


    /// <summary>
    /// Reads the arguments as alternating key and value; integer division drops an odd trailing
    /// element (5 arguments give 2 pairs), and a repeated key keeps its last value.
    /// </summary>
    internal PdfCosDictionary(params PdfCosObject[] pairsArray)
      : this()
    {
      for (int i = 0; i < pairsArray.Length / 2; i++)
      {
        // A key that is not a PdfCosName becomes null through the `as` cast, and Dictionary throws
        // ArgumentNullException for a null key.
        items[pairsArray[2 * i] as PdfCosName] = pairsArray[2 * i + 1];
      }
    }


    /// <summary>
    /// Wraps the given map without copying it, falls back to an empty map for null, and starts
    /// clean.
    /// </summary>
    internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> dictionary)
    {
      items = dictionary ?? new Dictionary<PdfCosName, PdfCosObject>();

      m_isDirty = false;
      this.managerPosition = PdfCosObjectType.Dictionary;
    }

    /// <summary>
    /// The getter returns true when this dictionary is dirty or when any nested dictionary of Type
    /// Dictionary or any nested array reports dirty, checking them recursively; the setter changes
    /// only this dictionary's own flag.
    /// </summary>
    internal bool BatchBuildDomain
    {
      get
      {
        if (m_isDirty)
          return m_isDirty;

        foreach (var kvp in items)
        {
          var dictionary = kvp.Value as PdfCosDictionary;
          if (dictionary != null)
          {
            // A nested dictionary whose Type is anything other than Dictionary is not examined,
            // and it also fails the array cast below.
            if (dictionary.Type == PdfCosObjectType.Dictionary)
            {
              if (dictionary.BatchBuildDomain)
                return dictionary.BatchBuildDomain;
              continue;
            }
          }

          var array = kvp.Value as PdfCosArray;
          if (array != null)
          {
            if (array.BatchBuildDomain)
              return array.BatchBuildDomain;
          }
        }

        return false;
      }
      set
      {
        m_isDirty = value;
      }
    }

    internal Dictionary<PdfCosName, PdfCosObject> CloseFunction
    {
      get
      {
        return items;
      }
    }

    /// <summary>
    /// The number of key-value pairs in the PdfCosDictionary.
    /// </summary>
    public int Count
    {
      get
      {
        return items.Count;
      }
    }

    /// <summary>
    /// Gets the string array that contains the dictionary keys.
    /// </summary>
    public string[] Keys
    {
      // Builds a snapshot array of key strings in enumeration order, so later changes to the
      // dictionary do not affect an array already returned.
      get
      {
        string[] keysArray = new string[this.Count];
        int i = 0;
        foreach (var kvp in items)
        {
          keysArray[i] = kvp.Key.Value;
          i++;
        }

        return keysArray;
      }
    }

    /// <summary>
    /// Gets or sets the PdfCosObject with the specified key.
    /// </summary>
    /// <param name="key">The key of the PdfCosObject to get or set.</param>
    /// <returns>The PdfCosObject with the specified key.</returns>
    public PdfCosObject this[PdfCosName key]
    {
      get
      {
        // A missing key yields null rather than throwing, and the typed getters below depend on
        // this.
        if (items.ContainsKey(key))
          return items[key];
        return null;
      }

      // Assigning null removes the entry. Removing an absent key leaves the dirty flag unchanged,
      // while any non-null assignment marks the dictionary dirty even if the value is the same.
      set
      {
        if (value != null)
        {
          items[key] = value;
          m_isDirty = true;
        }
        else
        {
          if (items.ContainsKey(key))
          {
            items.Remove(key);
            m_isDirty = true;
          }
        }
      }
    }

    /// <summary>
    /// Returns the string that represents the current dictionary.
    /// </summary>
    /// <returns>The string that represents the current dictionary.</returns>
    public override string ToString()
    {
      // Entries that are indirect containers print their TestDisk number, or QuoteSymbol when
      // TestDisk is still 0; all other values print through their own ToString, which recurses
      // into nested dictionaries.
      var dictString = new StringBuilder();
      dictString.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(31783));
      foreach (var kvp in items)
      {
        var nameObject = kvp.Value as PdfCosDictionaryContainer;
        if (nameObject != null)
        {
          dictString.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(609972), kvp.Key,
            (nameObject.TestDisk != 0) ? nameObject.TestDisk : nameObject.QuoteSymbol);
        }
        else
        {
          dictString.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(450737), kvp.Key, kvp.Value.ToString());
        }
      }
      dictString.Append(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(609997));

      return dictString.ToString();
    }

    /// <summary>
    /// Sets the dirty flag on this whole tree to dirtyFlag, using the sequence number as a visit
    /// stamp. For example, calling (false, 3) twice clears the tree once and then returns
    /// immediately. Because lastModified starts at 0, calling with 0 on a new dictionary changes
    /// nothing.
    /// </summary>
    internal void BuildAssembly(bool dirtyFlag, int useSequenceNumberFlag)
    {
      if (lastModified == useSequenceNumberFlag)
        return;

      m_isDirty = dirtyFlag;
      lastModified = useSequenceNumberFlag;

      foreach (var kvp in items)
      {
        var dict = kvp.Value as PdfCosDictionary;
        if (dict != null)
        {
          dict.BuildAssembly(dirtyFlag, useSequenceNumberFlag);
        }
        else
        {
          var array = kvp.Value as PdfCosArray;
          if (array != null)
          {
            array.BuildAssembly(dirtyFlag, useSequenceNumberFlag);
          }
        }
      }
    }

    internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
    {
      ViewCommand(saveContext, objectNumber);
    }

    /// <summary>
    /// Wraps the entry output of ToggleActivity between two fixed tokens; the closing token is the
    /// same one ToString ends with.
    /// </summary>
    internal void ViewCommand(ComponentTable saveContext, long objectNumber)
    {
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(610002));
      ToggleActivity(saveContext, objectNumber);
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(609997));
    }

    /// <summary>
    /// Writes each entry as its key, a space and its value. ReferenceQueue values are written as
    /// their number followed by a fixed suffix, so they are referenced instead of inlined.
    /// objectNumber is passed unchanged to nested values.
    /// </summary>
    internal void ToggleActivity(ComponentTable saveContext, long objectNumber)
    {
      foreach (var dictEntry in items)
      {
        dictEntry.Key.ConnectClient(saveContext, objectNumber);
        saveContext.SelectAssistant.WriteByte((byte)' ');
        var reference = dictEntry.Value as ReferenceQueue;
        if (reference != null)
        {
          PackageInvoker.AttachEmulator(saveContext.SelectAssistant, reference.Number);
          PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88712));
        }
        else
        {
          dictEntry.Value.ConnectClient(saveContext, objectNumber);
        }
      }
    }

    #region GetKey methods

    /// <summary>
    /// Gets or sets the PdfCosObject with the specified key.
    /// </summary>
    /// <param name="key">The key of the PdfCosObject to get or set.</param>
    /// <returns>The PdfCosObject with the specified key.</returns>
    public PdfCosObject this[string key]
    {
      get
      {
        // String keys are resolved to a PdfCosName through PdfNames.GetMatchingName before the
        // name-keyed indexer is used.
        PdfCosName nameKey = PdfNames.GetMatchingName(key);
        return this[nameKey];
      }

      set
      {
        // ToggleStream validates only keys that are not already present, so existing entries can
        // be replaced or removed without a format check.
        if (this[key] == null)
        {
          ToggleStream(key);
        }
        PdfCosName nameKey = PdfNames.GetMatchingName(key);
        this[nameKey] = value;
      }
    }

    /// <summary>
    /// Throws ArgumentNullException for a null or empty key, and ArgumentException when the key
    /// lacks a fixed required prefix.
    /// </summary>
    private void ToggleStream(string mediaHandler)
    {
      if (mediaHandler == null || mediaHandler.Length == 0)
        throw new System.ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(610007));

      if (!mediaHandler.StartsWith(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(202)))
        throw new System.ArgumentException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(610086));
    }

    /// <summary>
    /// Like the typed getters that follow, returns the stored value only when it has the expected
    /// type; a missing key or a value of another type both yield the caller's default.
    /// </summary>
    internal byte[] EditAssistant(string mediaHandler, byte[] actionArray)
    {
      if (this[mediaHandler] is PdfCosString)
        return (this[mediaHandler] as PdfCosString).BinaryValue;
      return actionArray;
    }

    internal PdfCosArray FormatOptions(string mediaHandler, PdfCosArray actionArray)
    {
      if (this[mediaHandler] is PdfCosArray)
        return this[mediaHandler] as PdfCosArray;
      return actionArray;
    }

    internal PdfCosDictionaryContainer RemoveServer(string mediaHandler, PdfCosDictionaryContainer actionArray)
    {
      if (this[mediaHandler] is PdfCosDictionaryContainer)
        return this[mediaHandler] as PdfCosDictionaryContainer;
      return actionArray;
    }

    internal double OrderView(string mediaHandler, double actionArray)
    {
      if (this[mediaHandler] is PdfCosNumber)
        return ((PdfCosNumber)this[mediaHandler]).Value;
      return actionArray;
    }

    /// <summary>
    /// Gets the value of the specified key. If the key isn't found, the default value is returned.
    /// </summary>
    /// <param name="key">The key of the number value to get.</param>
    /// <param name="defaultValue">The number value to return if there is no such key.</param>
    /// <returns>The value of the specified key or the default value.</returns>
    public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
    {
      if (this[key] is PdfCosNumber)
        return ((PdfCosNumber)this[key]).Value;
      return defaultValue;
    }

    /// <summary>
    /// The cast truncates toward zero, so a stored 3.7 returns 3 and -3.7 returns -3.
    /// </summary>
    internal int AddQueue(string mediaHandler, int actionArray)
    {
      if (this[mediaHandler] is PdfCosNumber)
        return (int)((PdfCosNumber)this[mediaHandler]).Value;
      return actionArray;
    }

    internal int AddQueue(PdfCosName mediaHandler, int actionArray)
    {
      if (this[mediaHandler] is PdfCosNumber)
        return (int)((PdfCosNumber)this[mediaHandler]).Value;
      return actionArray;
    }

    internal long ShowNode(PdfCosName mediaHandler, long actionArray)
    {
      if (this[mediaHandler] is PdfCosNumber)
        return (long)((PdfCosNumber)this[mediaHandler]).Value;
      return actionArray;
    }

    /// <summary>
    /// Any non-null value is converted with ToString, so a nested dictionary returns its serialized
    /// text instead of the default.
    /// </summary>
    internal string DetachIcon(string mediaHandler, string actionArray)
    {
      var cosObject = this[mediaHandler];
      if (cosObject != null)
        return cosObject.ToString();
      return actionArray;
    }

    /// <summary>
    /// Gets the value of the specified key. If the key isn't found, the default value is returned.
    /// </summary>
    /// <param name="key">The key of the string value to get.</param>
    /// <param name="defaultValue">The string value to return if there is no such key.</param>
    /// <returns>The value of the specified key or the default value.</returns>
    public string GetKeyValueAsString(PdfCosName key, string defaultValue)
    {
      var obj = this[key];
      if (obj != null)
        return obj.ToString();
      return defaultValue;
    }

    internal bool RemoveContext(string mediaHandler, bool actionArray)
    {
      if (this[mediaHandler] is PdfCosBoolean)
        return ((PdfCosBoolean)this[mediaHandler]).Value;
      return actionArray;
    }

    /// <summary>
    /// Gets the value of the specified key. If the key isn't found, the default value is returned.
    /// </summary>
    /// <param name="key">The key of the boolean value to get.</param>
    /// <param name="defaultValue">The boolean value to return if there is no such key.</param>
    /// <returns>The value of the specified key or the default value.</returns>
    public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
    {
      if (this[key] is PdfCosBoolean)
        return ((PdfCosBoolean)this[key]).Value;
      return defaultValue;
    }
    #endregion

    #region MivaFen Methods

    /// <summary>
    /// Unlike the indexer setter, this always validates the key, then removes the entry and marks
    /// the dictionary dirty even when the key was absent.
    /// </summary>
    internal void BuildActivator(string mediaHandler)
    {
      ToggleStream(mediaHandler);

      PdfCosName nameKey = PdfNames.GetMatchingName(mediaHandler);
      this[nameKey] = null;
      m_isDirty = true;
    }

    /// <summary>
    /// Removes the entry and marks the dictionary dirty even when the key was absent; a null name
    /// throws.
    /// </summary>
    internal void BuildActivator(PdfCosName mediaHandler)
    {
      if (mediaHandler == null)
        throw new System.ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(610153));

      this[mediaHandler] = null;
      m_isDirty = true;
    }

    /// <summary>
    /// The new container uses this dictionary's map instance, so changes through either object are
    /// visible through the other; it starts clean with reload number 0.
    /// </summary>
    internal PdfCosDictionaryContainer HideVector()
    {
      var container = new PdfCosDictionaryContainer(items);

      return container;
    }

    internal PdfCosStream BuildMethod()
    {
      return new PdfCosStream(items);
    }
    #endregion


    /// <summary>
    /// Requires equal counts and a matching value here for every key of the other dictionary.
    /// Because keys are unique and counts are equal, both dictionaries then hold the same key set
    /// regardless of order. Each comparison calls IsLogicalMatch on the other dictionary's value.
    /// </summary>
    protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
    {
      var dictionary = objectToMatch as PdfCosDictionary;
      if (dictionary == null)
        return false;

      if (dictionary.CloseFunction.Count != items.Count)
        return false;

      foreach (var kvp in dictionary.items)
      {
        var value = this[kvp.Key];
        if (value == null)
          return false;
        if (!kvp.Value.IsLogicalMatch(value))
          return false;
      }

      return true;
    }
  }
  #endregion

  #region PdfCosDictionaryContainer class
  /// <summary>
  /// Adds an indirect object number, a reload number, a file offset and per-save-pass stamps to a
  /// dictionary.
  /// </summary>
  public class PdfCosDictionaryContainer : PdfCosDictionary, MivaFen.Wpf.ReferenceQueue
  {
    /// <summary>
    /// This is the number assigned for the current save, exposed as TestDisk and Number.
    /// </summary>
    private long containerNumber;
    private long sequenceNumber;
    /// <summary>
    /// This is the number exposed as QuoteSymbol. When saveContext.EditToolbar is true and this is
    /// nonzero, BuildRegistry reuses it instead of drawing a new number.
    /// </summary>
    private long licenseForReloadNumber;
    private long originalObjectNumber;
    private long fileOffset;
    /// <summary>
    /// These three fields hold the CloseConnection value of the last pass that processed, numbered
    /// or wrote this object.
    /// </summary>
    protected int processContextID;
    protected int setObjectNumberContextID;
    protected int saveContextID;

    public PdfCosDictionaryContainer()
    {
      licenseForReloadNumber = 0;
      managerPosition = PdfCosObjectType.Cos;
    }


    internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> dictionary)
      : base(dictionary)
    {
      licenseForReloadNumber = 0;
      managerPosition = PdfCosObjectType.Cos;
    }


    internal PdfCosDictionaryContainer(params PdfCosObject[] pairsArray)
      : base(pairsArray)
    {
      licenseForReloadNumber = 0;
      managerPosition = PdfCosObjectType.Cos;
    }


    /// <summary>
    /// Copies entries through the string indexer, so every key passes ToggleStream validation;
    /// values are the same object instances. The dictionary is then marked clean, which overrides
    /// the dirty flag set by the default constructor.
    /// </summary>
    public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
    {
      licenseForReloadNumber = 0;
      managerPosition = PdfCosObjectType.Cos;

      foreach (var key in dictionary.Keys)
      {
        this[key] = dictionary[key];
      }

      this.BatchBuildDomain = false;
    }

    #region IRefObject

    /// <summary>
    /// Gets PDF number of current indirect object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public long Number
    {
      get
      {
        return this.TestDisk;
      }
      // The setter is intentionally empty; numbers are changed through TestDisk, BuildRegistry or
      // AssignObjectNumberNoCheck.
      set
      { } // ignore
    }

    internal long TestDisk
    {
      get
      {
        return containerNumber;
      }
      set
      {
        containerNumber = value;
      }
    }

    /// <summary>
    /// Gets document-relative increasing number of object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public long SequenceNumber
    {
      get
      {
        return sequenceNumber;
      }
      internal set
      {
        sequenceNumber = value;
      }
    }

    internal long QuoteSymbol
    {
      get
      {
        return licenseForReloadNumber;
      }
      set
      {
        licenseForReloadNumber = value;
      }
    }

    /// <summary>
    /// Gets object number of original object.
    /// </summary>
    public long OriginalObjectNumber
    {
      get
      {
        return originalObjectNumber;
      }
      internal set
      {
        originalObjectNumber = value;
      }
    }

    /// <summary>
    /// gets position of indirect object in the file.
    /// </summary>
    public long FileOffset
    {
      get
      {
        return fileOffset;
      }
      internal set
      {
        fileOffset = value;
      }
    }

    internal override void ViewTeltanex()
    {
      // Because the map may be shared, for example with the dictionary that created this container
      // through HideVector, that dictionary is emptied as well.
      CloseFunction.Clear();
    }

    #endregion

    /// <summary>
    /// Returns the next free number. For example, with pass 5, EditToolbar false and next 10, the
    /// container gets 10 and 11 is returned. A second call in pass 5 returns its argument
    /// unchanged. With EditToolbar true and QuoteSymbol 7, the container gets 7 and the counter
    /// does not advance.
    /// </summary>
    internal virtual long BuildRegistry(MivaFen.Wpf.ComponentTable saveContext, long nextAvailableObjectNumber)
    {
      if (saveContext.CloseConnection != setObjectNumberContextID)
      {
        setObjectNumberContextID = saveContext.CloseConnection;
        if (saveContext.EditToolbar == false)
        {
          this.containerNumber = nextAvailableObjectNumber;
          nextAvailableObjectNumber++;
        }
        else
        {
          if (this.licenseForReloadNumber == 0)
          {
            this.containerNumber = nextAvailableObjectNumber;
            nextAvailableObjectNumber++;
          }
          else
          {
            this.containerNumber = this.licenseForReloadNumber;
          }
        }
      }

      return nextAvailableObjectNumber;
    }

    /// <summary>
    /// This properties are NOT intended to be used by end users.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ProcessObject(object saveContext)
    {
      var svContext = saveContext as MivaFen.Wpf.ComponentTable;
      var tmp = !(processContextID == svContext.CloseConnection);
      processContextID = svContext.CloseConnection;

      return tmp;
    }

    /// <summary>
    /// Checks the processing stamp without recording it.
    /// </summary>
    internal bool ViewProcess(int mediaHandler)
    {
      return processContextID == mediaHandler;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public long AssignObjectNumber(object saveContext, long objectNumber)
    {
      return this.BuildRegistry(saveContext as MivaFen.Wpf.ComponentTable, objectNumber);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
    {
      this.setObjectNumberContextID = (saveContext as MivaFen.Wpf.ComponentTable).CloseConnection;
      this.containerNumber = objectNumber;
      return objectNumber = objectNumber + 1;
    }

    /// <summary>
    /// Writes when the tree is dirty, when EditToolbar is false, or when the current number differs
    /// from the reload number, and in each case only if this pass has not written it yet. In edit
    /// mode, a clean container that keeps its reload number is skipped.
    /// </summary>
    internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
    {
      if ((this.BatchBuildDomain || (!saveContext.EditToolbar || this.QuoteSymbol != this.TestDisk)))
        if (saveContext.CloseConnection != this.saveContextID)
          WriteNoCheck(saveContext, objectNumber);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Write(object saveContext, long objectNumber)
    {
      ConnectClient(saveContext as ComponentTable, objectNumber);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
    {
      var saveContext = saveContextObj as ComponentTable;
      this.saveContextID = saveContext.CloseConnection;
      saveContext.ShowDockingPane[this.containerNumber] = saveContext.SelectAssistant.Position;
      PackageInvoker.AttachEmulator(saveContext.SelectAssistant, this.containerNumber);
      saveContext.SelectAssistant.Write(PdfCosObject.userDataCollection, 0, PdfCosObject.filterDisposed);

      base.ConnectClient(saveContext, containerNumber);

      saveContext.SelectAssistant.Write(PdfCosObject.childCategory, 0, PdfCosObject.rootKeywords);
    }

    protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
    {
      // A plain dictionary never matches a container, even when its entries are equal.
      if (!(objectToMatch is PdfCosDictionaryContainer))
        return false;

      return base.IsLogicalMatch(objectToMatch);
    }
  }
  #endregion
}
