/*
 * Loads a document's cross-reference data into an entry table indexed by object number, follows
 * the trailers to the catalog and page tree, and turns indirect references (OutlineInfo values)
 * into the objects they name through DisableAspect. RemoveToolbar finds the header, walks the
 * chain of cross-reference sections through DeployPartition, sets up the security handler and
 * checks that the root and page tree can be reached. CopyDomain rebuilds the table by scanning
 * every token of the file instead. The entry table, trailer list, catalog and shared byte buffer
 * carry state from call to call, so CopyConfig must run before the catalog-based methods and
 * SearchConnection before the page-tree walks. Loading passes (ChangeNetwork, DisconnectXmlFile,
 * DisconnectDirectory) fill each entry's Join, and the lookup helpers store what they resolve back
 * into dictionaries, arrays or entries so later calls find values in place.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Reads the cross reference data of a PDF file and resolves the indirect objects of its document structure.
  /// </summary>
  public partial class DirectorySettings
  {
    /// <summary>
    /// Positioned reader over the source stream. Every Seek and Read in this class moves it, so any
    /// step that parses at a given offset seeks first rather than relying on where an earlier call
    /// left the position.
    /// </summary>
    private OptionsList _Input;
    /// <summary>
    /// Parser bound to _Input. EnablePage installs the security handler on it through ReduceAspect,
    /// and objects it reads after that use that handler.
    /// </summary>
    private ActivatorSerializer _Parser;
    /// <summary>
    /// Security handler passed to every DisableAspect and FormatPackage call. It stays null until
    /// EnablePage, PrintNetwork or RemoveToolbar assigns it. Each of them installs PathScope first,
    /// and PathScope is what remains when no encryption dictionary is used.
    /// </summary>
    private DiskList _Security;
    /// <summary>
    /// Version text decoded by BatchBuildDeployment from the bytes after the header signature. It
    /// stays null unless the header test there passes.
    /// </summary>
    private string _Version;
    /// <summary>
    /// Start of the cross-reference chain as returned by DeleteProject in RemoveToolbar, and the
    /// first position DeployPartition reads.
    /// </summary>
    private long _StartXref;
    /// <summary>
    /// Guard for _UsesXrefStream. ReplaceTemplate tests this flag before writing both flags, so
    /// they describe the section read when it was first clear.
    /// </summary>
    private bool _XrefTypeKnown;
    private bool _UsesXrefStream;
    /// <summary>
    /// Trailers in the order they were added. ReadXrefTable and SortConfig append one per section
    /// read, and CopyDomain inserts rebuilt ones at a fixed index. The root, encryption, ID and
    /// info lookups all read the trailer at one fixed index.
    /// </summary>
    private List<QueueType> _Trailers;
    /// <summary>
    /// Catalog wrapper set by CopyConfig or FindEmulator. It is null until then, and every
    /// catalog-based method dereferences it without a check.
    /// </summary>
    private SolutionInvoker _Catalog;
    /// <summary>
    /// Cached by RemoveEmulator. It is null when the catalog has no such entry or the entry does
    /// not resolve to a dictionary.
    /// </summary>
    private QueueType _KeywordsDictionary;
    /// <summary>
    /// Cached by ClearDomain under the same rules as _KeywordsDictionary.
    /// </summary>
    private QueueType _GeneratorDictionary;
    /// <summary>
    /// Set by Allocate, and only when the trailer holds a reference under the info key.
    /// </summary>
    private ActivityAttribute _InfoDictionary;
    /// <summary>
    /// Entry table indexed by object number. It is null until EnsureEntryCapacity first runs, and
    /// only that method grows it. A slot stays null for any number no section defined, and each
    /// entry's Join caches the object once it is loaded.
    /// </summary>
    private AssistantScope[] _Entries;
    /// <summary>
    /// Page dictionaries gathered by LoadPageNodes and AllocatePane. NavigateDevice clears the list
    /// between those two walks.
    /// </summary>
    private List<ActivityAttribute> _Pages;
    /// <summary>
    /// FormatMenu values of pages in walk order. AllocatePane and ResolvePageTree append to it and
    /// nothing here clears it. UpdatePage maps an object number back to a position through it.
    /// </summary>
    private List<long> _PageObjectNumbers;
    /// <summary>
    /// Page count read from the page tree root by SearchConnection. SortDisk, JoinFile and
    /// DisconnectToolbar use it as the bound for their index checks.
    /// </summary>
    private int _PageCount;
    /// <summary>
    /// Scratch buffer shared by the tokenizer, the parser calls and the stream reads in every
    /// method. A token read into it must be used before the next call that fills it again.
    /// </summary>
    private byte[] _Buffer = new byte[PaneScopeAspectDesigner.HideSolution(1667200)];
    /// <summary>
    /// Section offsets DeployPartition has already visited. A chain whose previous-section pointer
    /// loops back to one of them ends instead of recursing forever.
    /// </summary>
    private HashSet<long> _XrefPositions = new HashSet<long>();

    /// <summary>
    /// Creates only the reader, the parser and the lists. The entry table and the security handler
    /// are set later, by RemoveToolbar or CopyDomain.
    /// </summary>
    internal DirectorySettings(Stream stream)
    {
      this._Input = new OptionsList(stream);
      this._Parser = new ActivatorSerializer(this._Input);
      this._Trailers = new List<QueueType>();
      this._Pages = new List<ActivityAttribute>();
      this._PageObjectNumbers = new List<long>();
    }

    /// <summary>
    /// Installs the document's security handler. _Security is set to PathScope first, so resolving
    /// an encryption dictionary stored by reference does not depend on the handler being built.
    /// When an encryption dictionary is found, ReplaceActivity resolves it in full, and
    /// CommandDictionary.DisconnectDirectory builds the handler from it, the ID bytes and the
    /// password. That result becomes both _Security and the parser's ReduceAspect. Without an
    /// encryption dictionary, _Security stays PathScope and the parser is not touched.
    /// </summary>
    internal void EnablePage(string password)
    {
      // Guards the trailer lookups below. The trailer count is tested against a fixed value, and
      // IconContext is thrown when it matches.
      if (this._Trailers.Count == PaneScopeAspectDesigner.HideSolution(1664967))
      {
        throw new IconContext(ImageOptionsAspectDesigner.BuildDomain(495437));
      }
      QueueType encrypt = null;
      this._Security = new PathScope();
      // The encryption entry may be a reference or an inline dictionary, so both forms are tried
      // under the same trailer key.
      OutlineInfo encryptReference = this._Trailers[PaneScopeAspectDesigner.HideSolution(1664971)][ImageOptionsAspectDesigner.BuildDomain(495530)] as OutlineInfo;
      if (encryptReference != null)
      {
        encrypt = this.DisableAspect(encryptReference, this._Security, PaneScopeAspectDesigner.HideSolution(1664975) != 0, "") as QueueType;
      }
      else
      {
        encrypt = this._Trailers[PaneScopeAspectDesigner.HideSolution(1664979)][ImageOptionsAspectDesigner.BuildDomain(495530)] as QueueType;
      }
      if (encrypt != null)
      {
        this.ReplaceActivity(encrypt, PaneScopeAspectDesigner.HideSolution(1664983) != 0, PaneScopeAspectDesigner.HideSolution(1664987) != 0);
        byte[] id = null;
        // The array under the trailer's ID key supplies the identifier bytes. id stays null unless
        // the array test passes, and a null id is passed on as it is.
        QueueOptions ids = this._Trailers[PaneScopeAspectDesigner.HideSolution(1664991)][ImageOptionsAspectDesigner.BuildDomain(48975)] as QueueOptions;
        if ((ids == null ? PaneScopeAspectDesigner.HideSolution(1664999) : (ids.AttachAspect > PaneScopeAspectDesigner.HideSolution(1664995) ? 1 : 0)) != 0)
        {
          id = (ids[PaneScopeAspectDesigner.HideSolution(1665003)] as ControlConverter).UpdateControl;
        }
        // ReduceAspect is set right after _Security, so the class and its parser use the same
        // handler for every later read.
        this._Security = CommandDictionary.DisconnectDirectory(encrypt, id, password);
        this._Parser.ReduceAspect = this._Security;
      }
    }

    /// <summary>
    /// Tests a password against the encryption dictionary without installing the handler on the
    /// parser. Only a referenced encryption dictionary that resolves to an ActivityAttribute is
    /// tested; otherwise the initial valid value is returned. ReplaceServer builds a
    /// CommandDictionary and fills five byte arrays. mode chooses whether the first two arrays are
    /// checked with IncreaseDevice or with DisableAspect. Any other mode returns the initial value,
    /// while _Security still holds the new handler.
    /// </summary>
    internal bool PrintNetwork(string password, int mode)
    {
      bool valid = PaneScopeAspectDesigner.HideSolution(1665007) != 0;
      this._Security = new PathScope();
      OutlineInfo encryptReference = this._Trailers[PaneScopeAspectDesigner.HideSolution(1665011)][ImageOptionsAspectDesigner.BuildDomain(495530)] as OutlineInfo;
      if (encryptReference != null)
      {
        ActivityAttribute encrypt = this.DisableAspect(encryptReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665015) != 0, "") as ActivityAttribute;
        if (encrypt != null)
        {
          this.ReplaceActivity(encrypt, PaneScopeAspectDesigner.HideSolution(1665019) != 0, PaneScopeAspectDesigner.HideSolution(1665023) != 0);
          byte[] id = null;
          QueueOptions ids = this._Trailers[PaneScopeAspectDesigner.HideSolution(1665027)][ImageOptionsAspectDesigner.BuildDomain(48975)] as QueueOptions;
          if ((ids == null ? PaneScopeAspectDesigner.HideSolution(1665035) : (ids.AttachAspect > PaneScopeAspectDesigner.HideSolution(1665031) ? 1 : 0)) != 0)
          {
            id = (ids[PaneScopeAspectDesigner.HideSolution(1665039)] as ControlConverter).UpdateControl;
          }
          byte[] first, second, third, fourth, fifth;
          this._Security = CommandDictionary.ReplaceServer(encrypt, id, password, out first, out second, out third, out fourth, out fifth);
          if (mode == PaneScopeAspectDesigner.HideSolution(1665043))
          {
            valid = (this._Security as CommandDictionary).IncreaseDevice(first, second);
          }
          else if (mode == PaneScopeAspectDesigner.HideSolution(1665047))
          {
            valid = (this._Security as CommandDictionary).DisableAspect(first, second);
          }
        }
      }
      return valid;
    }

    /// <summary>
    /// Resolves the trailer's root reference and installs it as _Catalog. IconContext is thrown
    /// when the reference is absent or does not resolve to an ActivityAttribute. The wrapper takes
    /// the root's QuoteLine for both QuoteLine and FormatMenu. It is written into the root's own
    /// entry, so later lookups of that object number return the catalog wrapper rather than the
    /// plain root. The entry table and _Security must already be set up.
    /// </summary>
    internal void CopyConfig()
    {
      OutlineInfo rootReference = this._Trailers[PaneScopeAspectDesigner.HideSolution(1665051)][SolutionEventArgs.namesList] as OutlineInfo;
      if (rootReference == null)
      {
        throw new IconContext(ImageOptionsAspectDesigner.BuildDomain(495547));
      }
      ActivityAttribute root = this.DisableAspect(rootReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665055) != 0, "") as ActivityAttribute;
      if (root == null)
      {
        throw new IconContext(ImageOptionsAspectDesigner.BuildDomain(495624));
      }
      this._Catalog = new SolutionInvoker((QueueType)root);
      this._Catalog.QuoteLine = root.QuoteLine;
      this._Catalog.FormatMenu = root.QuoteLine;
      this._Entries[root.QuoteLine].Join = this._Catalog;
    }

    /// <summary>
    /// Resolves a chain of catalog values in place: a dictionary under one catalog key, a child
    /// dictionary inside it, and three arrays inside the child. At each level a direct value is
    /// used as it is. A reference is resolved, and for the child and the arrays the result is
    /// written over the reference, so later readers find the object directly. The top dictionary is
    /// kept only in _KeywordsDictionary. A missing or unresolvable level ends the chain without
    /// throwing.
    /// </summary>
    internal void RemoveEmulator()
    {
      this._KeywordsDictionary = this._Catalog[SolutionEventArgs.keywordsHandle] as QueueType;
      if (this._KeywordsDictionary == null)
      {
        OutlineInfo reference = this._Catalog[SolutionEventArgs.keywordsHandle] as OutlineInfo;
        if (reference != null)
        {
          this._KeywordsDictionary = this.DisableAspect(reference, this._Security, PaneScopeAspectDesigner.HideSolution(1665059) != 0, "") as QueueType;
        }
      }
      if (this._KeywordsDictionary != null)
      {
        QueueType child = this._KeywordsDictionary[SolutionEventArgs.pathHandle] as QueueType;
        if (child == null)
        {
          OutlineInfo childReference = this._KeywordsDictionary[SolutionEventArgs.pathHandle] as OutlineInfo;
          if (childReference != null)
          {
            child = this.DisableAspect(childReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665063) != 0, "") as QueueType;
            if (child != null)
            {
              this._KeywordsDictionary[SolutionEventArgs.pathHandle] = child;
            }
          }
        }
        if (child != null)
        {
          // The three arrays are handled independently, so one that is absent or fails to resolve
          // still leaves the other two to be tried.
          QueueOptions uriArray = child[SolutionEventArgs.uriSet] as QueueOptions;
          if (uriArray == null)
          {
            OutlineInfo uriReference = child[SolutionEventArgs.uriSet] as OutlineInfo;
            if (uriReference != null)
            {
              uriArray = this.DisableAspect(uriReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665067) != 0, "") as QueueOptions;
              if (uriArray != null)
              {
                child[SolutionEventArgs.uriSet] = uriArray;
              }
            }
          }
          QueueOptions handlerArray = child[SolutionEventArgs.handlerToken] as QueueOptions;
          if (handlerArray == null)
          {
            OutlineInfo handlerReference = child[SolutionEventArgs.handlerToken] as OutlineInfo;
            if (handlerReference != null)
            {
              handlerArray = this.DisableAspect(handlerReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665071) != 0, "") as QueueOptions;
              if (handlerArray != null)
              {
                child[SolutionEventArgs.handlerToken] = handlerArray;
              }
            }
          }
          QueueOptions parentArray = child[SolutionEventArgs.parentName] as QueueOptions;
          if (parentArray == null)
          {
            OutlineInfo parentReference = child[SolutionEventArgs.parentName] as OutlineInfo;
            if (parentReference != null)
            {
              parentArray = this.DisableAspect(parentReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665075) != 0, "") as QueueOptions;
              if (parentArray != null)
              {
                child[SolutionEventArgs.parentName] = parentArray;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Same in-place resolution as RemoveEmulator under a different catalog key. The chain ends at
    /// a session dictionary inside the child, which ReplaceActivity then resolves in full. The
    /// results are cached in _GeneratorDictionary and written back into the child and session
    /// slots.
    /// </summary>
    internal void ClearDomain()
    {
      this._GeneratorDictionary = this._Catalog[SolutionEventArgs.nextGenerator] as QueueType;
      if (this._GeneratorDictionary == null)
      {
        OutlineInfo reference = this._Catalog[SolutionEventArgs.nextGenerator] as OutlineInfo;
        if (reference != null)
        {
          this._GeneratorDictionary = this.DisableAspect(reference, this._Security, PaneScopeAspectDesigner.HideSolution(1665079) != 0, "") as QueueType;
        }
      }
      if (this._GeneratorDictionary != null)
      {
        QueueType child = this._GeneratorDictionary[SolutionEventArgs.idAvailable] as QueueType;
        if (child == null)
        {
          OutlineInfo childReference = this._GeneratorDictionary[SolutionEventArgs.idAvailable] as OutlineInfo;
          if (childReference != null)
          {
            child = this.DisableAspect(childReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665083) != 0, "") as QueueType;
            if (child != null)
            {
              this._GeneratorDictionary[SolutionEventArgs.idAvailable] = child;
            }
          }
        }
        if (child != null)
        {
          QueueType session = child[SolutionEventArgs.sessionCache] as QueueType;
          if (session == null)
          {
            OutlineInfo sessionReference = child[SolutionEventArgs.sessionCache] as OutlineInfo;
            if (sessionReference != null)
            {
              session = this.DisableAspect(sessionReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665087) != 0, "") as QueueType;
              if (session != null)
              {
                child[SolutionEventArgs.sessionCache] = session;
              }
            }
          }
          if (session != null)
          {
            this.ReplaceActivity(session, PaneScopeAspectDesigner.HideSolution(1665091) != 0, PaneScopeAspectDesigner.HideSolution(1665095) != 0);
          }
        }
      }
    }

    /// <summary>
    /// Sets _InfoDictionary only when the trailer's info entry is a reference. An inline value
    /// leaves the field unchanged. A reference that resolves to something other than an
    /// ActivityAttribute sets the field to null.
    /// </summary>
    internal void Allocate()
    {
      OutlineInfo infoReference = this._Trailers[PaneScopeAspectDesigner.HideSolution(1665099)][SolutionEventArgs.uriInitialized] as OutlineInfo;
      if (infoReference != null)
      {
        this._InfoDictionary = this.DisableAspect(infoReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665103) != 0, "") as ActivityAttribute;
      }
    }

    /// <summary>
    /// Rebuilds the page list from the page tree root, which must already be a dictionary in the
    /// catalog, as SearchConnection leaves it. LoadPageNodes runs first to resolve kids and may add
    /// pages of its own, so _Pages is cleared before AllocatePane walks the same tree again. Both
    /// walks mark nodes with the same key, and AllocatePane relies on LoadPageNodes ending each
    /// visit with JoinForm on that key.
    /// </summary>
    internal void NavigateDevice()
    {
      QueueType pages = this._Catalog[SolutionEventArgs.@lock] as QueueType;
      this.LoadPageNodes(pages);
      this._Pages.Clear();
      this.AllocatePane(pages);
    }

    /// <summary>
    /// Replaces the catalog's page tree reference with the resolved root and returns it. Because
    /// the resolved dictionary is stored over the reference, a second call finds no reference and
    /// throws IconContext.
    /// </summary>
    internal QueueType SearchConnection()
    {
      OutlineInfo pagesReference = this._Catalog[SolutionEventArgs.@lock] as OutlineInfo;
      if (pagesReference == null)
      {
        throw new IconContext(ImageOptionsAspectDesigner.BuildDomain(495695));
      }
      ActivityAttribute pages = null;
      WindowLoader value = this.DisableAspect(pagesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665107) != 0, "");
      // Throws IconContext when the value is null or its CopyAssembly fails the two kind tests, so
      // only the accepted kinds reach the code below.
      if ((value == null ? PaneScopeAspectDesigner.HideSolution(1665127) : ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665111) ? PaneScopeAspectDesigner.HideSolution(1665123) : ((((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665115) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665119)) ? 1 : 0))) != 0)
      {
        throw new IconContext(ImageOptionsAspectDesigner.BuildDomain(495782));
      }
      // A value of one kind is a plain QueueType. It is wrapped into an ActivityAttribute whose
      // QuoteLine and FormatMenu both take the reference's ListReference. The other accepted kind
      // is cast directly.
      if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665131))
      {
        pages = new ActivityAttribute(value as QueueType);
        pages.QuoteLine = pagesReference.ListReference;
        pages.FormatMenu = pagesReference.ListReference;
      }
      else
      {
        pages = value as ActivityAttribute;
      }
      this._Catalog[SolutionEventArgs.@lock] = pages;
      // A count stored as a reference is resolved and written back, so DeleteXmlFile reads the
      // number directly. DeleteXmlFile's second argument is the fallback used when the key is
      // absent.
      if ((pages[SolutionEventArgs.currentColor] == null ? PaneScopeAspectDesigner.HideSolution(1665139) : ((int)pages[SolutionEventArgs.currentColor].CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665135) ? 1 : 0)) != 0)
      {
        WindowLoader count = this.DisableAspect(pages[SolutionEventArgs.currentColor] as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1665143) != 0, "");
        pages[SolutionEventArgs.currentColor] = count;
      }
      this._PageCount = pages.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(2103), PaneScopeAspectDesigner.HideSolution(1665147));
      return pages;
    }

    /// <summary>
    /// First walk over the page tree, recursive from node. The marker key set on entry makes a node
    /// reached twice in one walk be skipped, which stops cycles among kids. The kids array is
    /// resolved if it is a reference, and the node's count is read; which branch runs depends on
    /// whether the array length equals that count. One branch resolves referenced kids, stores them
    /// in the array and recurses into them. The other branch adds each kid dictionary to _Pages
    /// without recursing, wrapping a plain QueueType into an ActivityAttribute first.
    /// </summary>
    private void LoadPageNodes(QueueType node)
    {
      if (node[ImageOptionsAspectDesigner.BuildDomain(495855)] == null)
      {
        node[ImageOptionsAspectDesigner.BuildDomain(495855)] = CommandStack.ViewDeployment;
        QueueOptions kids = node[SolutionEventArgs.userDataLength] as QueueOptions;
        if (kids == null)
        {
          OutlineInfo kidsReference = node[SolutionEventArgs.userDataLength] as OutlineInfo;
          if (kidsReference != null)
          {
            kids = this.DisableAspect(kidsReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665151) != 0, "") as QueueOptions;
          }
        }
        int count = node.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(2103), PaneScopeAspectDesigner.HideSolution(1665155));
        if (kids != null)
        {
          if ((kids.AttachAspect == count ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665159))
          {
            for (int i = PaneScopeAspectDesigner.HideSolution(1665163); i < kids.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1665171))
            {
              OutlineInfo kidReference = kids[i] as OutlineInfo;
              if (kidReference != null)
              {
                QueueType kid = this.DisableAspect(kidReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665167) != 0, "") as QueueType;
                if (kid != null)
                {
                  // Storing the resolved kid back into the array lets the later AllocatePane walk
                  // and FindPage reach it without resolving it again.
                  kids[i] = kid;
                  this.LoadPageNodes(kid);
                }
              }
            }
            // ShowBookmark on the array and on the node is set from fixed values here.
            // AllocatePane, by contrast, sets a node's flag from whether that node replaced itself
            // among its siblings.
            kids.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665175) != 0;
          }
          else
          {
            for (int i = PaneScopeAspectDesigner.HideSolution(1665179); i < kids.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1665183))
            {
              QueueType kid = kids[i] as QueueType;
              if (kid != null)
              {
                ActivityAttribute page = kid as ActivityAttribute;
                if (page == null)
                {
                  page = new ActivityAttribute(kid);
                }
                this._Pages.Add(page);
              }
            }
          }
        }
        // Ends the visit with JoinForm on the marker key that was set at entry.
        node.JoinForm(ImageOptionsAspectDesigner.BuildDomain(495855));
        node.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665187) != 0;
      }
    }

    /// <summary>
    /// Second walk over the page tree. It recurses through resolved kids, drops kids that cannot be
    /// resolved, and adds every leaf to _Pages and its FormatMenu to _PageObjectNumbers. The marker
    /// key stops revisits within one walk, as in LoadPageNodes.
    /// </summary>
    internal void AllocatePane(QueueType node)
    {
      if (node[ImageOptionsAspectDesigner.BuildDomain(495855)] == null)
      {
        bool modified = PaneScopeAspectDesigner.HideSolution(1665191) != 0;
        node[ImageOptionsAspectDesigner.BuildDomain(495855)] = CommandStack.ViewDeployment;
        QueueOptions kids = node[SolutionEventArgs.userDataLength] as QueueOptions;
        if (kids == null)
        {
          OutlineInfo kidsReference = node[SolutionEventArgs.userDataLength] as OutlineInfo;
          if (kidsReference != null)
          {
            kids = this.DisableAspect(kidsReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665195) != 0, "") as QueueOptions;
          }
        }
        // The parent reference is resolved and stored on the node. This lets the count correction
        // below and the inherit helpers climb through parent dictionaries rather than through
        // entries.
        OutlineInfo parentReference = node[SolutionEventArgs.nextOptions] as OutlineInfo;
        if (parentReference != null)
        {
          node[SolutionEventArgs.nextOptions] = this.DisableAspect(parentReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665199) != 0, "");
        }
        if (kids != null)
        {
          for (int i = PaneScopeAspectDesigner.HideSolution(1665203); i < kids.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1665231))
          {
            QueueType kid = kids[i] as QueueType;
            if (kid == null)
            {
              OutlineInfo kidReference = kids[i] as OutlineInfo;
              if (kidReference != null)
              {
                kid = this.DisableAspect(kidReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665207) != 0, "") as QueueType;
              }
            }
            if (kid != null)
            {
              // The resolved kid replaces its reference in the array before the recursion, so when
              // the walk is done the kids are held as dictionaries.
              kids[i] = kid;
              this.AllocatePane(kid);
            }
            else
            {
              // A kid that cannot be resolved is removed from the array. i is moved back because
              // the next kid slides into slot i; without that step the loop would skip it.
              kids.ReplaceTemplate(i);
              i -= PaneScopeAspectDesigner.HideSolution(1665211);
              // Climbs from this node through its parent entries and lowers each ancestor's count
              // when it passes the threshold test, keeping counts in step with the kids actually
              // kept. A parent stored as a reference is resolved so the climb can go on, but the
              // result is not stored. The climb stops at a node that has no resolvable parent.
              QueueType next = node;
              for (QueueType ancestor = node; ancestor != null; ancestor = next)
              {
                int count = ancestor.DeleteXmlFile(SolutionEventArgs.currentColor, PaneScopeAspectDesigner.HideSolution(1665215));
                if ((uint)count > (uint)PaneScopeAspectDesigner.HideSolution(1665219))
                {
                  count -= PaneScopeAspectDesigner.HideSolution(1665223);
                  ancestor[SolutionEventArgs.currentColor] = new ConnectionLayout((double)count);
                }
                next = ancestor[SolutionEventArgs.nextOptions] as QueueType;
                if (next == null)
                {
                  OutlineInfo nextReference = ancestor[SolutionEventArgs.nextOptions] as OutlineInfo;
                  if (nextReference != null)
                  {
                    next = this.DisableAspect(nextReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665227) != 0, "") as QueueType;
                  }
                }
              }
            }
          }
          kids.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665235) != 0;
        }
        else
        {
          // A leaf. A plain QueueType is wrapped into an ActivityAttribute. If the wrapper's
          // parent is an ActivityAttribute holding a kids array, the wrapper replaces the original
          // node in that array at the index SortConfig returns, when the index test passes. The
          // tree and _Pages then hold the same object, and modified records the change.
          ActivityAttribute page = node as ActivityAttribute;
          if (page == null)
          {
            page = new ActivityAttribute(node);
            ActivityAttribute parent = page[SolutionEventArgs.nextOptions] as ActivityAttribute;
            if (parent != null)
            {
              QueueOptions siblings = parent[SolutionEventArgs.userDataLength] as QueueOptions;
              if (siblings != null)
              {
                int index = siblings.SortConfig(node);
                if ((index == PaneScopeAspectDesigner.HideSolution(1665239) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665243))
                {
                  siblings[index] = page;
                  page.JoinForm(ImageOptionsAspectDesigner.BuildDomain(495855));
                  modified = PaneScopeAspectDesigner.HideSolution(1665247) != 0;
                }
              }
            }
          }
          // Every leaf is added, whether wrapped or not, and its FormatMenu is recorded in the
          // same walk order.
          this._Pages.Add(page);
          if (page != null)
          {
            this._PageObjectNumbers.Add(page.FormatMenu);
          }
        }
        node.JoinForm(ImageOptionsAspectDesigner.BuildDomain(495855));
        // For a leaf, ShowBookmark records whether its wrapper replaced it in the parent's kids
        // array. Every other node gets the initial value of modified.
        node.ShowBookmark = modified;
      }
    }

    /// <summary>
    /// Runs ResolvePageTree on the page tree root stored in the catalog. _Pages is not cleared
    /// first, so pages that AllocatePane adds below the root are appended to whatever the list
    /// already holds.
    /// </summary>
    internal void SortActivator()
    {
      QueueType pages = this._Catalog[SolutionEventArgs.@lock] as QueueType;
      this.ResolvePageTree(pages);
    }

    /// <summary>
    /// Handles the top level of that walk. It resolves and stores the root's kids, then hands each
    /// kid to AllocatePane, so below the root the walk also removes unresolvable kids, lowers
    /// counts and adds leaves. A root without kids is taken as a page, and only its FormatMenu is
    /// recorded; this needs the root to be an ActivityAttribute.
    /// </summary>
    private void ResolvePageTree(QueueType node)
    {
      if (node[ImageOptionsAspectDesigner.BuildDomain(495855)] == null)
      {
        node[ImageOptionsAspectDesigner.BuildDomain(495855)] = CommandStack.ViewDeployment;
        QueueOptions kids = node[SolutionEventArgs.userDataLength] as QueueOptions;
        if (kids == null)
        {
          OutlineInfo kidsReference = node[SolutionEventArgs.userDataLength] as OutlineInfo;
          if (kidsReference != null)
          {
            kids = this.DisableAspect(kidsReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665251) != 0, "") as QueueOptions;
          }
        }
        if (kids != null)
        {
          for (int i = PaneScopeAspectDesigner.HideSolution(1665255); i < kids.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1665263))
          {
            QueueType kid = kids[i] as QueueType;
            if (kid == null)
            {
              OutlineInfo kidReference = kids[i] as OutlineInfo;
              if (kidReference != null)
              {
                kid = this.DisableAspect(kidReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665259) != 0, "") as QueueType;
              }
            }
            if (kid != null)
            {
              kids[i] = kid;
              this.AllocatePane(kid);
            }
          }
          kids.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665267) != 0;
        }
        else
        {
          this._PageObjectNumbers.Add((node as ActivityAttribute).FormatMenu);
        }
        node.JoinForm(ImageOptionsAspectDesigner.BuildDomain(495855));
        node.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665271) != 0;
      }
    }

    /// <summary>
    /// Loads every entry whose Join is still null, chosen by entry type. One type gets the
    /// ViewDeployment placeholder. One is parsed at its file offset. One names an object stream,
    /// which is resolved and unpacked so all its members load together. The Join test skips entries
    /// already filled, for example members unpacked from an object stream earlier in the same loop.
    /// </summary>
    internal void ChangeNetwork()
    {
      for (int i = PaneScopeAspectDesigner.HideSolution(1665275); i < this._Entries.Length; i += PaneScopeAspectDesigner.HideSolution(1665343))
      {
        if ((this._Entries[i] == null ? PaneScopeAspectDesigner.HideSolution(1665279) : (this._Entries[i].Join == null ? 1 : 0)) != 0)
        {
          char type = this._Entries[i].SplitBookmark;
          if (type == PaneScopeAspectDesigner.HideSolution(1665283))
          {
            this._Entries[i].Join = CommandStack.ViewDeployment;
          }
          else if (type == PaneScopeAspectDesigner.HideSolution(1665287))
          {
            // For this type Publish is a file offset, and the parser reads the object found there
            // using _Buffer as scratch space.
            this._Input.Seek(this._Entries[i].Publish, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665295));
            this._Entries[i].Join = this._Parser.DetachControl(this._Buffer, PaneScopeAspectDesigner.HideSolution(1665299) != 0, "");
            ImageCollection stream = this._Entries[i].Join as ImageCollection;
            int readData;
            // Stream data is read here only when DeleteResource passes the threshold test and
            // ChangePartition is still null. Anything else is left as the parser returned it.
            if (stream != null && stream.DeleteResource > PaneScopeAspectDesigner.HideSolution(1665303))
            {
              readData = stream.ChangePartition == null ? 1 : 0;
            }
            else
            {
              readData = PaneScopeAspectDesigner.HideSolution(1665307);
            }
            if (readData != 0)
            {
              // The length is looked up only when it is stored as a reference, so no data is read
              // here for a stream with an inline length. If the reference does not resolve to a
              // ConnectionLayout, a length is computed from two numeric keys of the stream
              // multiplied by a constant. The seek to the data start follows this lookup, so any
              // reading the lookup does cannot leave _Input somewhere else.
              OutlineInfo lengthReference = stream[SolutionEventArgs.rootLock] as OutlineInfo;
              if (lengthReference != null)
              {
                ConnectionLayout length = this.DisableAspect(lengthReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665311) != 0, "") as ConnectionLayout;
                if (length == null)
                {
                  int first = stream.DeleteXmlFile(SolutionEventArgs.generatorList, PaneScopeAspectDesigner.HideSolution(1665315));
                  int second = stream.DeleteXmlFile(SolutionEventArgs.managerList, PaneScopeAspectDesigner.HideSolution(1665319));
                  length = new ConnectionLayout((double)(first * second * PaneScopeAspectDesigner.HideSolution(1665323)));
                }
                this._Input.Seek(stream.DeleteResource, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665327));
                int dataLength = (int)length.DisconnectToolbar;
                // FormatPackage reads dataLength bytes from the current position. It is given the
                // object's QuoteLine and InsertActivator and the active handler, and it reuses
                // _Buffer.
                stream.ChangePartition = this._Parser.FormatPackage(dataLength, (int)stream.QuoteLine, (int)stream.InsertActivator, this._Security, this._Buffer);
              }
            }
          }
          else if (type == PaneScopeAspectDesigner.HideSolution(1665291))
          {
            // Publish is used here as the object number of the containing stream, so a reference
            // to that number is built and resolved.
            OutlineInfo streamReference = new OutlineInfo((int)this._Entries[i].Publish, PaneScopeAspectDesigner.HideSolution(1665335));
            ImageCollection objectStream = this.DisableAspect(streamReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665339) != 0, "") as ImageCollection;
            if (objectStream != null)
            {
              // ReadObjectStream fills every member whose entry points at this stream. Later
              // entries from the same stream are therefore already loaded when the loop reaches
              // them.
              this.ReadObjectStream(objectStream, i);
            }
          }
        }
      }
    }

    /// <summary>
    /// Loading pass like ChangeNetwork, with a recovery path. Streams parsed at their offset are
    /// collected in missing, keyed by entry index, when their data start fails the threshold test
    /// or their data is absent or of zero length. ReadMissingStreams then reads them without
    /// trusting the declared length. Object streams without data get their data read here first,
    /// but only when the length is stored as a reference.
    /// </summary>
    internal void DisconnectXmlFile()
    {
      Dictionary<int, ImageCollection> missing = new Dictionary<int, ImageCollection>();
      for (int i = PaneScopeAspectDesigner.HideSolution(1665347); i < this._Entries.Length; i += PaneScopeAspectDesigner.HideSolution(1665407))
      {
        if ((this._Entries[i] == null ? PaneScopeAspectDesigner.HideSolution(1665351) : (this._Entries[i].Join == null ? 1 : 0)) != 0)
        {
          char type = this._Entries[i].SplitBookmark;
          if (type == PaneScopeAspectDesigner.HideSolution(1665355))
          {
            this._Entries[i].Join = CommandStack.ViewDeployment;
          }
          else if (type == PaneScopeAspectDesigner.HideSolution(1665359))
          {
            this._Input.Seek(this._Entries[i].Publish, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665367));
            this._Entries[i].Join = this._Parser.DetachControl(this._Buffer, PaneScopeAspectDesigner.HideSolution(1665371) != 0, "");
            ImageCollection stream = this._Entries[i].Join as ImageCollection;
            if (stream != null)
            {
              if ((stream.DeleteResource <= PaneScopeAspectDesigner.HideSolution(1665375) ? PaneScopeAspectDesigner.HideSolution(1665387) : (stream.ChangePartition == null ? PaneScopeAspectDesigner.HideSolution(1665383) : (stream.ChangePartition.Length == PaneScopeAspectDesigner.HideSolution(1665379) ? 1 : 0))) != 0)
              {
                missing[i] = stream;
              }
            }
          }
          else if (type == PaneScopeAspectDesigner.HideSolution(1665363))
          {
            OutlineInfo streamReference = new OutlineInfo((int)this._Entries[i].Publish, PaneScopeAspectDesigner.HideSolution(1665391));
            ImageCollection objectStream = this.DisableAspect(streamReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665395) != 0, "") as ImageCollection;
            if (objectStream != null)
            {
              if (objectStream.ChangePartition == null)
              {
                OutlineInfo lengthReference = objectStream[SolutionEventArgs.rootLock] as OutlineInfo;
                if (lengthReference != null)
                {
                  ConnectionLayout length = this.DisableAspect(lengthReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665399) != 0, "") as ConnectionLayout;
                  if (length != null)
                  {
                    this._Input.Seek(objectStream.DeleteResource, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665403));
                    int dataLength = (int)length.DisconnectToolbar;
                    objectStream.ChangePartition = this._Parser.FormatPackage(dataLength, (int)objectStream.QuoteLine, (int)objectStream.InsertActivator, this._Security, this._Buffer);
                    // An object stream that was just read is taken out of missing under its
                    // FormatMenu, so ReadMissingStreams does not read it a second time.
                    missing.Remove((int)objectStream.FormatMenu);
                  }
                }
              }
              // Members are unpacked only when data is present, so an object stream whose length
              // did not resolve keeps no members.
              if (objectStream.ChangePartition != null)
              {
                this.ReadObjectStream(objectStream, i);
              }
            }
          }
        }
      }
      if (missing.Count > PaneScopeAspectDesigner.HideSolution(1665411))
      {
        this.ReadMissingStreams(missing);
      }
    }

    /// <summary>
    /// Reads stream data whose declared length cannot be trusted by measuring the gap between the
    /// stream's data start and the next object offset in the file. The measured gap replaces a
    /// length that is absent, or one that falls short of the gap by more than a fixed margin. In
    /// that case the data is read raw, cut back at the last end marker, and only then decrypted.
    /// Otherwise the declared length is read through the active handler in the usual way.
    /// </summary>
    private void ReadMissingStreams(Dictionary<int, ImageCollection> streams)
    {
      // All entry offsets, sorted in ascending order. Null slots contribute the zero a new long
      // array holds.
      long[] offsets = this.GetSortedOffsets();
      foreach (KeyValuePair<int, ImageCollection> pair in streams)
      {
        ImageCollection stream = pair.Value;
        string filter = stream.PrintResource(ImageOptionsAspectDesigner.BuildDomain(1979), "");
        ConnectionLayout length = null;
        OutlineInfo lengthReference = stream[SolutionEventArgs.rootLock] as OutlineInfo;
        if (lengthReference != null)
        {
          length = this.DisableAspect(lengthReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665415) != 0, "") as ConnectionLayout;
        }
        else
        {
          length = stream[SolutionEventArgs.rootLock] as ConnectionLayout;
        }
        // When no length is found at all, a fixed fallback from ReduceAspect is used so the gap
        // test below still has a value to compare.
        if (length == null)
        {
          length = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1665419));
        }
        bool lengthMissing = PaneScopeAspectDesigner.HideSolution(1665427) != 0;
        this._Input.Seek(stream.DeleteResource, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665431));
        int dataLength = (int)length.DisconnectToolbar;
        int available = PaneScopeAspectDesigner.HideSolution(1665435);
        // The sorted offsets bound the data. The search finds this object's own offset, the while
        // loop steps past every entry at that same offset, and the next larger offset, or the
        // input length when none is left, ends the data. Example: object at 500, data starting at
        // 540, next offset 900 gives available = 900 - 540 = 360.
        long objectOffset = this._Entries[pair.Key].Publish;
        int index = Array.IndexOf<long>(offsets, objectOffset);
        if ((index == PaneScopeAspectDesigner.HideSolution(1665439) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665443))
        {
          while ((index >= offsets.Length ? PaneScopeAspectDesigner.HideSolution(1665451) : (offsets[index] == objectOffset ? 1 : 0)) != 0)
          {
            index += PaneScopeAspectDesigner.HideSolution(1665447);
          }
          if (index == offsets.Length)
          {
            available = (int)(this._Parser.OrderPackage.Length - stream.DeleteResource);
          }
          else
          {
            available = (int)(offsets[index] - stream.DeleteResource);
          }
          // A length equal to a fixed value is replaced by the measured gap and flagged as
          // missing.
          if (dataLength == PaneScopeAspectDesigner.HideSolution(1665455))
          {
            dataLength = available;
            lengthMissing = PaneScopeAspectDesigner.HideSolution(1665459) != 0;
          }
        }
        // Trimming is needed when the length came from the gap, unless the stream uses the one
        // filter named here. The non-short-circuit & evaluates both sides and gives the same
        // result as &&.
        bool trimEnd = filter != ImageOptionsAspectDesigner.BuildDomain(14702) & lengthMissing;
        if (dataLength > PaneScopeAspectDesigner.HideSolution(1665463))
        {
          // The marker's length is taken off the gap, so a marker sitting just before the next
          // object is not counted as data. If the remaining gap still exceeds the declared length
          // by more than a fixed margin, the gap is used and trimming is forced.
          available -= ImageOptionsAspectDesigner.BuildDomain(495872).Length;
          if (available > dataLength + PaneScopeAspectDesigner.HideSolution(1665467))
          {
            trimEnd = PaneScopeAspectDesigner.HideSolution(1665471) != 0;
            dataLength = available;
          }
          if (trimEnd)
          {
            // The data is read through a fresh PathScope, so the marker search sees the bytes as
            // stored. Any decryption happens after the cut.
            stream.ChangePartition = this._Parser.FormatPackage(dataLength, (int)stream.QuoteLine, (int)stream.InsertActivator, new PathScope(), this._Buffer);
            byte[] marker = new byte[PaneScopeAspectDesigner.HideSolution(1665475)];
            PaneScopeAspectDesigner.SplitBookmark(marker, 1665479);
            byte[] tail = new byte[marker.Length];
            if (stream.ChangePartition.Length > marker.Length)
            {
              // Scans backwards from the last position where the whole marker fits, reading
              // marker.Length bytes at each step. It stops at the first match, which is the last
              // marker in the data, or at the lower bound. A match truncates the data at the
              // marker's start, dropping the marker and everything after it.
              long position = stream.ChangePartition.Length - marker.Length;
              for (; position > PaneScopeAspectDesigner.HideSolution(1665505); position -= PaneScopeAspectDesigner.HideSolution(1665501))
              {
                stream.ChangePartition.Position = position;
                stream.ChangePartition.Read(tail, PaneScopeAspectDesigner.HideSolution(1665489), tail.Length);
                if (ClientStack.HideSolution(marker, PaneScopeAspectDesigner.HideSolution(1665493), tail, PaneScopeAspectDesigner.HideSolution(1665497), marker.Length))
                {
                  break;
                }
              }
              if (position > PaneScopeAspectDesigner.HideSolution(1665509))
              {
                stream.ChangePartition.SetLength(position);
              }
              else if ((stream.ChangePartition.Length > PaneScopeAspectDesigner.HideSolution(1665513) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665517))
              {
                stream.ChangePartition.SetLength(PaneScopeAspectDesigner.HideSolution(1665521));
              }
            }
            else
            {
              stream.ChangePartition.SetLength(PaneScopeAspectDesigner.HideSolution(1665525));
            }
            // The trimmed data is decrypted through FindBuilder only when the handler is not
            // PathScope and the length test passes. The result is cast to MemoryTree.
            if ((stream.ChangePartition.Length <= PaneScopeAspectDesigner.HideSolution(1665529) ? PaneScopeAspectDesigner.HideSolution(1665537) : ((this._Security is PathScope ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665533) ? 1 : 0)) != 0)
            {
              stream.ChangePartition = this._Security.FindBuilder(stream.ChangePartition, (int)stream.QuoteLine, (int)stream.InsertActivator) as MemoryTree;
            }
          }
          else
          {
            stream.ChangePartition = this._Parser.FormatPackage(dataLength, (int)stream.QuoteLine, (int)stream.InsertActivator, this._Security, this._Buffer);
          }
        }
        else
        {
          // When dataLength fails the threshold test, the stream gets a new DeploymentOptions, so
          // its data is never left null after this method.
          stream.ChangePartition = new DeploymentOptions();
        }
      }
    }

    /// <summary>
    /// Gathers every entry's Publish value into one array sorted ascending. Null entries leave a
    /// zero in their slot, so the array always has exactly _Entries.Length values.
    /// </summary>
    private long[] GetSortedOffsets()
    {
      long[] offsets = new long[this._Entries.Length];
      for (int i = PaneScopeAspectDesigner.HideSolution(1665541); i < this._Entries.Length; i += PaneScopeAspectDesigner.HideSolution(1665545))
      {
        if (this._Entries[i] != null)
        {
          offsets[i] = this._Entries[i].Publish;
        }
      }
      Array.Sort<long>(offsets);
      return offsets;
    }

    /// <summary>
    /// Resolves the catalog value named by key. It looks first in the catalog and then in the names
    /// dictionary the catalog refers to, resolving that dictionary and caching it in the catalog
    /// when needed. A referenced value is resolved and stored back in whichever dictionary held it.
    /// Values of the listed kinds are then resolved in full through ReplaceActivity.
    /// </summary>
    internal void PublishServer(string key)
    {
      QueueType owner = this._Catalog;
      WindowLoader value = owner[key];
      if (value == null)
      {
        QueueType names = owner[SolutionEventArgs.previousFilter] as QueueType;
        if (names == null)
        {
          OutlineInfo namesReference = this._Catalog[SolutionEventArgs.previousFilter] as OutlineInfo;
          if (namesReference != null)
          {
            names = this.DisableAspect(namesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665549) != 0, "") as QueueType;
            if (names != null)
            {
              this._Catalog[SolutionEventArgs.previousFilter] = names;
            }
          }
        }
        if (names != null)
        {
          owner = names;
          value = owner[key];
        }
      }
      if ((value == null ? PaneScopeAspectDesigner.HideSolution(1665557) : ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665553) ? 1 : 0)) != 0)
      {
        value = this.DisableAspect(value as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1665561) != 0, "");
      }
      if (value != null)
      {
        owner[key] = value;
        int resolve;
        if ((int)value.CopyAssembly != PaneScopeAspectDesigner.HideSolution(1665565) && (int)value.CopyAssembly != PaneScopeAspectDesigner.HideSolution(1665569))
        {
          resolve = (int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665573) ? 1 : 0;
        }
        else
        {
          resolve = PaneScopeAspectDesigner.HideSolution(1665577);
        }
        if (resolve != 0)
        {
          this.ReplaceActivity(value, PaneScopeAspectDesigner.HideSolution(1665581) != 0, PaneScopeAspectDesigner.HideSolution(1665585) != 0);
        }
      }
    }

    /// <summary>
    /// Runs LoadPageNodes on the page tree first, so the root must already be a dictionary, as
    /// after SearchConnection. It then resolves another catalog value and resolves it in full
    /// through ReplaceActivity. The result is returned but not stored back into the catalog.
    /// </summary>
    internal QueueType GenerateResource()
    {
      this.LoadPageNodes(this._Catalog[SolutionEventArgs.@lock] as QueueType);
      QueueType value = this._Catalog[SolutionEventArgs.nextCategory] as QueueType;
      if (value == null)
      {
        OutlineInfo reference = this._Catalog[SolutionEventArgs.nextCategory] as OutlineInfo;
        if (reference != null)
        {
          value = this.DisableAspect(reference, this._Security, PaneScopeAspectDesigner.HideSolution(1665589) != 0, "") as QueueType;
        }
      }
      if (value != null)
      {
        this.ReplaceActivity(value, PaneScopeAspectDesigner.HideSolution(1665593) != 0, PaneScopeAspectDesigner.HideSolution(1665597) != 0);
      }
      return value;
    }

    /// <summary>
    /// Resolves the names dictionary, caching it in the catalog, then one subtree inside it, which
    /// is written back and resolved in full. QuoteView and DisposeActivator follow the same steps
    /// for other keys.
    /// </summary>
    internal void SearchAction()
    {
      QueueType names = this._Catalog[SolutionEventArgs.previousFilter] as QueueType;
      if (names == null)
      {
        OutlineInfo namesReference = this._Catalog[SolutionEventArgs.previousFilter] as OutlineInfo;
        if (namesReference != null)
        {
          names = this.DisableAspect(namesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665601) != 0, "") as QueueType;
          if (names != null)
          {
            this._Catalog[SolutionEventArgs.previousFilter] = names;
          }
        }
      }
      if (names != null)
      {
        QueueType tree = names[SolutionEventArgs.previousWindow] as QueueType;
        if (tree == null)
        {
          OutlineInfo treeReference = names[SolutionEventArgs.previousWindow] as OutlineInfo;
          if (treeReference != null)
          {
            tree = this.DisableAspect(treeReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665605) != 0, "") as QueueType;
          }
        }
        if (tree != null)
        {
          names[SolutionEventArgs.previousWindow] = tree;
          this.ReplaceActivity(tree, PaneScopeAspectDesigner.HideSolution(1665609) != 0, PaneScopeAspectDesigner.HideSolution(1665613) != 0);
        }
      }
    }

    /// <summary>
    /// Same steps as SearchAction for another key, with resolveAll forwarded as ReplaceActivity's
    /// last argument so the caller chooses that flag.
    /// </summary>
    internal void QuoteView(bool resolveAll)
    {
      QueueType names = this._Catalog[SolutionEventArgs.previousFilter] as QueueType;
      if (names == null)
      {
        OutlineInfo namesReference = this._Catalog[SolutionEventArgs.previousFilter] as OutlineInfo;
        if (namesReference != null)
        {
          names = this.DisableAspect(namesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665617) != 0, "") as QueueType;
          if (names != null)
          {
            this._Catalog[SolutionEventArgs.previousFilter] = names;
          }
        }
      }
      if (names != null)
      {
        QueueType tree = names[SolutionEventArgs.lineDisposed] as QueueType;
        if (tree == null)
        {
          OutlineInfo treeReference = names[SolutionEventArgs.lineDisposed] as OutlineInfo;
          if (treeReference != null)
          {
            tree = this.DisableAspect(treeReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665621) != 0, "") as QueueType;
          }
        }
        if (tree != null)
        {
          names[SolutionEventArgs.lineDisposed] = tree;
          this.ReplaceActivity(tree, PaneScopeAspectDesigner.HideSolution(1665625) != 0, resolveAll);
        }
      }
    }

    /// <summary>
    /// Same pattern for a third subtree key, with both ReplaceActivity flags fixed.
    /// </summary>
    internal void DisposeActivator()
    {
      QueueType names = this._Catalog[SolutionEventArgs.previousFilter] as QueueType;
      if (names == null)
      {
        OutlineInfo namesReference = this._Catalog[SolutionEventArgs.previousFilter] as OutlineInfo;
        if (namesReference != null)
        {
          names = this.DisableAspect(namesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665629) != 0, "") as QueueType;
          if (names != null)
          {
            this._Catalog[SolutionEventArgs.previousFilter] = names;
          }
        }
      }
      if (names != null)
      {
        QueueType tree = names[SolutionEventArgs.pathCollection] as QueueType;
        if (tree == null)
        {
          OutlineInfo treeReference = names[SolutionEventArgs.pathCollection] as OutlineInfo;
          if (treeReference != null)
          {
            tree = this.DisableAspect(treeReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665633) != 0, "") as QueueType;
          }
        }
        if (tree != null)
        {
          names[SolutionEventArgs.pathCollection] = tree;
          this.ReplaceActivity(tree, PaneScopeAspectDesigner.HideSolution(1665637) != 0, PaneScopeAspectDesigner.HideSolution(1665641) != 0);
        }
      }
    }

    /// <summary>
    /// Returns page index with its values resolved, after a range check against _PageCount. The
    /// loop walks a snapshot of the page's keys. One key's list is resolved only when resolveList
    /// is set, and one key's value only when resolveEntry is set. The resources dictionary has six
    /// sub-entries resolved in place. Any other referenced value is resolved and stored on the
    /// page.
    /// </summary>
    internal QueueType SortDisk(int index, bool resolveList, bool resolveEntry)
    {
      if ((index < PaneScopeAspectDesigner.HideSolution(1665645) ? PaneScopeAspectDesigner.HideSolution(1665653) : ((index < this._PageCount ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665649) ? 1 : 0)) != 0)
      {
        throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(495909));
      }
      QueueType page = this.DisconnectToolbar(index);
      string[] keys = page.SelectProcess;
      for (int i = PaneScopeAspectDesigner.HideSolution(1665657); i < keys.Length; i += PaneScopeAspectDesigner.HideSolution(1665729))
      {
        string key = keys[i];
        if (key == ImageOptionsAspectDesigner.BuildDomain(22621))
        {
          if (resolveList)
          {
            this.ReplaceActivity(page[SolutionEventArgs.urlHeader], PaneScopeAspectDesigner.HideSolution(1665661) != 0, PaneScopeAspectDesigner.HideSolution(1665665) != 0);
          }
        }
        else if (key == ImageOptionsAspectDesigner.BuildDomain(495930))
        {
          if (resolveEntry)
          {
            // For the resolveEntry key, a referenced value of either accepted kind takes the
            // reference's place, and the entry's cached Join is cleared so the table does not keep
            // that object. For one kind, the stored value is a new QueueOptions built with
            // DisposeOutline(reference) rather than the resolved object itself.
            WindowLoader value = page[SolutionEventArgs.wrapperCount];
            if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665669))
            {
              OutlineInfo reference = value as OutlineInfo;
              // The object number is saved before resolving, because value is reassigned to the
              // result.
              long number = reference.ListReference;
              value = this.DisableAspect(reference, this._Security, PaneScopeAspectDesigner.HideSolution(1665673) != 0, "");
              if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665677))
              {
                this._Entries[number].Join = null;
                QueueOptions array = new QueueOptions();
                array.DisposeOutline(reference);
                page[SolutionEventArgs.wrapperCount] = array;
              }
              else if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665681))
              {
                this._Entries[number].Join = null;
                page[SolutionEventArgs.wrapperCount] = value;
              }
            }
          }
        }
        else if (key == ImageOptionsAspectDesigner.BuildDomain(495949))
        {
          WindowLoader value = page[SolutionEventArgs.dataDisposed];
          if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665685))
          {
            value = this.DisableAspect(value as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1665689) != 0, "");
          }
          if (value != null)
          {
            page[SolutionEventArgs.dataDisposed] = value;
            QueueType resources = value as QueueType;
            // Six resource sub-entries are resolved and stored one by one; the other resource keys
            // keep their values.
            OutlineInfo sessionReference = resources[SolutionEventArgs.sessionCache] as OutlineInfo;
            if (sessionReference != null)
            {
              resources[SolutionEventArgs.sessionCache] = this.DisableAspect(sessionReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665693) != 0, "");
            }
            OutlineInfo variableReference = resources[SolutionEventArgs.activeVariable] as OutlineInfo;
            if (variableReference != null)
            {
              resources[SolutionEventArgs.activeVariable] = this.DisableAspect(variableReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665697) != 0, "");
            }
            OutlineInfo managerReference = resources[SolutionEventArgs.previousManager] as OutlineInfo;
            if (managerReference != null)
            {
              resources[SolutionEventArgs.previousManager] = this.DisableAspect(managerReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665701) != 0, "");
            }
            OutlineInfo cancelReference = resources[SolutionEventArgs.cancelInstance] as OutlineInfo;
            if (cancelReference != null)
            {
              resources[SolutionEventArgs.cancelInstance] = this.DisableAspect(cancelReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665705) != 0, "");
            }
            OutlineInfo categoryReference = resources[SolutionEventArgs.parentCategory] as OutlineInfo;
            if (categoryReference != null)
            {
              resources[SolutionEventArgs.parentCategory] = this.DisableAspect(categoryReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665709) != 0, "");
            }
            OutlineInfo handlerReference = resources[SolutionEventArgs.handlerInstance] as OutlineInfo;
            if (handlerReference != null)
            {
              resources[SolutionEventArgs.handlerInstance] = this.DisableAspect(handlerReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665713) != 0, "");
            }
            resources.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665717) != 0;
          }
        }
        else
        {
          WindowLoader value = page[key];
          if ((int)value.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665721))
          {
            value = this.DisableAspect(value as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1665725) != 0, "");
            page[key] = value;
          }
        }
      }
      page.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1665733) != 0;
      return page;
    }

    /// <summary>
    /// Prepares the pages at indexes, optionally as separate copies. When the copy and keepEntries
    /// test passes, _Entries is swapped for an array of copied entries for the length of the call,
    /// so everything resolved while preparing these pages is cached in the copies. The original
    /// array is put back before the method returns.
    /// </summary>
    internal QueueType[] NavigateIcon(int[] indexes, bool copy, bool keepEntries)
    {
      AssistantScope[] entries = this._Entries;
      if ((!copy ? PaneScopeAspectDesigner.HideSolution(1665741) : ((keepEntries ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665737) ? 1 : 0)) != 0)
      {
        AssistantScope[] copies = new AssistantScope[this._Entries.Length];
        for (int i = PaneScopeAspectDesigner.HideSolution(1665745); i < copies.Length; i += PaneScopeAspectDesigner.HideSolution(1665749))
        {
          if (this._Entries[i] != null)
          {
            copies[i] = new AssistantScope(this._Entries[i]);
          }
        }
        this._Entries = copies;
      }
      QueueType[] result = new QueueType[indexes.Length];
      for (int i = PaneScopeAspectDesigner.HideSolution(1665753); i < indexes.Length; i += PaneScopeAspectDesigner.HideSolution(1665773))
      {
        QueueType page = null;
        // Pages already collected in _Pages are reused by position. An index beyond the list falls
        // back to a tree search through DisconnectToolbar.
        if (indexes[i] < this._Pages.Count)
        {
          page = this._Pages[indexes[i]];
        }
        if (page == null)
        {
          page = this.DisconnectToolbar(indexes[i]);
        }
        // Resources are settled before any copy is made, so a clone carries the combined resources
        // dictionary.
        this.InheritResources(page);
        if (copy)
        {
          // The clone from ActivityConverter.AddProcess keeps the original's FormatMenu and is
          // then resolved in full. Its annotation array is rebuilt element by element, so the
          // clone and the original do not share one array object.
          long number = (page as ActivityAttribute).FormatMenu;
          page = ActivityConverter.AddProcess(page);
          (page as ActivityAttribute).FormatMenu = number;
          this.ReplaceActivity(page, PaneScopeAspectDesigner.HideSolution(1665757) != 0, PaneScopeAspectDesigner.HideSolution(1665761) != 0);
          QueueOptions annotations = page[SolutionEventArgs.urlHeader] as QueueOptions;
          if (annotations != null)
          {
            QueueOptions copiedAnnotations = new QueueOptions();
            for (int j = PaneScopeAspectDesigner.HideSolution(1665765); j < annotations.AttachAspect; j += PaneScopeAspectDesigner.HideSolution(1665769))
            {
              copiedAnnotations.DisposeOutline(annotations[j]);
            }
            page[SolutionEventArgs.urlHeader] = copiedAnnotations;
          }
        }
        // Values the page lacks are taken from the nearest ancestor that has them. On the copy
        // path these calls act on the clone.
        this.InheritArray(page, SolutionEventArgs.lockList);
        this.InheritArray(page, SolutionEventArgs.lastOptions);
        this.InheritArray(page, SolutionEventArgs.childSession);
        this.InheritArray(page, SolutionEventArgs.syncObjectAvailable);
        this.InheritArray(page, SolutionEventArgs.nodeInstance);
        this.InheritNumber(page);
        result[i] = page;
      }
      // Restores the original entry table in every case, so Join values cached during this call
      // stay only on the copies.
      this._Entries = entries;
      return result;
    }

    /// <summary>
    /// Gives page the array under key from its nearest ancestor when the page has none. Which walk
    /// runs depends on how the parent is stored. As a reference, the first walk follows parent
    /// references through entries already loaded, stopping when an entry or its dictionary is not
    /// there. As a dictionary, the second walk climbs parent dictionaries, resolving a referenced
    /// value through the entry table and caching it in the entry's Join. The array found is shared
    /// with the ancestor, not copied.
    /// </summary>
    private void InheritArray(QueueType page, ImageList key)
    {
      if (page[key] == null)
      {
        QueueOptions inherited = null;
        if (page[SolutionEventArgs.nextOptions] != null)
        {
          OutlineInfo parentReference = page[SolutionEventArgs.nextOptions] as OutlineInfo;
          while (parentReference != null)
          {
            AssistantScope entry = this.CheckDisk[parentReference.ListReference];
            if (entry == null)
            {
              break;
            }
            QueueType parent = entry.Join as QueueType;
            if (parent == null)
            {
              break;
            }
            inherited = parent[key] as QueueOptions;
            if (inherited != null)
            {
              break;
            }
            parentReference = parent[SolutionEventArgs.nextOptions] as OutlineInfo;
          }
          QueueType ancestor = page[SolutionEventArgs.nextOptions] as QueueType;
          while (ancestor != null)
          {
            inherited = ancestor[key] as QueueOptions;
            if (inherited == null)
            {
              OutlineInfo valueReference = ancestor[key] as OutlineInfo;
              if (valueReference != null)
              {
                AssistantScope entry = this.CheckDisk[valueReference.ListReference];
                if (entry == null)
                {
                  break;
                }
                if (entry.Join == null)
                {
                  entry.Join = this.DisableAspect(valueReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665777) != 0, "") as QueueOptions;
                }
                inherited = entry.Join as QueueOptions;
              }
            }
            if (inherited != null)
            {
              break;
            }
            ancestor = ancestor[SolutionEventArgs.nextOptions] as QueueType;
          }
        }
        if (inherited != null)
        {
          page[key] = inherited;
        }
      }
    }

    /// <summary>
    /// Same two walks as InheritArray for the value under previousWrapper. The nearest ancestor's
    /// ConnectionLayout is taken when the page has none, and a referenced value is resolved and
    /// cached in its entry.
    /// </summary>
    private void InheritNumber(QueueType page)
    {
      if (page[SolutionEventArgs.previousWrapper] == null)
      {
        ConnectionLayout inherited = null;
        if (page[SolutionEventArgs.nextOptions] != null)
        {
          OutlineInfo parentReference = page[SolutionEventArgs.nextOptions] as OutlineInfo;
          while (parentReference != null)
          {
            AssistantScope entry = this.CheckDisk[parentReference.ListReference];
            if (entry == null)
            {
              break;
            }
            QueueType parent = entry.Join as QueueType;
            if (parent == null)
            {
              break;
            }
            inherited = parent[SolutionEventArgs.previousWrapper] as ConnectionLayout;
            if (inherited != null)
            {
              break;
            }
            parentReference = parent[SolutionEventArgs.nextOptions] as OutlineInfo;
          }
          QueueType ancestor = page[SolutionEventArgs.nextOptions] as QueueType;
          while (ancestor != null)
          {
            inherited = ancestor[SolutionEventArgs.previousWrapper] as ConnectionLayout;
            if (inherited == null)
            {
              OutlineInfo valueReference = ancestor[SolutionEventArgs.previousWrapper] as OutlineInfo;
              if (valueReference != null)
              {
                AssistantScope entry = this.CheckDisk[valueReference.ListReference];
                if (entry == null)
                {
                  break;
                }
                if (entry.Join == null)
                {
                  entry.Join = this.DisableAspect(valueReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665781) != 0, "");
                }
                inherited = entry.Join as ConnectionLayout;
              }
            }
            if (inherited != null)
            {
              break;
            }
            ancestor = ancestor[SolutionEventArgs.nextOptions] as QueueType;
          }
        }
        if (inherited != null)
        {
          page[SolutionEventArgs.previousWrapper] = inherited;
        }
      }
    }

    /// <summary>
    /// Settles page's resources dictionary. It finds the nearest ancestor's resources by the same
    /// two walks as InheritArray, except that the dictionary walk goes on past a reference missing
    /// from the table. It then resolves the page's own resources, runs ResolveResource on seven
    /// sub-entries of each dictionary, and stores the combined result on the page.
    /// </summary>
    private void InheritResources(QueueType page)
    {
      QueueType inherited = null;
      if (page[SolutionEventArgs.nextOptions] != null)
      {
        OutlineInfo parentReference = page[SolutionEventArgs.nextOptions] as OutlineInfo;
        while (parentReference != null)
        {
          AssistantScope entry = this.CheckDisk[parentReference.ListReference];
          if (entry == null)
          {
            break;
          }
          QueueType parent = entry.Join as QueueType;
          if (parent == null)
          {
            break;
          }
          inherited = parent[SolutionEventArgs.dataDisposed] as QueueType;
          if (inherited != null)
          {
            break;
          }
          parentReference = parent[SolutionEventArgs.nextOptions] as OutlineInfo;
        }
        QueueType ancestor = page[SolutionEventArgs.nextOptions] as QueueType;
        while (ancestor != null)
        {
          inherited = ancestor[SolutionEventArgs.dataDisposed] as QueueType;
          if (inherited == null)
          {
            OutlineInfo resourcesReference = ancestor[SolutionEventArgs.dataDisposed] as OutlineInfo;
            if (resourcesReference != null)
            {
              AssistantScope entry = this.CheckDisk[resourcesReference.ListReference];
              if (entry != null)
              {
                if (entry.Join == null)
                {
                  entry.Join = this.DisableAspect(resourcesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665785) != 0, "");
                }
                inherited = entry.Join as QueueType;
              }
            }
          }
          if (inherited != null)
          {
            break;
          }
          ancestor = ancestor[SolutionEventArgs.nextOptions] as QueueType;
        }
      }
      QueueType own = page[SolutionEventArgs.dataDisposed] as QueueType;
      if (own == null)
      {
        OutlineInfo ownReference = page[SolutionEventArgs.dataDisposed] as OutlineInfo;
        if (ownReference != null)
        {
          AssistantScope entry = this.CheckDisk[ownReference.ListReference];
          if (entry != null)
          {
            if (entry.Join == null)
            {
              entry.Join = this.DisableAspect(ownReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665789) != 0, "");
            }
            own = entry.Join as QueueType;
            if (own != null)
            {
              // Own resources loaded through a reference have their childContainer key set to null
              // before use.
              own[SolutionEventArgs.childContainer] = null;
            }
          }
        }
      }
      if (own != null)
      {
        this.ResolveResource(SolutionEventArgs.sessionCache, own);
        this.ResolveResource(SolutionEventArgs.activeVariable, own);
        this.ResolveResource(SolutionEventArgs.filterDisposed, own);
        this.ResolveResource(SolutionEventArgs.parentCategory, own);
        this.ResolveResource(SolutionEventArgs.cancelInstance, own);
        this.ResolveResource(SolutionEventArgs.handlerInstance, own);
        this.ResolveResource(SolutionEventArgs.previousManager, own);
      }
      if (inherited != null)
      {
        this.ResolveResource(SolutionEventArgs.sessionCache, inherited);
        this.ResolveResource(SolutionEventArgs.activeVariable, inherited);
        this.ResolveResource(SolutionEventArgs.filterDisposed, inherited);
        this.ResolveResource(SolutionEventArgs.parentCategory, inherited);
        this.ResolveResource(SolutionEventArgs.cancelInstance, inherited);
        this.ResolveResource(SolutionEventArgs.handlerInstance, inherited);
        this.ResolveResource(SolutionEventArgs.previousManager, inherited);
      }
      // When own exists and the inherited test passes, a ReferenceEquals check decides whether
      // StreamDesigner.SplitBookmark combines the two dictionaries. In the other branch own is
      // replaced by inherited, which may be null; in that case the page's value under the key is
      // left as it was.
      if ((own == null ? PaneScopeAspectDesigner.HideSolution(1665793) : (inherited != null ? 1 : 0)) != 0)
      {
        if ((object.ReferenceEquals(own, inherited) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665797))
        {
          own = StreamDesigner.SplitBookmark(own, inherited);
        }
      }
      else
      {
        own = inherited;
      }
      if (own != null)
      {
        // A result of one CopyAssembly kind is rebuilt as a plain QueueType from its FindEmulator
        // before it is stored on the page.
        if ((int)own.CopyAssembly == PaneScopeAspectDesigner.HideSolution(1665801))
        {
          own = new QueueType(own.FindEmulator);
        }
        page[SolutionEventArgs.dataDisposed] = own;
      }
    }

    /// <summary>
    /// Replaces a referenced sub-entry of resources with the loaded object, resolving it into the
    /// entry's Join first when needed. Dictionaries also get DisposeMenuItem set. A reference whose
    /// entry is absent from the table stays in place.
    /// </summary>
    private void ResolveResource(ImageList key, QueueType resources)
    {
      OutlineInfo reference = resources[key] as OutlineInfo;
      if (reference != null)
      {
        AssistantScope entry = this.CheckDisk[reference.ListReference];
        if (entry != null)
        {
          if (entry.Join == null)
          {
            entry.Join = this.DisableAspect(reference, this._Security, PaneScopeAspectDesigner.HideSolution(1665805) != 0, "");
          }
          QueueType dictionary = entry.Join as QueueType;
          if (dictionary != null)
          {
            dictionary.DisposeMenuItem = PaneScopeAspectDesigner.HideSolution(1665809) != 0;
          }
          resources[key] = entry.Join;
        }
      }
    }

    /// <summary>
    /// Builds a new dictionary holding seven values of page index, after two of them are inherited
    /// from ancestors, and resolves it in full. The annotation array is copied into a new array, so
    /// changes to the result's list leave the page's own array alone. The other values are taken
    /// from the page without copying.
    /// </summary>
    internal QueueType JoinFile(int index)
    {
      if ((index < PaneScopeAspectDesigner.HideSolution(1665813) ? PaneScopeAspectDesigner.HideSolution(1665821) : ((index < this._PageCount ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665817) ? 1 : 0)) != 0)
      {
        throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(495909));
      }
      QueueType page = this.DisconnectToolbar(index);
      this.InheritArray(page, SolutionEventArgs.lockList);
      this.InheritArray(page, SolutionEventArgs.lastOptions);
      QueueType copy = new QueueType();
      copy[SolutionEventArgs.lockList] = page[SolutionEventArgs.lockList];
      copy[SolutionEventArgs.lastOptions] = page[SolutionEventArgs.lastOptions];
      copy[SolutionEventArgs.previousWrapper] = page[SolutionEventArgs.previousWrapper];
      copy[SolutionEventArgs.wrapperCount] = page[SolutionEventArgs.wrapperCount];
      copy[SolutionEventArgs.dataDisposed] = page[SolutionEventArgs.dataDisposed];
      copy[SolutionEventArgs.nameHeader] = page[SolutionEventArgs.nameHeader];
      copy[SolutionEventArgs.urlHeader] = page[SolutionEventArgs.urlHeader];
      this.ReplaceActivity(copy, PaneScopeAspectDesigner.HideSolution(1665825) != 0, PaneScopeAspectDesigner.HideSolution(1665829) != 0);
      this.InheritArray(copy, SolutionEventArgs.lockList);
      this.InheritArray(copy, SolutionEventArgs.lastOptions);
      QueueOptions annotations = copy[SolutionEventArgs.urlHeader] as QueueOptions;
      if (annotations != null)
      {
        QueueOptions copiedAnnotations = new QueueOptions();
        for (int i = PaneScopeAspectDesigner.HideSolution(1665833); i < annotations.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1665837))
        {
          copiedAnnotations.DisposeOutline(annotations[i]);
        }
        copy[SolutionEventArgs.urlHeader] = copiedAnnotations;
      }
      return copy;
    }

    /// <summary>
    /// Exposes the class's own parser, so reads through it move the same _Input this class seeks
    /// on.
    /// </summary>
    internal ActivatorSerializer SaveActivator
    {
      get { return this._Parser; }
    }

    /// <summary>
    /// Current security handler; null before EnablePage, PrintNetwork or RemoveToolbar has run.
    /// </summary>
    internal DiskList HideTreeNode
    {
      get { return this._Security; }
    }

    internal string DeployRegistry
    {
      get { return this._Version; }
    }

    internal long CleanPage
    {
      get { return this._StartXref; }
    }

    internal bool ExitReference
    {
      get { return this._UsesXrefStream; }
    }

    internal SolutionInvoker DisablePane
    {
      get { return this._Catalog; }
    }

    internal QueueType CopyAddin
    {
      get { return this._KeywordsDictionary; }
    }

    internal QueueType OpenDeployment
    {
      get { return this._GeneratorDictionary; }
    }

    internal ActivityAttribute DisposeDirectory
    {
      get { return this._InfoDictionary; }
    }

    /// <summary>
    /// Gets the cross reference entries of the document, indexed by object number.
    /// </summary>
    public AssistantScope[] CheckDisk
    {
      get { return this._Entries; }
    }

    /// <summary>
    /// Gets the page dictionaries collected from the page tree.
    /// </summary>
    public List<ActivityAttribute> ShowBookmark
    {
      get { return this._Pages; }
    }

    /// <summary>
    /// Settable bound used by SortDisk, JoinFile and DisconnectToolbar. It is kept apart from
    /// _Pages.Count.
    /// </summary>
    internal int BuildDialog
    {
      get { return this._PageCount; }
      set { this._PageCount = value; }
    }

    /// <summary>
    /// Dereferences _Entries, so reading it before the table exists throws NullReferenceException.
    /// </summary>
    internal long AttachAspect
    {
      get { return this._Entries.Length; }
    }

    /// <summary>
    /// Opens and checks the cross-reference data. BatchBuildDeployment finds the header,
    /// DeleteProject gives the start of the chain, and DeployPartition reads every section. Every
    /// entry of one type must then have a Publish inside the accepted range below the input length.
    /// When that holds, the handler is set up (through EnablePage only when decrypt is set), and
    /// the root and its page tree reference must exist. With decrypt, the page tree is also
    /// resolved as a further check.
    /// </summary>
    internal bool RemoveToolbar(string password, bool decrypt)
    {
      bool valid = PaneScopeAspectDesigner.HideSolution(1665841) != 0;
      int headerIndex = this.BatchBuildDeployment();
      if ((headerIndex < PaneScopeAspectDesigner.HideSolution(1665845) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665849))
      {
        this._StartXref = this.DeleteProject();
        if (this._StartXref > PaneScopeAspectDesigner.HideSolution(1665853))
        {
          // headerIndex is passed as the step. ReplaceTemplate uses it both as the retry increment
          // and as the amount added to entry positions on a retry.
          if (this.DeployPartition(this._Buffer, this._StartXref, headerIndex))
          {
            valid = PaneScopeAspectDesigner.HideSolution(1665857) != 0;
            for (int i = PaneScopeAspectDesigner.HideSolution(1665861); i < this._Entries.Length; i += PaneScopeAspectDesigner.HideSolution(1665889))
            {
              if ((this._Entries[i] == null ? PaneScopeAspectDesigner.HideSolution(1665869) : (this._Entries[i].SplitBookmark == PaneScopeAspectDesigner.HideSolution(1665865) ? 1 : 0)) != 0)
              {
                // An entry whose offset lies below the accepted start, or at or past the end of
                // the input, marks the whole table invalid and stops the scan.
                if ((this._Entries[i].Publish < PaneScopeAspectDesigner.HideSolution(1665873) ? PaneScopeAspectDesigner.HideSolution(1665881) : ((this._Entries[i].Publish < this._Input.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665877) ? 1 : 0)) != 0)
                {
                  valid = PaneScopeAspectDesigner.HideSolution(1665885) != 0;
                  break;
                }
              }
            }
          }
        }
      }
      if (valid)
      {
        if (decrypt)
        {
          this.EnablePage(password);
        }
        else
        {
          this._Security = new PathScope();
        }
        ActivityAttribute root = null;
        OutlineInfo rootReference = this._Trailers[PaneScopeAspectDesigner.HideSolution(1665893)][SolutionEventArgs.namesList] as OutlineInfo;
        if (rootReference != null)
        {
          root = this.DisableAspect(rootReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665897) != 0, "") as ActivityAttribute;
        }
        valid = root != null;
        if (valid)
        {
          OutlineInfo pagesReference = root[SolutionEventArgs.@lock] as OutlineInfo;
          valid = pagesReference != null;
          // & on two bools evaluates both and gives the same result as && here.
          if (valid & decrypt)
          {
            QueueType pages = this.DisableAspect(pagesReference, this._Security, PaneScopeAspectDesigner.HideSolution(1665901) != 0, "") as ActivityAttribute;
            valid = pages != null;
          }
        }
      }
      return valid;
    }

    /// <summary>
    /// Creates the table at size or grows it to size, copying the existing entries; a smaller size
    /// never shrinks it. Example: a table of 6 asked for 10 becomes 10 slots, the first 6 kept and
    /// 4 new null slots. ReadXrefTable and SortConfig check the size against the input length
    /// before calling.
    /// </summary>
    private void EnsureEntryCapacity(long size)
    {
      if (this._Entries == null)
      {
        this._Entries = new AssistantScope[size];
      }
      else if (size > this._Entries.Length)
      {
        AssistantScope[] entries = new AssistantScope[size];
        Array.Copy(this._Entries, PaneScopeAspectDesigner.HideSolution(1665905), entries, PaneScopeAspectDesigner.HideSolution(1665909), this._Entries.Length);
        this._Entries = entries;
      }
    }

    /// <summary>
    /// Reads a block at a fixed offset into _Buffer and searches it for the signature bytes that
    /// SplitBookmark fills. The returned index is where the signature starts within that block.
    /// When the test passes, the version text after it is decoded into _Version.
    /// </summary>
    internal int BatchBuildDeployment()
    {
      this._Input.Seek(PaneScopeAspectDesigner.HideSolution(1665913), (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1665917));
      this._Input.Read(this._Buffer, PaneScopeAspectDesigner.HideSolution(1665921), PaneScopeAspectDesigner.HideSolution(1665925));
      byte[] signature = new byte[PaneScopeAspectDesigner.HideSolution(1665929)];
      PaneScopeAspectDesigner.SplitBookmark(signature, 1665933);
      int headerIndex = ClientStack.BuildDomain(this._Buffer, PaneScopeAspectDesigner.HideSolution(1665939), signature);
      if ((headerIndex < PaneScopeAspectDesigner.HideSolution(1665943) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1665947))
      {
        this._Version = VectorResolver.Allocate.PrintNetwork(this._Buffer, headerIndex + PaneScopeAspectDesigner.HideSolution(1665951), PaneScopeAspectDesigner.HideSolution(1665955));
      }
      return headerIndex;
    }

    /// <summary>
    /// Reads the section at position, then follows the trailer's previous-section offset and its
    /// stream-section offset, recursing into each. position is added to _XrefPositions first, so a
    /// previous pointer that leads back to a visited section is not followed. The trailer is taken
    /// right after this section is read, before recursion appends more. Because ReadXrefTable and
    /// IncreaseDevice fill only empty slots, sections read earlier in the chain win over the ones
    /// they point to.
    /// </summary>
    internal bool DeployPartition(byte[] buffer, long position, int step)
    {
      this._XrefPositions.Add(position);
      if (this.ReplaceTemplate(buffer, position, step))
      {
        QueueType trailer = this._Trailers[this._Trailers.Count - PaneScopeAspectDesigner.HideSolution(1666045)];
        // The value is read with a fallback from ReduceAspect for when the key is absent, and only
        // an offset that passes the threshold test is followed.
        long previous = (long)trailer.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(495970), PaneScopeAspectDesigner.ReduceAspect(1666049));
        if (previous > PaneScopeAspectDesigner.HideSolution(1666057) && !this._XrefPositions.Contains(previous))
        {
          if ((this.DeployPartition(buffer, previous, step) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666061))
          {
            return PaneScopeAspectDesigner.HideSolution(1666065) != 0;
          }
        }
        long xrefStream = (long)trailer.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(495987), PaneScopeAspectDesigner.ReduceAspect(1666069));
        if (xrefStream > PaneScopeAspectDesigner.HideSolution(1666077))
        {
          // The stream-section offset must differ from this section's own position and lie inside
          // the input. Otherwise the method returns a fixed result without reading it.
          if ((xrefStream == position ? PaneScopeAspectDesigner.HideSolution(1666085) : ((xrefStream < this._Input.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666081) ? 1 : 0)) != 0)
          {
            return PaneScopeAspectDesigner.HideSolution(1666089) != 0;
          }
          if ((this.DeployPartition(buffer, xrefStream, step) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666093))
          {
            return PaneScopeAspectDesigner.HideSolution(1666097) != 0;
          }
        }
        return PaneScopeAspectDesigner.HideSolution(1666101) != 0;
      }
      else
      {
        return PaneScopeAspectDesigner.HideSolution(1666105) != 0;
      }
    }

    /// <summary>
    /// Reads one section at position, retrying at shifted positions when a try fails. Each attempt
    /// skips bytes that ClientStack.OrderPackage accepts and looks at the first byte after them.
    /// One value selects the table form (ReadXrefTable), and a range of values selects the stream
    /// form (SortConfig). The loop ends on success, on the step test, or after a fixed number of
    /// attempts. Example: step 5, a failed try at 1000 retries at 1005, and an entry listed at 1200
    /// is stored at 1205. offset stays at step on every later retry.
    /// </summary>
    internal bool ReplaceTemplate(byte[] buffer, long position, int step)
    {
      bool found = PaneScopeAspectDesigner.HideSolution(1666109) != 0;
      int offset = PaneScopeAspectDesigner.HideSolution(1666113);
      int attempt = PaneScopeAspectDesigner.HideSolution(1666117);
      while (attempt < PaneScopeAspectDesigner.HideSolution(1666189))
      {
        this._Input.Seek(position, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1666121));
        int value = this._Input.ReadByte();
        while (ClientStack.OrderPackage(value))
        {
          value = this._Input.ReadByte();
        }
        this._Input.Seek(PaneScopeAspectDesigner.HideSolution(1666125), (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1666129));
        if (value == PaneScopeAspectDesigner.HideSolution(1666133))
        {
          if ((this._XrefTypeKnown ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666137))
          {
            this._XrefTypeKnown = PaneScopeAspectDesigner.HideSolution(1666141) != 0;
            this._UsesXrefStream = PaneScopeAspectDesigner.HideSolution(1666145) != 0;
          }
          found = this.ReadXrefTable(buffer, offset);
        }
        else
        {
          if ((value < PaneScopeAspectDesigner.HideSolution(1666149) ? PaneScopeAspectDesigner.HideSolution(1666161) : ((value > PaneScopeAspectDesigner.HideSolution(1666153) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666157) ? 1 : 0)) != 0)
          {
            if ((this._XrefTypeKnown ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666165))
            {
              this._XrefTypeKnown = PaneScopeAspectDesigner.HideSolution(1666169) != 0;
              this._UsesXrefStream = PaneScopeAspectDesigner.HideSolution(1666173) != 0;
            }
            found = this.SortConfig(buffer, offset);
          }
        }
        if ((found ? PaneScopeAspectDesigner.HideSolution(1666181) : (step == PaneScopeAspectDesigner.HideSolution(1666177) ? 1 : 0)) != 0)
        {
          break;
        }
        attempt += PaneScopeAspectDesigner.HideSolution(1666185);
        position += step;
        offset = step;
      }
      return found;
    }

    /// <summary>
    /// Parses a table-form section: a keyword token, then subsections, each a first number and a
    /// count followed by count entries of position, generation and a one-byte type. A trailer
    /// dictionary comes last. Subsections continue while the next byte is inside the accepted
    /// range. A token of an unexpected type ends the method with its failure result. Positions get
    /// offset added, and only empty slots are filled, so the first section read keeps its entries.
    /// </summary>
    private bool ReadXrefTable(byte[] buffer, int offset)
    {
      VectorFactory tokenType;
      int length = this._Parser.Publish.DetachControl(buffer, out tokenType);
      if (((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666193) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666197))
      {
        return PaneScopeAspectDesigner.HideSolution(1666201) != 0;
      }
      while (true)
      {
        this._Parser.Publish.Publish();
        int next = this._Input.Peek();
        if ((next < PaneScopeAspectDesigner.HideSolution(1666205) ? PaneScopeAspectDesigner.HideSolution(1666213) : (next > PaneScopeAspectDesigner.HideSolution(1666209) ? 1 : 0)) != 0)
        {
          break;
        }
        length = this._Parser.Publish.DetachControl(buffer, out tokenType);
        if ((uint)(int)tokenType > (uint)PaneScopeAspectDesigner.HideSolution(1666217))
        {
          return PaneScopeAspectDesigner.HideSolution(1666221) != 0;
        }
        int first = (int)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1666225), length);
        length = this._Parser.Publish.DetachControl(buffer, out tokenType);
        if ((uint)(int)tokenType > (uint)PaneScopeAspectDesigner.HideSolution(1666229))
        {
          return PaneScopeAspectDesigner.HideSolution(1666233) != 0;
        }
        int count = (int)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1666237), length);
        // first and count come from the file. Negative values are rejected, and first + count is
        // checked against the input length before EnsureEntryCapacity allocates. Example: first 10
        // and count 5 need 15 slots.
        if (first < 0 || count < 0 || (long)first + count > this._Input.Length)
        {
          return false;
        }
        this.EnsureEntryCapacity(first + count);
        for (int number = first; number < first + count; number += PaneScopeAspectDesigner.HideSolution(1666289))
        {
          length = this._Parser.Publish.DetachControl(buffer, out tokenType);
          if ((uint)(int)tokenType > (uint)PaneScopeAspectDesigner.HideSolution(1666241))
          {
            return PaneScopeAspectDesigner.HideSolution(1666245) != 0;
          }
          long position = (long)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1666249), length);
          length = this._Parser.Publish.DetachControl(buffer, out tokenType);
          if ((uint)(int)tokenType > (uint)PaneScopeAspectDesigner.HideSolution(1666253))
          {
            return PaneScopeAspectDesigner.HideSolution(1666257) != 0;
          }
          int generation = (int)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1666261), length);
          length = this._Parser.Publish.DetachControl(buffer, out tokenType);
          // The type is the first byte of the third token, kept as a char.
          char type = (char)buffer[PaneScopeAspectDesigner.HideSolution(1666265)];
          // An entry with position zero and particular generation and type values, at one
          // particular number, is filed under a fixed number instead. number is also the loop
          // variable, so this reassignment changes where the loop continues.
          if ((!(position == 0L && generation == PaneScopeAspectDesigner.HideSolution(1666269) && type == PaneScopeAspectDesigner.HideSolution(1666273)) ? PaneScopeAspectDesigner.HideSolution(1666281) : (number == PaneScopeAspectDesigner.HideSolution(1666277) ? 1 : 0)) != 0)
          {
            number = PaneScopeAspectDesigner.HideSolution(1666285);
          }
          if (this._Entries[number] == null)
          {
            this._Entries[number] = new AssistantScope(position + offset, generation, type);
          }
        }
      }
      length = this._Parser.Publish.DetachControl(buffer, out tokenType);
      if (((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666297) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666301))
      {
        return PaneScopeAspectDesigner.HideSolution(1666305) != 0;
      }
      length = this._Parser.Publish.DetachControl(buffer, out tokenType);
      if (((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666309) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666313))
      {
        return PaneScopeAspectDesigner.HideSolution(1666317) != 0;
      }
      // The trailer is parsed after two more tokens and stored through SearchMethod as an
      // ImageCollection. Table-form and stream-form sections therefore leave the same trailer type
      // in _Trailers.
      QueueType trailer = this._Parser.Join(buffer, PaneScopeAspectDesigner.HideSolution(1666321), PaneScopeAspectDesigner.HideSolution(1666325));
      if (trailer == null)
      {
        return PaneScopeAspectDesigner.HideSolution(1666329) != 0;
      }
      ImageCollection trailerStream = trailer.SearchMethod();
      this._Trailers.Add(trailerStream);
      return PaneScopeAspectDesigner.HideSolution(1666333) != 0;
    }

    /// <summary>
    /// Parses a stream-form section. The stream object is added to _Trailers before the checks, so
    /// it stays in the list even when they reject it. The size and the stream's own number must
    /// both lie within the input length. The table is grown to size and, when needed, far enough to
    /// hold the stream's own number. FindQueue then decodes the entries.
    /// </summary>
    internal bool SortConfig(byte[] buffer, int offset)
    {
      bool found = PaneScopeAspectDesigner.HideSolution(1666337) != 0;
      ImageCollection xrefStream = this._Parser.DetachControl(buffer, PaneScopeAspectDesigner.HideSolution(1666341) != 0, "") as ImageCollection;
      if (xrefStream != null)
      {
        this._Trailers.Add(xrefStream);
        int size = xrefStream.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(48849), PaneScopeAspectDesigner.HideSolution(1666345));
        if (size < 0 || size > this._Input.Length || xrefStream.QuoteLine < 0 || xrefStream.QuoteLine >= this._Input.Length)
        {
          return found;
        }
        this.EnsureEntryCapacity(size);
        if ((xrefStream.QuoteLine < this._Entries.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666349))
        {
          this.EnsureEntryCapacity(xrefStream.QuoteLine + PaneScopeAspectDesigner.HideSolution(1666353));
        }
        found = this.FindQueue(xrefStream, size, offset);
      }
      return found;
    }

    /// <summary>
    /// Decodes the entries of a stream-form section. The widths array supplies three field widths.
    /// Without a sections array, the entries run from a fixed first number for size entries;
    /// otherwise the sections array is read as pairs of first number and count. All runs read on
    /// from the same data, so they must be handled in order. The result is that of the last run, or
    /// the initial value when there is no widths array.
    /// </summary>
    internal bool FindQueue(ImageCollection xrefStream, int size, int offset)
    {
      bool result = PaneScopeAspectDesigner.HideSolution(1666357) != 0;
      QueueOptions widths = xrefStream[ImageOptionsAspectDesigner.BuildDomain(14991)] as QueueOptions;
      if (widths != null)
      {
        int typeWidth = widths.DisableAspect(PaneScopeAspectDesigner.HideSolution(1666361));
        int offsetWidth = widths.DisableAspect(PaneScopeAspectDesigner.HideSolution(1666365));
        int generationWidth = widths.DisableAspect(PaneScopeAspectDesigner.HideSolution(1666369));
        DeploymentOptions data = xrefStream.SearchMemory as DeploymentOptions;
        QueueOptions sections = xrefStream[ImageOptionsAspectDesigner.BuildDomain(495998)] as QueueOptions;
        if (sections == null)
        {
          result = this.IncreaseDevice(data, PaneScopeAspectDesigner.HideSolution(1666373), size, typeWidth, offsetWidth, generationWidth, offset);
        }
        else
        {
          for (int i = PaneScopeAspectDesigner.HideSolution(1666377); i < sections.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1666385))
          {
            int first = sections.DisableAspect(i);
            int count = sections.DisableAspect(i + PaneScopeAspectDesigner.HideSolution(1666381));
            result = this.IncreaseDevice(data, first, count, typeWidth, offsetWidth, generationWidth, offset);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Reads count fixed-width records from data, each holding a type, an offset and a generation
    /// field, every field built most significant byte first by shifting and adding. All three
    /// fields are read for every record, even one whose slot is skipped, so the data stays aligned
    /// with the next record. A field of width zero takes a default value, and the type number maps
    /// to a type char. offset is added for one type only, and only empty slots inside the table are
    /// filled. The return value is always the same fixed value.
    /// </summary>
    internal bool IncreaseDevice(DeploymentOptions data, int first, int count, int typeWidth, int offsetWidth, int generationWidth, int offset)
    {
      int typeValue = PaneScopeAspectDesigner.HideSolution(1666389);
      int offsetValue = PaneScopeAspectDesigner.HideSolution(1666393);
      int generationValue = PaneScopeAspectDesigner.HideSolution(1666397);
      for (int number = first; number < first + count; number += PaneScopeAspectDesigner.HideSolution(1666481))
      {
        int initial = PaneScopeAspectDesigner.HideSolution(1666401);
        generationValue = initial;
        offsetValue = initial;
        typeValue = initial;
        for (int i = PaneScopeAspectDesigner.HideSolution(1666405); i < typeWidth; i += PaneScopeAspectDesigner.HideSolution(1666413))
        {
          typeValue = (typeValue << PaneScopeAspectDesigner.HideSolution(1666409)) + data.ReadByte();
        }
        for (int i = PaneScopeAspectDesigner.HideSolution(1666417); i < offsetWidth; i += PaneScopeAspectDesigner.HideSolution(1666425))
        {
          offsetValue = (offsetValue << PaneScopeAspectDesigner.HideSolution(1666421)) + data.ReadByte();
        }
        for (int i = PaneScopeAspectDesigner.HideSolution(1666429); i < generationWidth; i += PaneScopeAspectDesigner.HideSolution(1666437))
        {
          generationValue = (generationValue << PaneScopeAspectDesigner.HideSolution(1666433)) + data.ReadByte();
        }
        if (number >= 0 && number < this._Entries.Length && this._Entries[number] == null)
        {
          int kind = typeWidth != 0 ? typeValue : PaneScopeAspectDesigner.HideSolution(1666441);
          char type = (char)(kind == 0 ? PaneScopeAspectDesigner.HideSolution(1666465) : (kind == PaneScopeAspectDesigner.HideSolution(1666445) ? PaneScopeAspectDesigner.HideSolution(1666461) : (kind == PaneScopeAspectDesigner.HideSolution(1666449) ? PaneScopeAspectDesigner.HideSolution(1666457) : PaneScopeAspectDesigner.HideSolution(1666453))));
          long position = offsetWidth != 0 ? offsetValue : PaneScopeAspectDesigner.HideSolution(1666469);
          if (type == PaneScopeAspectDesigner.HideSolution(1666473))
          {
            position += offset;
          }
          int generation = generationWidth != 0 ? generationValue : PaneScopeAspectDesigner.HideSolution(1666477);
          this._Entries[number] = new AssistantScope(position, generation, type);
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1666485) != 0;
    }

    /// <summary>
    /// Unpacks an object stream. The header holds count pairs of object number and relative offset,
    /// parsed by a separate parser over the stream data that still shares _Buffer. Each object is
    /// then parsed at firstOffset plus its relative offset. Example: firstOffset 40 and relative
    /// offset 15 put the object at byte 55 of the data. A number outside the table throws
    /// IconContext. For entries of one type, the value is stored only when Publish equals this
    /// stream's QuoteLine.
    /// </summary>
    private void ReadObjectStream(ImageCollection objectStream, int entryIndex)
    {
      int count = objectStream.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(22421), PaneScopeAspectDesigner.HideSolution(1666537));
      int firstOffset = objectStream.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(496011), PaneScopeAspectDesigner.HideSolution(1666541));
      int[] numbers = new int[count];
      int[] offsets = new int[count];
      DeploymentOptions data = objectStream.SearchMemory as DeploymentOptions;
      ActivatorSerializer parser = new ActivatorSerializer(data);
      VectorFactory tokenType = (VectorFactory)PaneScopeAspectDesigner.HideSolution(1666545);
      for (int i = PaneScopeAspectDesigner.HideSolution(1666549); i < count; i += PaneScopeAspectDesigner.HideSolution(1666569))
      {
        // A header token of another type leaves that slot at the array default of zero.
        int length = parser.Publish.DetachControl(this._Buffer, out tokenType);
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666553))
        {
          numbers[i] = (int)TemplateTable.Join(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666557), length);
        }
        length = parser.Publish.DetachControl(this._Buffer, out tokenType);
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666561))
        {
          offsets[i] = (int)TemplateTable.Join(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666565), length);
        }
      }
      for (int i = PaneScopeAspectDesigner.HideSolution(1666573); i < count; i += PaneScopeAspectDesigner.HideSolution(1666605))
      {
        if ((numbers[i] < PaneScopeAspectDesigner.HideSolution(1666577) ? PaneScopeAspectDesigner.HideSolution(1666585) : ((numbers[i] < this._Entries.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666581) ? 1 : 0)) != 0)
        {
          throw new IconContext(string.Format(ImageOptionsAspectDesigner.BuildDomain(496024), numbers[i], this._Entries.Length - PaneScopeAspectDesigner.HideSolution(1666589)));
        }
        data.Seek(firstOffset + offsets[i], (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1666593));
        WindowLoader value = parser.ReplaceConnection(this._Buffer, numbers[i]);
        if (this._Entries[numbers[i]] != null)
        {
          if ((this._Entries[numbers[i]].SplitBookmark != PaneScopeAspectDesigner.HideSolution(1666597) ? PaneScopeAspectDesigner.HideSolution(1666601) : (this._Entries[numbers[i]].Publish == objectStream.QuoteLine ? 1 : 0)) != 0)
          {
            this._Entries[numbers[i]].Join = value;
          }
        }
      }
    }

    /// <summary>
    /// Final pass that replaces every remaining reference inside loaded objects with the object it
    /// names. Entries whose Join kind falls in a range of kinds are walked as dictionaries, and one
    /// kind is walked as arrays; the unsigned subtraction tests that range in a single comparison.
    /// Pages in _Pages whose FormatMenu equals a fixed value are walked separately.
    /// </summary>
    internal void DisconnectDirectory()
    {
      for (int i = PaneScopeAspectDesigner.HideSolution(1666609); i < this._Entries.Length; i += PaneScopeAspectDesigner.HideSolution(1666629))
      {
        if ((this._Entries[i] == null ? PaneScopeAspectDesigner.HideSolution(1666613) : (this._Entries[i].Join != null ? 1 : 0)) != 0)
        {
          FileScope kind = this._Entries[i].Join.CopyAssembly;
          if ((uint)((int)kind - PaneScopeAspectDesigner.HideSolution(1666617)) <= (uint)PaneScopeAspectDesigner.HideSolution(1666621))
          {
            this.ResolveDictionary(this._Entries[i].Join as QueueType);
          }
          else if ((int)kind == PaneScopeAspectDesigner.HideSolution(1666625))
          {
            this.ResolveArray(this._Entries[i].Join as QueueOptions);
          }
        }
      }
      for (int i = PaneScopeAspectDesigner.HideSolution(1666633); i < this._Pages.Count; i += PaneScopeAspectDesigner.HideSolution(1666641))
      {
        if (this._Pages[i].FormatMenu == PaneScopeAspectDesigner.HideSolution(1666637))
        {
          this.ResolveDictionary(this._Pages[i]);
        }
      }
    }

    /// <summary>
    /// Replaces reference values with resolved ones, using ViewDeployment when resolution gives
    /// null, and recurses into dictionaries and arrays held directly. Resolved values are not
    /// walked further here; DisconnectDirectory reaches them through their own entries, so
    /// references between objects do not make this recursion follow them. The keys are taken as a
    /// snapshot before any value is replaced.
    /// </summary>
    private void ResolveDictionary(QueueType dictionary)
    {
      string[] keys = dictionary.SelectProcess;
      for (int i = PaneScopeAspectDesigner.HideSolution(1666645); i < keys.Length; i += PaneScopeAspectDesigner.HideSolution(1666653))
      {
        string key = keys[i];
        switch (dictionary[key].CopyAssembly)
        {
          case FileScope.firstContainer:
            {
              WindowLoader value = this.DisableAspect(dictionary[key] as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1666649) != 0, "");
              if (value == null)
              {
                value = CommandStack.ViewDeployment;
              }
              dictionary[key] = value;
              break;
            }
          case FileScope.currentNode:
            this.ResolveDictionary(dictionary[key] as QueueType);
            break;
          case FileScope.addressSet:
            this.ResolveArray(dictionary[key] as QueueOptions);
            break;
        }
      }
    }

    /// <summary>
    /// Array counterpart of ResolveDictionary, with the same three cases; elements are replaced in
    /// place by index.
    /// </summary>
    private void ResolveArray(QueueOptions array)
    {
      for (int i = PaneScopeAspectDesigner.HideSolution(1666657); i < array.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1666665))
      {
        switch (array[i].CopyAssembly)
        {
          case FileScope.firstContainer:
            {
              WindowLoader value = this.DisableAspect(array[i] as OutlineInfo, this._Security, PaneScopeAspectDesigner.HideSolution(1666661) != 0, "");
              if (value == null)
              {
                value = CommandStack.ViewDeployment;
              }
              array[i] = value;
              break;
            }
          case FileScope.currentNode:
            this.ResolveDictionary(array[i] as QueueType);
            break;
          case FileScope.addressSet:
            this.ResolveArray(array[i] as QueueOptions);
            break;
        }
      }
    }

    /// <summary>
    /// Position of objectNumber in _PageObjectNumbers, or -1 when List.IndexOf does not find it.
    /// With duplicates, the first position is returned.
    /// </summary>
    internal int UpdatePage(long objectNumber)
    {
      return this._PageObjectNumbers.IndexOf(objectNumber);
    }

    /// <summary>
    /// Finds page index by walking the page tree from the catalog's root, with current counting the
    /// pages passed so far. The result is null when the walk does not reach that index.
    /// </summary>
    internal QueueType DisconnectToolbar(int index)
    {
      if ((index < PaneScopeAspectDesigner.HideSolution(1666669) ? PaneScopeAspectDesigner.HideSolution(1666677) : ((index < this._PageCount ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666673) ? 1 : 0)) != 0)
      {
        throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(495909));
      }
      QueueType pages = this._Catalog[SolutionEventArgs.@lock] as QueueType;
      int current = PaneScopeAspectDesigner.HideSolution(1666681);
      QueueType page = this.FindPage(pages, index, ref current);
      return page;
    }

    /// <summary>
    /// Returns the node for index and moves current past the pages it skips. A node counts as a
    /// page when its type string matches, or when it has no kids key, and it is returned when index
    /// equals current. Otherwise the node's count decides: when index falls below current + count,
    /// the kids are resolved (not stored back) and searched in order; else the whole subtree is
    /// skipped by adding count. Example: looking for index 7, a subtree with count 5 at current 0
    /// is skipped, so current becomes 5; the next subtree with count 4 covers 5 to 8 and is
    /// searched.
    /// </summary>
    private QueueType FindPage(QueueType node, int index, ref int current)
    {
      if ((!(node.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30265), "") == ImageOptionsAspectDesigner.BuildDomain(496095) || node[SolutionEventArgs.userDataLength] == null) ? PaneScopeAspectDesigner.HideSolution(1666685) : (index == current ? 1 : 0)) != 0)
      {
        return node;
      }
      int count = node.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(2103), PaneScopeAspectDesigner.HideSolution(1666689));
      if ((index < current ? PaneScopeAspectDesigner.HideSolution(1666693) : (index < current + count ? 1 : 0)) != 0)
      {
        QueueOptions kids = node[SolutionEventArgs.userDataLength] as QueueOptions;
        if (kids == null)
        {
          OutlineInfo kidsReference = node[SolutionEventArgs.userDataLength] as OutlineInfo;
          if (kidsReference != null)
          {
            kids = this.DisableAspect(kidsReference, this._Security, PaneScopeAspectDesigner.HideSolution(1666697) != 0, "") as QueueOptions;
          }
        }
        if (kids == null)
        {
          return null;
        }
        QueueType kid = null;
        for (int i = PaneScopeAspectDesigner.HideSolution(1666701); i < kids.AttachAspect; i += PaneScopeAspectDesigner.HideSolution(1666709))
        {
          kid = kids[i] as QueueType;
          if (kid == null)
          {
            OutlineInfo kidReference = kids[i] as OutlineInfo;
            if (kidReference != null)
            {
              kid = this.DisableAspect(kidReference, this._Security, PaneScopeAspectDesigner.HideSolution(1666705) != 0, "") as QueueType;
            }
          }
          kid = this.FindPage(kid, index, ref current);
          if (kid != null)
          {
            return kid;
          }
        }
      }
      else
      {
        current = current + count;
      }
      return null;
    }

    /// <summary>
    /// Rebuilds the entry table by scanning the file from position rather than trusting its
    /// cross-reference sections. After skipping past the header signature when it is found, it
    /// tokenizes to the end, keeping the last two numeric tokens with their start offsets and
    /// recording an object each time the object-start token follows them. Trailers and stream
    /// sections met on the way update the remembered root, info and other values, and each becomes
    /// a rebuilt trailer inserted at a fixed index of _Trailers.
    /// </summary>
    internal bool CopyDomain(long position)
    {
      this._Input.Position = position;
      long start = this._Input.Position;
      // The first block is read only to find the header. The position is restored to start, then
      // moved just past the signature when the signature is found.
      this._Input.Read(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666829), PaneScopeAspectDesigner.HideSolution(1666833));
      this._Input.Position = start;
      byte[] signature = new byte[PaneScopeAspectDesigner.HideSolution(1666837)];
      PaneScopeAspectDesigner.SplitBookmark(signature, 1666841);
      int headerIndex = ClientStack.BuildDomain(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666847), signature);
      if ((headerIndex < PaneScopeAspectDesigner.HideSolution(1666851) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1666855))
      {
        this._Input.Position = start + headerIndex + PaneScopeAspectDesigner.HideSolution(1666859);
      }
      WindowLoader wrapperValue = null;
      WindowLoader wrapperInstanceValue = null;
      WindowLoader rootValue = null;
      WindowLoader infoValue = null;
      WindowLoader fontValue = null;
      long tokenStart = PaneScopeAspectDesigner.HideSolution(1666863);
      long previousNumber = PaneScopeAspectDesigner.HideSolution(1666867);
      long maxNumber = PaneScopeAspectDesigner.HideSolution(1666871);
      long lastNumber = PaneScopeAspectDesigner.HideSolution(1666875);
      long previousStart = PaneScopeAspectDesigner.HideSolution(1666879);
      long lastStart = PaneScopeAspectDesigner.HideSolution(1666883);
      List<long[]> objects = new List<long[]>();
      int length = PaneScopeAspectDesigner.HideSolution(1666887);
      while (true)
      {
        tokenStart = this._Input.Position;
        VectorFactory tokenType;
        length = this._Parser.Publish.DetachControl(this._Buffer, out tokenType);
        // Numeric tokens shift a two-slot history, so when the object-start token arrives,
        // previousNumber and lastNumber are the two numbers just before it. Example: 12 at offset
        // 3400 then 0 at 3403 gives previousNumber 12, lastNumber 0 and previousStart 3400.
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666891))
        {
          previousStart = lastStart;
          previousNumber = lastNumber;
          lastStart = tokenStart;
          lastNumber = (int)TemplateTable.Join(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666895), length);
        }
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666899))
        {
          long[] found = new long[PaneScopeAspectDesigner.HideSolution(1666903)];
          found[PaneScopeAspectDesigner.HideSolution(1666907)] = previousNumber;
          found[PaneScopeAspectDesigner.HideSolution(1666911)] = lastNumber;
          found[PaneScopeAspectDesigner.HideSolution(1666915)] = previousStart;
          objects.Add(found);
          if (previousNumber > maxNumber)
          {
            maxNumber = previousNumber;
          }
          // GeneratePage receives the two wrapper values by ref, so parsing the object body can
          // change them.
          QueueType value = this.GeneratePage(ref wrapperValue, ref wrapperInstanceValue);
          if (value != null)
          {
            string type = value.PrintResource(SolutionEventArgs.childContainer, "");
            // An object whose type string matches is taken as a stream-form section. Its non-null
            // trailer keys update the remembered values. A new ImageCollection carrying those
            // values, the source's data, and a size of maxNumber plus a constant is then inserted
            // into _Trailers.
            if (type == ImageOptionsAspectDesigner.BuildDomain(496119))
            {
              if (value[SolutionEventArgs.wrapper] != null)
              {
                wrapperValue = value[SolutionEventArgs.wrapper];
              }
              if (value[SolutionEventArgs.wrapperInstance] != null)
              {
                wrapperInstanceValue = value[SolutionEventArgs.wrapperInstance];
              }
              if (value[SolutionEventArgs.namesList] != null)
              {
                rootValue = value[SolutionEventArgs.namesList];
              }
              if (value[SolutionEventArgs.uriInitialized] != null)
              {
                infoValue = value[SolutionEventArgs.uriInitialized];
              }
              if (value[SolutionEventArgs.fontInitialized] != null)
              {
                fontValue = value[SolutionEventArgs.fontInitialized];
              }
              ImageCollection trailerStream = new ImageCollection(value.FindEmulator);
              // The size counts only objects seen so far, so a section met early in the scan gets
              // a smaller size than one met later.
              trailerStream[SolutionEventArgs.reasonPosition] = new ConnectionLayout((double)(maxNumber + PaneScopeAspectDesigner.HideSolution(1666919)));
              ImageCollection sourceStream = value as ImageCollection;
              if (sourceStream != null)
              {
                trailerStream.ChangePartition = sourceStream.ChangePartition;
              }
              trailerStream[SolutionEventArgs.namesList] = rootValue;
              trailerStream[SolutionEventArgs.wrapper] = wrapperValue;
              trailerStream[SolutionEventArgs.uriInitialized] = infoValue;
              trailerStream[SolutionEventArgs.fontInitialized] = fontValue;
              trailerStream[SolutionEventArgs.wrapperInstance] = wrapperInstanceValue;
              this._Trailers.Insert(PaneScopeAspectDesigner.HideSolution(1666923), trailerStream);
            }
          }
        }
        // A trailer token. The dictionary after it updates the remembered values the same way, and
        // a plain rebuilt trailer with the current size is inserted.
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666927))
        {
          QueueType trailer = this._Parser.Join(this._Buffer, PaneScopeAspectDesigner.HideSolution(1666931), PaneScopeAspectDesigner.HideSolution(1666935));
          if (trailer[SolutionEventArgs.wrapper] != null)
          {
            wrapperValue = trailer[SolutionEventArgs.wrapper];
          }
          if (trailer[SolutionEventArgs.wrapperInstance] != null)
          {
            wrapperInstanceValue = trailer[SolutionEventArgs.wrapperInstance];
          }
          if (trailer[SolutionEventArgs.namesList] != null)
          {
            rootValue = trailer[SolutionEventArgs.namesList];
          }
          if (trailer[SolutionEventArgs.uriInitialized] != null)
          {
            infoValue = trailer[SolutionEventArgs.uriInitialized];
          }
          if (trailer[SolutionEventArgs.fontInitialized] != null)
          {
            fontValue = trailer[SolutionEventArgs.fontInitialized];
          }
          QueueType rebuilt = new QueueType();
          rebuilt[SolutionEventArgs.reasonPosition] = new ConnectionLayout((double)(maxNumber + PaneScopeAspectDesigner.HideSolution(1666939)));
          rebuilt[SolutionEventArgs.namesList] = rootValue;
          rebuilt[SolutionEventArgs.wrapper] = wrapperValue;
          rebuilt[SolutionEventArgs.uriInitialized] = infoValue;
          rebuilt[SolutionEventArgs.fontInitialized] = fontValue;
          rebuilt[SolutionEventArgs.wrapperInstance] = wrapperInstanceValue;
          this._Trailers.Insert(PaneScopeAspectDesigner.HideSolution(1666943), rebuilt);
        }
        // For this token type, one extra byte is consumed from the input.
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666947))
        {
          this._Input.ReadByte();
        }
        if ((int)tokenType == PaneScopeAspectDesigner.HideSolution(1666951))
        {
          break;
        }
      }
      // The table is sized from the largest object number seen. Records are applied in file order,
      // so when a number occurs more than once, the last occurrence in the file wins.
      this.EnsureEntryCapacity(maxNumber + PaneScopeAspectDesigner.HideSolution(1666959));
      for (int i = PaneScopeAspectDesigner.HideSolution(1666963); i < objects.Count; i += PaneScopeAspectDesigner.HideSolution(1666983))
      {
        long[] found = objects[i];
        long number = found[PaneScopeAspectDesigner.HideSolution(1666967)];
        long generation = found[PaneScopeAspectDesigner.HideSolution(1666971)];
        long objectStart = found[PaneScopeAspectDesigner.HideSolution(1666975)];
        this._Entries[number] = new AssistantScope(objectStart, (int)generation, (char)PaneScopeAspectDesigner.HideSolution(1666979));
      }
      // Stream sections found in the scan are decoded with a fixed offset. Because IncreaseDevice
      // fills only empty slots, objects located by the scan keep their scanned positions.
      for (int i = PaneScopeAspectDesigner.HideSolution(1666987); i < this._Trailers.Count; i += PaneScopeAspectDesigner.HideSolution(1666999))
      {
        ImageCollection xrefStream = this._Trailers[i] as ImageCollection;
        if (xrefStream != null)
        {
          int size = xrefStream.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(48849), PaneScopeAspectDesigner.HideSolution(1666991));
          this.FindQueue(xrefStream, size, PaneScopeAspectDesigner.HideSolution(1666995));
        }
      }
      // One entry at a fixed index is always overwritten with fixed values, whatever the scan
      // found there.
      this._Entries[PaneScopeAspectDesigner.HideSolution(1667003)] = new AssistantScope(PaneScopeAspectDesigner.HideSolution(1667007), PaneScopeAspectDesigner.HideSolution(1667011), (char)PaneScopeAspectDesigner.HideSolution(1667015));
      return PaneScopeAspectDesigner.HideSolution(1667019) != 0;
    }

    /// <summary>
    /// Builds _Catalog directly from the entry table using the trailer's root reference, without
    /// resolving anything. The root's entry must exist and should already hold its object in Join,
    /// for example after a loading pass.
    /// </summary>
    internal void FindEmulator()
    {
      QueueType trailer = this._Trailers[PaneScopeAspectDesigner.HideSolution(1667196)];
      OutlineInfo rootReference = trailer[SolutionEventArgs.namesList] as OutlineInfo;
      if (rootReference != null)
      {
        AssistantScope entry = this.CheckDisk[rootReference.ListReference];
        this._Catalog = new SolutionInvoker(entry.Join as QueueType);
      }
    }
  }
}
