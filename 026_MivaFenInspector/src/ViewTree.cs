/*
 * Holds static DriveLoader and BookmarkConverter values. Each is built as a DeploymentTree or a
 * BookmarkConverter from the result of IconConverterContextEditor.NavigateXmlFile called with a
 * numeric argument. The fields are initialized in declaration order the first time the class is
 * used, so an exception from any of those calls surfaces as a TypeInitializationException.
 */
namespace MivaFen.Inspector
{
	public class ViewTree
	{
		public ViewTree() {
		}
		public static DriveLoader lineAvailable = new DeploymentTree(IconConverterContextEditor.NavigateXmlFile(497191));
         
		internal static DriveLoader managerInitialized = new DeploymentTree(IconConverterContextEditor.NavigateXmlFile(497226));
         
		internal static DriveLoader activeMessage = new DeploymentTree(IconConverterContextEditor.NavigateXmlFile(497277));
         
		internal static DriveLoader lastPropStore = new BookmarkConverter(IconConverterContextEditor.NavigateXmlFile(497302));
         
		internal static DriveLoader childVariable = new BookmarkConverter(IconConverterContextEditor.NavigateXmlFile(497347));
         
		internal static DriveLoader messageCollection = new DeploymentTree(IconConverterContextEditor.NavigateXmlFile(497382));
         
		internal static DriveLoader activeManager = new DeploymentTree(IconConverterContextEditor.NavigateXmlFile(497417));
         
		/// <summary>
		/// These two fields are declared as BookmarkConverter rather than DriveLoader, so their
		/// members can be reached without a cast.
		/// </summary>
		internal static BookmarkConverter addressAvailable = new BookmarkConverter(IconConverterContextEditor.NavigateXmlFile(497450));
         
		internal static BookmarkConverter lockMap = new BookmarkConverter(IconConverterContextEditor.NavigateXmlFile(497505));
	}
}
