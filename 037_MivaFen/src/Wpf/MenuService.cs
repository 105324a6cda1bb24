/*
 * Base for class definition tables. UncheckOutline reads the format value and, unlike the lookup
 * readers, does not rewind, so CommandSettings and AssemblyEditor begin reading at the field after
 * the format. Formats other than 1 and 2 return null.
 */
using System;

using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class which encapsulates a class definition table.
    /// </summary>
    class MenuService : OtfTable
	{
		#region Past
		protected ushort _EarlyID;
		#endregion


		#region Constructors & Initializer
		public MenuService()
		{
			
		}
		#endregion


		#region Lookup Subtable Single Substitution Properties

		/// <summary>
		/// Format of the class definition table.
		/// </summary>
		internal ushort ReduceLine
		{
			get
			{
				return _EarlyID;
			}
			set
			{
				_EarlyID = value;
			}
		}

		#endregion

		#region Public Methods

		internal static MenuService UncheckOutline(System.IO.Stream BuildParameter)
		{
			bool isSuccessed = true;
			MenuService ObjectSet = null;

			ushort tmpGUID = OtfTable.BuildTreeNode(BuildParameter, ref isSuccessed);
			switch (tmpGUID)
			{
				case 1:
					ObjectSet = CommandSettings.HideSymbol(BuildParameter);
					break;

				case 2:
					ObjectSet = AssemblyEditor.SearchTextFile(BuildParameter);
					break;

				default:
					isSuccessed = false;
					break;
			}

			return ObjectSet;
		}

		/// <summary>
		/// Default when no format-specific mapping exists: every glyph gets -1. The two subclasses
		/// override this with their own lookup.
		/// </summary>
		internal virtual int CloneActivator(int client)
		{
			return -1;
		}

		#endregion

	}
}
