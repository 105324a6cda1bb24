/*
 * Static helpers over nested dictionaries (AddinHelper) that point to their parent through the
 * entry under SelectionLoader.urlSet, and over lists (SolutionList) of such dictionaries. One
 * group walks that parent link: it builds a widget's full field dictionary with inherited entries,
 * finds the nearest non-empty value of a key, and finds or creates a parent dictionary through
 * lookup tables. Another group turns a list of dictionaries into NodeProvider objects, recursing
 * into nested lists first and picking the concrete type from a string and flag bits. The last
 * group finds the hosting WindowType for a dictionary, derives a scale and offset from a
 * four-number list and that page's number arrays, and appends them and a generated key to a
 * stream. Most methods change the dictionaries they are given in place, adding missing tables,
 * padding arrays and recording pages under new keys, so later calls see those changes.
 */
namespace MivaFen.Inspector
{
  using System;
  using System.IO;

  /// <summary>
  /// Has no instance state; every member below is static and the constructor does nothing.
  /// </summary>
  internal class PluginList
  {
    public PluginList()
    {
    }
    #region static

    private static void NavigateXmlFile(string lineAvailable, AddinHelper managerInitialized, AddinHelper activeMessage)
    {
      // Move the property from the old parent to the new parent.
      OptionsConverter lineEnabled = managerInitialized[lineAvailable];
      // A missing entry leaves both dictionaries unchanged, so the target keeps whatever it
      // already held under that key.
      if (lineEnabled != null)
      {
        // The source is cleared before the target is set, so passing the same dictionary as both
        // arguments leaves the value in place.
        managerInitialized[lineAvailable] = null;
        activeMessage[lineAvailable] = lineEnabled;
      }
    }

    /// <summary>
    /// The field a widget annotation belongs to, as one dictionary: a copy of the widget cut from
    /// its parents, filled with the entries it inherits (the nearest value wins, additional
    /// actions are merged) and named with the full dotted field name. The walk up stops at an
    /// ancestor without a name. Without a field type anywhere the widget is no field and the
    /// result is null. The form dictionary is set on the result by the caller.
    /// </summary>
    internal static AddinHelper ReplaceComponent(AddinHelper lineAvailable, AddinHelper managerInitialized)
    {
      // No widget, no field: the caller gets null without anything being built.
      if (lineAvailable == null)
      {
        return null;
      }

      // Top-level entries are assigned into a fresh AspectStack as they are; only values inherited
      // from ancestors below go through IncreaseDockingPane.
      AddinHelper widget = new AspectStack();
      foreach (string key in lineAvailable.PublishProcess)
      {
        widget[key] = lineAvailable[key];
      }
      // Only the copy loses its parent link; the walk reads the parent from the original widget,
      // so clearing it here does not stop the walk.
      widget[SelectionLoader.urlSet] = null;

      string name = lineAvailable.CleanPackage("T", "");
      string fieldType = lineAvailable.CleanPackage("FT", "");
      AddinHelper parent = lineAvailable[SelectionLoader.urlSet] as AddinHelper;

      while (parent != null)
      {
        // The field type comes from the nearest dictionary that has one; this runs before the name
        // check, so an unnamed ancestor that ends the walk can still supply it.
        if (fieldType == "")
        {
          fieldType = parent.CleanPackage("FT", "");
        }

        string parentName = parent.CleanPackage("T", "");
        if (parentName == "")
        {
          break;
        }

        // Nearest-first: child "city" under "address" under "form" is "form.address.city".
        name = name != "" ? parentName + "." + name : parentName;

        // Each key of this ancestor is inherited, merged (for action dictionaries) or ignored
        // because the copy already has a value from a dictionary nearer to the widget.
        foreach (string key in parent.PublishProcess)
        {
          // The children list and the key given by SelectionLoader.urlSet.AddMethod are never
          // inherited or merged.
          if (key == "Kids" || key == SelectionLoader.urlSet.AddMethod)
          {
            continue;
          }

          // Since the walk goes nearest-first, a key set by the widget or a closer ancestor is
          // non-null here and is kept.
          if (widget[key] == null)
          {
            widget[key] = parent[key].IncreaseDockingPane();
          }
          else if (key == "AA")
          {
            // When the copy's entry is not a dictionary an empty one is used, and it replaces that
            // entry only if the ancestor contributed actions; for an action key present in both,
            // the ancestor's value is written over the one already there.
            AddinHelper widgetActions = widget["AA"] as AddinHelper ?? new AddinHelper();
            AddinHelper parentActions = parent["AA"] as AddinHelper;
            if (parentActions != null)
            {
              foreach (string actionKey in parentActions.PublishProcess)
              {
                widgetActions[actionKey] = parentActions[actionKey].IncreaseDockingPane();
              }
            }
            // An empty merge is not stored, so a widget without actions does not gain an empty
            // action dictionary.
            if (widgetActions.PublishBookmark > 0)
            {
              widget["AA"] = widgetActions;
            }
          }
        }

        parent = parent[SelectionLoader.urlSet] as AddinHelper;
      }

      // A dotted name may have been built, but without a field type anywhere on the walk the
      // widget is not treated as a field.
      if (fieldType == "")
      {
        return null;
      }

      // T is overwritten with the dotted name; a widget with an empty T under a parent named "a"
      // gets "a", with no leading dot.
      widget["T"] = new BuilderResolver(name);
      return widget;
    }

