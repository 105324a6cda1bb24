/*
 * Walks a graph of OptionsConverter objects from a starting container and collects the
 * MemoryManager and AspectStack nodes it reaches into a dictionary used as a set. Both walks pop
 * from an explicit stack and switch on each node's ShowServer kind. They push children of the four
 * container or reference kinds and drop every other kind. GenerateBuilder starts from this object
 * or from any given container. ReduceOptions does the same walk from an AddinHelper, but empties
 * that helper's SelectionLoader.categoryHandle entry while it runs and lets AspectStack nodes
 * whose "rdb$relation_fields" value is "rules" or "views" be expanded each time they are reached.
 */
namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    /// <summary>
    /// CommandSite compound container class
    /// </summary>
    public class CommandSite : AspectStack
    {
        internal CommandSite() { }

        /// <summary>
        /// Passes the helper straight to the AspectStack base constructor; nothing else is set
        /// here.
        /// </summary>
        internal CommandSite(AddinHelper addin) : base(addin) { }

        /// <summary>
        /// Starts the walk at this object, so this CommandSite becomes a key of the result whenever
        /// its own ShowServer is managerInitialized.
        /// </summary>
        internal Dictionary<StubSerializer, bool> GenerateBuilder()
        {
            return GenerateBuilder(this);
        }

        /// <summary>
        /// Walks the graph with an explicit stack instead of recursion, so deep nesting cannot
        /// overflow the call stack. Only activeMessage and managerInitialized entries are added to the result;
        /// lastPropStore and childVariable entries are walked but never recorded.
        /// </summary>
        internal static Dictionary<StubSerializer, bool> GenerateBuilder(OptionsConverter container)
        {
            var objectsStack = new Stack<OptionsConverter>();
            // The stack holds nodes still to expand; the start node is the first one popped and is
            // classified like any other node.
            objectsStack.Push(container);

            // Keys are the recorded nodes and every value written is true, so only the key set
            // carries information, and ContainsKey serves as the visited check.
            var result = new Dictionary<StubSerializer, bool>();

            while (objectsStack.Count > 0)
            {
                var currentObject = objectsStack.Pop();
                // Only four kinds have a case; a popped node of any other kind matches nothing and
                // is dropped without being recorded or expanded.
                switch (currentObject.ShowServer)
                {
                    case ProcessDesigner.activeMessage:
                        var basicItem = currentObject as MemoryManager;
                        // A MemoryManager reached from two parents is pushed twice but recorded
                        // once; its wrapped object is not walked from here.
                        if (result.ContainsKey(basicItem) == false)
                        {
                            result[basicItem] = true;
                        }
                        break;
                    case ProcessDesigner.managerInitialized:
                        var startObject = currentObject as AspectStack;
                        // Recording the dictionary before pushing its children ends a cycle: when
                        // the walk returns to it, ContainsKey is true and its children are not
                        // pushed again.
                        if (result.ContainsKey(startObject) == false)
                        {
                            result[startObject] = true;
                            // Children are pushed in key order and so popped in reverse; for keys
                            // A, B, C the child under C is expanded first.
                            foreach (string tempRef in startObject.PublishProcess)
                            {
                                currentObject = startObject[tempRef];
                                var type = currentObject.ShowServer;
                                // These three kinds are pushed without a visited check; repeats
                                // are handled, if at all, when they are popped.
                                if (type == ProcessDesigner.activeMessage
                                    || type == ProcessDesigner.managerInitialized
                                    || type == ProcessDesigner.lastPropStore)
                                {
                                    objectsStack.Push(currentObject);
                                }
                                else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                                {
                                    objectsStack.Push(currentObject);
                                }
                            }
                        }
                        break;
                    // lastPropStore entries are never recorded, so one reached twice is walked
                    // twice; one that contains itself would loop without end.
                    case ProcessDesigner.lastPropStore:
                        var array = currentObject as AddinHelper;
                        foreach (var childKey in array.PublishProcess)
                        {
                            currentObject = array[childKey];
                            var type = currentObject.ShowServer;
                            if (type == ProcessDesigner.activeMessage
                                || type == ProcessDesigner.managerInitialized
                                || type == ProcessDesigner.lastPropStore)
                            {
                                objectsStack.Push(currentObject);
                            }
                            else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                            {
                                objectsStack.Push(currentObject);
                            }
                        }
                        break;
                    case ProcessDesigner.childVariable:
                        // Children of a childVariable node are read by index from 0 up to
                        // OpenQueue - 1; an OpenQueue of 0 pushes nothing.
                        var list = currentObject as SolutionList;
                        for (int i = 0; i < list.OpenQueue; i++)
                        {
                            currentObject = list[i];
                            var type = currentObject.ShowServer;
                            if (type == ProcessDesigner.activeMessage
                                || type == ProcessDesigner.managerInitialized
                                || type == ProcessDesigner.lastPropStore)
                            {
                                objectsStack.Push(currentObject);
                            }
                            else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                            {
                                objectsStack.Push(currentObject);
                            }
                        }
                        break;
                }
            }
            // The starting object is in the result only if its own kind is activeMessage or
            // managerInitialized.
            return result;
        }

        /// <summary>
        /// Runs the same walk as GenerateBuilder, with two differences: the start helper's
        /// categoryHandle entry is emptied while walking, and some AspectStack nodes are expanded
        /// more than once.
        /// </summary>
        internal Dictionary<StubSerializer, bool> ReduceOptions(AddinHelper lineAvailable)
        {
            var objectsStack = new Stack<OptionsConverter>();
            objectsStack.Push(lineAvailable);
            // Sets the helper's categoryHandle entry to null before the first pop, so during the
            // walk that key no longer holds its earlier object. The entry is set again only after
            // the loop ends; if the walk throws, it stays null.
            lineAvailable[SelectionLoader.categoryHandle] = null;
            var result = new Dictionary<StubSerializer, bool>();

            while (objectsStack.Count > 0)
            {
                var currentObject = objectsStack.Pop();
                switch (currentObject.ShowServer)
                {
                    case ProcessDesigner.activeMessage:
                        var basicItem = currentObject as MemoryManager;
                        if (result.ContainsKey(basicItem) == false)
                        {
                            result[basicItem] = true;
                        }
                        break;
                    case ProcessDesigner.managerInitialized:
                        var startObject = currentObject as AspectStack;
                        // Reads the node's "rdb$relation_fields" entry through CleanPackage with
                        // "" as the second argument. The value only decides whether an already
                        // recorded node may be expanded again.
                        string rdb = startObject.CleanPackage("rdb$relation_fields", "");
                        // A node whose value is "rules" or "views" is expanded every time it is
                        // popped, even when already recorded; any other node is expanded only on
                        // its first visit. For example, a "views" node reached from two parents
                        // has its children pushed twice.
                        if (rdb == "rules" || rdb == "views" || result.ContainsKey(startObject) == false)
                        {
                            result[startObject] = true;
                            foreach (string tempRef in startObject.PublishProcess)
                            {
                                currentObject = startObject[tempRef];
                                var type = currentObject.ShowServer;
                                if (type == ProcessDesigner.activeMessage
                                    || type == ProcessDesigner.managerInitialized
                                    || type == ProcessDesigner.lastPropStore)
                                {
                                    objectsStack.Push(currentObject);
                                }
                                else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                                {
                                    objectsStack.Push(currentObject);
                                }
                            }
                        }
                        break;
                    case ProcessDesigner.lastPropStore:
                        var array = currentObject as AddinHelper;
                        foreach (var childKey in array.PublishProcess)
                        {
                            currentObject = array[childKey];
                            var type = currentObject.ShowServer;
                            if (type == ProcessDesigner.activeMessage
                                || type == ProcessDesigner.managerInitialized
                                || type == ProcessDesigner.lastPropStore)
                            {
                                objectsStack.Push(currentObject);
                            }
                            else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                            {
                                objectsStack.Push(currentObject);
                            }
                        }
                        break;
                    case ProcessDesigner.childVariable:
                        var list = currentObject as SolutionList;
                        for (int i = 0; i < list.OpenQueue; i++)
                        {
                            currentObject = list[i];
                            var type = currentObject.ShowServer;
                            if (type == ProcessDesigner.activeMessage
                                || type == ProcessDesigner.managerInitialized
                                || type == ProcessDesigner.lastPropStore)
                            {
                                objectsStack.Push(currentObject);
                            }
                            else if ((type == ProcessDesigner.childVariable) &&
                                        result.ContainsKey(currentObject as AspectStack) == false)
                            {
                                objectsStack.Push(currentObject);
                            }
                        }
                        break;
                }
            }
            // The entry is set to SelectionLoader.containerInitialized, not to whatever it held
            // before the walk began.
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.containerInitialized;
            return result;
        }
    }
}
