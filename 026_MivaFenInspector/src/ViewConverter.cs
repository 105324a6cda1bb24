/*
 * Declares a class holding one shared string array and an empty constructor.
 */
namespace MivaFen.Inspector
{
	using DevExpress.XtraEditors;
	using System.Windows.Forms;
	
	internal partial class ViewConverter
	{
		/// <summary>
		/// Readonly static, so only an initializer or static constructor can assign it.
		/// </summary>
		internal static readonly string[] lineAvailable;
		
		public ViewConverter()
		{
		}
	}
}
