/*
 * Loads an XML resource document from a file or stream and turns it into a description string, a
 * flat list of named entries and the raw child nodes of one section. ResourceFile drives the load
 * by building an XmlDocument, handing it to ResourceFileParser, running Parse and copying the
 * parser's three results into its own fields. The parser reads nested entry elements recursively,
 * then flattens that tree so each leaf becomes one entry whose name joins its ancestors' names
 * with a separator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Android
{
    internal class ResourceFile
    {
        private string fileName;

        private string description;

        private ResourceEntryCollection entries;

        private List<XmlNode> nodes;

        private bool released = true;

        internal ResourceFile()
        {
            fileName = "";
        }
        
        /// <summary>
        /// Parses immediately, so any load or parse exception escapes the constructor; this
        /// constructor does not dispose the stream itself.
        /// </summary>
        internal ResourceFile(Stream stream)
        {
            fileName = "";
            Load(stream);
        }
        
        internal string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        
        internal string Description
        {
            get { return description; }
        }
        
        internal ResourceEntryCollection Entries
        {
            get { return entries; }
        }
        
        internal List<XmlNode> Nodes
        {
            get { return nodes; }
        }
        
        internal static ResourceFile FromFile(string path)
        {
            // Opened read-only while still letting other readers share the file; FromStream
            // disposes it because the path passed on is non-null.
            var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

            return FromStream(path, fileStream);
        }
        
        internal static ResourceFile FromStream(Stream stream)
        {
            return FromStream("", stream);
        }
        
        /// <summary>
        /// The finally block disposes the stream whenever path is not null, on success and on a
        /// failed parse alike; FromStream(Stream) passes an empty string, which still counts as
        /// non-null, so only a null path leaves the stream open.
        /// </summary>
        internal static ResourceFile FromStream(string path, Stream stream)
        {
            var resourceFile = new ResourceFile();

            try
            {
                resourceFile.Load(stream);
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

            return resourceFile;
        }
        
        public void Dispose()
        {
            Dispose(true);
        }
        
        protected void Dispose(bool disposing)
        {
            if (!released)
            {
                if (fileName != "")
                {
                    released = true;
                }
            }
        }
        
        protected void Load(Stream stream)
        {

            // A result stays null when Parse finds no matching section, so Entries, Nodes and
            // Description can each be null after a successful load.
            XmlDocument document = new XmlDocument();
            document.Load(stream);

            ResourceFileParser parser = new ResourceFileParser(document);
            
            parser.Parse();

            entries = parser.Entries;
            nodes = parser.Nodes;
            description = parser.Description;

            document = null;
        }
    }

    internal class ResourceFileParser
    {
        private XmlDocument document;
        private ResourceEntryCollection entries;
        private List<XmlNode> nodes;
        private string description;

        internal ResourceFileParser(XmlDocument document)
        {
            this.document = document;
        }
        
        internal ResourceEntryCollection Entries
        {
            get { return entries; }
        }
        
        internal List<XmlNode> Nodes
        {
            get { return nodes; }
        }
        
        internal string Description
        {
            get { return description; }
        }
        
        internal void Parse()
        {
            // Each section is looked up under the root by a name resolved through
            // FunctionResolver.OpenNode, and the three lookups are independent, so any of them may
            // be absent.
            XmlNode root = document.Root;

            XmlNode headerNode = root.SelectSingleNode(new string[] { FunctionResolver.OpenNode(14903) });
            XmlName descriptionName = new XmlName(FunctionResolver.OpenNode(137201));
            if (headerNode != null)
            {
                // A missing header node or attribute leaves description null rather than empty.
                if (headerNode.Attributes[descriptionName] != null)
                {
                    description = headerNode.Attributes[descriptionName].Trim();
                }
            }

            XmlNode entriesNode = root.SelectSingleNode(new string[] { FunctionResolver.OpenNode(136947) });
            if (entriesNode != null)
            {
                entries = ParseEntries(entriesNode.ChildNodes);
            }

            XmlNode nodesNode = root.SelectSingleNode(new string[] { FunctionResolver.OpenNode(137251) });
            if (nodesNode != null)
            {
                nodes = nodesNode.ChildNodes;
            }
        }

        private ResourceEntryCollection ParseEntries(List<XmlNode> entryNodes)
        {
            // Reads the nested tree first, then replaces it with the flattened leaf list; the
            // nested collection is discarded.
            ResourceEntryCollection result = ReadEntries(entryNodes);

            result = Flatten(result);
            
            return result;
        }

        private ResourceEntryCollection ReadEntries(List<XmlNode> entryNodes)
        {
            var collection = new ResourceEntryCollection(null);

            XmlName nameAttribute = new XmlName(FunctionResolver.OpenNode(26597)); 

            for (int i = 0; i < entryNodes.Count; i++)
            {
                string name = "";
                string value = "";

                XmlNode entryNode = entryNodes[i];

                // Nodes whose name attribute is missing or only whitespace are skipped entirely,
                // together with any children or values beneath them.
                if (entryNode.Attributes[nameAttribute] != null)
                {
                    name = entryNode.Attributes[nameAttribute].Trim();
                }

                if (name.Length > 0)
                {
                    ResourceEntry entry = new ResourceEntry(name, value, null);

                    collection.Add(entry);

                    // Child entry elements take precedence: when any exist the entry gets only
                    // Children, its Value stays empty and value elements are not read.
                    List<XmlNode> childNodes = entryNode.SelectNodes(new string[] { FunctionResolver.OpenNode(137264) });

                    if (childNodes.Count > 0)
                    {
                        entry.Children = ReadEntries(childNodes);
                    }
                    else
                    {
                        List<XmlNode> valueNodes = entryNode.SelectNodes(new string[] { FunctionResolver.OpenNode(12867) });

                        if (valueNodes.Count > 0)
                        {
                            // One value element fills Value; two or more fill Values and leave
                            // Value as the empty string, so three value nodes give a Values array
                            // of length 3.
                            if (valueNodes.Count > 1)
                            {
                                string[] values = new string[valueNodes.Count];

                                for (int j = 0; j < valueNodes.Count; j++)
                                {
                                    values[j] = valueNodes[j].Content;
                                }

                                entry.Values = values;
                            }
                            else
                            {
                                entry.Value = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return collection;
        }
        
        private ResourceEntryCollection Flatten(ResourceEntryCollection source)
        {
            var flattened = new ResourceEntryCollection(null);

            for (int i = 0; i < source.Count; i++)
            {
                FlattenEntry(flattened, source[i].Name, source[i]);
            }

            return flattened;
        }

        /// <summary>
        /// Only leaves are emitted, and a parent contributes just its name as a prefix; a with
        /// children b and c yields the two entries a+separator+b and a+separator+c, and none for a.
        /// </summary>
        private void FlattenEntry(ResourceEntryCollection target, string name, ResourceEntry entry)
        {
            // A Children collection that exists but is empty, as when every child lacked a name,
            // makes the entry a leaf that carries its own Value and Values.
            if (entry.Children != null)
            {
                if (entry.Children.Count > 0)
                {
                    for (int i = 0; i < entry.Children.Count; i++)
                    {
                        FlattenEntry(target, name + FunctionResolver.OpenNode(23964) + entry.Children[i].Name, entry.Children[i]);
                    }
                    
                    return;
                }
            }

            // A new entry is built so flat entries have no Children, while the Values array
            // reference is shared with the source entry.
            ResourceEntry flatEntry = new ResourceEntry(name, entry.Value, entry.Values);

            target.Add(flatEntry);
        }
    }
}
