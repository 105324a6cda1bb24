/*
 * Reads a fixed header for a record that starts at a given offset in a TreeNodeAttribute stream,
 * and maps integer keys to strings. Derived classes call the base constructor, which seeks, reads
 * the header and records where the body starts; they then read their own body from idPosition.
 * Each derived static constructor stores its key in managerList, and EditDevice() turns that key
 * into a string through the ContextDesigner table, which its static constructor fills once.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal abstract class AssistantProvider
    {
        protected internal class ContextDesigner : Dictionary<object, object>
        {
            static ContextDesigner()
            {
                // The table must exist before the registrations below; each key is paired with a
                // string from PaneToken.SplitClient.
                sessionCount = new Dictionary<object, object>();
                UncheckTemplate(1651532643, PaneToken.SplitClient(656244));
                UncheckTemplate(1919251299, PaneToken.SplitClient(656283));
                UncheckTemplate(1667523942, PaneToken.SplitClient(656324));
                UncheckTemplate(1668246642, PaneToken.SplitClient(656365));
                UncheckTemplate(1668112752, PaneToken.SplitClient(656410));
                UncheckTemplate(1785737827, PaneToken.SplitClient(656449));
                UncheckTemplate(1919251300, PaneToken.SplitClient(656496));
                UncheckTemplate(1718909296, PaneToken.SplitClient(656551));
                UncheckTemplate(1768449138, PaneToken.SplitClient(656574));
                UncheckTemplate(1685074537, PaneToken.SplitClient(656603));
                UncheckTemplate(1785737832, PaneToken.SplitClient(656650));
                UncheckTemplate(1783636000, PaneToken.SplitClient(656675));
                UncheckTemplate(1885564018, PaneToken.SplitClient(656706));
                UncheckTemplate(1919251232, PaneToken.SplitClient(656727));
                UncheckTemplate(1970433056, PaneToken.SplitClient(656754));
                UncheckTemplate(1970628964, PaneToken.SplitClient(656767));
                UncheckTemplate(1969843814, PaneToken.SplitClient(656782));
                UncheckTemplate(1969451892, PaneToken.SplitClient(656805));
                UncheckTemplate(2020437024, PaneToken.SplitClient(656828));
            }

            private static readonly Dictionary<object, object> sessionCount;

            /// <summary>
            /// Looks up a registered key; a key never registered makes the dictionary indexer throw
            /// KeyNotFoundException.
            /// </summary>
            internal static String SplitClient(int sessionCount)
            {
                return (String) ContextDesigner.sessionCount[sessionCount];
            }

            private static void UncheckTemplate(int sessionCount, String activePath)
            {
                // Uses indexer assignment, so registering a key twice keeps the later string
                // instead of throwing.
                ContextDesigner.sessionCount[sessionCount] = activePath;
            }
        }

        #region fields

        /// <summary>
        /// Key for EditDevice(); it is static, so derived classes set it in their static
        /// constructors.
        /// </summary>
        internal static int managerList;
        internal int parentManager;
        internal int urlInstance;
        internal int activeQuery;

        internal int idPosition;
        internal TreeNodeAttribute outputList;
        internal static readonly String childLine = Environment.NewLine;

        #endregion

        protected AssistantProvider(TreeNodeAttribute sessionCount, int activePath)
        {
            // Only the first 8 bytes are filled, and the header value is parsed from offset 0 of
            // them.
            byte[] header = new byte[16];
            outputList = sessionCount;
            activeQuery = activePath;
            outputList.OrderToolbox(activeQuery);
            outputList.JoinDirectory(header, 0, 8);
            // The body begins right after the 8-byte header; derived classes seek here to read it.
            idPosition = activePath + 8;
            parentManager = QueueEventArgs.ReplaceDatabase(header, 0);
            // urlInstance is the record's start offset plus the header value; for example, start
            // 100 and value 40 give 140.
            urlInstance = activePath + parentManager;
            if (parentManager == 1)
            {
                throw new Exception();
            }
        }

        internal static String EditDevice(int sessionCount)
        {
            return ContextDesigner.SplitClient(sessionCount);
        }

        internal virtual String EditDevice()
        {
            return ContextDesigner.SplitClient(managerList);
        }
    }
}
