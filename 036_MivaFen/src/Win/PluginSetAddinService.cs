/*
 * Collects every indirect container reachable from a starting object, using an explicit stack
 * rather than recursion, and uses that set to give each container an object number and write it
 * out. CloseConfig starts from this object, while OpenMemory starts from a page and skips
 * containers whose type entry matches either of two excluded values. RebuildCondition and
 * RemoveBitmap both call CloseConfig and pass a running object number through each container in
 * the order the dictionary enumerates them. RemoveBitmap must finish numbering before it sizes the
 * context's table and then writes each container.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    class PluginSetAddinService : PdfCosDictionaryContainer
    {
        internal PluginSetAddinService() : base()
        {
        }

        internal PluginSetAddinService(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        // Gets all reachable containers.
        internal Dictionary<PdfCosDictionaryContainer, bool> CloseConfig()
        {
            // An explicit stack keeps deeply nested or long chains of objects from growing the
            // call stack.
            Stack<PdfCosObject> stk = new Stack<PdfCosObject>();

            stk.Push(this);

            // Serves as the visited set: its keys are the containers found and every value is
            // true.
            Dictionary<PdfCosDictionaryContainer, bool> vd = new Dictionary<PdfCosDictionaryContainer, bool>();
            PdfCosObject p;

            while (stk.Count > 0)
            {
                p = stk.Pop();
                switch (p.Type)
                {
                    // A container can be pushed twice before it is popped, so this visited check
                    // makes sure its entries are walked only once.
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer vtemp = p as PdfCosDictionaryContainer;
                        if (!vd.ContainsKey(vtemp))
                        {
                            vd[vtemp] = true;
                            string[] vnames = vtemp.Keys;
                            foreach (string vname in vnames)
                            {
                                // The variable p is reused for each child, because the popped
                                // object is no longer needed once it has been cast to a container.
                                p = vtemp[vname];
                                switch (p.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.Dictionary:
                                        stk.Push(p);
                                        break;
                                    // Containers already visited are not pushed again, which stops
                                    // cycles between indirect objects from looping forever.
                                    case PdfCosObjectType.Cos:
                                        if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                        {
                                            stk.Push(p);
                                        }
                                        break;
                                }
                            }
                        }                        
                        break;

                    // Direct dictionaries and arrays are not recorded in the visited set; they are
                    // walked only to reach the containers inside them. Every inner switch ignores
                    // entries of any other type, such as names, numbers or strings.
                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary d = p as PdfCosDictionary;
                        string[] names = d.Keys;
                        foreach (string name in names)
                        {
                            p = d[name];
                            switch (p.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.Dictionary:
                                    stk.Push(p);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                    {
                                        stk.Push(p);
                                    }
                                    break;
                            }
                        }                        
                        break;

                    case PdfCosObjectType.Array:
                        PdfCosArray a = p as PdfCosArray;
                        for (int i = 0; i < a.Length; i++)
                        {
                            p = a[i];
                            switch (p.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.Dictionary:
                                    stk.Push(p);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                    {
                                        stk.Push(p);
                                    }
                                    break;
                            }
                        }
                        break;

                }
            }

            return vd;
        }

        /// <summary>
        /// Runs the same walk as CloseConfig, but starts from the given page and leaves out
        /// containers of the excluded types.
        /// </summary>
        internal Dictionary<PdfCosDictionaryContainer, bool> OpenMemory(PdfCosDictionary page)
        {
            Stack<PdfCosObject> stk = new Stack<PdfCosObject>();

            stk.Push(page);
            // The page's Type entry is set to null for the length of the walk and set back to Page
            // once the stack is empty.
            page[PdfNames.Type] = null;
            Dictionary<PdfCosDictionaryContainer, bool> vd = new Dictionary<PdfCosDictionaryContainer, bool>();
            PdfCosObject p;

            while (stk.Count > 0)
            {
                p = stk.Pop();
                switch (p.Type)
                {
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer vtemp = p as PdfCosDictionaryContainer;
                        // Reads a string entry from the container, using an empty string as the
                        // default, and compares it with two excluded values. Matching containers
                        // are neither recorded nor walked, so anything reachable only through them
                        // is left out of the result.
                        string vtype = vtemp.OpenDrive(VectorSiteAddinService.EditPlugin(112154), "");

                        if ((vtype != VectorSiteAddinService.EditPlugin(112165)) && (vtype != VectorSiteAddinService.EditPlugin(112176)))
                        {
                            if (!vd.ContainsKey(vtemp))
                            {
                                vd[vtemp] = true;
                                string[] vnames = vtemp.Keys;
                                foreach (string vname in vnames)
                                {
                                    p = vtemp[vname];
                                    switch (p.Type)
                                    {
                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.Dictionary:
                                            stk.Push(p);
                                            break;
                                        case PdfCosObjectType.Cos:
                                            if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                            {
                                                stk.Push(p);
                                            }
                                            break;
                                    }
                                }
                            }
                        }

                        break;

                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary d = p as PdfCosDictionary;
                        string[] names = d.Keys;
                        foreach (string name in names)
                        {
                            p = d[name];
                            switch (p.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.Dictionary:
                                    stk.Push(p);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                    {
                                        stk.Push(p);
                                    }
                                    break;
                            }
                        }
                        break;

                    case PdfCosObjectType.Array:
                        PdfCosArray a = p as PdfCosArray;
                        for (int i = 0; i < a.Length; i++)
                        {
                            p = a[i];
                            switch (p.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.Dictionary:
                                    stk.Push(p);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!vd.ContainsKey(p as PdfCosDictionaryContainer))
                                    {
                                        stk.Push(p);
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }

            // restore.
            page[PdfNames.Type] = PdfNames.Page;
            return vd;
        }

        /// <summary>
        /// Numbers every reachable container in turn: each call receives the number returned by the
        /// previous one. The final number is returned so a caller can go on numbering other
        /// objects.
        /// </summary>
        internal long RebuildCondition(TreeNodeManagerAddinService context, long objectNumber)
        {
            Dictionary<PdfCosDictionaryContainer, bool> vd = CloseConfig();
            foreach (KeyValuePair<PdfCosDictionaryContainer, bool> it in vd)
            {
                objectNumber = it.Key.UnregisterSolution(context, objectNumber);
            }

            return objectNumber;
        }

        internal void RemoveBitmap(TreeNodeManagerAddinService context, long objectNumber, PdfCosDictionaryContainer container)
        {
            // The starting number is stored on the context because the size of the table allocated
            // below depends on it.
            context.ExitImage = objectNumber;

            Dictionary<PdfCosDictionaryContainer, bool> vd = CloseConfig();
            foreach (KeyValuePair<PdfCosDictionaryContainer, bool> it in vd)
            {
                objectNumber = it.Key.UnregisterSolution(context, objectNumber);
            }
            // The table is sized from the range of numbers handed out: starting at 10 and ending
            // at 14 gives 14 - 10 + 1 = 5 slots. This allocation has to come after the numbering
            // loop, which decides the end value.
            context.Unregister = new long[objectNumber - context.ExitImage + 1];

            // A second pass over the same set writes each container using the object number it was
            // given in the first pass.
            foreach (KeyValuePair<PdfCosDictionaryContainer, bool> it in vd)
            {
                it.Key.AllocateVector(context, it.Key.ObjectNumber);
            }
        }
    }
}
