/*
 * Walks a graph of COS objects from one root with an explicit stack instead of recursion, and
 * collects the Cos dictionary containers and Partition wrappers it reaches. Plain dictionaries and
 * arrays are only passed through and are never collected. DeleteMethod(TeltanexStream) returns a
 * list in pop order and depends on the stream's RegisterQueue and on the objects' own
 * ProcessObject and RemoveEmulator answers. The other two walks use their result dictionary as the
 * visited set instead. UncheckFile also skips containers whose value under one key matches either
 * of two names, and it sets the root's Type entry to null while it runs.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    /// <summary>
    /// A PDF dictionary container whose methods gather reachable objects; both constructors only
    /// forward to the base container, one empty and one wrapping an existing dictionary.
    /// </summary>
    internal class DriveSettings
        : PdfCosDictionaryContainer
    {
        internal DriveSettings() : base()
        {

        }

        internal DriveSettings(PdfCosDictionary userDataAvailable)
            : base(userDataAvailable)
        {

        }

        /// <summary>
        /// Returns the Cos containers and Partitions reachable from this object, in the order they
        /// are popped. An object is added only when its ProcessObject returns true for the stream.
        /// For a Partition that is true only on the first call for a given RegisterQueue value, so
        /// a Partition reached twice in one pass is listed once.
        /// </summary>
        internal LinkedList<ResourceSet> DeleteMethod(TeltanexStream userDataAvailable)
        {
            // LIFO stack, so long chains of nested objects do not grow the call stack, and the
            // last child pushed is examined first.
            Stack<PdfCosObject> userDataInitialized = new Stack<PdfCosObject>();
            userDataInitialized.Push(this);
            LinkedList<ResourceSet> valuesAvailable = new LinkedList<ResourceSet>();

            while (userDataInitialized.Count > 0)
            {
                PdfCosObject viGetCurve = userDataInitialized.Pop();
                // A Cos container for which RemoveEmulator returns true is dropped before
                // ProcessObject runs, so neither it nor anything reachable only through it is
                // collected.
                if ((viGetCurve.Type == PdfCosObjectType.Cos) &&
                    (viGetCurve as PdfCosDictionaryContainer).RemoveEmulator(userDataAvailable.RegisterQueue))
                {
                    continue;
                }

                // Each popped object that survives the pruning check is handled by kind; any kind
                // not listed here is ignored.
                switch (viGetCurve.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            // A Partition is collected but not entered: the object it wraps is not
                            // pushed, so nothing inside it is walked here.
                            Partition userDataAvailable1 = viGetCurve as Partition;
                            if (userDataAvailable1.ProcessObject(userDataAvailable))
                            {
                                valuesAvailable.AddLast(userDataAvailable1);
                            }
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer objCont = viGetCurve as PdfCosDictionaryContainer;
                            // Children are pushed only when ProcessObject accepts the container;
                            // if it refuses, the subtree is not entered from this path.
                            if (objCont.ProcessObject(userDataAvailable))
                            {
                                valuesAvailable.AddLast(objCont);
                                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in objCont.ProcessVector)
                                {
                                    viGetCurve = entry.Value;
                                    // Only these four composite kinds go on the stack; any other
                                    // value is a leaf and is skipped.
                                    switch (viGetCurve.Type)
                                    {
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Cos:
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.Array:
                                            userDataInitialized.Push(viGetCurve);
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    // Plain dictionaries and arrays carry no mark in this walk, so they are
                    // expanded every time they are reached and never appear in the result.
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary objDict = viGetCurve as PdfCosDictionary;
                            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in objDict.ProcessVector)
                            {
                                viGetCurve = entry.Value;
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray objArray = viGetCurve as PdfCosArray;
                            for (int i = 0; i < objArray.Length; i++)
                            {
                                // Example: an array [Cos A, Array B] pushes A and then B, so B is
                                // expanded before A is examined.
                                viGetCurve = objArray[i];
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                }
                            }
                        }
                        break;
                }
            }

            // The list keeps pop order; the root is pushed first, so when it is accepted it is
            // first in the list.
            return valuesAvailable;
        }

        /// <summary>
        /// Runs the static walk with this container as the root, so the root is the first object
        /// recorded.
        /// </summary>
        internal Dictionary<ResourceSet, bool> DeleteMethod()
        {
            return DeleteMethod((PdfCosObject)this);
        }

        /// <summary>
        /// Collects each Cos container and Partition reachable from the root, using the returned
        /// dictionary as the visited set, so no stream or per-pass mark is involved. Every stored
        /// value is true; only the keys carry information. Example: a root container R holding Cos
        /// A under two keys yields {R, A}. A is pushed twice, and the second pop finds it already
        /// recorded and does nothing.
        /// </summary>
        internal static Dictionary<ResourceSet, bool> DeleteMethod(PdfCosObject userDataAvailable)
        {
            Stack<PdfCosObject> userDataInitialized = new Stack<PdfCosObject>();
            userDataInitialized.Push(userDataAvailable);

            // Serves as both the result and the visited set; only Cos containers and Partitions
            // ever become keys.
            Dictionary<ResourceSet, bool> valuesAvailable = new Dictionary<ResourceSet, bool>();

            while (userDataInitialized.Count > 0)
            {
                PdfCosObject viGetCurve = userDataInitialized.Pop();
                switch (viGetCurve.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            Partition userDataAvailable1 = viGetCurve as Partition;
                            // Partitions are recorded, but the object they wrap is not followed.
                            if (!valuesAvailable.ContainsKey(userDataAvailable1))
                            {
                                valuesAvailable[userDataAvailable1] = true;
                            }
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer objCont = viGetCurve as PdfCosDictionaryContainer;
                            if (!valuesAvailable.ContainsKey(objCont))
                            {
                                valuesAvailable[objCont] = true;
                                string[] keys = objCont.Keys;
                                for (int i = 0; i < keys.Length; i++)
                                {
                                    // Values are read through the indexer in the order the Keys
                                    // array gives them.
                                    viGetCurve = objCont[keys[i]];
                                    switch (viGetCurve.Type)
                                    {
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.Array:
                                            userDataInitialized.Push(viGetCurve);
                                            break;
                                        case PdfCosObjectType.Cos:
                                            // Checked before pushing so that recorded containers
                                            // are not stacked again; the check on pop still
                                            // catches a container pushed twice before its first
                                            // visit.
                                            if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                            {
                                                userDataInitialized.Push(viGetCurve);
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary objDict = viGetCurve as PdfCosDictionary;
                            string[] keys = objDict.Keys;
                            // Dictionaries are not recorded, so one reachable by two paths has its
                            // entries pushed once per path.
                            for (int i = 0; i < keys.Length; i++)
                            {
                                viGetCurve = objDict[keys[i]];
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                        {
                                            userDataInitialized.Push(viGetCurve);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray objArray = viGetCurve as PdfCosArray;
                            for (int i = 0; i < objArray.Length; i++)
                            {
                                viGetCurve = objArray[i];
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                        {
                                            userDataInitialized.Push(viGetCurve);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }

            return valuesAvailable;
        }

        /// <summary>
        /// Runs the same walk as the static DeleteMethod, starting from the given dictionary, with
        /// one difference. A Cos container whose FreeForm value under one key equals either of two
        /// names is neither recorded nor entered, so the walk stops at it. The root's Type entry is
        /// null during the walk and Page afterwards. If an exception escapes the loop, the entry is
        /// left null.
        /// </summary>
        internal Dictionary<ResourceSet, bool> UncheckFile(PdfCosDictionary userDataAvailable)
        {
            Stack<PdfCosObject> userDataInitialized = new Stack<PdfCosObject>();
            userDataInitialized.Push(userDataAvailable);
            // Cleared before the walk begins, so anything reading the root's Type during the walk
            // sees null.
            userDataAvailable[PdfNames.Type] = null;

            Dictionary<ResourceSet, bool> valuesAvailable = new Dictionary<ResourceSet, bool>();

            while (userDataInitialized.Count > 0)
            {
                PdfCosObject viGetCurve = userDataInitialized.Pop();
                switch (viGetCurve.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            Partition userDataAvailable1 = viGetCurve as Partition;
                            if (!valuesAvailable.ContainsKey(userDataAvailable1))
                            {
                                valuesAvailable[userDataAvailable1] = true;
                            }
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer objCont = viGetCurve as PdfCosDictionaryContainer;
                            string cosTypeName = objCont.FreeForm(VectorContext.CloneMenu(23494), string.Empty);
                            // A container matching either name is never added to the visited set,
                            // so it is re-checked and skipped again each time it is popped.
                            if (cosTypeName != VectorContext.CloneMenu(449778))
                            {
                                if (cosTypeName != VectorContext.CloneMenu(449789))
                                {
                                    // Only containers that pass both name checks are recorded and
                                    // have their entries expanded.
                                    if (!valuesAvailable.ContainsKey(objCont))
                                    {
                                        valuesAvailable[objCont] = true;
                                        string[] keys = objCont.Keys;
                                        for (int i = 0; i < keys.Length; i++)
                                        {
                                            viGetCurve = objCont[keys[i]];
                                            switch (viGetCurve.Type)
                                            {
                                                case PdfCosObjectType.CosContainer:
                                                case PdfCosObjectType.Dictionary:
                                                case PdfCosObjectType.Array:
                                                    userDataInitialized.Push(viGetCurve);
                                                    break;
                                                case PdfCosObjectType.Cos:
                                                    if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                                    {
                                                        userDataInitialized.Push(viGetCurve);
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary objDict = viGetCurve as PdfCosDictionary;
                            string[] keys = objDict.Keys;
                            for (int i = 0; i < keys.Length; i++)
                            {
                                viGetCurve = objDict[keys[i]];
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                        {
                                            userDataInitialized.Push(viGetCurve);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray objArray = viGetCurve as PdfCosArray;
                            for (int i = 0; i < objArray.Length; i++)
                            {
                                viGetCurve = objArray[i];
                                switch (viGetCurve.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        userDataInitialized.Push(viGetCurve);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!valuesAvailable.ContainsKey(viGetCurve as PdfCosDictionaryContainer))
                                        {
                                            userDataInitialized.Push(viGetCurve);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }

            // Written unconditionally, so the root ends with Type set to Page whatever it held
            // before the call.
            userDataAvailable[PdfNames.Type] = PdfNames.Page;

            return valuesAvailable;
        }
    }
}
