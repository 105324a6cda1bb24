/*
 * Loads an XML description from a file or stream and keeps what IconEventArgs extracts from it:
 * the flattened folder groups, the raw property nodes and the title text. HideCommand opens the
 * file read-only while letting others read it, then hands it to SplitAddin. SplitAddin parses the
 * stream into a new instance.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;


namespace MivaFen.Wpf
{
    internal class ProcessCollection
    {
        internal ProcessCollection()
        {
            _viewMode = "";
        }

        internal ProcessCollection(Stream dictionaryStream)
        {
            _viewMode = "";
            ResolveProject(dictionaryStream);
        }

        internal string OpenAssistant
        {
            get { return _viewMode; }
            set { _viewMode = value; }
        }

        internal string RegisterSymbol
        {
            get { return _database; }
        }

        internal ToolbarHelper RemoveStream
        {
            get { return _actionTrigger; }
        }

        internal List<XmlNode> SearchGroup
        {
            get { return _displayGroup; }
        }

        internal static ProcessCollection HideCommand(string location)
        {
            FileStream stream = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);

            return ProcessCollection.SplitAddin(location, (Stream)stream);
        }

        internal static ProcessCollection SplitAddin(Stream stream)
        {
            return SplitAddin("", stream);
        }

        internal static ProcessCollection SplitAddin(string location, Stream stream)
        {
            ProcessCollection result = new ProcessCollection();

            try
            {
                result.ResolveProject(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Only a null location keeps the stream open. The Stream-only overload passes an
                // empty string, so it too disposes the caller's stream, even when parsing throws.
                if (location != null)
                {
                    stream.Dispose();
                }
            }

            return result;
        }

        public void ShowIcon()
        {
            ConnectVector(true);
        }

        protected void ConnectVector(bool force)
        {
            // The flag changes only from false to true, and only while the view mode is non-empty.
            if (!_isCacheUpToDate)
            {
                if (_viewMode != "")
                {
                    _isCacheUpToDate = true;
                }
            }
        }

        protected void ResolveProject(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);

            // RemoveStream has to run before the three getters are read, or they would all give
            // null.
            IconEventArgs arguments = new IconEventArgs(document);
            arguments.RemoveStream();

            _actionTrigger = arguments.FindVector;
            _displayGroup = arguments.OpenAssistant;
            _database = arguments.RegisterSymbol;
        }

        private string _viewMode;
        private string _database;
        private ToolbarHelper _actionTrigger;
        private List<XmlNode> _displayGroup;
        private bool _isCacheUpToDate = true;
    }
}
