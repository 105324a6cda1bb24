using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents the 'cmap' segment-mapping to delta-values specific subtables.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DeviceSite : GroupScope
	{
		private ushort[] parentOutput;
		private ushort[] generatorToken;

		/// <summary>
		/// Creates a new instance of the DeviceSite class.
		/// </summary>
		internal DeviceSite()
		{
			this.currentVersion = PaneScopeAspectDesigner.HideSolution(1626293);
		}

		/// <summary>
		/// Gets the end character code of a segment mapping to a GlyphDomainDispose index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort[] BuildPackage { get { return parentOutput; } set { parentOutput = value; } }
		/// <summary>
		/// Gets the end character code of a segment mapping to a GlyphDomainDispose index.
		/// </summary>
		internal ushort[] DeployDrive { get { return generatorToken; } set { generatorToken = value; } }

		/// <summary>
		/// Reads an instance of the DeviceSite class from the specified data stream.
		/// </summary>
		/// <param name="firstContainer">The data stream to read the DeviceSite from.</param>
		/// <param name="activeAddress">The length of data reserved for the DeviceSite table.</param>
		/// <param name="userDataDisposed">The number of entries to read.</param>
		/// <returns>An instance of the DeviceSite class.</returns>
		internal static DeviceSite DisconnectTeltanex(Stream firstContainer, uint activeAddress, int userDataDisposed, int currentNode)
		{
			long offset = firstContainer.Position;
			DeviceSite subTable = new DeviceSite();
#if TRACE
			if (activeAddress > 14)
			{
				subTable.SelectConnection = (offset + activeAddress > firstContainer.Length);
			}
#endif
			subTable.parentOutput = new ushort[userDataDisposed];
			subTable.generatorToken = new ushort[userDataDisposed];
			for (var i = 0; i < userDataDisposed; i += 1)
			{
				subTable.generatorToken[i] = GroupScope.FindDialog(firstContainer, ref subTable.lastFont);
				subTable.parentOutput[i] = (ushort)(((subTable.generatorToken[i] * 2) / currentNode) + 6);
				short idDelta = GroupScope.ViewSelection(firstContainer, ref subTable.lastFont);
			}

			return subTable;
		}
	}
}
