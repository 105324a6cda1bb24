/*
 * Chooses the reader for a lookup subtable from its leading format value. UncheckOutline peeks
 * that value, then rewinds two bytes so the chosen reader sees the subtable from its first field.
 * Format 1 goes to MenuItemScope.HideSymbol and format 2 to TreeNodeOptions.SearchTextFile.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Lookup subtable
    /// </summary>
    class AssemblyContext : DeviceSet
	{
		#region Past
		protected ushort _EarlyID;
		protected short _CheckWindow;
		protected short _BuildContainer;
		protected StubEditor _CheckSet;
		#endregion


		#region Constructors & Initializer
		public AssemblyContext()
		{ }
		#endregion


		#region Lookup Table Properties

		/// <summary>
		/// Major version of lookup table.
		/// </summary>
		internal ushort ReduceLine
		{
			get
			{
				return _EarlyID;
			}
			set
			{
				this._EarlyID = value;
			}
		}

		#endregion

		#region Public Methods

		internal static AssemblyContext UncheckOutline(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;
			AssemblyContext ObjectSet = null;
			bool isSuccessed = true;
			ushort lookupID = OtfTable.BuildTreeNode(BuildParameter, ref isSuccessed);
			if (isSuccessed)
			{
				var tmpDeployPane = BuildParameter.Seek(-2, System.IO.SeekOrigin.Current);

				// Any other format, or a failed read, returns null, so callers must check the
				// result.
				switch (lookupID)
				{
					case 1:
						ObjectSet = MenuItemScope.HideSymbol(BuildParameter);
						break;

					case 2:
						ObjectSet = TreeNodeOptions.SearchTextFile(BuildParameter);
						break;
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Both queries forward to the coverage table in _CheckSet, which the concrete reader
		/// fills. TestClient returns the glyph's coverage index, or -1 when the glyph is not
		/// covered.
		/// </summary>
		internal override bool CloneTextFile(int client)
		{
			return this._CheckSet.CloneTextFile(client);
		}

		internal int TestClient(int client)
		{
			return this._CheckSet.RegisterSolution(client);
		}
		#endregion
	}
}
