/*
 * Turns XML into an in-memory view: TestDisk loads a stream into an XmlDocument, runs a
 * DialogSerializer over it, and copies out the serializer's node table, node list and root name
 * for the read-only properties. The static factories create an instance, load it, and dispose the
 * stream in a finally block.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Android
{
	internal class NodeList
	{
		internal NodeList()
		{
			this.name = "";
		}

		
		internal NodeList(Stream stream)
		{
			this.name = "";
			this.TestDisk(stream);
		}

		
		internal string ViewQueue
		{
			
			get
			{
				return this.name;
			}
			
			set
			{
				this.name = value;
			}
		}

		
		internal string ConnectStub
		{
			
			get
			{
				return this.rootName;
			}
		}

		
		internal NodeTable ToggleView
		{
			
			get
			{
				return this.nodeTable;
			}
		}

		
		internal List<XmlNode> CloneLine
		{
			
			get
			{
				return this.nodes;
			}
		}

		
		internal static NodeList ReduceSymbol(string path)
		{
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			return NodeList.HideDockingPane(path, fileStream);
		}

		
		internal static NodeList HideDockingPane(Stream stream)
		{
			// Passing "" rather than null means the two-argument overload also disposes the
			// caller's stream.
			return NodeList.HideDockingPane("", stream);
		}

		
		internal static NodeList HideDockingPane(string path, Stream stream)
		{
			NodeList result;
			NodeList nodeList = new NodeList();
			try
			{
				nodeList.TestDisk(stream);
				result = nodeList;
			}
			catch
			{
				throw;
			}
			finally
			{
				// This runs on both success and failure, so the stream is closed even when parsing
				// throws; only a null path leaves it open.
				if (path != null)
				{
					stream.Dispose();
				}
			}
			return result;
		}

		
		public void SplitDomain()
		{
			this.ToggleStore(true);
		}

		
		protected void ToggleStore(bool disposing)
		{
			if (!this.isClosed)
			{
				// With the default empty name, the flag is left unchanged.
				if (this.name != "")
				{
					this.isClosed = true;
				}
			}
		}

		
		protected void TestDisk(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			DialogSerializer dialogSerializer = new DialogSerializer(document);
			dialogSerializer.ToggleView();
			this.nodeTable = dialogSerializer.IncreaseControl;
			// All three values are copied only after ToggleView has run; if Load throws, the
			// fields keep their earlier values.
			this.nodes = dialogSerializer.ViewQueue;
			this.rootName = dialogSerializer.ConnectStub;
			document = null;
		}

		
		private string name;

		
		private string rootName;

		
		private NodeTable nodeTable;

		
		private List<XmlNode> nodes;

		
		private bool isClosed = true;
	}
}
