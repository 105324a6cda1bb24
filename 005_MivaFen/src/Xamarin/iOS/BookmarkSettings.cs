/*
 * Reads export settings and bookmarks out of an XML document; ReplaceToolbar must run before the
 * three getters return anything, since each stays null until its section is found. Bookmarks are
 * first read into a tree of MethodConverter entries, each holding a title and either child
 * bookmarks or one or more destinations. That tree is then flattened into a single
 * BookmarkProvider whose entries are leaves with slash-joined titles.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS
{
	internal class BookmarkSettings
	{
		private XmlDocument document;

		private BookmarkProvider bookmarks;

		private List<XmlNode> exportProperties;

		private string exportVersion;

		internal BookmarkProvider DisconnectWindow
		{
			get
			{
				return bookmarks;
			}
		}

		internal List<XmlNode> TestIcon
		{
			get
			{
				return exportProperties;
			}
		}

		internal string OpenPlugin
		{
			get
			{
				return exportVersion;
			}
		}

		internal BookmarkSettings(XmlDocument document)
		{
			this.document = document;
		}

		/// <summary>
		/// Each section is looked up on its own, so a missing version, bookmarks or properties node
		/// leaves only that field null; the version attribute is trimmed before it is stored.
		/// </summary>
		internal void ReplaceToolbar()
		{
			XmlNode root = document.Root;
			XmlNode versionNode = root.SelectSingleNode(new string[] { "//GTKExportVersion" });
			XmlName versionName = new XmlName("version");
			if (versionNode != null && versionNode.Attributes[versionName] != null)
			{
				exportVersion = versionNode.Attributes[versionName].Trim();
			}
			XmlNode bookmarksNode = root.SelectSingleNode(new string[] { "//bookmarks" });
			if (bookmarksNode != null)
			{
				bookmarks = ParseBookmarks(bookmarksNode.ChildNodes);
			}
			XmlNode propertiesNode = root.SelectSingleNode(new string[] { "//MSExportProperties" });
			if (propertiesNode != null)
			{
				exportProperties = propertiesNode.ChildNodes;
			}
		}

		private BookmarkProvider ParseBookmarks(List<XmlNode> nodes)
		{
			BookmarkProvider bookmarkTree = ReadBookmarks(nodes);
			return FlattenBookmarks(bookmarkTree);
		}

		/// <summary>
		/// Builds one level of the tree. Nodes whose trimmed name attribute is missing or empty are
		/// skipped, so they add no entry and their children are never read. An entry with nested
		/// bookmarks recurses and gets no destination; otherwise a single destination goes to
		/// TestIcon and several go to OpenPlugin as an array.
		/// </summary>
		private BookmarkProvider ReadBookmarks(List<XmlNode> nodes)
		{
			BookmarkProvider bookmarkProvider = new BookmarkProvider(null);
			XmlName nameAttribute = new XmlName("name");
			for (int i = 0; i < nodes.Count; i++)
			{
				string title = "";
				string destination = "";
				XmlNode node = nodes[i];
				if (node.Attributes[nameAttribute] != null)
				{
					title = node.Attributes[nameAttribute].Trim();
				}
				if (title.Length <= 0)
				{
					continue;
				}
				MethodConverter bookmark = new MethodConverter(title, destination, null);
				bookmarkProvider.Add(bookmark);
				List<XmlNode> childBookmarks = new List<XmlNode>();
				foreach (XmlNode container in node.SelectNodes(new string[] { "//bookmarks" }))
				{
					childBookmarks.AddRange(container.ChildNodes);
				}
				if (childBookmarks.Count > 0)
				{
					bookmark.ReplaceToolbar = ReadBookmarks(childBookmarks);
					continue;
				}
				List<XmlNode> destinations = node.SelectNodes(new string[] { "//destination" });
				if (destinations.Count > 0)
				{
					if (destinations.Count > 1)
					{
						string[] values = new string[destinations.Count];
						for (int j = 0; j < destinations.Count; j++)
						{
							values[j] = destinations[j].Content;
						}
						bookmark.OpenPlugin = values;
					}
					else
					{
						bookmark.TestIcon = destinations[0].Content;
					}
				}
			}
			return bookmarkProvider;
		}

		private BookmarkProvider FlattenBookmarks(BookmarkProvider bookmarkTree)
		{
			BookmarkProvider bookmarkProvider = new BookmarkProvider(null);
			for (int i = 0; i < bookmarkTree.Count; i++)
			{
				FlattenBookmark(bookmarkProvider, bookmarkTree[i].DisconnectWindow, bookmarkTree[i]);
			}
			return bookmarkProvider;
		}

		/// <summary>
		/// Emits only leaves: a bookmark with children adds no item of its own. For a tree A
		/// containing B and C, the result holds A/B and A/C, each carrying that leaf's
		/// destinations.
		/// </summary>
		private void FlattenBookmark(BookmarkProvider result, string path, MethodConverter bookmark)
		{
			if (bookmark.ReplaceToolbar != null && bookmark.ReplaceToolbar.Count > 0)
			{
				for (int i = 0; i < bookmark.ReplaceToolbar.Count; i++)
				{
					FlattenBookmark(result, path + "/" + bookmark.ReplaceToolbar[i].DisconnectWindow, bookmark.ReplaceToolbar[i]);
				}
				return;
			}
			MethodConverter item = new MethodConverter(path, bookmark.TestIcon, bookmark.OpenPlugin);
			result.Add(item);
		}
	}
}
