/*
 * Holds a name, a description, a style list and XML nodes loaded from an XML stream.
 * ResolveActivity parses the stream and runs a GroupService reader, then copies its results into
 * the fields. The static factories build an instance, load it, and dispose the stream.
 */
using MivaFen.Core.Xml;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
	internal class PageSite
	{
		string name;
		string description;
		AssistantQueue styles;
		System.Collections.Generic.List<XmlNode> nodes;

		bool isSynchronized = true;

		internal PageSite()
		{
			name = "";
		}

		internal PageSite(Stream stream)
		{
			name = "";
			ResolveActivity(stream);
		}

		internal string ListPage
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		internal string DisconnectFile
		{
			get
			{
				return description;
			}
		}

		internal AssistantQueue DisposeMethod
		{
			get
			{
				return styles;
			}
		}

		internal System.Collections.Generic.List<XmlNode> SelectTreeNode
		{
			get
			{
				return nodes;
			}
		}
				
		internal static PageSite UncheckNode(string fileName)
		{
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			return DeleteNode(fileName, fileStream);
		}

		internal static PageSite DeleteNode(Stream stream)
		{
			return DeleteNode("", stream);
		}

		/// <summary>
		/// The stream is disposed whenever fileName is non-null, including the empty name from
		/// DeleteNode(Stream), so both overloads close it even when parsing throws.
		/// </summary>
		internal static PageSite DeleteNode(string fileName, Stream stream)
		{
			PageSite stylesCollection = new PageSite();

			try
			{
				stylesCollection.ResolveActivity(stream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (fileName != null)
				{
					stream.Dispose();
				}
			}

			return stylesCollection;

		}		

		public void CloneTextFile()
		{
			ReplaceGroup(true);
		}

		protected void ReplaceGroup(bool force)
		{
			if (!(this.isSynchronized))
			{
				// isSynchronized becomes true only when it was false and a non-empty name is set.
				if (name != "")
				{
					this.isSynchronized = true;
				}
			}
		}

		protected void ResolveActivity(Stream stream)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(stream);
			GroupService colorStyleXmlReader = new GroupService(xmlDocument);
			// DisposeMethod runs on the reader before its AddOutline, ListPage and DisconnectFile
			// values are copied into the fields.
			colorStyleXmlReader.DisposeMethod();

			styles = colorStyleXmlReader.AddOutline;
			nodes = colorStyleXmlReader.ListPage;
			description = colorStyleXmlReader.DisconnectFile;
		}
	}
}
