/*
 * Walks graphs of COS objects with an explicit stack rather than recursion, collecting Cos
 * containers, references (Package) and array containers. The instance RebuildCommand that takes an
 * ActivatorAttribute filters each candidate through SaveComponent and ProcessObject and returns
 * the accepted objects in visit order. The static RebuildCommand gathers everything reachable into
 * a dictionary used as a set, and the parameterless overload runs it from this container.
 * SaveResource repeats that walk from a given dictionary, stops at containers with either of two
 * type values, and sets the root's Type entry to Page afterwards.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class BuilderTable : PdfCosDictionaryContainer
    {
        internal BuilderTable()
        {
        }

        internal BuilderTable(PdfCosDictionary generator)
            : base(generator)
        {
        }

        /// <summary>
        /// Returns each reference, Cos container and array container whose ProcessObject accepts
        /// the context, in the order they are popped. There is no visited set here, so an object
        /// reachable by two paths is popped and offered to ProcessObject once for each path.
        /// Children go on a stack, so later entries are visited first: a container with entries A
        /// then B pushes A, then B, so B and its subtree come before A in the result.
        /// </summary>
        internal LinkedList<EmulatorProvider> RebuildCommand(ActivatorAttribute generator)
        {
            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();
            // The walk begins with this container, so it must pass SaveComponent and ProcessObject
            // before anything below it is reached.
            pending.Push(this);
            LinkedList<EmulatorProvider> result = new LinkedList<EmulatorProvider>();

            while (pending.Count > 0)
            {
                PdfCosObject current = pending.Pop();

                // A Cos container for which SaveComponent returns true with the context's
                // SearchGroup is dropped before the switch, so neither it nor anything reachable
                // only through it is added.
                if (current.Type == PdfCosObjectType.Cos && (current as PdfCosDictionaryContainer).SaveComponent(generator.SearchGroup)) continue;

                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        // A reference is added when ProcessObject accepts it but is never
                        // followed, so its target is reached only if another path holds it
                        // directly.
                        Package reference = current as Package;
                        if (reference.ProcessObject(generator))
                        {
                            result.AddLast((EmulatorProvider)reference);
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer container = current as PdfCosDictionaryContainer;
                        // Entries are pushed only when the container itself is accepted, so a
                        // rejected container hides its whole subtree; arrays below behave
                        // differently.
                        if (container.ProcessObject(generator))
                        {
                            result.AddLast((EmulatorProvider)container);

                            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in container.FormatFunction)
                            {
                                current = entry.Value;

                                // Only composite values are pushed; values of any other type are
                                // leaves and need no visit.
                                switch (current.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                        pending.Push(current);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    // A plain dictionary is never added to the result; it only forwards its
                    // composite values to the stack.
                    case PdfCosObjectType.Dictionary:
                        foreach (KeyValuePair<PdfCosName, PdfCosObject> dictionaryEntry in (current as PdfCosDictionary).FormatFunction)
                        {
                            current = dictionaryEntry.Value;
                            switch (current.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Cos:
                                case PdfCosObjectType.Dictionary:
                                    pending.Push(current);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        // An array may also be a PdfCosArrayContainer, which is added when
                        // accepted. Its elements are pushed whether or not it was accepted, so a
                        // rejected array container does not hide its contents.
                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (arrayContainer.ProcessObject(generator))
                            {
                                result.AddLast((EmulatorProvider)arrayContainer);
                            }
                        }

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
                                default:
                                    break;
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the static walk from this container.
        /// </summary>
        internal Dictionary<EmulatorProvider, bool> RebuildCommand()
        {
            return RebuildCommand((PdfCosObject)this);
        }
        /// <summary>
        /// Collects every reference, Cos container and array container reachable from generator.
        /// The dictionary acts as a set: each value is true, and the keys stop shared or cyclic
        /// containers from being expanded twice. Order is not kept. For example, a root container
        /// holding an array container and a reference yields three keys: the root, the array
        /// container and the reference.
        /// </summary>
        internal static Dictionary<EmulatorProvider, bool> RebuildCommand(PdfCosObject generator)
        {
            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();
            pending.Push(generator);
            Dictionary<EmulatorProvider, bool> result = new Dictionary<EmulatorProvider, bool>();

            while (pending.Count > 0)
            {
                PdfCosObject current = pending.Pop();

                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        // References are recorded but never followed.
                        Package reference = current as Package;
                        if (!result.ContainsKey(reference))
                        {
                            result[reference] = true;
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer container = current as PdfCosDictionaryContainer;
                        // This check on pop is needed as well as the one before each push, because
                        // the same container can be pushed from two parents before either copy is
                        // popped. The second pop then finds it recorded and stops.
                        if (!result.ContainsKey(container))
                        {
                            result[container] = true;

                            string[] keys = container.Keys;

                            for (int i = 0; i < keys.Length; i++)
                            {
                                current = container[keys[i]];

                                switch (current.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        pending.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        // A container already recorded is not pushed again.
                                        // References and array containers are deduplicated only
                                        // when popped.
                                        if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        // Plain dictionaries are not recorded; only their values are examined, so
                        // a dictionary reached along two paths is scanned twice.
                        PdfCosDictionary dictionary = current as PdfCosDictionary;

                        string[] dictionaryKeys = dictionary.Keys;

                        for (int j = 0; j < dictionaryKeys.Length; j++)
                        {
                            current = dictionary[dictionaryKeys[j]];
                            switch (current.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    pending.Push(current);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        // A plain array (not a PdfCosArrayContainer) is always expanded. An array
                        // container already in the result is not expanded again, so its elements
                        // are not pushed a second time.
                        bool visitChildren = true;

                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (!result.ContainsKey(arrayContainer))
                            {
                                result[arrayContainer] = true;
                            }
                            else
                            {
                                visitChildren = false;
                            }
                        }

                        if (visitChildren)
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
                                        if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                        break;
                                    default:
                                        break;
                                }
                            }

                        }
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Performs the same collection as the static RebuildCommand, started from generator. Cos
        /// containers whose type string matches either of two ReferenceConverter values are neither
        /// recorded nor expanded. The root is a plain dictionary, so it is expanded but never
        /// recorded itself.
        /// </summary>
        internal Dictionary<EmulatorProvider, bool> SaveResource(PdfCosDictionary generator)
        {
            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();
            pending.Push(generator);

            // The root's Type entry is set to null for the whole walk and set to Page just before
            // returning; if an exception escapes the loop, it is left null. The earlier value is
            // not kept, so whatever Type it held becomes Page.
            generator[PdfNames.Type] = null;


            Dictionary<EmulatorProvider, bool> result = new Dictionary<EmulatorProvider, bool>();

            while (pending.Count > 0)
            {
                PdfCosObject current = pending.Pop();

                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        Package reference = current as Package;
                        if (!result.ContainsKey(reference))
                        {
                            result[reference] = true;
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer container = current as PdfCosDictionaryContainer;
                        string typeName = container.Change(ReferenceConverter.ShowStub(23810), "");

                        // This test runs on every pop, before the visited check, so a matching
                        // container is never recorded however many parents hold it. typeName comes
                        // from Change with a ReferenceConverter key and an empty string as the
                        // second argument.
                        if (typeName == ReferenceConverter.ShowStub(450107) || typeName == ReferenceConverter.ShowStub(450118))
                        {
                            break;
                        }

                        if (!result.ContainsKey(container))
                        {
                            result[container] = true;

                            string[] keys = container.Keys;

                            for (int i = 0; i < keys.Length; i++)
                            {
                                current = container[keys[i]];

                                switch (current.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                        pending.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        PdfCosDictionary dictionary = current as PdfCosDictionary;

                        string[] dictionaryKeys = dictionary.Keys;

                        for (int j = 0; j < dictionaryKeys.Length; j++)
                        {
                            current = dictionary[dictionaryKeys[j]];
                            switch (current.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Dictionary:
                                    pending.Push(current);
                                    break;
                                case PdfCosObjectType.Cos:
                                    if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        // Array handling matches the static RebuildCommand.
                        bool visitChildren = true;

                        PdfCosArrayContainer arrayContainer = current as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (!result.ContainsKey(arrayContainer))
                            {
                                result[arrayContainer] = true;
                            }
                            else
                            {
                                visitChildren = false;
                            }
                        }

                        if (visitChildren)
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
                                        if (!result.ContainsKey((current as PdfCosDictionaryContainer))) pending.Push(current);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            generator[PdfNames.Type] = PdfNames.Page;
            return result;
        }
    }
}
