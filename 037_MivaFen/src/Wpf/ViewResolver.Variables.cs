/*
 * Base for tables that choose a reader by their leading format number and share one
 * ToolboxFactory. UncheckOutline peeks a ushort, then rewinds so the chosen reader sees the table
 * from its first field. It dispatches values 1, 2 and 3 to Database, TreeNodeLoader and
 * TemplateSet. An unknown value or a failed read gives null. Only a non-null result receives the
 * ToolboxFactory, which subtypes reach through DisposeContext to find substitution lookups.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Base table.
	/// </summary>
	internal class ViewResolver : DeviceSet
	{
		/// <summary>
		/// Data format identifier.
		/// </summary>
		protected ushort firstId;

		private ToolboxFactory generatorCount; 

		public ViewResolver()
		{
		}
		
		internal ushort ReduceLine
		{
			get { return firstId;}
			set { firstId = value;}
		}

		internal ToolboxFactory DisposeContext
		{
			get { return generatorCount; }
			set { generatorCount = value; }
		}

		internal static ViewResolver UncheckOutline(Stream source, ToolboxFactory managerInitialized)
		{
			long position = source.Position;
			bool isValid = true;

			ViewResolver result = null;

			ushort formatVersion = OtfTable.BuildTreeNode(source, ref isValid);
			if (isValid)
			{
				// Steps back over the two bytes just read, so each reader's saved start position,
				// which its offsets depend on, is the table's true start.
				source.Seek(-2, SeekOrigin.Current);

				switch (formatVersion)
				{
					case 0x0001:
						result = Database.HideSymbol(source);
						break;
					case 0x0002:
						result = TreeNodeLoader.SearchTextFile(source);
						break;
					case 0x0003:
						result = TemplateSet.DetachConnection(source);
						break;
				}
			}

			if (result != null)
			{
				result.generatorCount = managerInitialized;
			}

			return result;
		}

		internal override ushort[] QuoteToolbar(params ushort[] glyphIds)
		{
			// The base applies nothing and returns null rather than the input.
			return null;
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131863);
		}
	}
}
