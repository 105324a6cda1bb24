/*
 * Walks a graph of COS objects depth-first with an explicit stack, collecting the Cos containers
 * and NodeQueue objects it reaches. The first BatchBuildDockingPane lets each container decide,
 * through InsertAction and ProcessObject, whether it is skipped or kept and whether its children
 * are walked. It returns the kept objects in visiting order. The static BatchBuildDockingPane and
 * ReduceSolution instead use a dictionary as a visited set, so each container is recorded once.
 * ReduceSolution also passes over containers whose PrintWindow value matches either of two
 * excluded values. Only Array, Dictionary, Cos and CosContainer children are ever pushed; other
 * values are ignored.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// A dictionary container that serves as the root of these walks; both constructors only
    /// forward to the base class.
    /// </summary>
    internal class DockingPaneInvoker : PdfCosDictionaryContainer
    {
        internal DockingPaneInvoker()
        {
        }

        internal DockingPaneInvoker(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Returns the objects accepted by ProcessObject, in the order they were popped. A Cos
        /// container whose InsertAction returns true for context.EnableNetwork is dropped before
        /// ProcessObject runs, and its children are never pushed. A container that ProcessObject
        /// rejects is not descended into either. No visited set is kept here, so an object
        /// reachable along two accepted paths is offered to InsertAction and ProcessObject each
        /// time it is popped.
        /// </summary>
        internal LinkedList<ActionHelper> BatchBuildDockingPane(ReferenceService context)
        {
            // Because the stack is last in, first out, children pushed in entry order are handled
            // in reverse: for entries A, B, C the subtree of C is finished before B is popped.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(this);
            LinkedList<ActionHelper> objects = new LinkedList<ActionHelper>();
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                bool isDictionaryContainer = pdfCosObject.Type == PdfCosObjectType.Cos;
                if (isDictionaryContainer)
                {
                    // InsertAction is asked only of Cos containers and ahead of the type switch;
                    // when it returns true the loop moves straight to the next popped object.
                    bool skip = (pdfCosObject as PdfCosDictionaryContainer).InsertAction(context.EnableNetwork);
                    if (skip)
                    {
                        continue;
                    }
                }
                PdfCosObjectType type = pdfCosObject.Type;
                switch (type)
                {
                    // A NodeQueue is treated as a leaf: it may be collected, but nothing beneath
                    // it is pushed.
                    case PdfCosObjectType.CosContainer:
                        {
                            NodeQueue item = pdfCosObject as NodeQueue;
                            bool accepted = item.ProcessObject(context);
                            if (accepted)
                            {
                                objects.AddLast(item);
                            }
                            break;
                        }
                    // A Cos container's entries are pushed only after ProcessObject accepts it, so
                    // a rejected container cuts off its whole subtree.
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                            bool accepted = pdfCosDictionaryContainer.ProcessObject(context);
                            if (accepted)
                            {
                                objects.AddLast(pdfCosDictionaryContainer);
                                // ExitTeltanex is enumerated as key/value pairs and only the
                                // values are used; scalar entries such as names or numbers fall
                                // through the inner switch unpushed.
                                foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in pdfCosDictionaryContainer.ExitTeltanex)
                                {
                                    pdfCosObject = keyValuePair.Value;
                                    PdfCosObjectType childType = pdfCosObject.Type;
                                    switch (childType)
                                    {
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Cos:
                                        case PdfCosObjectType.Dictionary:
                                            stack.Push(pdfCosObject);
                                            break;
                                    }
                                }
                            }
                            break;
                        }
                    // A plain Dictionary or Array is never added to the result itself; it only
                    // feeds its container-typed children to the stack, so collection happens at
                    // the Cos and CosContainer levels only.
                    case PdfCosObjectType.Dictionary:
                        {
                            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in (pdfCosObject as PdfCosDictionary).ExitTeltanex)
                            {
                                pdfCosObject = keyValuePair.Value;
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                }
                            }
                            break;
                        }
                    // Array elements are read by index from 0 to Length - 1; an empty array pushes
                    // nothing.
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                            for (int i = 0; i < pdfCosArray.Length; i++)
                            {
                                pdfCosObject = pdfCosArray[i];
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                }
                            }
                            break;
                        }
                }
            }
            // NodeQueue and PdfCosDictionaryContainer entries sit side by side as ActionHelper; if
            // the root itself is skipped or rejected the list is empty.
            return objects;
        }

        /// <summary>
        /// Runs the visited-set walk from this container; the cast to PdfCosObject matches the
        /// static overload's parameter.
        /// </summary>
        internal Dictionary<ActionHelper, bool> BatchBuildDockingPane()
        {
            return DockingPaneInvoker.BatchBuildDockingPane((PdfCosObject)this);
        }

        /// <summary>
        /// Collects every Cos container and NodeQueue reachable from root, each once, as keys of
        /// the returned dictionary. The bool values are always true, so only the key set carries
        /// information. Unlike the first overload there is no filtering: every reachable container
        /// is kept and walked. If root is a plain Dictionary or Array it is walked but does not
        /// appear in the result.
        /// </summary>
        internal static Dictionary<ActionHelper, bool> BatchBuildDockingPane(PdfCosObject root)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(root);
            // Serves as both the visited set and the result. A container is marked when popped,
            // before its entries are pushed, so a Cos reference back to an ancestor is not walked
            // again.
            Dictionary<ActionHelper, bool> dictionary = new Dictionary<ActionHelper, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                PdfCosObjectType type = pdfCosObject.Type;
                switch (type)
                {
                    // NodeQueue objects are recorded but have no children to walk.
                    case PdfCosObjectType.CosContainer:
                        {
                            NodeQueue key = pdfCosObject as NodeQueue;
                            bool isNew = !dictionary.ContainsKey(key);
                            if (isNew)
                            {
                                dictionary[key] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                            // The check is repeated at pop time because the same container can be
                            // pushed more than once before it is first popped. Example: arrays P
                            // and Q both hold container X. While X is unmarked both push it, the
                            // first pop of X records and walks it, and the second pop finds it in
                            // the dictionary and does nothing.
                            bool isNew = !dictionary.ContainsKey(pdfCosDictionaryContainer);
                            if (isNew)
                            {
                                dictionary[pdfCosDictionaryContainer] = true;
                                // Entries are read through Keys and the string indexer rather than
                                // ExitTeltanex, so each key is looked up again to get its value.
                                string[] keys = pdfCosDictionaryContainer.Keys;
                                for (int i = 0; i < keys.Length; i++)
                                {
                                    string entryKey = keys[i];
                                    pdfCosObject = pdfCosDictionaryContainer[entryKey];
                                    PdfCosObjectType childType = pdfCosObject.Type;
                                    switch (childType)
                                    {
                                        // Arrays and dictionaries are pushed without a visited
                                        // check, since they are never recorded. A plain dictionary
                                        // reachable along two paths is walked twice, though the
                                        // containers under it are still recorded once.
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:
                                            stack.Push(pdfCosObject);
                                            break;
                                        // A Cos child already recorded is filtered out before
                                        // pushing, which keeps the stack small; the pop-time check
                                        // still guards against copies pushed earlier.
                                        case PdfCosObjectType.Cos:
                                            {
                                                bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                                if (isNewChild)
                                                {
                                                    stack.Push(pdfCosObject);
                                                }
                                                break;
                                            }
                                    }
                                }
                            }
                            break;
                        }
                    // Same child rules as inside a container, but the dictionary itself is neither
                    // recorded nor marked.
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                            string[] keys = pdfCosDictionary.Keys;
                            for (int i = 0; i < keys.Length; i++)
                            {
                                string entryKey = keys[i];
                                pdfCosObject = pdfCosDictionary[entryKey];
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                            if (isNewChild)
                                            {
                                                stack.Push(pdfCosObject);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Arrays follow the same rules as dictionaries, visiting elements by index.
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                            for (int i = 0; i < pdfCosArray.Length; i++)
                            {
                                pdfCosObject = pdfCosArray[i];
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                            if (isNewChild)
                                            {
                                                stack.Push(pdfCosObject);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
            // The result is empty only when root is a Dictionary or Array with no container
            // beneath it, or a type the switch ignores.
            return dictionary;
        }

        /// <summary>
        /// Works like the static walk, but starts from page and passes over Cos containers whose
        /// PrintWindow value matches either excluded value. Such a container is not recorded and
        /// its entries are not walked, so objects reachable only through it are left out. NodeQueue
        /// objects, plain dictionaries and arrays are handled exactly as in the static walk.
        /// </summary>
        internal Dictionary<ActionHelper, bool> ReduceSolution(PdfCosDictionary page)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(page);
            // The page's Type entry is set to null for the duration of the walk and set to
            // PdfNames.Page afterwards. The value it held beforehand is not saved, so the page
            // ends with Type Page whatever it had on entry.
            page[PdfNames.Type] = null;
            Dictionary<ActionHelper, bool> dictionary = new Dictionary<ActionHelper, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                PdfCosObjectType type = pdfCosObject.Type;
                switch (type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            NodeQueue key = pdfCosObject as NodeQueue;
                            bool isNew = !dictionary.ContainsKey(key);
                            if (isNew)
                            {
                                dictionary[key] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                            // PrintWindow is called with an empty string as its second argument,
                            // and the result is compared by string equality against two values
                            // from ConnectionSerializer.SplitSolution.
                            string text = pdfCosDictionaryContainer.PrintWindow(ConnectionSerializer.SplitSolution(24430), "");
                            // An excluded container is not marked as visited, so each time it is
                            // reached it is pushed again and the comparison repeats; it never
                            // enters the result.
                            bool isNotFirstExcluded = !(text == ConnectionSerializer.SplitSolution(482715));
                            if (isNotFirstExcluded)
                            {
                                bool isNotSecondExcluded = !(text == ConnectionSerializer.SplitSolution(482726));
                                if (isNotSecondExcluded)
                                {
                                    // Only containers that pass both comparisons reach the visited
                                    // check, so marking and walking follow the same rules as in
                                    // the static overload.
                                    bool isNew = !dictionary.ContainsKey(pdfCosDictionaryContainer);
                                    if (isNew)
                                    {
                                        dictionary[pdfCosDictionaryContainer] = true;
                                        string[] keys = pdfCosDictionaryContainer.Keys;
                                        for (int i = 0; i < keys.Length; i++)
                                        {
                                            string entryKey = keys[i];
                                            pdfCosObject = pdfCosDictionaryContainer[entryKey];
                                            PdfCosObjectType childType = pdfCosObject.Type;
                                            switch (childType)
                                            {
                                                case PdfCosObjectType.Array:
                                                case PdfCosObjectType.CosContainer:
                                                case PdfCosObjectType.Dictionary:
                                                    stack.Push(pdfCosObject);
                                                    break;
                                                // The pre-push filter looks only at the visited set,
                                                // and excluded containers are not in it, so they are
                                                // still pushed and then rejected when popped.
                                                case PdfCosObjectType.Cos:
                                                    {
                                                        bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                                        if (isNewChild)
                                                        {
                                                            stack.Push(pdfCosObject);
                                                        }
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // Dictionaries, including page when its Type is Dictionary, are walked without
                    // the exclusion test, which applies only to Cos containers.
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                            string[] keys = pdfCosDictionary.Keys;
                            for (int i = 0; i < keys.Length; i++)
                            {
                                string entryKey = keys[i];
                                pdfCosObject = pdfCosDictionary[entryKey];
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                            if (isNewChild)
                                            {
                                                stack.Push(pdfCosObject);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Array elements follow the same pushing rules as dictionary entries.
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                            for (int i = 0; i < pdfCosArray.Length; i++)
                            {
                                pdfCosObject = pdfCosArray[i];
                                PdfCosObjectType childType = pdfCosObject.Type;
                                switch (childType)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(pdfCosObject);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            bool isNewChild = !dictionary.ContainsKey(pdfCosObject as PdfCosDictionaryContainer);
                                            if (isNewChild)
                                            {
                                                stack.Push(pdfCosObject);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
            page[PdfNames.Type] = PdfNames.Page;
            // Keys are the recorded containers and NodeQueue objects; every value is true.
            return dictionary;
        }
    }
}
