/*
 * Walks graphs of PDF COS objects from a root and collects the container objects it reaches,
 * alongside small COS value types that write themselves out through ListControl. Each walk is
 * iterative: a stack of pending objects is popped, the object's Type selects how it is handled,
 * and compound children (arrays, dictionaries and container objects) are pushed for later.
 * Traversal is therefore depth-first, and the children of one object are handled last-pushed
 * first. One walk filters containers through ListFile and ProcessObject against a
 * ToolbarCollection and returns them in visit order. The other two walks gather every reachable
 * container once, into a dictionary used as a set, and the page variant clears the root's Type
 * entry around its walk.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// A dictionary container whose methods search the object graph rooted at it, or at a given
    /// dictionary, for container objects.
    /// </summary>
    class TemplateSettings : PdfCosDictionaryContainer
    {

        internal TemplateSettings() {; }

        internal TemplateSettings(PdfCosDictionary versionCache) : base(versionCache) {; }

        /// <summary>
        /// Returns the containers that ProcessObject accepts, in the order they are popped. No
        /// visited set is kept, so a container reachable along two paths is tested, and can be
        /// added, once per path. Plain dictionaries and arrays are always descended without any
        /// test.
        /// </summary>
        internal LinkedList<Aspect> SearchIcon(ToolbarCollection versionCache)
        {


            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();

            pending.Push(this);

            LinkedList<Aspect> result = new LinkedList<Aspect>();

            while (pending.Count > 0)
            {

                PdfCosObject current = pending.Pop();

                // The ListFile test runs before the type switch and only for Cos containers; when
                // it returns true the object is dropped before ProcessObject is called, and its
                // whole subtree is skipped with it.
                if (current.Type == PdfCosObjectType.Cos)
                {

                    if ((current as PdfCosDictionaryContainer).ListFile(versionCache.FindCommand))
                        continue;

                }

                switch (current.Type)
                {

                    case PdfCosObjectType.CosContainer:

                        // A CosContainer is a leaf here: it is tested and possibly added, but
                        // nothing is pushed from it.
                        DiskEventArgs cosContainer = current as DiskEventArgs;

                        if (cosContainer.ProcessObject(versionCache))
                            result.AddLast(cosContainer);

                        break;

                    case PdfCosObjectType.Cos:

                        PdfCosDictionaryContainer dictionaryContainer = current as PdfCosDictionaryContainer;

                        // A container that ProcessObject rejects is left out and its entries are
                        // not pushed, so nothing below it is reached through this path.
                        if (dictionaryContainer.ProcessObject(versionCache))
                        {

                            result.AddLast(dictionaryContainer);

                            // Entries come from FindOptions; only compound values are pushed, so
                            // names, numbers and strings in the dictionary are ignored.
                            Dictionary<PdfCosName, PdfCosObject> options = dictionaryContainer.FindOptions;

                            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in options)
                            {

                                current = entry.Value;

                                switch (current.Type)
                                {

                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:

                                        pending.Push(current);
                                        break;

                                }

                            }

                        }

                        break;

                    // A plain dictionary is never added to the result; it serves only as a path to
                    // containers nested inside it.
                    case PdfCosObjectType.Dictionary:

                        PdfCosDictionary dictionary = current as PdfCosDictionary;

                        Dictionary<PdfCosName, PdfCosObject> dictionaryOptions = dictionary.FindOptions;

                        foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dictionaryOptions)
                        {

                            current = entry.Value;

                            switch (current.Type)
                            {

                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Cos:
                                case PdfCosObjectType.Dictionary:

                                    pending.Push(current);
                                    break;

                            }

                        }

                        break;

                    case PdfCosObjectType.Array:

                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;

                        // An array may or may not be an array container. Only the container kind
                        // is tested and added, but the elements of either kind are pushed even
                        // when ProcessObject rejects the container, unlike the Cos case above.
                        if (arrayContainer != null)
                        {

                            if (arrayContainer.ProcessObject(versionCache))
                                result.AddLast(arrayContainer);

                        }

                        // Every object whose Type is Array must be a PdfCosArray, because the
                        // result of this cast is used without a null check.
                        PdfCosArray array = current as PdfCosArray;

                        for (int index = 0; index < array.Length; index++)
                        {

                            current = array[index];

                            switch (current.Type)
                            {

                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Cos:
                                case PdfCosObjectType.Dictionary:

                                    pending.Push(current);
                                    break;

                            }

                        }

                        break;

                }

            }

            return result;

        }

        /// <summary>
        /// Collects every container reachable from this object by running the static walk with this
        /// object as its root.
        /// </summary>
        internal Dictionary<Aspect, bool> SearchIcon()
        {
            return SearchIcon(this);
        }

        /// <summary>
        /// DiskEventArgs, dictionary containers and array containers become keys, each mapped to
        /// true, so the dictionary acts as a set and its Count is the number of distinct
        /// containers. Plain dictionaries and arrays are walked but not recorded, so a plain one
        /// shared by several parents is walked again from each. A root of a type no case handles,
        /// such as a name or number, yields an empty result.
        /// </summary>
        internal static Dictionary<Aspect, bool> SearchIcon(PdfCosObject versionCache)
        {

            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();

            pending.Push(versionCache);

            Dictionary<Aspect, bool> visited = new Dictionary<Aspect, bool>();

            while (pending.Count > 0)
            {

                PdfCosObject current = pending.Pop();

                switch (current.Type)
                {

                    case PdfCosObjectType.CosContainer:

                        DiskEventArgs cosContainer = current as DiskEventArgs;

                        // A CosContainer is only recorded; it has no children to push.
                        if (!visited.ContainsKey(cosContainer))
                            visited[cosContainer] = true;

                        break;

                    case PdfCosObjectType.Cos:

                        PdfCosDictionaryContainer dictionaryContainer = current as PdfCosDictionaryContainer;

                        // This check at pop time is what stops repeats. The same container can be
                        // pushed twice before it is first popped, for example when two entries of
                        // one dictionary refer to it; the second pop then finds it already marked
                        // and does nothing.
                        if (!visited.ContainsKey(dictionaryContainer))
                        {

                            visited[dictionaryContainer] = true;

                            // Entries are read by key through the indexer, whereas the filtered
                            // walk reads FindOptions.
                            string[] containerKeys = dictionaryContainer.Keys;

                            for (int index = 0; index < containerKeys.Length; index++)
                            {

                                current = dictionaryContainer[containerKeys[index]];

                                switch (current.Type)
                                {

                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:

                                        pending.Push(current);
                                        break;

                                    // A dictionary container that is already marked is not pushed,
                                    // so a child that refers back to its parent container does not
                                    // bring the parent round again. CosContainer and array
                                    // containers are checked when they are popped instead.
                                    case PdfCosObjectType.Cos:

                                        if (!visited.ContainsKey(current as PdfCosDictionaryContainer))
                                            pending.Push(current);
                                        break;
                                }

                            }

                        }

                        break;

                    case PdfCosObjectType.Dictionary:

                        PdfCosDictionary dictionary = current as PdfCosDictionary;

                        string[] dictionaryKeys = dictionary.Keys;

                        for (int index = 0; index < dictionaryKeys.Length; index++)
                        {

                            current = dictionary[dictionaryKeys[index]];

                            switch (current.Type)
                            {

                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:

                                    pending.Push(current);
                                    break;

                                case PdfCosObjectType.Cos:

                                    if (!visited.ContainsKey(current as PdfCosDictionaryContainer))
                                        pending.Push(current);
                                    break;

                            }

                        }

                        break;

                    case PdfCosObjectType.Array:

                        // processArray stays true for a plain array, which is never put in the set
                        // and is always walked. It turns false only for an array container already
                        // seen, so that container's elements are not pushed a second time.
                        bool processArray = true;

                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;

                        if (arrayContainer != null)
                        {

                            if (!visited.ContainsKey(arrayContainer))
                                visited[arrayContainer] = true;
                            else
                                processArray = false;

                        }

                        if (processArray)
                        {

                            PdfCosArray array = current as PdfCosArray;

                            for (int index = 0; index < array.Length; index++)
                            {

                                current = array[index];

                                switch (current.Type)
                                {

                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:

                                        pending.Push(current);
                                        break;

                                    case PdfCosObjectType.Cos:

                                        if (!visited.ContainsKey((current as PdfCosDictionaryContainer)))
                                            pending.Push(current);
                                        break;

                                }

                            }

                        }

                        break;

                }

            }

            return visited;

        }

        /// <summary>
        /// Runs the same walk as the static SearchIcon from versionCache and does not use this
        /// instance. The difference is that dictionary containers carrying either of two fixed type
        /// names are neither recorded nor descended into, which cuts the walk off at those objects.
        /// </summary>
        internal Dictionary<Aspect, bool> FormatDatabase(PdfCosDictionary versionCache)
        {

            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();

            pending.Push(versionCache);

            // Set to null after the root is pushed but before anything is popped, so every read of
            // the root during the walk sees the null entry. Nothing restores it if the walk
            // throws.
            versionCache[PdfNames.Type] = null;

            Dictionary<Aspect, bool> visited = new Dictionary<Aspect, bool>();

            while (pending.Count > 0)
            {

                PdfCosObject current = pending.Pop();

                switch (current.Type)
                {

                    case PdfCosObjectType.CosContainer:

                        DiskEventArgs cosContainer = current as DiskEventArgs;

                        if (!visited.ContainsKey(cosContainer))
                            visited[cosContainer] = true;

                        break;

                    case PdfCosObjectType.Cos:

                        PdfCosDictionaryContainer dictionaryContainer = current as PdfCosDictionaryContainer;

                        // typeName is the container's name stored under a fixed key, read through
                        // DetachStub.
                        string typeName = dictionaryContainer.DetachStub(TextFileStack.ShowDomain(23810), "");

                        // The two excluded names are checked in turn. A match on either keeps the
                        // container out of visited and keeps its entries off the stack, and
                        // because it is never marked, each path that reaches it tests it again.
                        if (typeName != TextFileStack.ShowDomain(455377))
                        {

                            if (typeName != TextFileStack.ShowDomain(455430) && !visited.ContainsKey(dictionaryContainer))
                            {

                                visited[dictionaryContainer] = true;

                                string[] containerKeys = dictionaryContainer.Keys;

                                for (int index = 0; index < containerKeys.Length; index++)
                                {

                                    current = dictionaryContainer[containerKeys[index]];

                                    switch (current.Type)
                                    {

                                        case PdfCosObjectType.Array:
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:

                                            pending.Push(current);
                                            break;

                                        case PdfCosObjectType.Cos:

                                            if(!visited.ContainsKey(current as PdfCosDictionaryContainer))
                                                pending.Push(current);
                                            break;
                                    }

                                }

                            }

                        }

                        break;

                    case PdfCosObjectType.Dictionary:

                        PdfCosDictionary dictionary = current as PdfCosDictionary;

                        string[] dictionaryKeys = dictionary.Keys;

                        for (int index = 0; index < dictionaryKeys.Length; index++)
                        {

                            current = dictionary[dictionaryKeys[index]];

                            switch (current.Type)
                            {

                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:

                                    pending.Push(current);
                                    break;

                                case PdfCosObjectType.Cos:

                                    if (!visited.ContainsKey(current as PdfCosDictionaryContainer))
                                        pending.Push(current);
                                    break;

                            }

                        }

                        break;

                    case PdfCosObjectType.Array:

                        bool processArray = true;

                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;

                        if (arrayContainer != null)
                        {

                            if (!visited.ContainsKey(arrayContainer))
                                visited[arrayContainer] = true;
                            else
                                processArray = false;

                        }

                        if (processArray)
                        {

                            PdfCosArray array = current as PdfCosArray;

                            for (int index = 0; index < array.Length; index++)
                            {

                                current = array[index];

                                switch (current.Type)
                                {

                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:

                                        pending.Push(current);
                                        break;

                                    case PdfCosObjectType.Cos:

                                        if (!visited.ContainsKey(current as PdfCosDictionaryContainer))
                                            pending.Push(current);
                                        break;

                                }

                            }

                        }

                        break;
                }

            }

            // The entry is set to Page rather than to its earlier value, so a root that had some
            // other Type, or none, ends up typed Page.
            versionCache[PdfNames.Type] = PdfNames.Page;

            return visited;

            
        }

    }

    /// <summary>
    /// A COS name whose ListControl writes its inherited value to the output of the given
    /// ToolbarCollection.
    /// </summary>
    class ProcessSite : PdfCosName
    {

        public ProcessSite(string versionCache) : base(versionCache) {; }

        /// <summary>
        /// Passes versionCache.PrintImage and the name's value to ProjectDesigner.ShowDomain.
        /// </summary>
        internal override void ListControl(ToolbarCollection versionCache, long currentHandler)
        {
            ProjectDesigner.ShowDomain(versionCache.PrintImage, value);
        }

    }

    /// <summary>
    /// A COS number that contributes no output when ListControl is called.
    /// </summary>
    class ConditionTree : PdfCosNumber
    {

        internal ConditionTree(double versionCache) : base(versionCache) {; }

        internal override void ListControl(ToolbarCollection versionCache, long currentHandler)
        {
            ;
        }

    }

    /// <summary>
    /// A COS string object that holds one non-empty string once set, writes it out as is and
    /// matches other instances by their text.
    /// </summary>
    class ActivatorSettings : PdfCosObject
    {

        private string windowPosition;

        /// <summary>
        /// Sets the object type to String and leaves the text null, so ToString returns null until
        /// ToggleDialog is assigned.
        /// </summary>
        internal ActivatorSettings()
        {
            childMessage = PdfCosObjectType.String;
        }

        /// <summary>
        /// Chains to this() so the type is String before the argument passes through the setter's
        /// check.
        /// </summary>
        internal ActivatorSettings(string versionCache) : this()
        {
            ToggleDialog = versionCache;
        }

        internal string ToggleDialog
        {

            get
            {
                return windowPosition;
            }

            set
            {

                // Null and empty strings are both rejected with ArgumentNullException, so any text
                // that gets stored is at least one character long. A failed set leaves the earlier
                // text in place.
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException(TextFileStack.ShowDomain(622390));

                windowPosition = value;

            }

        }

        /// <summary>
        /// Returns the raw stored text with no quoting or escaping; ListControl writes exactly this
        /// value.
        /// </summary>
        public override string ToString()
        {
            return windowPosition;
        }

        internal override void ListControl(ToolbarCollection versionCache, long currentHandler)
        {
            ProjectDesigner.ShowDomain(versionCache.PrintImage, ToString());
        }

        /// <summary>
        /// Any object that is not an ActivatorSettings, including null, gives false.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {

            ActivatorSettings other = objectToMatch as ActivatorSettings;

            if (other == null)
                return false;

            // String == compares ordinally and is case-sensitive, so "Abc" and "abc" do not match.
            // Two instances whose text was never set both hold null, and they therefore match.
            return other.ToggleDialog == ToggleDialog;

        }

    }

}
