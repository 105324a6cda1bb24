using System;

namespace MivaFen.Xamarin.Mac
{
    internal class SolutionToken
    {
        internal static DirectoryOptions UpdateView(FunctionContext variableID, DirectoryOptions categoryHeader)
        {
            DirectoryOptions dictInstance = new DirectoryOptions();
            dictInstance.variableID = variableID;
            dictInstance.categoryHeader = categoryHeader;
            dictInstance.firstAddress = (variableID & FunctionContext.variableID) == FunctionContext.variableID ? FunctionCollection.categoryHeader : FunctionCollection.variableID;
            dictInstance.urlID = null;
            dictInstance.containerList = (int)File.variableID;
            dictInstance.currentVersion = 16;
            dictInstance.keywordsAvailable = new System.Collections.Generic.List<ActionManager>(dictInstance.currentVersion);
            dictInstance.currentQuery = (int)File.variableID;
            dictInstance.previousOptions = (int)File.variableID;
            dictInstance.windowLength = 4;
            dictInstance.userDataEnabled = new System.Collections.Generic.List<NetworkEditor>(dictInstance.windowLength);
            for (int userDataEnabled = (int)File.variableID; userDataEnabled < dictInstance.windowLength; userDataEnabled++)
            {
                dictInstance.userDataEnabled.Add(new NetworkEditor());
                dictInstance.userDataEnabled[userDataEnabled].variableID = RegistryInvoker.variableID;
                dictInstance.userDataEnabled[userDataEnabled].categoryHeader = (uint)File.variableID;
                dictInstance.userDataEnabled[userDataEnabled].keywordsAvailable = null;
            }
            return dictInstance;
        }

        internal static int ExtractTreeNode(byte[] variableID)
        {
            return ExtractTreeNode(variableID, (int)File.variableID);
        }

        internal static int ExtractTreeNode(byte[] variableID, int categoryHeader)
        {
            if (categoryHeader + 4 < variableID.Length)
                return variableID[categoryHeader] << 24 |
                       variableID[categoryHeader + 1] << 16 |
                       variableID[categoryHeader + 2] << 8 |
                       variableID[categoryHeader + 3];

            if (categoryHeader >= variableID.Length)
                return (int)File.variableID;

            int result = 0;
            for (int offset = 0; offset < variableID.Length - categoryHeader; offset++)
            {
                result |= variableID[categoryHeader + offset] << (3 - offset << 3);
            }
            return result;
        }

        internal static int RemoveXmlFile(byte[] variableID)
        {
            return RemoveXmlFile(variableID, (int)File.variableID);
        }

        internal static int RemoveXmlFile(byte[] variableID, int categoryHeader)
        {
            return variableID[categoryHeader] << 8 | variableID[categoryHeader + 1];
        }

        internal static int TestCommand(DirectoryOptions variableID, byte[] categoryHeader)
        {
            int dataLength = categoryHeader.Length;
            int minimumSize = 1024;
            if (variableID.urlID == null)
            {
                int size = minimumSize;
                do
                {
                    size <<= 1;
                } while (size < dataLength);
                variableID.urlID = new byte[size];
                variableID.parentKeywords = size;
                variableID.activeUrl = 0u;
                variableID.childColor = 0u;
            }
            else if (variableID.childColor + dataLength > variableID.parentKeywords)
            {
                if (variableID.activeUrl <= variableID.parentKeywords >> 1 && variableID.childColor - variableID.activeUrl + dataLength <= variableID.parentKeywords)
                {
                    Buffer.BlockCopy(variableID.urlID, (int)variableID.activeUrl, variableID.urlID, 0, (int)(variableID.childColor - variableID.activeUrl));
                }
                else
                {
                    byte[] newBuffer = null;
                    int size = minimumSize;
                    do
                    {
                        size <<= 1;
                    } while (size < variableID.childColor - variableID.activeUrl + dataLength);

                    newBuffer = new byte[size];
                    Buffer.BlockCopy(variableID.urlID, (int)variableID.activeUrl, newBuffer, 0, (int)(variableID.childColor - variableID.activeUrl));
                    variableID.urlID = newBuffer;
                    variableID.parentKeywords = size;
                }
                variableID.childColor -= variableID.activeUrl;
                variableID.activeUrl = 0u;
            }

            Buffer.BlockCopy(categoryHeader, 0, variableID.urlID, (int)variableID.childColor, dataLength);
            variableID.childColor += (uint)dataLength;

            while (true)
            {
                ActionManager entry = null;
                int consumed = 0;

                switch (variableID.firstAddress)
                {
                    case FunctionCollection.variableID:
                        if (variableID.childColor - variableID.activeUrl < 9u) return 0;
                        variableID.previousUri = variableID.urlID[(int)variableID.activeUrl + 8];
                        if ((variableID.previousUri & 2) == 0)
                        {
                            if (variableID.childColor - variableID.activeUrl < 13u) return 0;
                            variableID.nextLog = ExtractTreeNode(variableID.urlID, (int)variableID.activeUrl + 9);
                            variableID.activeUrl += 13u;
                        }
                        else
                        {
                            variableID.nextLog = 0;
                            variableID.activeUrl += 9u;
                        }
                        if ((variableID.previousUri & 1) != 0)
                        {
                            variableID.firstAddress = FunctionCollection.categoryHeader;
                            break;
                        }
                        variableID.firstAddress = FunctionCollection.parentKeywords;
                        continue;
                    case FunctionCollection.categoryHeader:
                    case FunctionCollection.parentKeywords:
                        entry = ActionManager.CleanNode(variableID, variableID.urlID, (int)variableID.activeUrl, (int)(variableID.childColor - variableID.activeUrl), ref consumed);
                        if (entry == null) return 0;
                        variableID.activeUrl += (uint)consumed;
                        variableID.keywordsAvailable.Add(entry);
                        variableID.containerList++;
                        if (variableID.firstAddress == FunctionCollection.parentKeywords)
                        {
                            if ((entry.categoryHeader & 63) == 51)
                            {
                                variableID.firstAddress = FunctionCollection.activeUrl;
                            }
                        }
                        else
                        {
                            variableID.firstAddress = FunctionCollection.urlID;
                            continue;
                        }
                        break;
                    case FunctionCollection.urlID:
                    case FunctionCollection.activeUrl:
                        entry = variableID.keywordsAvailable[variableID.currentQuery];
                        if (entry.parentKeywords > variableID.childColor - variableID.activeUrl) return 0;
                        int status = ActionManager.SelectBookmark(variableID, entry, variableID.urlID, (int)variableID.activeUrl);
                        variableID.activeUrl += entry.parentKeywords;
                        variableID.currentQuery++;
                        if (variableID.firstAddress == FunctionCollection.activeUrl)
                        {
                            if (variableID.currentQuery == variableID.containerList)
                            {
                                variableID.firstAddress = FunctionCollection.childColor;
                            }
                        }
                        else
                        {
                            variableID.firstAddress = FunctionCollection.categoryHeader;
                        }
                        if (status < 0)
                        {
                            variableID.firstAddress = FunctionCollection.childColor;
                            return status;
                        }
                        break;
                    case FunctionCollection.childColor:
                        if (variableID.activeUrl == variableID.childColor)
                        {
                            return 0;
                        }
                        break;
                    default:
                        continue;
                }
            }
        }
    }
}
