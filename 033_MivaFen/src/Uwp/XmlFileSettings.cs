/*
 * Base class for chaining context lookup tables. Its OrderDirectory reads the format field,
 * rewinds, and dispatches to ProjectList, LineType or ConnectionSite for formats 1, 2 and 3. It
 * then sets the DeploymentOptions that LookupAt in those types depends on.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class XmlFileSettings : ConfigToken
	{
		internal ushort GenerateFunction
		{
			get
			{
				return this.uriInstance;
			}
			set
			{
				this.uriInstance = value;
			}
		}

		protected DeploymentOptions DeleteResource
		{
			get
			{
				return this.managerHandle;
			}
			set
			{
				this.managerHandle = value;
			}
		}

		internal static XmlFileSettings OrderDirectory(Stream versionID, DeploymentOptions lastData)
		{
			long position = versionID.Position;
			XmlFileSettings xmlFileSettings = null;
			bool valid = true;
			ushort format = OtfTable.QuoteFile(versionID, ref valid);
			if (valid)
			{
				// Rewinds over the format value so that the chosen parser reads the table from its
				// first field.
				long seekPosition = versionID.Seek(-2L, SeekOrigin.Current);
				ushort formatValue = format;
				if (formatValue == 1)
				{
					xmlFileSettings = ProjectList.BatchBuildMemory(versionID);
				}
				else if (formatValue == 2)
				{
					xmlFileSettings = LineType.BuildContext(versionID);
				}
				else if (formatValue == 3)
				{
					xmlFileSettings = ConnectionSite.CloneSolution(versionID);
				}
			}
			if (xmlFileSettings != null)
			{
				xmlFileSettings.managerHandle = lastData;
				// The format is stored again here, replacing whatever the parser placed in
				// uriInstance.
				xmlFileSettings.uriInstance = format;
			}
			return xmlFileSettings;
		}

		/// <summary>
		/// The base does no substitution and returns null; the subclasses for each format replace
		/// this.
		/// </summary>
		internal override ushort[] Clean(params ushort[] versionID)
		{
			return null;
		}

		public override string ToString()
		{
			return "Chaining context lookup";
		}

		protected ushort uriInstance;

		private DeploymentOptions managerHandle;
	}
}
