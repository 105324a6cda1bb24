/*
 * Provides a byte-to-character code table used as a PDF encoding, a variant that also holds
 * multi-character mappings, and helpers for saving a COS object tree. BuilderStack keeps two
 * parallel tables, and every encode, decode and lookup goes through their shared index.
 * DialogStream wraps another COS object and, keyed on the resolver's CloneLine, numbers it and
 * writes it to the resolver's ReduceSymbol stream at most once per distinct CloneLine.
 * RegistrySettings walks a COS tree with an explicit stack to collect reachable AssistantLoader
 * containers, either those first seen in the current pass or all of them.
 */
namespace MivaFen.Xamarin.Android {
  /// <summary>
  /// Encoding driven by two parallel tables: urlInstance holds the characters and generatorMap the
  /// byte codes at the same indexes, so a lookup in one table gives the index to read in the other.
  /// Array.IndexOf returns the first match, so a code that appears twice always resolves to its
  /// lowest index.
  /// </summary>
  internal class BuilderStack : MivaFen.Core.Encodings.PdfEncoding {
    /// <summary>
    /// Characters of the table; index i pairs with generatorMap[i]. Every method reads it, so it
    /// must be set before any of them is called.
    /// </summary>
    protected string urlInstance;
    /// <summary>
    /// Byte code for each position of urlInstance.
    /// </summary>
    protected byte[] generatorMap;

    internal BuilderStack() {
      // Sized for every possible byte value; entries stay zero until filled in.
      this.generatorMap = new byte[256];
    }

    /// <summary>
    /// Replaces the character whose code is currentWindow by cutting urlInstance around the found
    /// index and splicing managerLength in, so a one-character string keeps both tables aligned. An
    /// absent code leaves the table unchanged. Example: urlInstance "abc" with generatorMap[1]
    /// equal to 66 and managerLength "x" gives "axc".
    /// </summary>
    internal override void SelectForm(int currentWindow, string managerLength) {
      int position = System.Array.IndexOf<byte>(this.generatorMap, (byte) currentWindow);
      if (position != -1) {
        string prefix = this.urlInstance.Substring(0, position);
        string suffix = this.urlInstance.Substring(position + 1);
        this.urlInstance = prefix + managerLength + suffix;
      }
    }

    /// <summary>
    /// Returns the table index of a character, or -1 when the table lacks it; the index is not a
    /// byte code.
    /// </summary>
    internal override int NavigateTextFile(char currentWindow) {
      return this.urlInstance.IndexOf(currentWindow);
    }

    /// <summary>
    /// Decodes one code to a one-element array. A code missing from generatorMap gives index -1,
    /// and reading urlInstance[-1] throws IndexOutOfRangeException.
    /// </summary>
    internal override char[] JoinFile(int currentWindow) {
      int index = System.Array.IndexOf<byte>(this.generatorMap, (byte) currentWindow);
      return new char[1] { this.urlInstance[index] };
    }

    /// <summary>
    /// Encodes one byte per character; null gives null.
    /// </summary>
    internal override byte[] ProcessXmlFile(string currentWindow) {
      if (currentWindow == null)
        return (byte[]) null;
      byte[] codes = new byte[currentWindow.Length];
      for (int index = 0; index < currentWindow.Length; ++index) {
        int position = this.urlInstance.IndexOf(currentWindow[index]);
        // Characters in the table map through their index; others keep their own value when it
        // fits in a byte, else become 32. Example: with neither in the table, 'A' (65) stays 65
        // while '€' (8364) becomes 32.
        codes[index] = position < 0 ? ((int) currentWindow[index] <= (int) byte.MaxValue ? (byte) currentWindow[index] : (byte) 32) : this.generatorMap[position];
      }
      return codes;
    }

