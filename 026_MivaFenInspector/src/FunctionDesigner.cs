/*
 * Parses a small record of one unsigned 32-bit value followed by one unsigned 16-bit value, after
 * the same overrun check the other record types use.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FunctionDesigner : ViewCollection
	{
		private uint cancelSet;

		private ushort windowLength;

		internal uint TestAssembly
		{
			get
			{
				return cancelSet;
			}
			set
			{
				cancelSet = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort OpenBitmap
		{
			get
			{
				return windowLength;
			}
			set
			{
				windowLength = value;
			}
		}

		internal FunctionDesigner()
		{
			dataLength = PaneManagerContextEditor.SaveLine(1626878);
		}

		/// <summary>
		/// ReplaceTreeNode must run before UpdateAddin, because each takes the next value from
		/// lineAvailable. The overrun check runs only when managerInitialized exceeds
		/// SaveLine(1626870).
		/// </summary>
		internal static FunctionDesigner QuotePackage(Stream lineAvailable, uint managerInitialized)
		{
			long position = lineAvailable.Position;
			FunctionDesigner functionDesigner = new FunctionDesigner();
			if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1626870))
			{
				functionDesigner.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626874);
			}
			functionDesigner.cancelSet = ReplaceTreeNode(lineAvailable, ref functionDesigner.uriToken);
			functionDesigner.windowLength = UpdateAddin(lineAvailable, ref functionDesigner.uriToken);
			return functionDesigner;
		}
	}
}
