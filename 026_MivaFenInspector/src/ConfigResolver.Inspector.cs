using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public partial class ConfigResolver
    {
        /// <summary>
        /// Resolves every reference inside the object, and inside everything it holds, in place: each
        /// reference held by a dictionary or an array is replaced by the object it points to (as
        /// ListControl does for one level), and the dictionaries and arrays reached are walked in
        /// turn. An object reached twice is walked once, so reference cycles end. The two flags the
        /// callers pass are not shown to change the walk by any caller (the first is always false).
        /// </summary>
        internal void SaveEmulator(OptionsConverter root, bool lineAvailable, bool managerInitialized)
        {
            HashSet<OptionsConverter> visited = new HashSet<OptionsConverter>();
            Stack<OptionsConverter> pending = new Stack<OptionsConverter>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                OptionsConverter current = pending.Pop();
                if (null == current || !visited.Add(current))
                    continue;

                AddinHelper addin = current as AddinHelper;
                if (null != addin)
                {
                    foreach (string key in addin.PublishProcess)
                    {
                        addin[key] = ResolveEntry(addin[key], pending);
                    }
                    continue;
                }

                SolutionList ls = current as SolutionList;
                if (null != ls)
                {
                    for (int i = 0; i < ls.OpenQueue; ++i)
                    {
                        ls[i] = ResolveEntry(ls[i], pending);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the body of the object whose "N G obj" FindIcon has just passed: its dictionary (null
        /// when the object is no dictionary), the encryption and identifier entries of a cross-reference
        /// stream, and it moves past the stream data, searching for the end of the data when the
        /// stated length does not end at it. Token kinds are ConfigInvoker's, by value as the
        /// library's tokenizer numbers them (16 dictionary, 9 stream, 10 end of stream, 7, 14 and 15
        /// end the search for the stream keyword).
        /// </summary>
        private AddinHelper ProcessControl(ref OptionsConverter rootCategoryValue, ref OptionsConverter dataEnabledValue)
        {
            long streamObjectLength = 0;
            AddinHelper streamDict = null;
            ConfigInvoker token;

            int length = parser.ReplaceComponent.ExitAssistant(buffer, out token);
            if (ConfigInvoker.categorySet == token)
            {
                streamDict = parser.EditConfig(buffer, 0, 0);
                if (null == streamDict)
                    throw new PathDictionary("Cannot parse dictionary.");

                if (IconConverterContextEditor.NavigateXmlFile(496405) == streamDict.CleanPackage(SelectionLoader.categoryHandle, ""))
                {
                    if (null != streamDict[SelectionLoader.rootCategory])
                        rootCategoryValue = streamDict[SelectionLoader.rootCategory];
                    if (null != streamDict[SelectionLoader.dataEnabled])
                        dataEnabledValue = streamDict[SelectionLoader.dataEnabled];
                }

                // A length given by reference is not known yet: 1 makes the search below run.
                streamObjectLength = streamDict.AttachConnection(SelectionLoader.messageInstance, 0);
                if (0 == streamObjectLength && streamDict[SelectionLoader.messageInstance] is NodeTable)
                    streamObjectLength = 1;
            }

            while (ConfigInvoker.rootUri != token && ConfigInvoker.addressAvailable != token && ConfigInvoker.dataHeader != token && ConfigInvoker.sessionEnabled != token)
            {
                length = parser.ReplaceComponent.ExitAssistant(buffer, out token);
            }

            if (ConfigInvoker.rootUri == token)
            {
                if ('\r' == stream.ReadByte() && '\n' == stream.Peek())
                    stream.ReadByte();

                long streamObjectPos = stream.Position;
                if (0 < streamObjectLength)
                {
                    stream.Position = streamObjectPos + streamObjectLength;
                    length = parser.ReplaceComponent.ExitAssistant(buffer, out token);
                    if (ConfigInvoker.currentName != token)
                    {
                        stream.Position = streamObjectPos;
                        byte[] endStream = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                        byte[] endObj = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };
                        int limit = endObj.Length;
                        stream.Read(buffer, 0, limit);
                        while (!VectorAttribute.SaveLine(buffer, 0, endStream, 0, limit) && !VectorAttribute.SaveLine(buffer, 0, endObj, 0, limit))
                        {
                            int next = stream.ReadByte();
                            if (-1 == next)
                                break;
                            Buffer.BlockCopy(buffer, 1, buffer, 0, limit - 1);
                            buffer[limit - 1] = (byte)next;
                        }
                    }
                }
            }

            return streamDict;
        }

        private OptionsConverter ResolveEntry(OptionsConverter value, Stack<OptionsConverter> pending)
        {
            if (null != value && ProcessDesigner.lineAvailable == value.ShowServer)
            {
                value = AddStub(value as NodeTable, securityHandler, true, "");
                if (null == value)
                {
                    value = WindowTree.PublishNode;
                }
            }

            if (value is AddinHelper || value is SolutionList)
            {
                pending.Push(value);
            }
            return value;
        }
    }
}
