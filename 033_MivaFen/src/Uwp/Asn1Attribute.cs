/*
 * Holds records that pair two strings with a string array and can carry a nested list of more
 * records, plus a fixed table of dotted object-identifier strings. MethodAttribute stores its
 * values exactly as given, with no checks. ContextService is a plain list of these records, and
 * each record's FreeQueue can point at another such list, so records can form a tree of any depth.
 * EditorSet only gathers constant identifiers in one place.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace MivaFen.Uwp
{
    internal class MethodAttribute
    {
        // Private Fields

        private string activeCategory;
        private string nextLine;
        private string[] manager;
        /// <summary>
        /// Starts null, and only the FreeQueue setter assigns it, so readers must expect a record
        /// with no nested list.
        /// </summary>
        private ContextService idToken;

        // Constructor

        internal MethodAttribute(string activeCategory, string nextLine, string[] manager)
        {
            this.activeCategory = activeCategory;
            this.nextLine = nextLine;
            // Keeps the caller's array reference rather than a copy, so later edits to that array
            // show through NavigateEditor.
            this.manager = manager;
        }

        // Internal Properties

        internal string SaveIcon
        {
            get => activeCategory;
            set => activeCategory = value;
        }

        internal string DeleteNetwork
        {
            get => nextLine;
            set => nextLine = value;
        }

        internal string[] NavigateEditor
        {
            get => manager;
            set => manager = value;
        }

        internal ContextService FreeQueue
        {
            get => idToken;
            set => idToken = value;
        }
    }

    /// <summary>
    /// Contains list of ASN.1 attributes.
    /// </summary>
    internal sealed class ContextService : List<MethodAttribute>
    {
        /// <summary>
        /// Creates new object.
        /// </summary>
        internal ContextService(StubInvoker activeCategory)
        {
        }
    }

    /// <summary>
    /// Defines constants for SignedData ASN.1 structure
    /// </summary>
    internal class EditorSet
    {
        /// <summary>
        /// Each value is an object identifier in dotted-decimal text, held as a compile-time
        /// constant string.
        /// </summary>
        internal const string activeCategory = "1.2.840.113549.1.7.1";
        internal const string nextLine = "1.2.840.113549.1.7.2";
        internal const string manager = "1.2.840.113549.1.7.3";
        internal const string idToken = "1.3.14.3.2.26";
        internal const string userDataToken = "2.16.840.1.101.3.4.2.1";
        internal const string lastReason = "2.16.840.1.101.3.4.2.2";
        internal const string captionMap = "2.16.840.1.101.3.4.2.3";
        internal const string idAvailable = "1.3.36.3.2.1";
        internal const string managerHandle = "2.16.840.1.101.3.4.1.2";
        internal const string generatorHeader = "1.2.840.113549.1.9.3";
        internal const string lockToken = "1.2.840.113549.1.9.4";
        internal const string userDataLength = "1.2.840.113549.1.9.16.2.47";
        internal const string captionLength = "1.2.840.113549.1.9.16.2.14";
        internal const string messageCount = "1.2.840.113549.1.9.16.2.15";
        internal const string childOutput = "1.3.6.1.5.5.7.1.1";
        internal const string pathID = "2.5.29.31";
        internal const string childCaption = "1.2.840.113583.1.1.8";
        internal const string lineCollection = "2.5.29.35";
        internal const string propStoreInstance = "2.5.29.14";
    }
}
