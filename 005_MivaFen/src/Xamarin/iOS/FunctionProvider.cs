/*
 * Base for records read from a BookmarkContext. The constructor seeks to the given offset, reads
 * an 8-byte header, decodes a length from its first bytes, and derives where the body starts and
 * where the record ends. Subclasses read their body from sessionInitialized. A nested static table
 * maps integer keys to strings, so InsertCommand can turn a given key, or the shared currentQuery
 * key, into text.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Generic;

    internal abstract class FunctionProvider
    {
        internal static readonly string syncObjectDisposed = System.Environment.NewLine;

        internal int nameAvailable;
        internal int nextLock;
        internal int firstUserData;
        internal int sessionInitialized;
        internal BookmarkContext colorInitialized;

        internal static string InsertCommand(int previousOutput)
        {
            return RegistryAttribute.EditConnection(previousOutput);
        }

        internal virtual string InsertCommand()
        {
            return RegistryAttribute.EditConnection(currentQuery);
        }

        /// <summary>
        /// Only 8 of the 16 header bytes are filled. nextLock is activeLock plus the decoded
        /// length, so offset 100 with length 40 ends at 140. A decoded length of 1 throws.
        /// </summary>
        protected FunctionProvider(BookmarkContext previousOutput, int activeLock)
        {
            byte[] header = new byte[16];
            this.colorInitialized = previousOutput;
            this.firstUserData = activeLock;
            colorInitialized.EnableFile(firstUserData);
            colorInitialized.SelectDeployment(header, 0, 8);
            sessionInitialized = activeLock + 8;
            nameAvailable = ActivityCollection.UncheckDevice(header, 0);
            nextLock = activeLock + nameAvailable;
            if (nameAvailable == 1)
                throw new System.Exception();
        }

        /// <summary>
        /// This field is shared by all subclasses, so a subclass static constructor that assigns it
        /// changes InsertCommand() for every instance.
        /// </summary>
        internal static int currentQuery;

        /// <summary>
        /// Entries live in a separate static dictionary that the static constructor fills once with
        /// 19 keys. These methods never use the inherited Dictionary contents.
        /// </summary>
        protected internal class RegistryAttribute : Dictionary<object, object>
        {
            static RegistryAttribute()
            {
                previousOutput = new Dictionary<object, object>();
                OrderImage(1651532643, MethodContext.EditConnection(655928));
                OrderImage(1919251299, MethodContext.EditConnection(655967));
                OrderImage(1667523942, MethodContext.EditConnection(656008));
                OrderImage(1668246642, MethodContext.EditConnection(656049));
                OrderImage(1668112752, MethodContext.EditConnection(656094));
                OrderImage(1785737827, MethodContext.EditConnection(656133));
                OrderImage(1919251300, MethodContext.EditConnection(656180));
                OrderImage(1718909296, MethodContext.EditConnection(656235));
                OrderImage(1768449138, MethodContext.EditConnection(656258));
                OrderImage(1685074537, MethodContext.EditConnection(656287));
                OrderImage(1785737832, MethodContext.EditConnection(656334));
                OrderImage(1783636000, MethodContext.EditConnection(656359));
                OrderImage(1885564018, MethodContext.EditConnection(656390));
                OrderImage(1919251232, MethodContext.EditConnection(656411));
                OrderImage(1970433056, MethodContext.EditConnection(656438));
                OrderImage(1970628964, MethodContext.EditConnection(656451));
                OrderImage(1969843814, MethodContext.EditConnection(656466));
                OrderImage(1969451892, MethodContext.EditConnection(656489));
                OrderImage(2020437024, MethodContext.EditConnection(656512));
            }

            private static readonly Dictionary<object, object> previousOutput;

            /// <summary>
            /// Keys are stored as boxed int and match by value. A key that was never registered
            /// makes the indexer throw KeyNotFoundException.
            /// </summary>
            internal static string EditConnection(int previousOutput)
            {
                return (string)RegistryAttribute.previousOutput[previousOutput];
            }

            /// <summary>
            /// Assigning through the indexer replaces the text of a key registered twice instead of
            /// throwing.
            /// </summary>
            private static void OrderImage(int previousOutput, string activeLock)
            {
                RegistryAttribute.previousOutput[previousOutput] = activeLock;
            }
        }
    }
}
