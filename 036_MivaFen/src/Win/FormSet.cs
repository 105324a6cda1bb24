/*
 * Walks a graph of Cos objects with an explicit stack to collect the container objects reachable
 * from a root: dictionary containers, array containers and objects typed CosContainer. The
 * context-based UpdateStub marks each container through its ProcessObject with the context's
 * SelectDisk id, so containers already seen in that context are skipped, and it returns the new
 * ones as an ordered list. The other UpdateStub overloads and FormatActivator instead dedupe by
 * membership in a Dictionary used as a set and leave container state alone. FormatActivator also
 * skips some dictionary containers and changes the passed dictionary's Type entry during the walk.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class FormSet : PdfCosDictionaryContainer
    {
        internal FormSet() : base() { }

        internal FormSet(PdfCosDictionary dictionary) : base(dictionary) { }

        /// <summary>
        /// Returns, in visit order, every container reachable from this object that was not yet
        /// processed in saveContext, and marks each one for that context. Plain dictionaries and
        /// arrays are walked but not returned, and leaf values are ignored. A second call with the
        /// same context returns an empty list, because this object is itself a Cos-typed dictionary
        /// container and is marked on the first call.
        /// </summary>
        internal LinkedList<ServerTree> UpdateStub(MenuItemContext saveContext)
        {
            // An explicit stack replaces recursion, so deep nesting cannot overflow the call
            // stack; the child pushed last is visited first.
            System.Collections.Generic.Stack<PdfCosObject> objectsToNumber = new System.Collections.Generic.Stack<PdfCosObject>();
            objectsToNumber.Push(this);
            LinkedList<ServerTree> objectsToWrite = new LinkedList<ServerTree>();
            while (objectsToNumber.Count > 0)
            {
                PdfCosObject obj = objectsToNumber.Pop();
                // A dictionary container whose processContextID already equals SelectDisk is
                // dropped here before its entries are visited, which is what stops cycles through
                // containers. A never-processed container still holds processContextID 0, so with
                // a SelectDisk of 0 it is dropped too.
                if (obj.Type != PdfCosObjectType.Cos
                    || !((PdfCosDictionaryContainer)obj).ClearTemplate(saveContext.SelectDisk))
                {
                    switch (obj.Type)
                    {
                        case PdfCosObjectType.CosContainer:
                            QueueStream cosContainer = obj as QueueStream;
                            // Objects typed CosContainer are cast to QueueStream and added only
                            // when its ProcessObject reports a first visit; their contents are
                            // never pushed.
                            if (cosContainer.ProcessObject(saveContext))
                            {
                                objectsToWrite.AddLast(cosContainer);
                            }
                            break;
                        case PdfCosObjectType.Cos:
                            PdfCosDictionaryContainer cosDictionaryContainer = obj as PdfCosDictionaryContainer;
                            // The check above already excluded containers marked with this
                            // context, so ProcessObject returns true here and records SelectDisk
                            // as processContextID.
                            if (cosDictionaryContainer.ProcessObject(saveContext))
                            {
                                objectsToWrite.AddLast(cosDictionaryContainer);

                                // Only values that can hold further objects are pushed: arrays,
                                // dictionaries and both container kinds. Entries are pushed in
                                // EnableDevice order and popped in reverse. For example, with a
                                // root whose entries are A then B, both dictionary containers, the
                                // list becomes root, B, A.
                                foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in cosDictionaryContainer.EnableDevice)
                                {
                                    obj = keyValuePair.Value;
                                    switch (obj.Type)
                                    {
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Cos:
                                            objectsToNumber.Push(obj);
                                            break;
                                    }
                                }
                            }
                            break;
                        // Plain dictionaries carry no per-context mark, so one reached along two
                        // paths has its entries pushed twice; containers inside still come out
                        // once because of their own marks.
                        case PdfCosObjectType.Dictionary:
                            PdfCosDictionary dictionary = (PdfCosDictionary)obj;
                            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in dictionary.EnableDevice)
                            {
                                obj = keyValuePair.Value;
                                switch (obj.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                        objectsToNumber.Push(obj);
                                        break;
                                }
                            }
                            break;
                        // An array container is added once per context, and its elements are
                        // pushed only on that first visit.
                        case PdfCosObjectType.Array:
                            PdfCosArrayContainer arrayContainer = obj as PdfCosArrayContainer;
                            if (arrayContainer != null)
                            {
                                if (arrayContainer.ProcessObject(saveContext))
                                {
                                    objectsToWrite.AddLast(arrayContainer);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Reached for plain arrays and for array containers on their first
                            // visit; a plain array's elements are walked every time it is reached.
                            PdfCosArray array = (PdfCosArray)obj;
                            for (int i = 0; i < array.Length; i++)
                            {
                                obj = array[i];
                                switch (obj.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                        objectsToNumber.Push(obj);
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            return objectsToWrite;
        }

        /// <summary>
        /// Collects the same set as the static overload, starting from this object, without
        /// touching any context marks.
        /// </summary>
        internal Dictionary<ServerTree, bool> UpdateStub()
        {
            return UpdateStub((PdfCosObject)this);
        }

        /// <summary>
        /// Builds the set of every container reachable from topObject, using a Dictionary whose
        /// values are always true as the set. Membership alone keeps each container from being
        /// expanded twice, so no save context is read or changed and the result does not depend on
        /// earlier calls. Plain dictionaries and arrays are walked but never added.
        /// </summary>
        internal static Dictionary<ServerTree, bool> UpdateStub(PdfCosObject topObject)
        {
            System.Collections.Generic.Stack<PdfCosObject> collectStack = new System.Collections.Generic.Stack<PdfCosObject>();
            collectStack.Push(topObject);
            Dictionary<ServerTree, bool> cosDictionary = new Dictionary<ServerTree, bool>();
            while (collectStack.Count > 0)
            {
                PdfCosObject obj = collectStack.Pop();
                switch (obj.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        QueueStream cosContainer = (QueueStream)obj;
                        // A CosContainer object is only recorded; its contents are not walked.
                        if (!cosDictionary.ContainsKey(cosContainer))
                        {
                            cosDictionary[cosContainer] = true;
                        }
                        break;

                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer cosDictionaryContainer = (PdfCosDictionaryContainer)obj;
                        // Only a dictionary container not yet in the set is recorded and expanded;
                        // a second path to it ends here.
                        if (!cosDictionary.ContainsKey(cosDictionaryContainer))
                        {
                            cosDictionary[cosDictionaryContainer] = true;

                            string[] names = cosDictionaryContainer.Keys;
                            for (int i = 0; i < names.Length; i++)
                            {
                                obj = cosDictionaryContainer[names[i]];
                                if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                {
                                    collectStack.Push(obj);
                                }
                                else if (obj.Type == PdfCosObjectType.Cos)
                                {
                                    // This check only saves a push: a container pushed twice
                                    // before its first pop is still expanded once, because of the
                                    // membership test when it is popped.
                                    if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                    {
                                        collectStack.Push(obj);
                                    }
                                }
                            }
                        }
                        break;

                    // Plain dictionaries are never recorded, so they are expanded again each time
                    // they are reached.
                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary cosDictionary1 = (PdfCosDictionary)obj;
                        string[] names1 = cosDictionary1.Keys;
                        {
                            for (int i = 0; i < names1.Length; i++)
                            {
                                obj = cosDictionary1[names1[i]];
                                if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                {
                                    collectStack.Push(obj);
                                }
                                else if (obj.Type == PdfCosObjectType.Cos)
                                {
                                    if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                    {
                                        collectStack.Push(obj);
                                    }
                                }
                            }
                        }
                        break;

                    case PdfCosObjectType.Array:
                        bool process = true;
                        // process stays true for plain arrays, so their elements are walked on
                        // every visit; an array container is walked only when it is first added to
                        // the set.
                        PdfCosArrayContainer arrayContainer = obj as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (!cosDictionary.ContainsKey(arrayContainer))
                            {
                                cosDictionary[arrayContainer] = true;
                            }
                            else
                            {
                                process = false;
                            }
                        }
                        if (process)
                        {
                            PdfCosArray array = (PdfCosArray)obj;
                            for (int i = 0; i < array.Length; i++)
                            {
                                obj = array[i];
                                if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                {
                                    collectStack.Push(obj);
                                }
                                else if (obj.Type == PdfCosObjectType.Cos)
                                {
                                    if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                    {
                                        collectStack.Push(obj);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // The bool values carry no meaning; only the keys matter.
            return cosDictionary;
        }

        /// <summary>
        /// Works like the static UpdateStub starting from dictionary, with two differences.
        /// Dictionary containers whose ClearEditor value for a fixed key equals either of two fixed
        /// strings are neither recorded nor expanded, so objects reachable only through them are
        /// left out. The passed dictionary's Type entry is also changed while the walk runs.
        /// </summary>
        internal Dictionary<ServerTree, bool> FormatActivator(PdfCosDictionary dictionary)
        {
            System.Collections.Generic.Stack<PdfCosObject> collectStack = new System.Collections.Generic.Stack<PdfCosObject>();
            collectStack.Push(dictionary);
            // Type is cleared before the walk and set to PdfNames.Page afterwards, so it ends as
            // Page whatever it held on entry; if the walk throws, the line that sets Page is not
            // reached.
            dictionary[PdfNames.Type] = null;
            Dictionary<ServerTree, bool> cosDictionary = new Dictionary<ServerTree, bool>();
            while (collectStack.Count > 0)
            {
                PdfCosObject obj = collectStack.Pop();
                switch (obj.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        QueueStream cosContainer = (QueueStream)obj;
                        if (!cosDictionary.ContainsKey(cosContainer))
                        {
                            cosDictionary[cosContainer] = true;
                        }
                        break;

                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer cosDictionaryContainer = (PdfCosDictionaryContainer)obj;
                        // The type string is read before the membership test, and a skipped
                        // container is never added to the set, so it is pushed and tested again
                        // each time it is reached.
                        string type = cosDictionaryContainer.ClearEditor(ActivatorEditor.ConnectActivity(24746), "");
                        if (type != ActivatorEditor.ConnectActivity(483352))
                        {
                            if (type != ActivatorEditor.ConnectActivity(483363))
                            {
                                if (!cosDictionary.ContainsKey(cosDictionaryContainer))
                                {
                                    cosDictionary[cosDictionaryContainer] = true;

                                    string[] names = cosDictionaryContainer.Keys;
                                    for (int i = 0; i < names.Length; i++)
                                    {
                                        obj = cosDictionaryContainer[names[i]];
                                        if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                        {
                                            collectStack.Push(obj);
                                        }
                                        else if (obj.Type == PdfCosObjectType.Cos)
                                        {
                                            if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                            {
                                                collectStack.Push(obj);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary pdfDictionary = (PdfCosDictionary)obj;
                        string[] names1 = pdfDictionary.Keys;
                        {
                            for (int i = 0; i < names1.Length; i++)
                            {
                                obj = pdfDictionary[names1[i]];
                                if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                {
                                    collectStack.Push(obj);
                                }
                                else if (obj.Type == PdfCosObjectType.Cos)
                                {
                                    if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                    {
                                        collectStack.Push(obj);
                                    }
                                }
                            }
                        }
                        break;

                    case PdfCosObjectType.Array:
                        bool process = true;
                        PdfCosArrayContainer arrayContainer = obj as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (!cosDictionary.ContainsKey(arrayContainer))
                            {
                                cosDictionary[arrayContainer] = true;
                            }
                            else
                            {
                                process = false;
                            }
                        }
                        if (process)
                        {
                            PdfCosArray array = (PdfCosArray)obj;
                            for (int i = 0; i < array.Length; i++)
                            {
                                obj = array[i];
                                if (obj.Type == PdfCosObjectType.Array || obj.Type == PdfCosObjectType.CosContainer || obj.Type == PdfCosObjectType.Dictionary)
                                {
                                    collectStack.Push(obj);
                                }
                                else if (obj.Type == PdfCosObjectType.Cos)
                                {
                                    if (!cosDictionary.ContainsKey((PdfCosDictionaryContainer)obj))
                                    {
                                        collectStack.Push(obj);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            dictionary[PdfNames.Type] = PdfNames.Page;
            return cosDictionary;
        }
    }
}
