/*
 * Maps a name to one of six static string tables and returns a fixed-size copy of that table's
 * leading entries.
 */
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using ActiproSoftware.SyntaxEditor;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DevExpress.Skins;


namespace MivaFen.Inspector
{
	internal partial class TeltanexTable
	{
		internal static string[] Join(string name)
		{
			string[] result = new string[PaneScopeAspectDesigner.HideSolution(82677)];
			string[] source = null;


			// name is compared with six looked-up strings in order using string equality. A name
			// that matches none leaves source null, and the method then returns a result whose
			// entries are all null.
			if (name == ImageOptionsAspectDesigner.BuildDomain(40780))
			{
				source = firstContainer;
			}
			else if (name == ImageOptionsAspectDesigner.BuildDomain(40815))
			{
				source = userDataDisposed;
			}
			else if (name == ImageOptionsAspectDesigner.BuildDomain(40850))
			{
				source = currentNode;
			}
			else if (name == ImageOptionsAspectDesigner.BuildDomain(32323))
			{
				source = addressSet;
			}
			else if (name == ImageOptionsAspectDesigner.BuildDomain(32356))
			{
				source = queryHeader;
			}
			else if (name == ImageOptionsAspectDesigner.BuildDomain(40887))
			{
				source = addressMap;
			}
			if (source != null)
			{
				// Entries are copied into a new array, so callers can change the result without
				// altering the shared static tables. The chosen table must hold at least as many
				// entries as the loop's upper bound, or the copy throws IndexOutOfRangeException.
				for (int index = PaneScopeAspectDesigner.HideSolution(82681); index < PaneScopeAspectDesigner.HideSolution(82689); index += PaneScopeAspectDesigner.HideSolution(82685))
				{

					result[index] = source[index];
				}
			}
			return result;
		}
	}
}
