/*
 * Loads an XML document from a stream or file and keeps the solution, node list and description
 * that an AssemblyLoader extracts from it. The static CleanDisk overloads build an instance and
 * dispose the stream afterwards, while the stream constructor parses without disposing.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Mac
{
    internal class ConfigTable
    {
        private string name;
        private string description;
        private Solution solution;
        private List<XmlNode> nodes;
        /// <summary>
        /// Starts true, and TestActivator changes it only when it is false and name is non-empty.
        /// </summary>
        private bool isClosed = true;

        internal ConfigTable()
        {
            name = "";
        }

        internal ConfigTable(Stream stream)
        {
            name = "";
            UncheckAddin(stream);
        }

        internal string ChangePane
        {
            get { return name; }
            set { name = value; }
        }

        internal string SearchBookmark
        {
            get { return description; }
        }

        internal Solution DeleteDirectory
        {
            get { return solution; }
        }

        internal List<XmlNode> SortProject
        {
            get { return nodes; }
        }

        internal static ConfigTable ProcessSelection(string path)
        {
            // The file is opened read-only and other readers are allowed; CleanDisk disposes it.
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            return CleanDisk(path, stream);
        }

        internal static ConfigTable CleanDisk(Stream stream)
        {
            // Passing "" rather than null means the caller's stream is disposed too. Only a null
            // path leaves the stream open.
            return CleanDisk("", stream);
        }

        internal static ConfigTable CleanDisk(string path, Stream stream)
        {
            var app = new ConfigTable();
            try
            {
                app.UncheckAddin(stream);
            }
            catch
            {
                // The exception propagates unchanged, and the finally block still disposes the
                // stream.
                throw;
            }
            finally
            {
                if (path != null)
                {
                    stream.Dispose();
                }
            }
            return app;
        }

        public void CloseDatabase()
        {
            TestActivator(true);
        }

        protected void TestActivator(bool disposing)
        {
            if (!this.isClosed)
            {
                if (name != "")
                {
                    this.isClosed = true;
                }
            }
        }

        protected void UncheckAddin(Stream stream)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(stream);
            var localeSupport = new AssemblyLoader(xmlDocument);
            // The three properties are read only after DeleteDirectory has run on the loaded
            // document.
            localeSupport.DeleteDirectory();
            solution = localeSupport.ChangeStub;
            nodes = localeSupport.ChangePane;
            description = localeSupport.SearchBookmark;
        }
    }
}
