/*
 * Collects the container objects reachable from a COS object, walking the graph with an explicit
 * stack. Stream, dictionary and array containers are recorded once and become result entries,
 * while plain dictionaries and arrays are only walked through. The instance
 * CloneResource(MemoryInvoker) deduplicates per save pass through each container's ProcessObject
 * and returns a LinkedList in visit order. The static CloneResource and ShowPackage use the
 * returned Dictionary itself as the visited set, and ShowPackage also skips containers whose value
 * under one key matches either of two strings.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS {

    /// <exclude/>
    internal class EmulatorContext : PdfCosDictionaryContainer {
        /// <exclude/>
        internal EmulatorContext() {
        }
        /// <exclude/>
        internal EmulatorContext(PdfCosDictionary sessionCount)
            : base(sessionCount) {
        }
        /// <exclude/>
        internal LinkedList<AddinProvider> CloneResource(MemoryInvoker sessionCount) {
            //stack is used instead of recursion to avoid potential stack overflow
            Stack<PdfCosObject> outstandingObjects = new Stack<PdfCosObject>();
            outstandingObjects.Push(this);


            // Filled in pop order; children are pushed in enumeration order and popped last-first,
            // so the last property or item of a container is handled before its first.
            LinkedList<AddinProvider> objectsToWrite = new LinkedList<AddinProvider>();
            while (outstandingObjects.Count > 0) {
                // Each popped object is handled by its Type; kinds other than the four cases fall
                // through the switch and are ignored.
                PdfCosObject currentObject = outstandingObjects.Pop();

                // Containers for which PrintToolbox returns true for the current pass id are
                // dropped, together with everything reachable only through them.
                if (currentObject.Type == PdfCosObjectType.Cos && (currentObject as PdfCosDictionaryContainer).PrintToolbox(sessionCount.FindClient)) {
                    continue;
                }

                switch (currentObject.Type) {

                    case PdfCosObjectType.CosContainer: {
                            //the container's contents are not traversed
                            StreamQueue dictionaryWrapper = currentObject as StreamQueue;
                            // StreamQueue.ProcessObject is true only on the first call in a pass,
                            // so a stream container reached along several paths is added once.
                            if (dictionaryWrapper.ProcessObject(sessionCount)) {

                                LinkedListNode<AddinProvider> networkPosition = objectsToWrite.AddLast(dictionaryWrapper);
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos: {
                            PdfCosDictionaryContainer container = currentObject as PdfCosDictionaryContainer;
                            // Only when ProcessObject returns true is the container added and its
                            // values walked; when it returns false, nothing below it is visited
                            // from here.
                            if (container.ProcessObject(sessionCount)) {
                                LinkedListNode<AddinProvider> notificationProc = objectsToWrite.AddLast(container as AddinProvider);

                                foreach (KeyValuePair<PdfCosName, PdfCosObject> property in container.ReplaceFile) {
                                    currentObject = property.Value;

                                    PdfCosObjectType type = currentObject.Type;
                                    // Only the four composite kinds are pushed; values of any
                                    // other kind are never collected.
                                    if (type == PdfCosObjectType.Array
                                        || type == PdfCosObjectType.CosContainer
                                        || type == PdfCosObjectType.Cos
                                        || type == PdfCosObjectType.Dictionary) {
                                        // Dictionary containers are pushed even if already handled
                                        // in this pass; the ProcessObject check on pop filters
                                        // them.
                                        outstandingObjects.Push(currentObject);
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Dictionary: {
                            PdfCosDictionary dictionary = currentObject as PdfCosDictionary;

                            // Plain dictionaries are not added and carry no visited mark, so one
                            // reached along two paths is walked twice; the containers inside it
                            // still meet their own check on pop.
                            foreach (KeyValuePair<PdfCosName, PdfCosObject> property in dictionary.ReplaceFile) {
                                currentObject = property.Value;

                                PdfCosObjectType type = currentObject.Type;
                                if (type == PdfCosObjectType.Array
                                    || type == PdfCosObjectType.CosContainer
                                    || type == PdfCosObjectType.Cos
                                    || type == PdfCosObjectType.Dictionary) {
                                    outstandingObjects.Push(currentObject);
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        // The as-cast yields null for a plain array, which is how the two array
                        // kinds sharing this Type are told apart.
                        PdfCosArrayContainer array = currentObject as PdfCosArrayContainer;
                        // Only array containers are queued for writing; an array container's
                        // items are walked only the first time it is met in this pass.
                        if (array != null) {
                            if (array.ProcessObject(sessionCount)) {
                                LinkedListNode<AddinProvider> node = objectsToWrite.AddLast(array);
                            } else {
                                break;
                            }
                        }

                        // Plain arrays skip the check above and are walked every time they are
                        // met.
                        PdfCosArray arr = currentObject as PdfCosArray;
                        for (int index = 0; index < arr.Length; ++index) {
                            currentObject = arr[index];

                            PdfCosObjectType type = currentObject.Type;
                            if (type == PdfCosObjectType.Array
                                || type == PdfCosObjectType.CosContainer
                                || type == PdfCosObjectType.Cos
                                || type == PdfCosObjectType.Dictionary) {
                                outstandingObjects.Push(currentObject);
                            }
                        }
                        break;
                }
            }

            return objectsToWrite;
        }

        /// <exclude/>
        internal Dictionary<AddinProvider, bool> CloneResource() {
            // Uses this object as the root of the static walk, which needs no save context.
            return CloneResource(this);
        }

        /// <exclude/>
        internal static Dictionary<AddinProvider, bool> CloneResource(PdfCosObject sessionCount) {
            //stack is used instead of recursion to avoid potential stack overflow
            Stack<PdfCosObject> outstandingObjects = new Stack<PdfCosObject>();
            // Unlike the instance overload, this walk consults neither PrintToolbox nor
            // ProcessObject; containers are deduplicated only against the dictionary built here,
            // so the result does not depend on earlier save passes.
            outstandingObjects.Push(sessionCount);

            // Used as a set: every key maps to true, and membership marks a container as already
            // visited.
            Dictionary<AddinProvider, bool> objectsToWrite = new Dictionary<AddinProvider, bool>();
            while (outstandingObjects.Count > 0) {
                PdfCosObject currentObject = outstandingObjects.Pop();

                switch (currentObject.Type) {

                    case PdfCosObjectType.CosContainer: {
                            //the container's contents are not traversed
                            StreamQueue dictionaryWrapper = currentObject as StreamQueue;
                            if (!objectsToWrite.ContainsKey(dictionaryWrapper)) {
                                objectsToWrite[dictionaryWrapper] = true;
                            }
                            break;
                        }
                    // The container is recorded before its values are read, so a value pointing
                    // back to it is rejected by the push-time check.
                    case PdfCosObjectType.Cos: {
                            PdfCosDictionaryContainer container = currentObject as PdfCosDictionaryContainer;
                            // This check on pop is still needed, because the same container can be
                            // pushed twice before its first copy is popped.
                            if (!objectsToWrite.ContainsKey(container)) {
                                objectsToWrite[container] = true;

                                string[] propertiesKeys = container.Keys;
                                for (int i = 0; i < propertiesKeys.Length; ++i) {
                                    currentObject = container[propertiesKeys[i]];

                                    PdfCosObjectType type = currentObject.Type;

                                    // Arrays, stream containers and dictionaries are pushed
                                    // unconditionally; dictionary containers are pushed only if
                                    // they are not yet recorded.
                                    if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                        outstandingObjects.Push(currentObject);
                                    } else if (type == PdfCosObjectType.Cos) {
                                        if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                            outstandingObjects.Push(currentObject);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Dictionary: {
                            PdfCosDictionary dictionary = currentObject as PdfCosDictionary;
                            string[] propertiesKeys = dictionary.Keys;
                            // Plain dictionaries have no visited entry, so each path that reaches
                            // one walks its keys again.
                            for (int i = 0; i < propertiesKeys.Length; ++i) {
                                currentObject = dictionary[propertiesKeys[i]];

                                PdfCosObjectType type = currentObject.Type;

                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                    outstandingObjects.Push(currentObject);
                                } else if (type == PdfCosObjectType.Cos) {
                                    if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                        outstandingObjects.Push(currentObject);
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        bool process = true;
                        PdfCosArrayContainer array = currentObject as PdfCosArrayContainer;
                        // A plain array is walked every time; an array container already in the
                        // set is skipped together with its items.
                        if (array != null) {
                            if (!objectsToWrite.ContainsKey(array)) {
                                objectsToWrite[array] = true;
                            } else {
                                process = false;
                            }
                        }
                        if (process) {
                            PdfCosArray arr = currentObject as PdfCosArray;
                            for (int index = 0; index < arr.Length; ++index) {
                                currentObject = arr[index];

                                PdfCosObjectType type = currentObject.Type;

                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                    outstandingObjects.Push(currentObject);
                                } else if (type == PdfCosObjectType.Cos) {
                                    if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                        outstandingObjects.Push(currentObject);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // Every key is a container met on the walk; plain dictionaries and arrays never
            // appear, even as the root.
            return objectsToWrite;
        }

        /// <exclude/>
        internal Dictionary<AddinProvider, bool> ShowPackage(PdfCosDictionary sessionCount) {
            //stack is used instead of recursion to avoid potential stack overflow
            Stack<PdfCosObject> outstandingObjects = new Stack<PdfCosObject>();
            // Pushes the start dictionary itself, so it goes through the same type switch as every
            // other object.
            outstandingObjects.Push(sessionCount);

            // The start dictionary's Type entry stays null for the whole walk and is set again
            // only after the stack is empty.
            sessionCount[PdfNames.Type] = null;
            Dictionary<AddinProvider, bool> objectsToWrite = new Dictionary<AddinProvider, bool>();
            while (outstandingObjects.Count > 0) {
                PdfCosObject currentObject = outstandingObjects.Pop();

                switch (currentObject.Type) {

                    case PdfCosObjectType.CosContainer: {
                            //the container's contents are not traversed
                            StreamQueue dictionaryWrapper = currentObject as StreamQueue;
                            if (!objectsToWrite.ContainsKey(dictionaryWrapper)) {
                                objectsToWrite[dictionaryWrapper] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos: {
                            PdfCosDictionaryContainer container = currentObject as PdfCosDictionaryContainer;

                            // Reads one entry with an empty-string default, so a container lacking
                            // it is not skipped and is walked like any other.
                            string typeName = container.BatchBuildMenuItem(PaneToken.SplitClient(24463), "");
                            // Containers whose entry matches either string are neither recorded
                            // nor walked, so nothing reachable only through them is collected.
                            if (typeName != PaneToken.SplitClient(455377) && typeName != PaneToken.SplitClient(455430)) {

                                // Apart from the two skipped kinds, containers follow the same
                                // record-then-walk rule as in the static CloneResource.
                                if (!objectsToWrite.ContainsKey(container)) {
                                    objectsToWrite[container] = true;

                                    string[] propertiesKeys = container.Keys;
                                    for (int i = 0; i < propertiesKeys.Length; ++i) {
                                        currentObject = container[propertiesKeys[i]];

                                        PdfCosObjectType type = currentObject.Type;

                                        if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                            outstandingObjects.Push(currentObject);
                                        } else if (type == PdfCosObjectType.Cos) {
                                            if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                                outstandingObjects.Push(currentObject);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Dictionary: {
                            PdfCosDictionary dictionary = currentObject as PdfCosDictionary;
                            string[] propertiesKeys = dictionary.Keys;
                            for (int i = 0; i < propertiesKeys.Length; ++i) {
                                currentObject = dictionary[propertiesKeys[i]];

                                PdfCosObjectType type = currentObject.Type;

                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                    outstandingObjects.Push(currentObject);
                                } else if (type == PdfCosObjectType.Cos) {
                                    if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                        outstandingObjects.Push(currentObject);
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Array:
                        bool process = true;
                        PdfCosArrayContainer array = currentObject as PdfCosArrayContainer;
                        if (array != null) {
                            if (!objectsToWrite.ContainsKey(array)) {
                                objectsToWrite[array] = true;
                            } else {
                                process = false;
                            }
                        }
                        if (process) {
                            PdfCosArray arr = currentObject as PdfCosArray;
                            for (int index = 0; index < arr.Length; ++index) {
                                currentObject = arr[index];

                                PdfCosObjectType type = currentObject.Type;

                                if (type == PdfCosObjectType.Array || type == PdfCosObjectType.CosContainer || type == PdfCosObjectType.Dictionary) {
                                    outstandingObjects.Push(currentObject);
                                } else if (type == PdfCosObjectType.Cos) {
                                    if (!objectsToWrite.ContainsKey(currentObject as PdfCosDictionaryContainer)) {
                                        outstandingObjects.Push(currentObject);
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            // Written unconditionally, so the entry ends as Page even if it held another value, or
            // none, before the call.
            sessionCount[PdfNames.Type] = PdfNames.Page;

            return objectsToWrite;
        }
    }
}
