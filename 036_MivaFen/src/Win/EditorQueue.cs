/*
 * Loads a parameter definition from an XML stream and keeps the results. Load parses the stream
 * into an XmlDocument and runs ActionService.LoadParameters over it. It then copies the flattened
 * parameters, child nodes and default value into this object's fields. The static LoadFrom methods
 * create an empty instance and call Load.
 */
using System.Collections.Generic;

using MivaFen.Core.Xml;

using System.IO;

namespace MivaFen.Win
{
    internal class EditorQueue
    {
        /// <summary>
        /// Backs the Name property and starts empty, which BatchBuildWindow checks.
        /// </summary>
        private string _value = string.Empty; //value
        private string _default_value;
        private AssemblyLayout _children;
        private List<XmlNode> _child_nodes;
        private bool _reset = true;

        internal EditorQueue()
        {
        }

        internal EditorQueue(Stream stream)
        {
            Load(stream);
        }

        internal string Name
        {
            get { return _value; }
            set { _value = value; }
        }

        internal string DefaultValue
        {
            get { return _default_value; }
        }

        internal AssemblyLayout Children
        {
            get { return _children; }
        }

        internal List<XmlNode> ChildNodes
        {
            get { return _child_nodes; }
        }

        /// <summary>
        /// Opens the file read-only while still letting other readers share it.
        /// </summary>
        internal static EditorQueue LoadFromFile(string filePath)
        {
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            return LoadFromStream(filePath, fileStream);
        }

        internal static EditorQueue LoadFromStream(Stream stream)
        {
            return LoadFromStream(string.Empty, stream);
        }

        /// <summary>
        /// Disposes the stream after loading, whether or not Load throws, unless filePath is null.
        /// Both other factory methods pass a non-null path, so the streams they hand in are always
        /// disposed here.
        /// </summary>
        internal static EditorQueue LoadFromStream(string filePath, Stream fileStream)
        {
            EditorQueue command = new EditorQueue();

            try
            {
                command.Load(fileStream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (filePath != null)
                {
                    fileStream.Dispose();
                }
            }

            return command;
        }

        public void TestEditor()
        {
            BatchBuildWindow(true);
        }

        /// <summary>
        /// Sets _reset back to true only when it is currently false and Name is not empty.
        /// </summary>
        protected void BatchBuildWindow(bool writeFileChecksum)
        {
            if (!_reset)
            {
                if (_value != string.Empty)
                {
                    _reset = true;
                }
            }
        }

        protected void Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);

            ActionService loader = new ActionService(doc);
            loader.LoadParameters();

            _children = loader.Parameters;
            _child_nodes = loader.ChildNodes;
            _default_value = loader.DefaultValue;
        }
    }
}
