/*
 * Dispatches lookups to a list of DialogService-style handlers built from the entries of
 * ActionConverter.SearchDialog. The constructor picks the handler type from each entry's
 * OrderDomain, values 1 to 6. GenerateIcon and LoadDisk try the handlers in array order and stop
 * at the first one that returns true. AttachEmulator forwards a value to the stored
 * BookmarkEditor's OpenTeltanex.
 */
namespace MivaFen.Wpf
{
    internal class RegistryQueue : ServerToken
    {
        private ProcessList[] m_LookupTable;

        public RegistryQueue(ActionConverter lookupTable)
        {
            m_BookmarkEditor = lookupTable;
            m_LookupTable = new ProcessList[lookupTable.SearchDialog.Length];
            for (int i = 0; i < m_LookupTable.Length; i++)
            {
                // Each cast depends on OrderDomain matching the entry's runtime type; a mismatch
                // throws InvalidCastException.
                switch (lookupTable.SearchDialog[i].OrderDomain)
                {
                    case 1:
                        m_LookupTable[i] = new ContextProvider((XmlFileConverter)lookupTable.SearchDialog[i]);
                        break;
                    case 2:
                        m_LookupTable[i] = new DeploymentToken((LineEventArgs)lookupTable.SearchDialog[i]);
                        break;
                    case 3:
                        m_LookupTable[i] = new ServerEditor((RegistryType)lookupTable.SearchDialog[i]);
                        break;
                    case 4:
                        m_LookupTable[i] = new TreeNodeList((PaneScope)lookupTable.SearchDialog[i]);
                        break;
                    case 5:
                        m_LookupTable[i] = new NetworkResolver((WindowOptions)lookupTable.SearchDialog[i]);
                        break;
                    case 6:
                        // Kind 6 is built through the FormInvoker.OpenToolbar factory instead of a
                        // constructor.
                        m_LookupTable[i] = FormInvoker.OpenToolbar((DeviceQueue)lookupTable.SearchDialog[i]);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the result of the last handler tried. That is true from the first handler that
        /// succeeds, or false when none does or the list is empty.
        /// </summary>
        internal override bool GenerateIcon(QueueSettings cache)
        {
            bool result = false;

            for (int i = 0; i < m_LookupTable.Length; i++)
            {
                result = m_LookupTable[i].LoadDisk(cache);
                if (result == true)
                    break;
            }

            return result;
        }

        internal override bool LoadDisk(ViewEventArgs args)
        {
            bool result = false;

            // Args with no values are rejected before SelectActivator[0] is read. The first value
            // must also pass AttachEmulator before any handler is tried.
            if (args.CloseConnection == 0)
            {
                return false;
            }

            if (AttachEmulator(args.SelectActivator[0]) == false)
            {
                return false;
            }

            for (int i = 0; i < m_LookupTable.Length; i++)
            {
                result = m_LookupTable[i].ConnectPath(args);
                if (result == true)
                    break;
            }

            return result;
        }

        internal override bool AttachEmulator(int operationNonce)
        {
            return m_BookmarkEditor.OpenTeltanex(operationNonce);
        }
    }
}
