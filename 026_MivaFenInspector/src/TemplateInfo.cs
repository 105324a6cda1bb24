/*
 * Loads a template from a stream or a file path. The stream is read into an XmlDocument, a
 * MenuItemType reader processes it, and its item list, node list and version string are kept for
 * read-only access. ExitAssistant disposes the stream in a finally block whenever the path is not
 * null, so the stream is released even when loading throws.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
	internal partial class TemplateInfo
	{
		private bool m_option;
		private string m_name;
		private string m_version;
		private ViewEditor m_items;
		private List<XmlNode> m_nodes;

		internal TemplateInfo()
		{
			m_option = PaneManagerContextEditor.SaveLine(1641168) != 0;
			m_name = "";
		}

		/// <summary>
		/// This constructor never disposes the stream, so the caller keeps ownership of it.
		/// </summary>
		internal TemplateInfo(Stream stream)
		{
			m_option = PaneManagerContextEditor.SaveLine(1641172) != 0;
			m_name = "";
			ReduceDialog(stream);
		}

		internal string AttachDrive
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		internal string ToggleDatabase
		{
			get
			{
				return m_version;
			}
		}

		internal ViewEditor EditConfig
		{
			get
			{
				return m_items;
			}
		}

		internal List<XmlNode> RemoveProcess
		{
			get
			{
				return m_nodes;
			}
		}

		internal static TemplateInfo DisposeMethod(string path)
		{
			FileStream stream = new FileStream(path, (FileMode)PaneManagerContextEditor.SaveLine(1641144), (FileAccess)PaneManagerContextEditor.SaveLine(1641148), (FileShare)PaneManagerContextEditor.SaveLine(1641152));
			// A null path would already have failed in the FileStream constructor, so
			// ExitAssistant always disposes this stream.
			return ExitAssistant(path, stream);
		}

		internal static TemplateInfo ExitAssistant(Stream stream)
		{
			return ExitAssistant("", stream);
		}

		internal static TemplateInfo ExitAssistant(string path, Stream stream)
		{
			TemplateInfo template = new TemplateInfo();

			try
			{
				template.ReduceDialog(stream);
			}
			finally
			{
				if (path != null)
				{
					stream.Dispose();
				}
			}

			return template;
		}

		public void EditSymbol()
		{
			AttachNetwork(PaneManagerContextEditor.SaveLine(1641156) != 0);
		}

		protected void ReduceDialog(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);

			MenuItemType reader = new MenuItemType(document);
			// The three results are read from the reader only after EditConfig has run on it.
			reader.EditConfig();

			m_items = reader.ReplaceComponent;
			m_nodes = reader.AttachDrive;
			m_version = reader.ToggleDatabase;
		}
	}
}
