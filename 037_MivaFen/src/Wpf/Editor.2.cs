/*
 * Represents a string object whose value is kept non-empty, is written out as its plain text and
 * matches other string objects by value.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class Editor : PdfCosObject
    {
        private string idCollection;

        internal Editor()
        {
            lastLock = PdfCosObjectType.String;
        }

        internal Editor(string uriInitialized): this()
        {
            this.TestDatabase = uriInitialized;
        }

        internal string TestDatabase
        {
            get
            {
                return idCollection;
            }
            set
            {
                // Null and empty both throw; only the parameterless constructor leaves the value
                // null until it is set.
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException(CommandFactory.RegisterTemplate(609744));

                idCollection = value;
            }
        }

        public override string ToString()
        {
            return idCollection;
        }

        internal override void RegisterAction(DockingPaneType uriInitialized, long generatorDisposed)
        {
            // The object number argument is unused; only the text is handed to the context's
            // output stream.
            ResourceEditor.RegisterTemplate(uriInitialized.AddPackage, this.ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            Editor s = objectToMatch as Editor;

            if (s == null)
                return false;

            // String equality here is ordinal, so case differences make two objects not match.
            return s.TestDatabase == TestDatabase;
        }
    }
}
