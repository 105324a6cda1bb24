/*
 * Walks a graph of COS objects depth-first with an explicit stack, starting from this container, a
 * given root or a page. The settings-driven overload asks each container whether to include it
 * through ProcessObject and returns the accepted ones in visit order. The other two collect the
 * reachable dictionary containers, outline lists and array containers into a dictionary used as a
 * set, which also stops a shared container from being walked twice. FindOutline differs in two
 * ways: it prunes dictionary containers whose aspect matches either of two values, and it clears
 * the page's Type entry while it runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
  internal class BuilderStack : PdfCosDictionaryContainer
  {
    internal BuilderStack() : base()
    {
    }

    internal BuilderStack(PdfCosDictionary dictionary) : base(dictionary)
    {
    }

    /// <summary>
    /// Returns the containers for which ProcessObject(settings) returned true, in the order they
    /// were popped. Children are pushed after their parent is handled, so the last child pushed is
    /// visited next and siblings come out in reverse of their SplitStore order. No visited set is
    /// kept here, so an object reachable along two paths is examined each time it is reached.
    /// </summary>
    internal LinkedList<Addin> CloneAssistant(PluginSettings settings)
    {
      var stack = new Stack<PdfCosObject>();
      stack.Push(this);

      var cross = new LinkedList<Addin>();

      while (stack.Count > 0)
      {
        var obj = stack.Pop();

        // A dictionary container whose RebuildRegistry(settings.FormatBookmark) returns true is
        // skipped whole: it is not offered to ProcessObject and its entries are not walked. The &&
        // keeps RebuildRegistry from being called on other types, where the cast would give null.
        if (!(obj.Type == PdfCosObjectType.Cos && (obj as PdfCosDictionaryContainer).RebuildRegistry(settings.FormatBookmark)))
        {
          switch (obj.Type)
          {
            case PdfCosObjectType.CosContainer:
              var col = obj as OutlineList;

              // Outline lists are leaves in this walk: their items are never pushed.
              if (col.ProcessObject(settings))
              {
                var fndProp = cross.AddLast(col);
              }
              break;
            case PdfCosObjectType.Cos:
              var dictC = obj as PdfCosDictionaryContainer;

              // Entries are walked only when the container itself was accepted, so a rejected
              // container hides its whole subtree.
              if (dictC.ProcessObject(settings))
              {
                var fndProp = cross.AddLast(dictC);

                // Only the four container types are pushed; values of any other type are ignored.
                foreach (var kvp in dictC.SplitStore)
                {
                  obj = kvp.Value;

                  switch (obj.Type)
                  {
                    case PdfCosObjectType.Array:
                    case PdfCosObjectType.CosContainer:
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                      stack.Push(obj);
                      break;
                  }
                }
              }
              break;
            // Plain dictionaries are never collected themselves, but their entries are always
            // walked.
            case PdfCosObjectType.Dictionary:
              var dict = obj as PdfCosDictionary;

              foreach (var kvp in dict.SplitStore)
              {
                obj = kvp.Value;

                switch (obj.Type)
                {
                  case PdfCosObjectType.Array:
                  case PdfCosObjectType.CosContainer:
                  case PdfCosObjectType.Cos:
                  case PdfCosObjectType.Dictionary:
                    stack.Push(obj);
                    break;
                }
              }
              break;
            case PdfCosObjectType.Array:
              {
                // A plain array gives null here and is only walked, not offered to ProcessObject;
                // an array container's items are walked whether or not it was accepted.
                var colC = obj as PdfCosArrayContainer;

                if (colC != null)
                {
                  if (colC.ProcessObject(settings))
                  {
                    var fndProp = cross.AddLast(colC);
                  }
                }

                var array = obj as PdfCosArray;
                for (var i = 0; i < array.Length; i++)
                {
                  obj = array[i];

                  switch (obj.Type)
                  {
                    case PdfCosObjectType.Array:
                    case PdfCosObjectType.CosContainer:
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                      stack.Push(obj);
                      break;
                  }
                }
              }
              break;
          }
        }
      }

      return cross;
    }

    /// <summary>
    /// Shorthand for the static walk rooted at this container.
    /// </summary>
    internal Dictionary<Addin, bool> CloneAssistant()
    {
      return CloneAssistant(this);
    }

    /// <summary>
    /// Returns the dictionary containers, outline lists and array containers reachable from root;
    /// every value is true, so only the keys carry information. A container is marked when first
    /// popped and skipped later, which keeps a shared container's entries from being walked twice.
    /// Plain dictionaries and plain arrays are not marked, so each path to one walks its entries
    /// again.
    /// </summary>
    internal static Dictionary<Addin, bool> CloneAssistant(PdfCosObject root)
    {
      var stack = new Stack<PdfCosObject>();
      stack.Push(root);

      var has = new Dictionary<Addin, bool>();

      while (stack.Count > 0)
      {
        var obj = stack.Pop();

        switch (obj.Type)
        {
          case PdfCosObjectType.CosContainer:
            var col = obj as OutlineList;

            // Outline lists are recorded, but their contents are not walked.
            if (!has.ContainsKey(col))
            {
              has[col] = true;
            }
            break;
          case PdfCosObjectType.Cos:
            var dictC = obj as PdfCosDictionaryContainer;

            if (!has.ContainsKey(dictC))
            {
              has[dictC] = true;

              foreach (var key in dictC.Keys)
              {
                obj = dictC[key];

                switch (obj.Type)
                {
                  case PdfCosObjectType.Array:
                  case PdfCosObjectType.CosContainer:
                  case PdfCosObjectType.Dictionary:
                    stack.Push(obj);
                    break;
                  case PdfCosObjectType.Cos:
                    // This check only spares a push; a container pushed twice before its first pop
                    // is still caught by the check at the pop.
                    if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                    {
                      stack.Push(obj);
                    }
                    break;
                }
              }
            }
            break;
          case PdfCosObjectType.Dictionary:
            var dict = obj as PdfCosDictionary;

            foreach (var key in dict.Keys)
            {
              obj = dict[key];

              switch (obj.Type)
              {
                case PdfCosObjectType.Array:
                case PdfCosObjectType.CosContainer:
                case PdfCosObjectType.Dictionary:
                  stack.Push(obj);
                  break;
                case PdfCosObjectType.Cos:
                  if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                  {
                    stack.Push(obj);
                  }
                  break;
              }
            }
            break;
          case PdfCosObjectType.Array:
            {
              // A plain array has no entry in the set and is always walked; an array container is
              // walked only on its first visit.
              var visitItems = true;

              var colC = obj as PdfCosArrayContainer;

              if (colC != null)
              {
                if (!has.ContainsKey(colC))
                {
                  has[colC] = true;
                }
                else
                {
                  visitItems = false;
                }
              }

              if (visitItems)
              {
                var array = obj as PdfCosArray;
                for (var i = 0; i < array.Length; i++)
                {
                  obj = array[i];

                  switch (obj.Type)
                  {
                    case PdfCosObjectType.Array:
                    case PdfCosObjectType.CosContainer:
                    case PdfCosObjectType.Dictionary:
                      stack.Push(obj);
                      break;
                    case PdfCosObjectType.Cos:
                      if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                      {
                        stack.Push(obj);
                      }
                      break;
                  }
                }
              }
            }
            break;
        }
      }

      return has;
    }

    /// <summary>
    /// The same walk as the static overload, started at page, except that the page's Type entry is
    /// cleared for the duration and dictionary containers whose aspect matches either value below
    /// are neither recorded nor walked into.
    /// </summary>
    internal Dictionary<Addin, bool> FindOutline(PdfCosDictionary page)
    {
      var stack = new Stack<PdfCosObject>();
      stack.Push(page);

      // Cleared before the first pop, so the whole walk sees the page without a Type entry.
      page[PdfNames.Type] = null;

      var has = new Dictionary<Addin, bool>();

      while (stack.Count > 0)
      {
        var obj = stack.Pop();

        switch (obj.Type)
        {
          case PdfCosObjectType.CosContainer:
            var col = obj as OutlineList;

            if (!has.ContainsKey(col))
            {
              has[col] = true;
            }
            break;
          case PdfCosObjectType.Cos:
            var dictC = obj as PdfCosDictionaryContainer;
            // A missing entry yields the default passed here, which is then compared against both
            // excluded values.
            var def = dictC.EditAspect(PluginQueue.DeployAspect(24746), "");

            // A matching container is left out of the set, so another path that reaches it repeats
            // this check and skips it again.
            if (def != PluginQueue.DeployAspect(483339))
            {
              if (def != PluginQueue.DeployAspect(483350))
              {
                if (!has.ContainsKey(dictC))
                {
                  has[dictC] = true;

                  foreach (var key in dictC.Keys)
                  {
                    obj = dictC[key];

                    switch (obj.Type)
                    {
                      case PdfCosObjectType.Array:
                      case PdfCosObjectType.CosContainer:
                      case PdfCosObjectType.Dictionary:
                        stack.Push(obj);
                        break;
                      case PdfCosObjectType.Cos:
                        if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                        {
                          stack.Push(obj);
                        }
                        break;
                    }
                  }
                }
              }
            }
            break;
          case PdfCosObjectType.Dictionary:
            var dict = obj as PdfCosDictionary;

            foreach (var key in dict.Keys)
            {
              obj = dict[key];

              switch (obj.Type)
              {
                case PdfCosObjectType.Array:
                case PdfCosObjectType.CosContainer:
                case PdfCosObjectType.Dictionary:
                  stack.Push(obj);
                  break;
                case PdfCosObjectType.Cos:
                  if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                  {
                    stack.Push(obj);
                  }
                  break;
              }
            }
            break;
          case PdfCosObjectType.Array:
            {
              var visitItems = true;

              var colC = obj as PdfCosArrayContainer;

              if (colC != null)
              {
                if (!has.ContainsKey(colC))
                {
                  has[colC] = true;
                }
                else
                {
                  visitItems = false;
                }
              }

              if (visitItems)
              {
                var array = obj as PdfCosArray;
                for (var i = 0; i < array.Length; i++)
                {
                  obj = array[i];

                  switch (obj.Type)
                  {
                    case PdfCosObjectType.Array:
                    case PdfCosObjectType.CosContainer:
                    case PdfCosObjectType.Dictionary:
                      stack.Push(obj);
                      break;
                    case PdfCosObjectType.Cos:
                      if (!has.ContainsKey(obj as PdfCosDictionaryContainer))
                      {
                        stack.Push(obj);
                      }
                      break;
                  }
                }
              }
            }
            break;
        }
      }

      // Type is set to Page unconditionally, not to whatever the page held before; an exception
      // during the walk would leave the entry cleared.
      page[PdfNames.Type] = PdfNames.Page;

      return has;
    }
  }
}
