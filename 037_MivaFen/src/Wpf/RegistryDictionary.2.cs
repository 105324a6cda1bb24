/*
 * Loads an XML document from a stream and passes it to BitmapCollection. It runs CheckBuilder on
 * it and keeps the resulting item list, node list and root name, which the read-only properties
 * expose. The static factories open a file or take a stream, load it and dispose the stream.
 * Teltanex is a list of ConnectionFactory entries.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal sealed class Teltanex : List<ConnectionFactory>
	{
		internal Teltanex(WindowHelper owner)
		{
		}
	}

	internal class WindowHelper
	{
		private string path;
		private string rootName;
		private Teltanex items;
		private List<XmlNode> nodes;
		private bool isValid = true;

		/// <summary>
		/// When built this way, the item list, node list and root name stay null until EditToolbar
		/// runs.
		/// </summary>
		internal WindowHelper()
		{
			path = "";
		}

		internal WindowHelper(Stream stream)
		{
			path = "";
			EditToolbar(stream);
		}

		internal string ConnectPath
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		internal string SelectActivator
		{
			get
			{
				return rootName;
			}
		}

		internal Teltanex CheckBuilder
		{
			get
			{
				return items;
			}
		}

		internal List<XmlNode> CloseConnection
		{
			get
			{
				return nodes;
			}
		}

		internal static WindowHelper SelectAssistant(string fileName)
		{
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            return ReplaceFile(fileName, stream);
		}

		internal static WindowHelper ReplaceFile(Stream stream)
		{
			return ReplaceFile("", stream);
		}

		internal static WindowHelper ReplaceFile(string fileName, Stream stream)
		{
			WindowHelper c = new WindowHelper();
			try
			{
				c.EditToolbar(stream);
			}
			catch
			{
				throw;
			}
			finally
			{
				// Any non-null name, including the "" that ReplaceFile(Stream) passes, disposes
				// the stream, so callers must not reuse it.
				if (fileName != null)
				{
					stream.Dispose();
				}
			}
			return c;
		}

		public void ShowDockingPane()
		{
			GenerateMenuItem(true);
		}

		protected void GenerateMenuItem(bool force)
		{
			// isValid returns to true only if it was false and a path has been set.
			if (isValid == false)
			{
				if (path != "")
				{
					isValid = true;
				}
			}
		}

		protected void EditToolbar(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			BitmapCollection bitmapCollection = new BitmapCollection(doc);
			bitmapCollection.CheckBuilder();

			items = bitmapCollection.LoadDisk;
			nodes = bitmapCollection.ConnectPath;
			rootName = bitmapCollection.SelectActivator;
		}
	}
}
