using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class DirectoryOptions
	{
		internal FunctionContext variableID;
		internal DirectoryOptions categoryHeader;
		internal byte[] urlID;
		internal int parentKeywords;
		internal uint activeUrl;
		internal uint childColor;
		internal FunctionCollection firstAddress;
		internal byte previousUri;
		internal int nextLog;
		internal int currentVersion;
		internal List<ActionManager> keywordsAvailable;
		internal int containerList;
		internal int currentQuery;
		internal int previousOptions;
		internal int windowLength;
		internal List<NetworkEditor> userDataEnabled;
	}

	internal class NetworkEditor
	{
		internal RegistryInvoker variableID;
		internal uint categoryHeader;
		internal uint urlID;
		internal uint parentKeywords;
		internal uint activeUrl;
		internal uint childColor;
		internal ushort firstAddress;
		internal bool previousUri;
		internal int nextLog;
		internal byte currentVersion;
		internal AddinScope keywordsAvailable;

		internal static int SelectBookmark(DirectoryOptions variableID, ActionManager categoryHeader, byte[] urlID, int parentKeywords)
		{
			NetworkEditor activeUrl = variableID.userDataEnabled[variableID.previousOptions];
			if (activeUrl.categoryHeader != 0)
			{
				if (activeUrl.variableID == RegistryInvoker.categoryHeader || activeUrl.variableID == RegistryInvoker.variableID)
				{
					activeUrl.variableID = RegistryInvoker.urlID;
				}
			}
			int childColor = variableID.previousOptions;
			while (variableID.userDataEnabled[childColor].variableID != RegistryInvoker.variableID)
			{
				childColor++;
				if (childColor >= variableID.windowLength)
				{
					variableID.windowLength = childColor + 1;
					int slot;
					for (slot = childColor; slot < variableID.windowLength; slot++)
					{
						variableID.userDataEnabled.Add(new NetworkEditor());
						variableID.userDataEnabled[slot].variableID = RegistryInvoker.variableID;
						variableID.userDataEnabled[slot].categoryHeader = 0;
						variableID.userDataEnabled[slot].keywordsAvailable = null;
					}
				}
			}
			activeUrl = variableID.userDataEnabled[childColor];
			variableID.previousOptions = childColor;
			activeUrl.variableID = RegistryInvoker.categoryHeader;
			activeUrl.categoryHeader = categoryHeader.urlID;
			if (categoryHeader.parentKeywords < 19)
			{
				throw new PartitionProvider(string.Format(FileSerializer.ExtractTreeNode(519414), categoryHeader.variableID));
			}
			activeUrl.parentKeywords = (uint)SolutionToken.ExtractTreeNode(urlID, parentKeywords);
			activeUrl.urlID = (uint)SolutionToken.ExtractTreeNode(urlID, parentKeywords + 4);
			activeUrl.activeUrl = (uint)SolutionToken.ExtractTreeNode(urlID, parentKeywords + 8);
			activeUrl.childColor = (uint)SolutionToken.ExtractTreeNode(urlID, parentKeywords + 12);
			activeUrl.currentVersion = urlID[parentKeywords + 16];
			short firstAddress = (short)SolutionToken.RemoveXmlFile(urlID, parentKeywords + 17);
			if ((firstAddress & 32768) != 0)
			{
				activeUrl.previousUri = true;
				activeUrl.firstAddress = (ushort)(firstAddress & 32767);
			}
			else
			{
				activeUrl.previousUri = false;
				activeUrl.firstAddress = 0;
			}
			if (activeUrl.urlID == uint.MaxValue && !activeUrl.previousUri)
			{
				activeUrl.previousUri = true;
			}
			activeUrl.nextLog = 0;
			if (activeUrl.urlID == uint.MaxValue)
			{
				activeUrl.keywordsAvailable = AddinScope.QuoteDomain(variableID, (int)activeUrl.parentKeywords, activeUrl.firstAddress);
			}
			else
			{
				activeUrl.keywordsAvailable = AddinScope.QuoteDomain(variableID, (int)activeUrl.parentKeywords, (int)activeUrl.urlID);
			}
			AddinScope.ProcessTemplate(activeUrl.keywordsAvailable, activeUrl.currentVersion & 4);
			return 0;
		}

		internal static int LoadGroup(DirectoryOptions variableID, ActionManager categoryHeader, byte[] urlID, int parentKeywords)
		{
			return 0;
		}

		internal static int FreeComponent(DirectoryOptions variableID)
		{
			if (variableID.currentQuery != variableID.containerList)
			{
				ActionManager categoryHeader = variableID.keywordsAvailable[variableID.currentQuery];
				if ((categoryHeader.parentKeywords & uint.MaxValue) == uint.MaxValue)
				{
					categoryHeader.parentKeywords = variableID.childColor - variableID.activeUrl;
					int urlID = ActionManager.SelectBookmark(variableID, categoryHeader, variableID.urlID, (int)variableID.activeUrl);
					variableID.activeUrl += categoryHeader.parentKeywords;
					variableID.currentQuery += 1;
				}
			}
			variableID.userDataEnabled[variableID.previousOptions].variableID = RegistryInvoker.urlID;
			return 0;
		}

		internal static int SortBookmark(DirectoryOptions variableID, ActionManager categoryHeader, byte[] urlID, int parentKeywords)
		{
			uint activeUrl = variableID.userDataEnabled[variableID.previousOptions].categoryHeader;
			uint previousUri = categoryHeader.urlID;
			NetworkEditor.FreeComponent(variableID);
			return 0;
		}

		internal static int DeployNetwork(DirectoryOptions variableID, NetworkEditor categoryHeader, AddinScope urlID, int parentKeywords, int activeUrl, FormDesigner childColor)
		{
			if (categoryHeader.previousUri)
			{
				int urlID2 = activeUrl + urlID.categoryHeader + categoryHeader.nextLog;
				if (categoryHeader.keywordsAvailable.categoryHeader < urlID2)
				{
					AddinScope firstAddress = AddinScope.SearchImage(variableID, categoryHeader.keywordsAvailable, categoryHeader.keywordsAvailable.variableID, urlID2);
				}
			}
			int firstAddress2 = AddinScope.CleanNode(variableID, categoryHeader.keywordsAvailable, urlID, parentKeywords, activeUrl + categoryHeader.nextLog, childColor);
			return 0;
		}

		internal static AddinScope SaveNetwork(DirectoryOptions variableID)
		{
			for (int categoryHeader = 0; categoryHeader < variableID.windowLength; categoryHeader++)
			{
				if (variableID.userDataEnabled[categoryHeader].variableID == RegistryInvoker.urlID)
				{
					variableID.userDataEnabled[categoryHeader].variableID = RegistryInvoker.parentKeywords;
					return variableID.userDataEnabled[categoryHeader].keywordsAvailable;
				}
			}
			return null;
		}

		internal static int RegisterControl(DirectoryOptions variableID, AddinScope categoryHeader)
		{
			int activeUrl;
			for (activeUrl = 0; activeUrl < variableID.windowLength && variableID.userDataEnabled[activeUrl].keywordsAvailable != categoryHeader; activeUrl++)
			{
			}
			if (activeUrl == variableID.windowLength)
			{
				return 1;
			}
			variableID.userDataEnabled[activeUrl].keywordsAvailable = null;
			variableID.userDataEnabled[activeUrl].variableID = RegistryInvoker.activeUrl;
			return 0;
		}
	}
}