    /// <summary>
    /// Same mapping as the one-argument overload, but writes into managerLength from offset
    /// currentMessage and returns the number of bytes written; null or empty input writes nothing
    /// and returns 0.
    /// </summary>
    internal override int ProcessXmlFile(string currentWindow, byte[] managerLength, int currentMessage) {
      if (string.IsNullOrEmpty(currentWindow))
        return 0;
      // Example: a 5-character string and a 4-byte buffer give a count of 4, so 4 bytes are
      // written and 4 is returned.
      int count = System.Math.Min(currentWindow.Length, managerLength.Length);
      for (int index = 0; index < count; ++index) {
        int position = this.urlInstance.IndexOf(currentWindow[index]);
        managerLength[currentMessage + index] = position >= 0 ? this.generatorMap[position] : ((int) currentWindow[index] <= (int) byte.MaxValue ? (byte) currentWindow[index] : (byte) 32);
      }
      return count;
    }

    /// <summary>
    /// Decodes currentMessage bytes starting at offset managerLength by finding each byte in
    /// generatorMap and reading urlInstance at that index; null input gives null. A byte absent
    /// from generatorMap gives index -1 and the read throws.
    /// </summary>
    internal override string ToggleDisk(byte[] currentWindow, int managerLength, int currentMessage) {
      if (currentWindow == null)
        return (string) null;
      char[] chars = new char[currentMessage];
      for (int index = managerLength; index < managerLength + currentMessage; ++index) {
        int position = System.Array.IndexOf<byte>(this.generatorMap, currentWindow[index]);
        chars[index - managerLength] = this.urlInstance[position];
      }
      return new string(chars);
    }

    /// <summary>
    /// True when every character is in the table, so ProcessXmlFile would need no fallback byte for
    /// it; null and empty strings give true.
    /// </summary>
    internal override bool SaveSelection(string currentWindow) {
      if (currentWindow != null) {
        for (int index = 0; index < currentWindow.Length; ++index) {
          if (this.urlInstance.IndexOf(currentWindow[index]) == -1)
            return false;
        }
      }
      return true;
    }
  }

  /// <summary>
  /// Adds codes that map to more than one character on top of the base table.
  /// </summary>
  internal class DriveStack : FileSite {
    /// <summary>
    /// Multi-character mappings keyed by code; consulted before the base table.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, char[]> lastSyncObject;

    internal DriveStack()
      : base() {
      this.lastSyncObject = new System.Collections.Generic.Dictionary<int, char[]>();
      this.name = ReferenceFactory.SelectSymbol(621669);
    }

    /// <summary>
    /// One-character strings go to the base table; any other length, empty included, is stored
    /// whole under the code, replacing an earlier entry. A later one-character call for the same
    /// code does not remove a stored entry, so JoinFile keeps returning it.
    /// </summary>
    internal override void SelectForm(int currentWindow, string managerLength) {
      if (managerLength.Length == 1) {
        base.SelectForm(currentWindow, managerLength);
      } else {
        this.lastSyncObject[currentWindow] = managerLength.ToCharArray();
      }
    }

    /// <summary>
    /// A stored multi-character mapping wins over the base table's single character.
    /// </summary>
    internal override char[] JoinFile(int currentWindow) {
      if (this.lastSyncObject.ContainsKey(currentWindow))
        return this.lastSyncObject[currentWindow];
      return base.JoinFile(currentWindow);
    }
  }

  /// <summary>
  /// Wraps another COS object with an object number and per-pass state. It reports type
  /// CosContainer, which the RegistrySettings traversals dispatch on, and compares the resolver's
  /// CloneLine with stored values so numbering, visiting and writing each happen once per distinct
  /// CloneLine.
  /// </summary>
  internal class DialogStream : MivaFen.Core.Cos.PdfCosObject, AssistantLoader {
    /// <summary>
    /// Wrapped object, written between the prefix and suffix in DetachDisk.
    /// </summary>
    private MivaFen.Core.Cos.PdfCosObject currentWindow;
    /// <summary>
    /// Object number set by ToggleTreeNode or AssignObjectNumberNoCheck; DetachDisk uses it as the
    /// SplitDomain key.
    /// </summary>
    private long managerLength;
    private long currentMessage;
    /// <summary>
    /// CloneLine of the last numbering; starts at 0. Kept apart from colorSet and generatorCount so
    /// numbering, visiting and writing in the same pass do not block one another.
    /// </summary>
    private int caption;
    /// <summary>
    /// CloneLine of the last write.
    /// </summary>
    private int colorSet;
    /// <summary>
    /// CloneLine last seen by ProcessObject.
    /// </summary>
    private int generatorCount;

