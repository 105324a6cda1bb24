/*
 * Reads three parts of an XML document's root element: a trimmed attribute from one child element,
 * a flattened list of named entries built from a second child, and the raw child nodes of a third.
 * CheckBuilder must run before the three properties are read, and any part whose element is absent
 * leaves its property null. Entries are first parsed into a tree by SelectAssistant. ReplaceFile
 * then flattens that tree, so every node without children becomes one entry whose name joins its
 * ancestors' names with a separator string.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Xml;

namespace MivaFen.Wpf
{
    internal class BitmapCollection
    {
        private XmlDocument handlerHeader;
        private Teltanex timerID;
        /// <summary>
        /// Stays null until CheckBuilder finds the matching element, so callers must handle a null
        /// ConnectPath.
        /// </summary>
        private List<XmlNode> uriMap = null;
        private string reasonHeader;

        internal BitmapCollection(XmlDocument handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal Teltanex LoadDisk
        {
            get { return timerID; }
        }

        internal List<XmlNode> ConnectPath
        {
            get { return uriMap; }
        }

        internal string SelectActivator
        {
            get { return reasonHeader; }
        }

        internal void CheckBuilder()
        {
            XmlNode infoMap = handlerHeader.Root;
            XmlNode typeCode = infoMap.SelectSingleNode(new string[] { MemoryInfo.BatchBuildMethod(14903) });
            XmlName loadUriList = new XmlName(MemoryInfo.BatchBuildMethod(137475));
            if (typeCode != null)
            {
                if (typeCode.Attributes[loadUriList] != null)
                {
                    // Only set when the attribute exists, so a missing attribute leaves the
                    // previous value, initially null.
                    reasonHeader = typeCode.Attributes[loadUriList].Trim();
                }
            }
            XmlNode percentError = infoMap.SelectSingleNode(new string[] { MemoryInfo.BatchBuildMethod(137221) });
            if (percentError != null)
            {
                // Parsing and flattening happen together here, so LoadDisk only ever exposes the
                // flattened list.
                timerID = CloseConnection(percentError.ChildNodes);
            }
            XmlNode startCount = infoMap.SelectSingleNode(new string[] { MemoryInfo.BatchBuildMethod(137525) });
            if (startCount != null)
            {
                uriMap = startCount.ChildNodes;
            }
        }

        private Teltanex CloseConnection(List<XmlNode> handlerHeader)
        {
            Teltanex filePath = SelectAssistant(handlerHeader);
            filePath = ReplaceFile(filePath);
            return filePath;
        }

        private Teltanex SelectAssistant(List<XmlNode> handlerHeader)
        {
            Teltanex chatInstance = new Teltanex(null);
            XmlName language = new XmlName(MemoryInfo.BatchBuildMethod(26608));
            for (int i = 0; i < handlerHeader.Count; i++)
            {
                // An empty string marks a missing name, and the node is then skipped together with
                // all of its children.
                string typeCodeEx = "";
                string deratingData = "";
                XmlNode channelChat = handlerHeader[i];
                if (channelChat.Attributes[language] != null)
                {
                    typeCodeEx = channelChat.Attributes[language].Trim();
                }
                if (typeCodeEx.Length > 0)
                {
                    // The second constructor argument is always empty here, because values are
                    // attached later through properties.
                    ConnectionFactory loadRunTimeError = new ConnectionFactory(typeCodeEx, deratingData, null);
                    chatInstance.Add(loadRunTimeError);
                    List<XmlNode> errBit = channelChat.SelectNodes(new string[] { MemoryInfo.BatchBuildMethod(137538) });
                    if (errBit.Count > 0)
                    {
                        // Nested elements take priority, and a node with children gets no value of
                        // its own. The recursion goes as deep as the XML nesting.
                        loadRunTimeError.CheckBuilder = SelectAssistant(errBit);
                    }
                    else
                    {
                        List<XmlNode> percentDone = channelChat.SelectNodes(new string[] { MemoryInfo.BatchBuildMethod(13416) });
                        if (percentDone.Count > 0)
                        {
                            // Several value elements are stored as an array in SelectActivator,
                            // while exactly one is stored as a plain string in ConnectPath.
                            if (percentDone.Count > 1)
                            {
                                string[] typeCodeInfo = new string[percentDone.Count];
                                for (int j = 0; j < percentDone.Count; j++)
                                {
                                    typeCodeInfo[j] = percentDone[j].Content;
                                }
                                loadRunTimeError.SelectActivator = typeCodeInfo;
                            }
                            else
                            {
                                loadRunTimeError.ConnectPath = percentDone[0].Content;
                            }
                        }
                    }
                }
            }
            return chatInstance;
        }

        private Teltanex ReplaceFile(Teltanex handlerHeader)
        {
            Teltanex chatInstance = new Teltanex(null);
            for (int i = 0; i < handlerHeader.Count; i++)
            {
                // Each top-level entry starts its path with its own name.
                ShowDockingPane(chatInstance, handlerHeader[i].LoadDisk, handlerHeader[i]);
            }
            return chatInstance;
        }

        /// <summary>
        /// Walks depth-first and appends leaf entries in document order. For example, entry "a"
        /// with children "b" and "c" yields "a"+separator+"b" and then "a"+separator+"c".
        /// </summary>
        private void ShowDockingPane(Teltanex handlerHeader, string timerID, ConnectionFactory uriMap)
        {
            if (uriMap.CheckBuilder != null)
            {
                // An empty child list falls through, so that node is treated as a leaf.
                if (uriMap.CheckBuilder.Count > 0)
                {
                    for (int i = 0; i < uriMap.CheckBuilder.Count; i++)
                    {
                        ShowDockingPane(handlerHeader, timerID + MemoryInfo.BatchBuildMethod(23964) + uriMap.CheckBuilder[i].LoadDisk, uriMap.CheckBuilder[i]);
                    }
                    // Returning here keeps a parent from also being added as an entry itself.
                    return;
                }
            }
            // The leaf's values are carried over under its full path name.
            ConnectionFactory holderCode = new ConnectionFactory(timerID, uriMap.ConnectPath, uriMap.SelectActivator);
            handlerHeader.Add(holderCode);
        }
    }
}
