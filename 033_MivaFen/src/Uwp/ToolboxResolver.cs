/*
 * Base class for context lookup tables. Its OrderDirectory reads the format field, hands the
 * stream to StoreDesigner, SymbolTable or NodeDesigner for formats 1, 2 and 3, and then attaches
 * the supplied DeploymentOptions to the result.
 */
using System.IO;
namespace MivaFen.Uwp
{
	internal class ToolboxResolver : ConfigToken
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

		internal DeploymentOptions DeleteResource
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

		internal static ToolboxResolver OrderDirectory(Stream versionID, DeploymentOptions lastData)
		{
			long position = versionID.Position;
			bool valid = true;
			ToolboxResolver toolboxResolver = null;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.QuoteFile(versionID, ref valid);
			if (valid)
			{
				// Steps back over the format value so that the chosen parser starts at the table
				// start.
				long seekPosition = versionID.Seek(-2L, SeekOrigin.Current);
				switch (format)
				{
				case 1:
					toolboxResolver = StoreDesigner.BatchBuildMemory(versionID);
					break;
				case 2:
					toolboxResolver = SymbolTable.BuildContext(versionID);
					break;
				case 3:
					toolboxResolver = NodeDesigner.CloneSolution(versionID);
					break;
				}
			}
			// For an unknown format or a failed read, the method returns null and attaches no
			// options.
			if (toolboxResolver != null)
			{
				toolboxResolver.managerHandle = lastData;
			}
			return toolboxResolver;
		}

		/// <summary>
		/// The base returns null; each format type overrides this with the actual matching.
		/// </summary>
		internal override ushort[] Clean(params ushort[] versionID)
		{
			return null;
		}

		public override string ToString()
		{
			return "Context lookup";
		}

		protected ushort uriInstance;

		private DeploymentOptions managerHandle;
	}
}
