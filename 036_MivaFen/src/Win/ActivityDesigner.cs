/*
 * Loads an XML document from a stream and keeps the name, the flattened entry list and the widget
 * nodes that MenuInfo extracts from it. Loading happens in ShowStore, which is reached from the
 * stream constructor or from the static factories. The factories dispose the stream afterwards,
 * while the constructor leaves it open.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Win
{
    internal class ActivityDesigner
    {
        private string fileName;
        private string name;
        private NodeStack entries;
        private List<XmlNode> widgets;
        private bool saved = true;

        internal ActivityDesigner()
        {
            fileName = "";
        }

        internal ActivityDesigner(Stream stream)
        {
            fileName = "";
            ShowStore(stream);
        }

        internal string InsertOutline
        {
            get { return fileName; }
            set { fileName = value; }
        }

        internal string IncreaseStream
        {
            get { return name; }
        }

        internal NodeStack ProcessResource
        {
            get { return entries; }
        }

        internal List<XmlNode> DetachPane
        {
            get { return widgets; }
        }

        internal static ActivityDesigner ReplaceEmulator(string path)
        {
            // The file is opened read-only with read sharing, so other readers can hold it at the
            // same time.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            return ReplaceMenuItem(path, stream);
        }

        internal static ActivityDesigner ReplaceMenuItem(Stream stream)
        {
            return ReplaceMenuItem("", stream);
        }

        internal static ActivityDesigner ReplaceMenuItem(string path, Stream stream)
        {
            ActivityDesigner designer = new ActivityDesigner();
            try
            {
                designer.ShowStore(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Both overloads pass a non-null path, since the one-argument form passes an empty
                // string. The stream is therefore disposed after every load, including one that
                // throws.
                if (path != null)
                {
                    stream.Dispose();
                }
            }
            return designer;
        }

        public void PublishDatabase()
        {
            SaveTreeNode(true);
        }

        protected void SaveTreeNode(bool force)
        {
            if (!saved)
            {
                if (fileName != "")
                {
                    saved = true;
                }
            }
        }

        protected void ShowStore(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            // A parse failure here propagates before any field is assigned, so no half-filled
            // designer is returned.
            document.Load(stream);

            MenuInfo reader = new MenuInfo(document);
            reader.ProcessResource();

            // When the document lacks the matching node, MenuInfo leaves the value null, and these
            // properties are null too.
            entries = reader.SearchQueue;
            widgets = reader.InsertOutline;
            name = reader.IncreaseStream;
        }
    }
}
