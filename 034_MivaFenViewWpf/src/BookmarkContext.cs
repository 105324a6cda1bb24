/*
 * A PackageTree whose ExtractForm override returns a PluginList built for the given path
 * appearance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	internal class BookmarkContext : PackageTree
	{
		#region  Constructors 

		internal BookmarkContext(PartitionStack currentPage, int pageWidth, bool maximum) : base(currentPage, pageWidth, maximum)
		{
		}

		#endregion // Constructors 

		#region  Methods 

		internal override Thumb ExtractForm(PathVisualAppearance page)
		{
            return new PluginList(page);
		}

		#endregion // Methods 
	}
}
