/*
 * Reads a substitution table whose layout depends on a leading format number. It then hands the
 * stream to the reader for format 1, 2 or 3. The result is linked to the NodeManager that owns it,
 * and subclasses reach that manager's transformations through SelectImage.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents the GSUB LanguageRoute table.
	/// </summary>
	internal class XmlFileFactory : MemoryLayout
	{
		/// <summary>
		/// Set by the subclass readers from the first value of the table.
		/// </summary>
		protected ushort nextPropStore;

		private NodeManager managerDisposed;

		/// <summary>
		/// Creates a new instance of the XmlFileFactory class.
		/// </summary>
		public XmlFileFactory()
		{
		}

		internal ushort PublishPane { get { return nextPropStore; } set { nextPropStore = value; } }

		internal NodeManager SelectImage { get { return managerDisposed; } set { managerDisposed = value; } }

		/// <summary>
		/// Reads an instance of the XmlFileFactory class from the specified data stream.
		/// </summary>
		/// <param name="firstContainer">The data stream to read the XmlFileFactory from.</param>
		/// <param name="activeAddress">The NodeManager instance that owns the table.</param>
		/// <returns>An initialized instance of the XmlFileFactory class.</returns>
		internal static XmlFileFactory DisconnectTeltanex(Stream firstContainer, NodeManager activeAddress)
		{
			long startOffset = firstContainer.Position;
			bool inKeyword = false;
			XmlFileFactory table = null;
			// Only a read that sets inKeyword leads on to parsing. Otherwise null is returned.
			UInt16 format = GroupScope.FindDialog(firstContainer, ref inKeyword);
			if (inKeyword)
			{
				// The stream is rewound because each subclass reader reads the format value again
				// from the table start.
				long originalPosition = firstContainer.Seek(startOffset, SeekOrigin.Begin);
				switch (format)
				{
					case 1:
						table = TemplateCollection.SplitProject(firstContainer);
						break;
					case 2:
						table = ViewTable.CloseConfig(firstContainer);
						break;
					case 3:
						table = PageSerializer.DeleteDialog(firstContainer);
						break;
				}
			}
			// Formats other than 1, 2 and 3 produce no table, so nothing is linked to the manager.
			if (table != null)
			{
				table.managerDisposed = activeAddress;
			}
			return table;
		}

		/// <summary>
		/// The base class performs no substitution and returns null. Subclasses such as
		/// ResourceAttribute override this method.
		/// </summary>
		internal override UInt16[] CloneDeployment(params UInt16[] firstContainer)
		{
			return null;
		}

		public override string ToString()
		{
			return ImageOptionsAspectDesigner.BuildDomain(179710);
		}
	}
}