    internal DialogStream(MivaFen.Core.Cos.PdfCosObject currentWindow)
      : base() {
      // Type lets traversals recognize the wrapper without a type test.
      this.previousSession = MivaFen.Core.Cos.PdfCosObjectType.CosContainer;
      this.currentWindow = currentWindow;
    }

    internal MivaFen.Core.Cos.PdfCosObject TestView {
      get {
        return this.currentWindow;
      }
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public long Number {
      get {
        return this.DisableSelection;
      }
      set {
      }
    }

    internal long DisableSelection {
      get {
        return this.managerLength;
      }
      set {
        this.managerLength = value;
      }
    }

    internal long SelectQueue {
      get {
        return this.currentMessage;
      }
      set {
        this.currentMessage = value;
      }
    }

    /// <summary>
    /// Assigns managerLength as the number the first time a CloneLine is seen and returns the next
    /// free number; a repeated CloneLine returns the input unchanged. Example: caption 3, CloneLine
    /// 5, input 10 sets the number to 10 and returns 11; a second call with CloneLine 5 and input
    /// 11 returns 11 and keeps 10. Since caption starts at 0, a first call with CloneLine 0 assigns
    /// nothing.
    /// </summary>
    internal long ToggleTreeNode(DeviceResolver currentWindow, long managerLength) {
      if (currentWindow.CloneLine != this.caption) {
        this.caption = currentWindow.CloneLine;
        // Post-increment: the field gets the old value and the returned local the new one.
        this.managerLength = managerLength++;
      }
      return managerLength;
    }

    /// <summary>
    /// True only when CloneLine differs from the value recorded by the previous call; recording it
    /// makes a second call in the same pass return false.
    /// </summary>
    public bool ProcessObject(object saveContext) {
      var context = saveContext as DeviceResolver;
      var result = this.generatorCount != context.CloneLine;
      this.generatorCount = context.CloneLine;
      return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public long AssignObjectNumber(object saveContext, long objectNumber) {
      return this.ToggleTreeNode(saveContext as DeviceResolver, objectNumber);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public long AssignObjectNumberNoCheck(object saveContext, long objectNumber) {
      // Records CloneLine and number unconditionally and returns the number plus one; recording
      // the CloneLine makes a later ToggleTreeNode in the same pass leave the number alone.
      this.caption = (saveContext as DeviceResolver).CloneLine;
      this.managerLength = objectNumber;
      return objectNumber = objectNumber + 1;
    }

    /// <summary>
    /// Writes once per CloneLine: records the stream position under the stored number in
    /// SplitDomain, passes that number to TreeNodeSet.ViewConnection, then writes the uriPosition
    /// bytes, the wrapped object and the logLength bytes. The stored number is what gets recorded,
    /// so numbering must happen before writing.
    /// </summary>
    internal override void DetachDisk(DeviceResolver currentWindow, long managerLength) {
      if (currentWindow.CloneLine != this.colorSet) {
        this.colorSet = currentWindow.CloneLine;
        // Position is read before anything is written, so the entry points at the start of this
        // object's output.
        currentWindow.SplitDomain[this.managerLength] = currentWindow.ReduceSymbol.Position;
        TreeNodeSet.ViewConnection(currentWindow.ReduceSymbol, new long[] { this.managerLength });
        // Prefix: previousFont bytes of uriPosition from offset 0.
        currentWindow.ReduceSymbol.Write(MivaFen.Core.Cos.PdfCosObject.uriPosition, 0, MivaFen.Core.Cos.PdfCosObject.previousFont);
        // The wrapped object writes itself under this wrapper's number.
        this.TestView.DetachDisk(currentWindow, this.managerLength);
        currentWindow.ReduceSymbol.Write(MivaFen.Core.Cos.PdfCosObject.logLength, 0, MivaFen.Core.Cos.PdfCosObject.lockCollection);
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void Write(object saveContext, long objectNumber) {
      // Both public write entry points route to DetachDisk, so the once-per-CloneLine check
      // applies to each.
      this.DetachDisk(saveContext as DeviceResolver, objectNumber);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void WriteNoCheck(object saveContext, long objectNumber) {
      this.DetachDisk(saveContext as DeviceResolver, objectNumber);
    }
  }

  /// <summary>
  /// Dictionary container with traversals that collect AssistantLoader containers reachable from a
  /// COS tree, each using an explicit stack instead of recursion.
  /// </summary>
  internal class RegistrySettings : MivaFen.Core.Cos.PdfCosDictionaryContainer {
    internal RegistrySettings()
      : base() {
    }
    internal RegistrySettings(MivaFen.Core.Cos.PdfCosDictionary currentWindow)
      : base(currentWindow) {
    }

    /// <summary>
    /// Collects containers seen for the first time under the resolver's CloneLine, in pop order.
    /// Since ProcessObject records the CloneLine, a container already claimed in this pass is
    /// neither added nor expanded again, which keeps shared subtrees from being walked twice; a
    /// second call in the same pass skips them all.
    /// </summary>
    internal System.Collections.Generic.LinkedList<AssistantLoader> ClearStream(DeviceResolver currentWindow) {
      System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject> context = new System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject>();
      context.Push(this);
      System.Collections.Generic.LinkedList<AssistantLoader> nodes = new System.Collections.Generic.LinkedList<AssistantLoader>();
      while (context.Count > 0) {
        MivaFen.Core.Cos.PdfCosObject value = context.Pop();
        // A dictionary container whose SplitStream reports true for this CloneLine is skipped
        // along with its whole subtree.
        if (value.Type == MivaFen.Core.Cos.PdfCosObjectType.Cos) {
          MivaFen.Core.Cos.PdfCosDictionaryContainer dictionarycontainer1 = value as MivaFen.Core.Cos.PdfCosDictionaryContainer;
          if (dictionarycontainer1.SplitStream(currentWindow.CloneLine))
            continue;
        }
        switch (value.Type) {
          case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
            // Only the wrapper is collected; its wrapped object is not pushed.
            DialogStream dialogstream = value as DialogStream;
            if (dialogstream.ProcessObject(currentWindow))
              nodes.AddLast((AssistantLoader) dialogstream);
            break;
          case MivaFen.Core.Cos.PdfCosObjectType.Cos:
            MivaFen.Core.Cos.PdfCosDictionaryContainer dictionarycontainer2 = value as MivaFen.Core.Cos.PdfCosDictionaryContainer;
            // Children are pushed only on the first visit in this pass; primitive values are
            // ignored.
            if (dictionarycontainer2.ProcessObject(currentWindow)) {
              nodes.AddLast((AssistantLoader) dictionarycontainer2);
              System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> processAssistant = dictionarycontainer2.ProcessAssistant;
              using (System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject>.Enumerator enumerator = processAssistant.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                  System.Collections.Generic.KeyValuePair<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> keyValuePair = enumerator.Current;
                  value = keyValuePair.Value;
                  switch (value.Type) {
                    case MivaFen.Core.Cos.PdfCosObjectType.Array:
                    case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                    case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                    case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                      context.Push(value);
                      break;
                  }
                }
                // This break leaves the switch from inside the using block, disposing the
                // enumerator.
                break;
              }
            } else
              break;
          // Plain dictionaries hold no pass state, so their children are pushed each time one is
          // reached.
          case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
            MivaFen.Core.Cos.PdfCosDictionary dictionary1 = value as MivaFen.Core.Cos.PdfCosDictionary;
            System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> processAssistant1 = dictionary1.ProcessAssistant;
            using (System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject>.Enumerator enumerator = processAssistant1.GetEnumerator()) {
              while (enumerator.MoveNext()) {
                value = enumerator.Current.Value;
                switch (value.Type) {
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                    context.Push(value);
                    continue;
                  default:
                    continue;
                }
              }
              break;
            }
          case MivaFen.Core.Cos.PdfCosObjectType.Array:
            MivaFen.Core.Cos.PdfCosArrayContainer arraycontainer = value as MivaFen.Core.Cos.PdfCosArrayContainer;
            // An array container is collected on its first visit, but the array's items are pushed
            // either way.
            if (arraycontainer != null && arraycontainer.ProcessObject(currentWindow)) {
              nodes.AddLast((AssistantLoader) arraycontainer);
            }
            MivaFen.Core.Cos.PdfCosArray array1 = value as MivaFen.Core.Cos.PdfCosArray;
            for (int index = 0; index < array1.Length; ++index) {
              value = array1[index];
              switch (value.Type) {
                case MivaFen.Core.Cos.PdfCosObjectType.Array:
                case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                  context.Push(value);
                  break;
              }
            }
            break;
        }
      }
      // The stack is LIFO, so siblings come out in reverse of push order.
      return nodes;
    }

    /// <summary>
    /// Collects every container reachable from this object regardless of pass state.
    /// </summary>
    internal System.Collections.Generic.Dictionary<AssistantLoader, bool> ClearStream() {
      return RegistrySettings.ClearStream((MivaFen.Core.Cos.PdfCosObject) this);
    }

    /// <summary>
    /// Returns the AssistantLoader containers reachable from currentWindow, using the dictionary
    /// keys as a set; every value is true. It calls no ProcessObject or SplitStream and keeps only
    /// its own map, so per-pass state is untouched and repeated calls on an unchanged tree give the
    /// same set.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<AssistantLoader, bool> ClearStream(MivaFen.Core.Cos.PdfCosObject currentWindow) {
      System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject> context = new System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject>();
      context.Push(currentWindow);
      System.Collections.Generic.Dictionary<AssistantLoader, bool> visited = new System.Collections.Generic.Dictionary<AssistantLoader, bool>();
      while (context.Count > 0) {
        MivaFen.Core.Cos.PdfCosObject item = context.Pop();
        DialogStream dialogstream;
        MivaFen.Core.Cos.PdfCosDictionaryContainer dictionarycontainer;
        MivaFen.Core.Cos.PdfCosDictionary dictionary;
        string[] dictionaryKeys;
        bool flag;
        MivaFen.Core.Cos.PdfCosArrayContainer arraycontainer;
        switch (item.Type) {
          case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
            dialogstream = item as DialogStream;
            // Wrappers are recorded but their contents are not followed.
            if (!visited.ContainsKey((AssistantLoader) dialogstream))
              visited[(AssistantLoader) dialogstream] = true;
            break;
          case MivaFen.Core.Cos.PdfCosObjectType.Cos:
            dictionarycontainer = item as MivaFen.Core.Cos.PdfCosDictionaryContainer;
            // Marking before expanding keeps a container reached twice from being expanded twice.
            if (!visited.ContainsKey((AssistantLoader) dictionarycontainer)) {
              visited[(AssistantLoader) dictionarycontainer] = true;
              string[] keys = dictionarycontainer.Keys;
              for (int keyIndex = 0; keyIndex < keys.Length; ++keyIndex) {
                item = dictionarycontainer[keys[keyIndex]];
                switch (item.Type) {
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                    context.Push(item);
                    continue;
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                    // Checking at push time limits stack growth; the pop-time check still covers a
                    // container pushed twice before its first pop.
                    if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                      context.Push(item);
                    continue;
                  default:
                    continue;
                }
              }
              break;
            } else
              break;
          // Plain dictionaries are not recorded and are expanded each time they are reached.
          case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
            dictionary = item as MivaFen.Core.Cos.PdfCosDictionary;
            dictionaryKeys = dictionary.Keys;
            for (int keyIndex = 0; keyIndex < dictionaryKeys.Length; ++keyIndex) {
              item = dictionary[dictionaryKeys[keyIndex]];
              switch (item.Type) {
                case MivaFen.Core.Cos.PdfCosObjectType.Array:
                case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                  context.Push(item);
                  continue;
                case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                  if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                    context.Push(item);
                  continue;
                default:
                  continue;
              }
            }
            break;
          case MivaFen.Core.Cos.PdfCosObjectType.Array:
            // flag turns false only for an array container already visited; plain arrays are
            // always expanded.
            flag = true;
            arraycontainer = item as MivaFen.Core.Cos.PdfCosArrayContainer;
            if (arraycontainer != null) {
              if (!visited.ContainsKey((AssistantLoader) arraycontainer))
                visited[(AssistantLoader) arraycontainer] = true;
              else
                flag = false;
            }
            if (flag) {
              MivaFen.Core.Cos.PdfCosArray pdfCosArray = item as MivaFen.Core.Cos.PdfCosArray;
              for (int itemIndex = 0; itemIndex < pdfCosArray.Length; ++itemIndex) {
                item = pdfCosArray[itemIndex];
                switch (item.Type) {
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                    context.Push(item);
                    continue;
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                    if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                      context.Push(item);
                    continue;
                  default:
                    continue;
                }
              }
              break;
            } else
              break;
        }
      }
      return visited;
    }

    /// <summary>
    /// Same collection as the static ClearStream, starting from currentWindow, except that
    /// dictionary containers whose CleanAssembly value matches either of two ReferenceFactory
    /// symbols are neither recorded nor expanded. The Type entry of currentWindow is set to null
    /// for the walk and to Page afterwards, so any earlier Type is replaced by Page.
    /// </summary>
    internal System.Collections.Generic.Dictionary<AssistantLoader, bool> UnregisterComponent(MivaFen.Core.Cos.PdfCosDictionary currentWindow) {
      System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject> context = new System.Collections.Generic.Stack<MivaFen.Core.Cos.PdfCosObject>();
      context.Push((MivaFen.Core.Cos.PdfCosObject) currentWindow);
      currentWindow[MivaFen.Core.PdfNames.Type] = (MivaFen.Core.Cos.PdfCosObject) null;
      System.Collections.Generic.Dictionary<AssistantLoader, bool> visited = new System.Collections.Generic.Dictionary<AssistantLoader, bool>();
      while (context.Count > 0) {
        MivaFen.Core.Cos.PdfCosObject item = context.Pop();
        DialogStream dialogstream;
        MivaFen.Core.Cos.PdfCosDictionaryContainer dictionarycontainer;
        string typeName;
        MivaFen.Core.Cos.PdfCosDictionary dictionary;
        string[] dictionaryKeys;
        bool flag;
        MivaFen.Core.Cos.PdfCosArrayContainer arraycontainer;
        switch (item.Type) {
          case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
            dialogstream = item as DialogStream;
            if (!visited.ContainsKey((AssistantLoader) dialogstream))
              visited[(AssistantLoader) dialogstream] = true;
            break;
          case MivaFen.Core.Cos.PdfCosObjectType.Cos:
            dictionarycontainer = item as MivaFen.Core.Cos.PdfCosDictionaryContainer;
            // Read on every pop, even for a container already visited.
            typeName = dictionarycontainer.CleanAssembly(ReferenceFactory.SelectSymbol(23810), "");
            // An excluded container drops out of the result with its subtree, unless those objects
            // are reached through another path.
            if (typeName != ReferenceFactory.SelectSymbol(455377) && typeName != ReferenceFactory.SelectSymbol(455430)) {
              if (!visited.ContainsKey((AssistantLoader) dictionarycontainer)) {
                visited[(AssistantLoader) dictionarycontainer] = true;
                string[] keys = dictionarycontainer.Keys;
                for (int keyIndex = 0; keyIndex < keys.Length; ++keyIndex) {
                  item = dictionarycontainer[keys[keyIndex]];
                  switch (item.Type) {
                    case MivaFen.Core.Cos.PdfCosObjectType.Array:
                    case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                    case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                      context.Push(item);
                      continue;
                    case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                      if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                        context.Push(item);
                      continue;
                    default:
                      continue;
                  }
                }
                break;
              } else
                break;
            } else
              break;
          case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
            dictionary = item as MivaFen.Core.Cos.PdfCosDictionary;
            dictionaryKeys = dictionary.Keys;
            for (int keyIndex = 0; keyIndex < dictionaryKeys.Length; ++keyIndex) {
              item = dictionary[dictionaryKeys[keyIndex]];
              switch (item.Type) {
                case MivaFen.Core.Cos.PdfCosObjectType.Array:
                case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                  context.Push(item);
                  continue;
                case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                  if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                    context.Push(item);
                  continue;
                default:
                  continue;
              }
            }
            break;
          case MivaFen.Core.Cos.PdfCosObjectType.Array:
            flag = true;
            arraycontainer = item as MivaFen.Core.Cos.PdfCosArrayContainer;
            if (arraycontainer != null) {
              if (!visited.ContainsKey((AssistantLoader) arraycontainer))
                visited[(AssistantLoader) arraycontainer] = true;
              else
                flag = false;
            }
            if (flag) {
              MivaFen.Core.Cos.PdfCosArray pdfCosArray = item as MivaFen.Core.Cos.PdfCosArray;
              for (int itemIndex = 0; itemIndex < pdfCosArray.Length; ++itemIndex) {
                item = pdfCosArray[itemIndex];
                switch (item.Type) {
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                    context.Push(item);
                    continue;
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                    if (!visited.ContainsKey((AssistantLoader) (item as MivaFen.Core.Cos.PdfCosDictionaryContainer)))
                      context.Push(item);
                    continue;
                  default:
                    continue;
                }
              }
              break;
            } else
              break;
        }
      }
      // Set after the walk, so no step inside the loop sees the Page value.
      currentWindow[MivaFen.Core.PdfNames.Type] = (MivaFen.Core.Cos.PdfCosObject) MivaFen.Core.PdfNames.Page;
      return visited;
    }
  }

  /// <summary>
  /// Name whose output is written by TreeNodeSet.SelectSymbol from its raw value onto the
  /// resolver's ReduceSymbol stream.
  /// </summary>
  internal class TeltanexType : MivaFen.Core.Cos.PdfCosName {
    public TeltanexType(string currentWindow)
      : base(currentWindow) {
    }

    internal override void DetachDisk(DeviceResolver currentWindow, long managerLength) {
      TreeNodeSet.SelectSymbol(currentWindow.ReduceSymbol, this.value);
    }
  }

  /// <summary>
  /// Name whose DetachDisk writes nothing, so it adds no bytes to the output.
  /// </summary>
  internal class TreeNodeQueue : MivaFen.Core.Cos.PdfCosName {
    internal TreeNodeQueue(string currentWindow)
      : base(currentWindow) {
    }
    internal override void DetachDisk(DeviceResolver currentWindow, long managerLength) {
    }
  }

  /// <summary>
  /// Number whose DetachDisk writes nothing, so it adds no bytes to the output.
  /// </summary>
  internal class AssemblyInfo : MivaFen.Core.Cos.PdfCosNumber {
    internal AssemblyInfo(double currentWindow)
      : base(currentWindow) {
    }
    internal override void DetachDisk(DeviceResolver currentWindow, long managerLength) {
    }
  }
}