    internal static AddinHelper OrderPartition(AddinHelper lineAvailable)
    {
      // The parent is the dictionary stored under urlSet, the link SaveLine walks and the
      // callers set when they move an entry.
      return lineAvailable[SelectionLoader.urlSet] as AddinHelper;
    }

    internal static string SaveLine(AddinHelper lineAvailable)
    {
      // Find the first not-null xref key starting at the given xref and moving towards the root of the xref tree.
      var xrefCurrent = lineAvailable[SelectionLoader.urlSet] as AddinHelper;

      // The dictionary's own value is tried first; an empty string counts as absent and makes the
      // walk continue upward.
      string key = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30638), "");
      while (key == "" && xrefCurrent != null)
      {
        key = xrefCurrent.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30638), "");
        // A dictionary whose parent link refers to itself ends the walk; a link that is not a
        // dictionary ends it by turning into null. If no dictionary has the value, the result is
        // an empty string.
        if (xrefCurrent != xrefCurrent[SelectionLoader.urlSet])
        {
          xrefCurrent = xrefCurrent[SelectionLoader.urlSet] as AddinHelper;
        }
        else
        {
          break;
        }
      }
      return key;
    }

    /// <summary>
    /// Finds the parent dictionary registered for the given key, first in the table reached through
    /// lastWindow, then in each dictionary's previousWindow table up the parent chain, trying the
    /// key itself and then two fallback keys; for six keys a fresh root is built when nothing is
    /// found, otherwise null is returned.
    /// </summary>
    internal static AddinHelper RebuildAddin(AddinHelper lineAvailable, string managerInitialized)
    {
      AddinHelper existingParent = null;
      
      // Retrieve existing XRef parent
      var lastXref = lineAvailable[SelectionLoader.lastWindow] as AddinHelper;
      // Every link of this four-step chain must be a dictionary; a missing one just leaves the
      // parent unset for the walk below.
      if (lastXref != null)
      {
        var previousXref = lastXref[SelectionLoader.parentSyncObject] as AddinHelper;
        if (previousXref != null)
        {
          var keywords = previousXref[SelectionLoader.previousKeywords] as AddinHelper;
          if (keywords != null)
          {
            var newXrefs = keywords[SelectionLoader.optionsInitialized] as AddinHelper;
            if (newXrefs != null)
            {
              existingParent = newXrefs[managerInitialized] as AddinHelper;
            }
          }
        }
      }
      
      // Find the first existing parent key starting at the given xref and moving towards the root of the xref tree.
      string[] parents = {managerInitialized, IconConverterContextEditor.NavigateXmlFile(30645), IconConverterContextEditor.NavigateXmlFile(30656)};
      // Becomes true whenever the walk moves on, including the move past the last ancestor, and is
      // never reset between keys.
      bool foundInPrevious = false;
      // Each pass tries one key of parents, in order; the first key with a match stops the search.
      for (int i = 0;;)
      {
        var xrefCurrent = lineAvailable;
        // Skipped when the lastWindow lookup already found a parent, so that result is not
        // overridden.
        if (existingParent == null)
        {
          while (xrefCurrent != null)
          {
            var innerDict = xrefCurrent[SelectionLoader.previousWindow] as AddinHelper;
            if (innerDict != null)
            {
              var keywords = innerDict[SelectionLoader.optionsInitialized] as AddinHelper;
              if (keywords != null)
              {
                existingParent = keywords.QuoteToolbox(parents[i], null) as AddinHelper;
              }
            }
            
            if (existingParent != null)
            {
              break;
            }
            
            // A missing parent also takes this branch, setting xrefCurrent to null and ending the
            // loop; only a self-referencing link takes the else.
            if (xrefCurrent[SelectionLoader.urlSet] != xrefCurrent)
            {
              xrefCurrent = xrefCurrent[SelectionLoader.urlSet] as AddinHelper;
              foundInPrevious = true;
            }
            else
            {
              break;
            }
          }
        }
        
        if (existingParent != null)
        {
          break;
        }
        
        i += 1;
        // After all three keys the search gives up with existingParent still null.
        if (i == parents.Length)
        {
          break;
        }
      }
      
      // Only the six keys tested below get a new root; any other key returns null. The two groups
      // differ only in the value stored under nextKeywords (lastLine or idHeader).
      if (existingParent == null)
      {
        // No parent (trailer). Create root dictionary and set it as parent.
        if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(30677) ||
            managerInitialized == IconConverterContextEditor.NavigateXmlFile(30690) ||
            managerInitialized == IconConverterContextEditor.NavigateXmlFile(30645) ||
            managerInitialized == IconConverterContextEditor.NavigateXmlFile(30656))
        {
          // The new root is returned but not recorded in any table here, so each such call builds
          // a separate dictionary.
          existingParent = new AspectStack();
          existingParent[SelectionLoader.categoryHandle] = SelectionLoader.optionsInitialized;
          existingParent[SelectionLoader.messageID] = SelectionLoader.rootData;
          existingParent[SelectionLoader.windowID] = SelectionLoader.parentTimer;
          existingParent[SelectionLoader.nextKeywords] = SelectionLoader.lastLine;
        }
        else if (managerInitialized == IconConverterContextEditor.NavigateXmlFile(30707) ||
                 managerInitialized == IconConverterContextEditor.NavigateXmlFile(30718))
        {
          existingParent = new AspectStack();
          existingParent[SelectionLoader.categoryHandle] = SelectionLoader.optionsInitialized;
          existingParent[SelectionLoader.messageID] = SelectionLoader.rootData;
          existingParent[SelectionLoader.windowID] = SelectionLoader.parentTimer;
          existingParent[SelectionLoader.nextKeywords] = SelectionLoader.idHeader;
        }
      }
      else if (foundInPrevious)
      {
        // Store the parent in tmp xrefs in case we need to restore old parent later.
        AddinHelper tmpXrefs = lineAvailable[SelectionLoader.previousWindow] as AddinHelper;
        // The tables are created on demand on the starting dictionary itself.
        if (tmpXrefs == null)
        {
          tmpXrefs = new AddinHelper();
          lineAvailable[SelectionLoader.previousWindow] = tmpXrefs;
        }
          
        AddinHelper tmpParents = tmpXrefs[SelectionLoader.optionsInitialized] as AddinHelper; 
        if (tmpParents == null)
        {
          tmpParents = new AddinHelper();
          tmpXrefs[SelectionLoader.optionsInitialized] = tmpParents;
        }
          
        // Cached under the requested key even when a fallback key matched, so the next call for
        // this key finds it on the starting dictionary at the first key.
        tmpParents[managerInitialized] = existingParent;
      }
      
      return existingParent;
    }

    /// <summary>
    /// Each dictionary in the list either has its nested list processed first by recursion, or is
    /// turned into a NodeProvider through EditConfig and added to the output.
    /// </summary>
    internal static void AttachDrive(SolutionList lineAvailable, PackageStream managerInitialized, bool activeMessage)
    {
      // Stream data can't span across xref streams. Look for an xref stream.
      for (int i = 0; i < lineAvailable.OpenQueue; i++)
      {
        // List items that are not dictionaries are skipped.
        var xrefCurrent = lineAvailable[i] as AddinHelper;
        if (xrefCurrent != null)
        {
          var prevXref = xrefCurrent[SelectionLoader.currentGenerator] as SolutionList;
          // Recursion needs a non-empty nested list whose first item is a dictionary.
          bool recurse = prevXref != null && prevXref.OpenQueue > 0;
          if (recurse)
          {
            // Look for standard xref stream sub-dictionary entries in newer than current xref streams.
            var xrefStream = prevXref[0] as AddinHelper;
            if (xrefStream != null)
            {
              var type = xrefStream.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
              var index = xrefStream.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
              // If xref stream doesn't have mandatory stream entries it's not a valid standard xref stream. Ignore it!
              if (type == IconConverterContextEditor.NavigateXmlFile(14634) && index.Length == 0)
              {
                recurse = false;
              }
            }
            else
            {
              recurse = false;
            }
          }

          if (recurse)
          {
            // When recursing, the current dictionary itself is not passed to EditConfig; only
            // dictionaries reached at the bottom of nested lists are output.
            AttachDrive(prevXref, managerInitialized, activeMessage);
          }
          else
          {
            // This is the bottom-most xref stream. Inject it into output and end stream data injection.
            var xref = EditConfig(xrefCurrent, true, activeMessage);
            managerInitialized.EditConfig(xref);
          }
        }
      }
    }
    
    internal static AddinHelper ToggleDatabase(AddinHelper lineAvailable)
    {
      // Create fake xref stream "Previous" chain dictionaries for easy post-processing.
      var prevxrefs = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "").Split(' ');
      // Split on single spaces: an empty value yields one empty token, so the input only gets an
      // empty previousTimer and is itself returned; doubled spaces produce empty tokens that still
      // get dictionaries.
      var root = lineAvailable;
      lineAvailable[SelectionLoader.previousTimer] = new BuilderResolver(prevxrefs[prevxrefs.Length - 1]);
      // Every earlier token gets a dictionary of its own, so "a b c" creates two dictionaries, for "b"
      // and "a", above the original. The returned value is the topmost one, not the input.
      for (int i = prevxrefs.Length - 2; i >= 0; --i)
      {
        var dict = new AspectStack();
        dict[SelectionLoader.previousTimer] = new BuilderResolver(prevxrefs[i]);
        // Links run both ways: the lower dictionary's parent link points to the new one, and the
        // new one's currentGenerator list holds the lower one. For "a b c" the input (c) links up
        // to b, which links up to a.
        root[SelectionLoader.urlSet] = dict;
        var xrefs = new SolutionList();
        xrefs.ExtractOutline(root);
        dict[SelectionLoader.currentGenerator] = xrefs;
        root = dict;
      }

      return root;
    }

    internal static NodeProvider EditConfig(AddinHelper lineAvailable, bool managerInitialized, bool activeMessage)
    {
      // This is a standard xref stream
      var sr = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
      var type = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30014), "");
      // Missing values default to an empty string and 0.
      int prev = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(30761), 0);

      // Default
      ResourceType xrefType = RemoveProcess(type, prev);

      // Maybe it's getting arbitrary xrefs?
      if (xrefType == ResourceType.managerInitialized && lineAvailable[SelectionLoader.urlSet] != null)
      {
        // Only when the own values give the fallback type are the parent's values read; all three
        // replace the own ones, including the name, and the type is recomputed from them.
        var root = lineAvailable[SelectionLoader.urlSet] as AddinHelper;
        if (root != null)
        {
          sr = root.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
          type = root.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30014), "");
          prev = root.AttachConnection(IconConverterContextEditor.NavigateXmlFile(30761), 0);
          xrefType = RemoveProcess(type, prev);
        }
      }

      // Applied after the parent lookup, so it rewrites whichever name was chosen.
      sr = sr.Replace(IconConverterContextEditor.NavigateXmlFile(30768), IconConverterContextEditor.NavigateXmlFile(30771));
      if (sr == "")
      {
        // An empty name gets a random GUID in its default 36-character form, so the object is
        // never constructed with an empty name.
        sr = Guid.NewGuid().ToString();
      }

      NodeProvider xref = null;
      // Each of the eight values RemoveProcess can return has a case here; every constructor
      // receives the original dictionary, even when the values came from its parent.
      switch (xrefType)
      {
        case ResourceType.lineAvailable:
          xref = new MemoryInfo(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.managerInitialized:
          xref = new Stub(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.activeMessage:
          xref = new NetworkStream(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.lastPropStore:
          xref = new PluginTable(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.childVariable:
          xref = new BookmarkResolver(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.messageCollection:
          xref = new PartitionOptions(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.activeManager:
          xref = new ActivatorType(sr, lineAvailable, managerInitialized, activeMessage);
          break;
        case ResourceType.addressAvailable:
          xref = new NodeProvider(sr, lineAvailable, managerInitialized, activeMessage);
          break;
      }

      return xref;
    }

    /// <summary>
    /// Maps a type string and an integer of flag bits to a ResourceType. The checks are separate
    /// ifs, not else-ifs, so when several hold the last one wins; with none true the fallback
    /// managerInitialized is returned.
    /// </summary>
    private static ResourceType RemoveProcess(string lineAvailable, int managerInitialized)
    {
      var streamType = ResourceType.managerInitialized;

      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30774))
      {
        streamType = ResourceType.lastPropStore;
      }

      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30781) &&
          (managerInitialized & PaneManagerContextEditor.SaveLine(25273)) == PaneManagerContextEditor.SaveLine(25277))
      {
        streamType = ResourceType.activeMessage;
      }

      // The last clause compares the outcome of a mask test against another boolean, so whether
      // the test must be true or false depends on that lookup.
      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30781) &&
          (managerInitialized & PaneManagerContextEditor.SaveLine(25289)) != PaneManagerContextEditor.SaveLine(25293) &&
          ((managerInitialized & PaneManagerContextEditor.SaveLine(25297)) == PaneManagerContextEditor.SaveLine(25301)) == (PaneManagerContextEditor.SaveLine(25305) != 0))
      {
        streamType = ResourceType.lineAvailable;
      }

      // Shares its type string with the two checks above; if this one also holds, it replaces
      // their result.
      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30781) &&
          (managerInitialized & PaneManagerContextEditor.SaveLine(25317)) != PaneManagerContextEditor.SaveLine(25321) &&
          (managerInitialized & PaneManagerContextEditor.SaveLine(25325)) == PaneManagerContextEditor.SaveLine(25329))
      {
        streamType = ResourceType.childVariable;
      }

      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30790) &&
          (managerInitialized & PaneManagerContextEditor.SaveLine(25341)) == PaneManagerContextEditor.SaveLine(25345))
      {
        streamType = ResourceType.messageCollection;
      }

      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30790) &&
          ((managerInitialized & PaneManagerContextEditor.SaveLine(25357)) == PaneManagerContextEditor.SaveLine(25361)) == (PaneManagerContextEditor.SaveLine(25365) != 0))
      {
        streamType = ResourceType.activeManager;
      }

      // Checked last and needs no flags, so a match here overrides every earlier choice.
      if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(30797))
      {
        streamType = ResourceType.addressAvailable;
      }

      return streamType;
    }

    internal static WindowType ExitAssistant(SymbolStack lineAvailable, AddinHelper managerInitialized, bool activeMessage)
    {
      // This is a generic pdf object as the xref's Root object.
      WindowType root = null;
      // Read before SortRegistry and again after it, so a value that call stores under lastWindow
      // is used; with no SymbolStack the first read stands.
      var xrefInfo = managerInitialized[SelectionLoader.lastWindow] as AddinHelper;
      if (lineAvailable != null)
      {
        lineAvailable.SortRegistry(activeMessage);
        xrefInfo = managerInitialized[SelectionLoader.lastWindow] as AddinHelper;
      }

      if (xrefInfo != null)
      {
        var collection = xrefInfo[SelectionLoader.parentSyncObject] as AddinHelper;
        // With an empty root key the collection itself is the candidate; it must be a WindowType
        // to be returned.
        string rootKey = managerInitialized.CleanPackage(SelectionLoader.rootLine, "");
        if (rootKey != "" && collection != null)
        {
          // A missing key gives null, and so does an entry that is not a WindowType.
          collection = collection[rootKey] as AddinHelper;
        }
        root = collection as WindowType;
      }

      if (root != null)
      {
        // The found page is changed in place; the caller gets the same object with messageID set.
        root[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
      }

      return root;
    }

    /// <summary>
    /// Appends a four-number operand and a generated key to the stream for a dictionary whose
    /// activePropStore list holds four numbers, recording its hosting page in a state table under
    /// that key; the lastPropStore flag adds a filter first.
    /// </summary>
    internal static void EditSymbol(SymbolStack lineAvailable, AddinHelper managerInitialized, Stream activeMessage, bool lastPropStore, bool childVariable)
    {
      // Content stream data injection
      if (lastPropStore)
      {
        // Make sure it's a content stream
        string type = "";
        // True while the type came from the dictionary itself; when it came from the parent, the
        // parent is not consulted again for the parent value below.
        bool nextEnabled = true;
        if (managerInitialized[SelectionLoader.valuesLength] != null)
        {
          type = managerInitialized.CleanPackage(SelectionLoader.valuesLength, "");
        }
        else
        {
          var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
          if (dictionary != null)
          {
            type = dictionary.CleanPackage(SelectionLoader.valuesLength, "");
            nextEnabled = false;
          }
        }

        // Only dictionaries of this type are filtered; any other type, or none, goes straight to
        // the four-number check.
        if (type == IconConverterContextEditor.NavigateXmlFile(30774))
        {
          string parent = "";
          if (managerInitialized[SelectionLoader.parentVariable] != null)
          {
            parent = managerInitialized.CleanPackage(SelectionLoader.parentVariable, "");
            if (parent == "" && nextEnabled)
            {
              var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
              parent = dictionary.CleanPackage(SelectionLoader.parentVariable, "");
            }
          }
          else if (nextEnabled)
          {
            var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
            parent = dictionary.CleanPackage(SelectionLoader.parentVariable, "");
          }

          // A non-empty parent value passes; without one, the dictionary passes only if its
          // outputCount table holds a firstCategory or activeId list.
          if (parent == "")
          {
            // This content stream is a root dictionary! Page object root dictionaries can't have "Parent"
            // entries so these objects will not be rejected.
            var resources = managerInitialized[SelectionLoader.outputCount] as AddinHelper;
            if (resources == null)
            {
              return;
            }

            var pages = resources[SelectionLoader.firstCategory] as SolutionList;
            var content = resources[SelectionLoader.activeId] as SolutionList;

            // Reject possibly broken pages collection without contents or content collection contents.
            if (pages == null && content == null)
            {
              return;
            }
          }
        }
      }

      // Line manager content injection
      var workManager = managerInitialized[SelectionLoader.activePropStore] as SolutionList;
      // Exactly four numbers are required, two corner points. For 10, 20, 4, 8 the lower corner is
      // 4, 8 with width 6 and height 12.
      if (workManager == null || workManager.OpenQueue != 4)
      {
        return;
      }

      var x11 = workManager.BatchBuildNetwork(0);
      var y11 = workManager.BatchBuildNetwork(1);
      var x12 = workManager.BatchBuildNetwork(2);
      var y12 = workManager.BatchBuildNetwork(3);
      var minx1 = Math.Min(x11, x12);
      var miny1 = Math.Min(y11, y12);
      var width = Math.Abs(x12 - x11);
      var height = Math.Abs(y12 - y11);

      // Retrieve the hosting page.
      WindowType xref = ExitAssistant(lineAvailable, managerInitialized, true);
      // Check root page.
      if (xref != null && width > PaneManagerContextEditor.AttachDrive(25497) && height > PaneManagerContextEditor.AttachDrive(25505))
      {
        // Retrieve appearance states dictionaries.
        var xrefRoot = managerInitialized[SelectionLoader.addressDisposed] as AddinHelper;
        // The resource table is the root's own, else the nearest ancestor's through the parent
        // link; if none exists an empty one is attached to the root.
        var xrefResDict = xrefRoot[SelectionLoader.previousKeywords] as AddinHelper;
        if (xrefResDict == null)
        {
          var parent = xrefRoot;
          var test = parent[SelectionLoader.previousKeywords] as AddinHelper;
          while (test == null)
          {
            parent = parent[SelectionLoader.urlSet] as AddinHelper;
            if (parent == null)
            {
              break;
            }
            test = parent[SelectionLoader.previousKeywords] as AddinHelper;
          }
          if (test == null)
          {
            xrefResDict = new AddinHelper();
            xrefRoot[SelectionLoader.previousKeywords] = xrefResDict;
          }
          else
          {
            xrefResDict = test;
          }
        }

        // The state table is created on demand, so keys recorded by earlier calls stay in it.
        var pageStates = xrefResDict[SelectionLoader.valuesCollection] as AddinHelper;
        if (pageStates == null)
        {
          pageStates = new AddinHelper();
          xrefResDict[SelectionLoader.valuesCollection] = pageStates;
        }

        // Retrieve page collections.
        double[] pageOpList = null;
        // Stays at its default when the page has no cancelEnabled list.
        ActionEventArgs pageTransformsInverse = new ActionEventArgs();
        var tmpCol = xref[SelectionLoader.cancelEnabled] as SolutionList;
        if (tmpCol != null)
        {
          pageOpList = tmpCol.SavePage();
          // Shorter arrays are padded with zeros to ten and written back to the page, so indexes 4
          // to 9 below can be read.
          if (pageOpList.Length < 10)
          {
            var newOpList = new double[10];
            Array.Copy(pageOpList, newOpList, pageOpList.Length);
            pageOpList = newOpList;
            xref[SelectionLoader.cancelEnabled] = new SolutionList(pageOpList);
          }
          pageTransformsInverse = new ActionEventArgs(pageOpList[6], pageOpList[7], pageOpList[8], pageOpList[9], pageOpList[4], pageOpList[5]);
        }

        var pageTransforms = xref[SelectionLoader.namesCache] as SolutionList;
        // A missing array is set to 1, 0, 0, 1, 0, 0 and stored on the page for later calls.
        if (pageTransforms == null)
        {    
          double[] initial = {1.0, 0.0, 0.0, 1.0, 0.0, 0.0};
          pageTransforms = new SolutionList(initial);
          xref[SelectionLoader.namesCache] = pageTransforms;
        }

        // matrix = pageOpList * pageTransforms * pageInvTransform
        var pageTransformsArray = pageTransforms.SavePage();
        pageTransformsArray = pageTransformsInverse.SelectProcess(pageTransformsArray[0], pageTransformsArray[1], pageTransformsArray[2], pageTransformsArray[3]);

        // Equal values would divide by zero, so the scale falls back to 1. With width 6 and values
        // 3 and 1 the scale is 6 / 2 = 3; with entry 4 equal to 2 and left edge 4 the offset is 4
        // - 2 * 3 = -2.
        double scalex = pageTransformsArray[0] == pageTransformsArray[1] ? 1 : width / (pageTransformsArray[0] - pageTransformsArray[1]);
        double scaley = pageTransformsArray[2] == pageTransformsArray[3] ? 1 : height / (pageTransformsArray[2] - pageTransformsArray[3]);
        double translatex = minx1 - pageTransformsArray[4] * scalex;
        double translatey = miny1 - pageTransformsArray[5] * scaley;

        // Write the line to stream.
        var pos = activeMessage.Seek(0, SeekOrigin.End);
        // Writing starts at the end of the stream, after any existing content.
        BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31014));

        // Write pageTransformsArray matrix operand
        BookmarkLoader.SaveLine(activeMessage, new[] {scalex, scaley, translatex, translatey});
        BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31019));

        // Find unique stream key
        int num = 0;
        // Keys are the prefix plus 0, 1, 2 and so on; if the first two are taken, the third is
        // used.
        string newKey = IconConverterContextEditor.NavigateXmlFile(31028) + num;
        while (pageStates[newKey] != null)
        {
          num += 1;
          newKey = IconConverterContextEditor.NavigateXmlFile(31028) + num;
        }

        BookmarkLoader.NavigateXmlFile(activeMessage, newKey + IconConverterContextEditor.NavigateXmlFile(31035));
        // Recording the page under the key just written makes the next call choose a higher
        // number.
        pageStates[newKey] = xref;
      }
    }

    /// <summary>
    /// Same filtering and operand computation as EditSymbol, but childVariable selects what follows
    /// the operand: for a page holding the ViewTree.addressAvailable entry, its own content and
    /// states are copied in; otherwise a new key is written and recorded.
    /// </summary>
    internal static void AttachNetwork(SymbolStack lineAvailable, AddinHelper managerInitialized, Stream activeMessage, bool lastPropStore, bool childVariable)
    {
      // Content stream data injection
      if (lastPropStore)
      {
        // Make sure it's a content stream
        string type = "";
        bool nextEnabled = true;
        if (managerInitialized[SelectionLoader.valuesLength] != null)
        {
          type = managerInitialized.CleanPackage(SelectionLoader.valuesLength, "");
        }
        else
        {
          var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
          if (dictionary != null)
          {
            type = dictionary.CleanPackage(SelectionLoader.valuesLength, "");
            nextEnabled = false;
          }
        }

        if (type == IconConverterContextEditor.NavigateXmlFile(30774))
        {
          string parent = "";
          if (managerInitialized[SelectionLoader.parentVariable] != null)
          {
            parent = managerInitialized.CleanPackage(SelectionLoader.parentVariable, "");
            if (parent == "" && nextEnabled)
            {
              var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
              parent = dictionary.CleanPackage(SelectionLoader.parentVariable, "");
            }
          }
          else if (nextEnabled)
          {
            var dictionary = managerInitialized[SelectionLoader.urlSet] as AddinHelper;
            parent = dictionary.CleanPackage(SelectionLoader.parentVariable, "");
          }

          if (parent == "")
          {
            // This content stream is a root dictionary! Page object root dictionaries can't have "Parent"
            // entries so these objects will not be rejected.
            var resources = managerInitialized[SelectionLoader.outputCount] as AddinHelper;
            if (resources == null)
            {
              return;
            }

            var pages = resources[SelectionLoader.firstCategory] as SolutionList;
            var content = resources[SelectionLoader.activeId] as SolutionList;

            // Reject possibly broken pages collection without contents or content collection contents.
            if (pages == null && content == null)
            {
              return;
            }
          }
        }
      }

      // Line manager content injection
      var workManager = managerInitialized[SelectionLoader.activePropStore] as SolutionList;
      if (workManager == null || workManager.OpenQueue != 4)
      {
        return;
      }

      var x11 = workManager.BatchBuildNetwork(0);
      var y11 = workManager.BatchBuildNetwork(1);
      var x12 = workManager.BatchBuildNetwork(2);
      var y12 = workManager.BatchBuildNetwork(3);
      var minx1 = Math.Min(x11, x12);
      var miny1 = Math.Min(y11, y12);
      var width = Math.Abs(x12 - x11);
      var height = Math.Abs(y12 - y11);

      // Retrieve the hosting page.
      WindowType xref = ExitAssistant(lineAvailable, managerInitialized, !childVariable);
      // Check root page.
      if (xref != null && width > PaneManagerContextEditor.AttachDrive(25729) && height > PaneManagerContextEditor.AttachDrive(25737))
      {
        // Retrieve appearance states dictionaries.
        var xrefRoot = managerInitialized[SelectionLoader.addressDisposed] as AddinHelper;
        var xrefResDict = xrefRoot[SelectionLoader.previousKeywords] as AddinHelper;
        if (xrefResDict == null)
        {
          var parent = xrefRoot;
          var test = parent[SelectionLoader.previousKeywords] as AddinHelper;
          while (test == null)
          {
            parent = parent[SelectionLoader.urlSet] as AddinHelper;
            if (parent == null)
            {
              break;
            }
            test = parent[SelectionLoader.previousKeywords] as AddinHelper;
          }
          if (test == null)
          {
            xrefResDict = new AddinHelper();
            xrefRoot[SelectionLoader.previousKeywords] = xrefResDict;
          }
          else
          {
            xrefResDict = test;
          }
        }

        var pageStates = xrefResDict[SelectionLoader.valuesCollection] as AddinHelper;
        if (pageStates == null)
        {
          pageStates = new AddinHelper();
          xrefResDict[SelectionLoader.valuesCollection] = pageStates;
        }

        // Retrieve page collections.
        double[] pageOpList = null;
        ActionEventArgs pageTransformsInverse = new ActionEventArgs();
        var tmpCol = xref[SelectionLoader.cancelEnabled] as SolutionList;
        if (tmpCol != null)
        {
          pageOpList = tmpCol.SavePage();
          if (pageOpList.Length < 10)
          {
            var newOpList = new double[10];
            Array.Copy(pageOpList, newOpList, pageOpList.Length);
            pageOpList = newOpList;
            xref[SelectionLoader.cancelEnabled] = new SolutionList(pageOpList);
          }
          pageTransformsInverse = new ActionEventArgs(pageOpList[6], pageOpList[7], pageOpList[8], pageOpList[9], pageOpList[4], pageOpList[5]);
        }

        var pageTransforms = xref[SelectionLoader.namesCache] as SolutionList;
        if (pageTransforms == null)
        {    
          double[] initial = {1.0, 0.0, 0.0, 1.0, 0.0, 0.0};
          pageTransforms = new SolutionList(initial);
          xref[SelectionLoader.namesCache] = pageTransforms;
        }

        // matrix = pageOpList * pageTransforms * pageInvTransform
        var pageTransformsArray = pageTransforms.SavePage();
        pageTransformsArray = pageTransformsInverse.SelectProcess(pageTransformsArray[0], pageTransformsArray[1], pageTransformsArray[2], pageTransformsArray[3]);

        double scalex = pageTransformsArray[0] == pageTransformsArray[1] ? 1 : width / (pageTransformsArray[0] - pageTransformsArray[1]);
        double scaley = pageTransformsArray[2] == pageTransformsArray[3] ? 1 : height / (pageTransformsArray[2] - pageTransformsArray[3]);
        double translatex = minx1 - pageTransformsArray[4] * scalex;
        double translatey = miny1 - pageTransformsArray[5] * scaley;

        // Write the line to stream.
        var pos = activeMessage.Seek(0, SeekOrigin.End);
        BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31014));
        // Write pageTransformsArray matrix operand
        BookmarkLoader.SaveLine(activeMessage, new[] {scalex, scaley, translatex, translatey});
        BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31019));

        // Only when childVariable is set does the page's own entry decide; otherwise the keyed
        // branch is taken.
        if (childVariable && xref[(DriveLoader)ViewTree.addressAvailable] != null)
        {
          // The six values of the inverse are written only when its ReplaceTextFile property is
          // true; a default instance from a page without cancelEnabled goes through the same test.
          if (pageTransformsInverse.ReplaceTextFile)
          {
            // Write the appended page. 
            BookmarkLoader.SaveLine(activeMessage, new[] {pageTransformsInverse.ToggleDatabase, pageTransformsInverse.EditConfig,
            pageTransformsInverse.RemoveProcess, pageTransformsInverse.DisposeMethod, pageTransformsInverse.ExitAssistant, pageTransformsInverse.EditSymbol});
            BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31048));
          }

          // The page's SaveMenu content is written straight after, into the same stream.
          xref.SaveMenu.WriteTo(activeMessage);
          
          // Copy appearance states.
          var newXrefStates = xrefResDict[SelectionLoader.optionsInitialized] as AddinHelper;
          // Created on demand on the resource table found above.
          if (newXrefStates == null)
          {
            newXrefStates = new AddinHelper();
            xrefResDict[SelectionLoader.optionsInitialized] = newXrefStates;
          }

          var xrefResource = xref[SelectionLoader.previousKeywords] as AddinHelper;
          var xrefStates = xrefResource[SelectionLoader.optionsInitialized] as AddinHelper;
          var xrefStateKeys = xrefStates.PublishProcess;
          foreach (string key in xrefStateKeys)
          {
            // States are copied by key; a key already present in the target is replaced by the
            // page's value.
            newXrefStates[key] = xrefStates[key];
          }
        }
        else
        {
          // Find unique keyword
          int num = 0;
          // Same numbering as EditSymbol, but the text written after the key differs.
          string newKey = IconConverterContextEditor.NavigateXmlFile(31028) + num;
          while (pageStates[newKey] != null)
          {
            num += 1;
            newKey = IconConverterContextEditor.NavigateXmlFile(31028) + num;
          }

          BookmarkLoader.NavigateXmlFile(activeMessage, newKey + IconConverterContextEditor.NavigateXmlFile(31057));
          pageStates[newKey] = xref;
        }

        // Written after both branches, closing the output of either one.
        BookmarkLoader.NavigateXmlFile(activeMessage, IconConverterContextEditor.NavigateXmlFile(31066));
      }
    }

    #endregion
  }
}
