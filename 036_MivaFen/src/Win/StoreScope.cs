/*
 * Parses an XML document from a file or stream through ComponentOptions and keeps its item list,
 * node list and name, which are then read through read-only properties. A separate content string
 * can be set and read. ReduceGroup builds an empty Emulator, parses into it and disposes the
 * stream in finally, so parse errors still release it.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Handlers;

namespace MivaFen.Win
{
	internal sealed class AspectManager : List<ContextDesigner>
	{
		#region Internal constructors

		internal AspectManager(Emulator owner)
		{
		}

		#endregion
	}

	internal class Emulator
	{
		#region Internal constructors

		internal Emulator()
		{
			content = "";
		}

		internal Emulator(Stream stream)
		{
			content = "";

			DisconnectFile(stream);
		}

		#endregion

		#region Internal properties

		internal string DisconnectMemory
		{
			get { return content; }

			set { content = value; }
		}

		internal string GenerateToolbar
		{
			get { return name; }
		}

		internal AspectManager FindTemplate
		{
			get { return items; }
		}

		internal List<XmlNode> SelectDisk
		{
			get { return nodes; }
		}

		#endregion

		#region Internal static methods

		/// <summary>
		/// The file is opened read-only with shared read access, and ReduceGroup disposes the
		/// stream.
		/// </summary>
		internal static Emulator FindComponent(string fileName)
		{
			Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

			return ReduceGroup(fileName, stream);
		}

		/// <summary>
		/// Passing "" rather than null still disposes the caller's stream after parsing.
		/// </summary>
		internal static Emulator ReduceGroup(Stream stream)
		{
			return ReduceGroup("", stream);
		}

		internal static Emulator ReduceGroup(string fileName, Stream stream)
		{
			Emulator model = new Emulator();

			try
			{
				model.DisconnectFile(stream);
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

			return model;
		}

		public void BatchBuildDatabase()
		{
			OpenRegistry(true);
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// The flag is set once content is non-empty and is never cleared here.
		/// </summary>
		protected void OpenRegistry(bool value)
		{
			if (!hasContent)
			{
				if (content != "")
				{
					hasContent = true;
				}
			}
		}

		protected void DisconnectFile(Stream stream)
		{
			XmlDocument document = new XmlDocument();

			document.Load(stream);

			ComponentOptions source = new ComponentOptions(document);

			// FindTemplate runs before SelectSolution, DisconnectMemory and GenerateToolbar are
			// read.
			source.FindTemplate();

			items = source.SelectSolution;

			nodes = source.DisconnectMemory;

			name = source.GenerateToolbar;
		}

		#endregion

		#region Fields

		private string content;
		/// <summary>
		/// The flag starts true, so OpenRegistry changes it only after something else has cleared
		/// it.
		/// </summary>
		private bool hasContent = true;
		private string name;
		private AspectManager items;
		private List<XmlNode> nodes;

		#endregion
	}
}
