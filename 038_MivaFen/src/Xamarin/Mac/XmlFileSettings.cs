/*
 * Filters ConnectionEditor entries for matching. Instance setters store boolean flags, two int
 * masks, a byte filter and an optional ComponentLoader predicate with its data, and SortToolbar
 * and ListTemplate classify an entry into three-valued results from those settings. The static
 * PublishVector checks an EditorFactory's elements against a predicate. ListTeltanex steps the
 * TemplateSet's ReduceMemory Emulator over a count of inputs, recording positions, checking ids
 * against the invoker's current entry and summing a total.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class XmlFileSettings
    {
        /// <summary>
        /// Matches when the entry's DeleteFile equals the given value; the extra object is not
        /// used.
        /// </summary>
        internal class ConnectionTable : XmlFileSettings.ComponentLoader
        {
            internal override bool OpenDrive(MivaFen.Graphics.Fonts.Otf.ConnectionEditor firstGenerator, int childData, object addressDisposed)
            {
                return firstGenerator.DeleteFile == childData;
            }
        }
        /// <summary>
        /// Base predicate that rejects every entry unless a subclass overrides OpenDrive.
        /// </summary>
        internal class ComponentLoader
        {
            internal virtual bool OpenDrive(MivaFen.Graphics.Fonts.Otf.ConnectionEditor firstGenerator, int childData, object addressDisposed)
            {
                return false;
            }
        }
        private int childData;
        private bool sessionList;
        private bool nextOptions;
        private bool currentNames;
        private byte childManager;
        private XmlFileSettings.ComponentLoader rootMessage;
        private object nextVariable;
        /// <summary>
        /// All bits are set, so before DeleteOptions is called, any entry with a nonzero
        /// ListTemplate passes SortToolbar's mask test.
        /// </summary>
        private int addressDisposed = -1;
        /// <summary>
        /// Largest count that ListTeltanex accepts.
        /// </summary>
        internal const int firstGenerator = 64;
        private enum MenuInvoker
        {
            firstGenerator,
            childData,
            addressDisposed
        }
        internal enum StubManager
        {
            firstGenerator,
            childData,
            addressDisposed
        }
        internal enum RegistryScope
        {
            firstGenerator,
            childData,
            addressDisposed
        }
        internal void ToggleNode(bool firstGenerator)
        {
            sessionList = firstGenerator;
        }

        internal void QuoteBookmark(bool firstGenerator)
        {
            nextOptions = firstGenerator;
        }

        internal void EditDomain(int firstGenerator)
        {
            childData = firstGenerator;
        }

        internal void DeleteOptions(int firstGenerator)
        {
            addressDisposed = firstGenerator;
        }

        internal void LoadDevice(bool firstGenerator)
        {
            currentNames = firstGenerator;
        }

        /// <summary>
        /// The byte filter is kept only if LoadDevice(true) came first; otherwise 0 is stored,
        /// which SortToolbar treats as no filter, and a later LoadDevice call does not change it.
        /// </summary>
        internal void OrderView(byte firstGenerator)
        {
            XmlFileSettings settings = this;
            byte value;
            if (!currentNames)
            {
                value = 0;
            }
            else
            {
                value = firstGenerator;
            }
            settings.childManager = value;
        }

        internal void DeleteFile(XmlFileSettings.ComponentLoader firstGenerator, object childData)
        {
            rootMessage = firstGenerator;
            nextVariable = childData;
        }

        /// <summary>
        /// Returns the first member when the entry shares no bit with the DeleteOptions mask, or
        /// when a nonzero byte filter differs from its BatchBuildDatabase. Otherwise a stored
        /// predicate chooses the first member on failure and the second on success, and the third
        /// is returned when no predicate is stored.
        /// </summary>
        internal XmlFileSettings.StubManager SortToolbar(MivaFen.Graphics.Fonts.Otf.ConnectionEditor firstGenerator, int childData)
        {
            if ((firstGenerator.ListTemplate & addressDisposed) == 0 || childManager != 0 && childManager != firstGenerator.BatchBuildDatabase)
            {
                return XmlFileSettings.StubManager.firstGenerator;
            }
            if (rootMessage != null)
            {
                if (!rootMessage.OpenDrive(firstGenerator, childData, nextVariable))
                {
                    return XmlFileSettings.StubManager.firstGenerator;
                }
                return XmlFileSettings.StubManager.childData;
            }
            return XmlFileSettings.StubManager.addressDisposed;
        }

        /// <summary>
        /// The second member means AddIcon rejected the entry under the EditDomain value. The third
        /// needs ExtractStub to hold and each inner test to be forced by its flag or fail; with
        /// both flags false and LoadCondition true, the result is the first member.
        /// </summary>
        internal XmlFileSettings.RegistryScope ListTemplate(TemplateSet firstGenerator, MivaFen.Graphics.Fonts.Otf.ConnectionEditor childData)
        {
            if (!firstGenerator.AddIcon(childData, this.childData))
            {
                return XmlFileSettings.RegistryScope.childData;
            }
            if (childData.ExtractStub())
            {
                if (sessionList || !childData.LoadCondition())
                {
                    if (nextOptions || !childData.AddDomain())
                    {
                        return XmlFileSettings.RegistryScope.addressDisposed;
                    }
                }
            }
            return XmlFileSettings.RegistryScope.firstGenerator;
        }

        /// <summary>
        /// Requires the factory to hold exactly the given count, then runs the predicate on each
        /// element from index 1, pairing element i with array value i-1 and reusing one
        /// ConnectionEditor. A count of 1 passes with no predicate call.
        /// </summary>
        internal static bool PublishVector(MivaFen.Graphics.Fonts.Otf.EditorFactory firstGenerator, int childData, int[] addressDisposed, int sessionList, XmlFileSettings.ComponentLoader nextOptions, object currentNames)
        {
            if (childData != firstGenerator.DeleteProcess)
            {
                return false;
            }
            MivaFen.Graphics.Fonts.Otf.ConnectionEditor glyph = new MivaFen.Graphics.Fonts.Otf.ConnectionEditor();
            for (int index = 1; index < childData; index++)
            {
                glyph.DeleteFile = firstGenerator.ReplaceDockingPane[index];
                if (!nextOptions.OpenDrive(glyph, addressDisposed[index - 1], currentNames))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches count inputs through the ReduceMemory Emulator, loaded with SplitMemory, the
        /// predicate and its data, and the value array. Positions go to rootMessage[1..count] and
        /// SplitMemory to rootMessage[0], so count+1 slots are needed. On success childManager is
        /// one past the last position; on an Emulator failure it receives the skip value.
        /// </summary>
        internal static bool ListTeltanex(TemplateSet firstGenerator, int childData, int[] addressDisposed, int sessionList, XmlFileSettings.ComponentLoader nextOptions, object currentNames, ref int childManager, int[] rootMessage, int[] nextVariable)
        {
            if (childData > XmlFileSettings.firstGenerator)
            {
                return false;
            }
            MivaFen.Graphics.Fonts.Otf.AssistantInvoker invoker = firstGenerator.BatchBuildDatabase;
            MivaFen.Graphics.Fonts.Otf.Emulator emulator = firstGenerator.ReduceMemory;
            emulator.EditDomain(invoker.SplitMemory);
            emulator.ToggleNode(nextOptions, currentNames);
            emulator.QuoteBookmark(addressDisposed, sessionList);
            int total = 0;
            int firstId = invoker.FormatVector().HideStub();
            int firstComponent = invoker.FormatVector().EditFunction();
            XmlFileSettings.MenuInvoker state = XmlFileSettings.MenuInvoker.firstGenerator;
            int[] skipped = new int[1];
            for (int index = 0; index < childData; index++)
            {
                if (!emulator.SortToolbar(skipped))
                {
                    childManager = skipped[0];
                    return false;
                }
                rootMessage[index + 1] = emulator.OrderBuilder;
                int currentId = invoker.ToggleTreeNode[emulator.OrderBuilder].HideStub();
                int currentComponent = invoker.ToggleTreeNode[emulator.OrderBuilder].EditFunction();
                // When the current entry has both ids, each matched entry must share them unless a
                // one-time decision kept in state allows mismatches.
                if (firstId != 0 && firstComponent != 0)
                {
                    if (firstId != currentId || firstComponent != currentComponent)
                    {
                        if (state == XmlFileSettings.MenuInvoker.firstGenerator)
                        {
                            bool found = false;
                            MivaFen.Graphics.Fonts.Otf.ConnectionEditor[] editors = invoker.ListVector;
                            int position = invoker.AddDockingPane;
                            // Walks back from AddDockingPane over entries with the same first id,
                            // stopping at one whose second id is 0. Starting from 5, if editors[4]
                            // has a nonzero second id and editors[3] has 0, editors[3] is tested.
                            for (; position != 0 && editors[position - 1].HideStub() == firstId; position--)
                            {
                                if (editors[position - 1].EditFunction() == 0)
                                {
                                    position--;
                                    found = true;
                                    break;
                                }
                            }
                            // Only a RegistryScope.childData result allows mismatches; any other
                            // result, or no such entry, makes this mismatch and every later one
                            // fail.
                            if (found && emulator.OrderView(editors[position]) == XmlFileSettings.RegistryScope.childData)
                            {
                                state = XmlFileSettings.MenuInvoker.addressDisposed;
                            }
                            else
                            {
                                state = XmlFileSettings.MenuInvoker.childData;
                            }
                        }
                        if (state == XmlFileSettings.MenuInvoker.childData)
                        {
                            return false;
                        }
                    }
                }
                else if (currentId != 0 && currentComponent != 0 && currentId != firstId)
                {
                    return false;
                }
                // total sums FormatPage over the matched entries; nextVariable[0], when given,
                // also includes the current entry.
                total += invoker.ToggleTreeNode[emulator.OrderBuilder].FormatPage();
            }
            childManager = emulator.OrderBuilder + 1;
            if (nextVariable != null)
            {
                total += invoker.FormatVector().FormatPage();
                nextVariable[0] = total;
            }
            rootMessage[0] = invoker.SplitMemory;
            return true;
        }
    }
}
