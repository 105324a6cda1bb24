/*
 * Loads an XML document from a file or stream and keeps what NetworkFactory extracts from it: the
 * flattened entries, the variable nodes and a header attribute value. The static PrintDisk
 * overloads create an empty instance, parse into it and dispose the stream, while the Stream
 * constructor parses without disposing. Until parsing runs, PublishComponent, BatchBuildPage and
 * ProcessAssistant return null.
 */
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Xml;
using System.Collections.Generic;


namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class MemoryLoader
    {
        #region Private Fields
        private string description;
        private string headerValue;
        private ConfigEditor entries;
        private List<XmlNode> variableNodes;
        private bool hasContent = true;
        #endregion Private Fields

        #region Internal Constructors

        internal MemoryLoader()
        {
            description = string.Empty;
        }

        internal MemoryLoader(Stream stream)
        {
            description = string.Empty;
            RegisterMemory(stream);
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal string ShowCondition
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        internal string ProcessAssistant
        {
            get
            {
                return headerValue;
            }
        }

        internal ConfigEditor PublishComponent
        {
            get
            {
                return entries;
            }
        }

        internal List<XmlNode> BatchBuildPage
        {
            get
            {
                return variableNodes;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static MemoryLoader SelectControl(string path)
        {
            // Opened read-only with shared reading. PrintDisk disposes it because the path it
            // receives is non-null.
            FileStream inputValue = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            return PrintDisk(path, inputValue);
        }

        internal static MemoryLoader PrintDisk(Stream stream)
        {
            return PrintDisk(string.Empty, stream);
        }

        /// <summary>
        /// The stream is disposed whenever path is non-null, which includes the empty path passed
        /// by the single-argument overload. The finally block disposes it even when parsing throws.
        /// </summary>
        internal static MemoryLoader PrintDisk(string path, Stream stream)
        {
            MemoryLoader returnValue = new MemoryLoader();
            try
            {
                returnValue.RegisterMemory(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (path != null)
                {
                    stream.Dispose();
                }
            }

            return returnValue;
        }
        public void DeployOutline()
        {
            TestAssembly(true);
        }
        #endregion Internal Methods

        #region Protected Methods

        /// <summary>
        /// Sets hasContent back to true only when it is currently false and the description is not
        /// empty.
        /// </summary>
        protected void TestAssembly(bool force)
        {
            if (!this.hasContent)
            {
                if (description != string.Empty)
                {
                    this.hasContent = true;
                }
            }
        }

        /// <summary>
        /// Replaces the entries, variable nodes and header value with the results of
        /// NetworkFactory.PublishComponent, which has to run before those properties are read.
        /// </summary>
        protected void RegisterMemory(Stream stream)
        {
            XmlDocument xmlData = new XmlDocument();
            xmlData.Load(stream);

            NetworkFactory parser = new NetworkFactory(xmlData);
            parser.PublishComponent();

            entries = parser.ProcessSelection;
            variableNodes = parser.ShowCondition;
            headerValue = parser.ProcessAssistant;
        }
        #endregion Protected Methods


    }
}
