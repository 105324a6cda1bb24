/*
 * Gathers container objects reachable from a COS object graph by walking it depth-first with an
 * explicit stack instead of recursion. The instance AttachStore that takes an EmulatorSerializer
 * returns, in visit order, the containers whose ProcessObject accepts the serializer, and expands
 * only those. The static AttachStore records every Cos and CosContainer object it reaches, each
 * once. RebuildBuilder does the same from a page dictionary, but leaves out containers whose type
 * string matches either of two excluded values, and empties the page's Type entry for the
 * duration.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class PageEventArgs : PdfCosDictionaryContainer
    {
        internal PageEventArgs()
            : base()
        {

        }

        internal PageEventArgs(PdfCosDictionary dictionary)
            : base(dictionary)
        {

        }

        /// <summary>
        /// Walks the objects reachable from this container and collects the containers processed by the given serializer.
        /// </summary>
        internal LinkedList<DialogSet> AttachStore(EmulatorSerializer fileContents)
        {
            // The explicit stack keeps deep object graphs from exhausting the call stack; because
            // it is LIFO, entries pushed last are visited first.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(this);

            LinkedList<DialogSet> attached = new LinkedList<DialogSet>();

            while (stack.Count > 0)
            {
                PdfCosObject item = stack.Pop();

                // The cast is reached only for Cos items because || short-circuits. A Cos item for
                // which LoadDisk with the serializer's DeployCommand returns true is skipped
                // whole: it is neither recorded nor expanded. Every other item falls through to
                // the type switch.
                if (item.Type != PdfCosObjectType.Cos || !((item as PdfCosDictionaryContainer).LoadDisk(fileContents.DeployCommand)))
                {
                    switch (item.Type)
                    {
                        case PdfCosObjectType.CosContainer:
                            RegistryService cosContainer = item as RegistryService;
                            // A CosContainer is recorded when ProcessObject accepts it, but its
                            // contents are never pushed.
                            if (cosContainer.ProcessObject(fileContents))
                            {
                                LinkedListNode<DialogSet> node = attached.AddLast(cosContainer);
                            }
                            break;
                        case PdfCosObjectType.Cos:
                            PdfCosDictionaryContainer dictionayContainer = item as PdfCosDictionaryContainer;
                            // A false ProcessObject result prunes this container's whole subtree.
                            if (dictionayContainer.ProcessObject(fileContents))
                            {
                                LinkedListNode<DialogSet> node = attached.AddLast(dictionayContainer);

                                // Only arrays, dictionaries and the two container types are
                                // pushed; values of any other type are not visited.
                                foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in dictionayContainer.OpenIcon)
                                {
                                    item = keyValuePair.Value;
                                    PdfCosObjectType type = item.Type;
                                    if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
                                    {
                                        stack.Push(item);
                                    }
                                }
                            }
                            break;
                        // Plain dictionaries and arrays are never recorded themselves; they only
                        // lead to the containers inside them.
                        case PdfCosObjectType.Dictionary:
                            PdfCosDictionary dictionary = item as PdfCosDictionary;

                            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in dictionary.OpenIcon)
                            {
                                item = keyValuePair.Value;
                                PdfCosObjectType type = item.Type;
                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(item);
                                }
                            }
                            break;
                        case PdfCosObjectType.Array:
                            PdfCosArray array = item as PdfCosArray;

                            for (int n = 0; n < array.Length; n++)
                            {
                                item = array[n];
                                PdfCosObjectType type = item.Type;
                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(item);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Holds the accepted containers in the order they were popped.
            return attached;
        }

        /// <summary>
        /// Collects from this container as the root.
        /// </summary>
        internal Dictionary<DialogSet, bool> AttachStore()
        {
            return AttachStore(this);
        }

        /// <summary>
        /// Each reachable CosContainer and Cos container becomes a key mapped to true, and no value
        /// is ever false, so the dictionary acts as a set. A Cos container already present is not
        /// expanded again and is not pushed again as a child, so shared containers, and cycles
        /// through them, are walked once.
        /// </summary>
        internal static Dictionary<DialogSet, bool> AttachStore(PdfCosObject root)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(root);

            Dictionary<DialogSet, bool> processed = new Dictionary<DialogSet, bool>();

            while (stack.Count > 0)
            {
                PdfCosObject currentObject = stack.Pop();

                switch (currentObject.Type)
                {
                    // CosContainer objects are recorded, but their contents are not walked.
                    case PdfCosObjectType.CosContainer:
                        RegistryService cosContainer = currentObject as RegistryService;

                        if (!processed.ContainsKey(cosContainer))
                        {
                            processed[cosContainer] = true;
                        }

                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer dictionayContainer = currentObject as PdfCosDictionaryContainer;
                        if (!processed.ContainsKey(dictionayContainer))
                        {
                            processed[dictionayContainer] = true;

                            // Keys are read as strings and looked up through the string indexer.
                            foreach (string key in dictionayContainer.Keys)
                            {
                                currentObject = dictionayContainer[key];

                                switch (currentObject.Type)
                                {
                                    // Arrays, dictionaries and CosContainers are pushed
                                    // unconditionally; only Cos containers are checked against
                                    // processed first, and duplicates already on the stack are
                                    // caught by the check at pop time.
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        stack.Push(currentObject);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!processed.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                        {
                                            stack.Push(currentObject);
                                        }

                                        break;
                                }
                            }
                        }
                        break;
                    // Plain dictionaries and arrays are not recorded; their compound values are
                    // pushed under the same rules as a container's entries.
                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary dictionary = currentObject as PdfCosDictionary;
                        foreach (string key in dictionary.Keys)
                        {
                            currentObject = dictionary[key];

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    stack.Push(currentObject);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!processed.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                    {
                                        stack.Push(currentObject);
                                    }

                                    break;
                            }
                        }
                        break;
                    // Array elements are pushed under the same rules as dictionary values.
                    case PdfCosObjectType.Array:
                        PdfCosArray array = currentObject as PdfCosArray;

                        for (int n = 0; n < array.Length; n++)
                        {
                            currentObject = array[n];

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    stack.Push(currentObject);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!processed.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                    {
                                        stack.Push(currentObject);
                                    }

                                    break;
                            }
                        }
                        break;
                }
            }

            // Holds every container reached, in no particular order.
            return processed;
        }

        /// <summary>
        /// The same walk as the static AttachStore, starting from pageDictionary, with one extra
        /// filter on Cos containers.
        /// </summary>
        internal Dictionary<DialogSet, bool> RebuildBuilder(PdfCosDictionary pageDictionary)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(pageDictionary);
            // The page's Type entry is set to null before the walk and to PdfNames.Page after it,
            // so the walk runs with that entry emptied, and afterward it holds Page whatever it
            // held before.
            pageDictionary[PdfNames.Type] = null;

            Dictionary<DialogSet, bool> children = new Dictionary<DialogSet, bool>();

            while (stack.Count > 0)
            {
                PdfCosObject currentObject = stack.Pop();

                switch (currentObject.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        RegistryService cosContainer = currentObject as RegistryService;

                        if (!children.ContainsKey(cosContainer))
                        {
                            children[cosContainer] = true;
                        }

                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer dictionayContainer = currentObject as PdfCosDictionaryContainer;
                        // The string read from each Cos container, empty when absent, is compared
                        // with two DeleteMenu values; on a match the container is neither recorded
                        // nor entered, and it is never marked, so a second reference can pop it
                        // again with the same result.
                        string objectType = dictionayContainer.FreeOutline(ActivityToken.DeleteMenu(23401), "");
                        if (objectType != ActivityToken.DeleteMenu(449283) && objectType != ActivityToken.DeleteMenu(449294))
                        {
                            if (!children.ContainsKey(dictionayContainer))
                            {
                                children[dictionayContainer] = true;

                                // Only containers added for the first time have their entries
                                // pushed.
                                foreach (string key in dictionayContainer.Keys)
                                {
                                    currentObject = dictionayContainer[key];

                                    switch (currentObject.Type)
                                    {
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:
                                            stack.Push(currentObject);
                                            break;
                                        case PdfCosObjectType.Cos:
                                            if (!children.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                            {
                                                stack.Push(currentObject);
                                            }

                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary dictionary = currentObject as PdfCosDictionary;
                        foreach (string key in dictionary.Keys)
                        {
                            currentObject = dictionary[key];

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    stack.Push(currentObject);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!children.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                    {
                                        stack.Push(currentObject);
                                    }

                                    break;
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        PdfCosArray array = currentObject as PdfCosArray;

                        for (int n = 0; n < array.Length; n++)
                        {
                            currentObject = array[n];

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    stack.Push(currentObject);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!children.ContainsKey(currentObject as PdfCosDictionaryContainer))
                                    {
                                        stack.Push(currentObject);
                                    }

                                    break;
                            }
                        }
                        break;
                }
            }

            // Restores the Type entry emptied at the start before returning the collected
            // containers.
            pageDictionary[PdfNames.Type] = PdfNames.Page;
            return children;
        }
    }
}
