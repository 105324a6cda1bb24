using MivaFen.Graphics;

namespace MivaFen.Wpf
{
		/// <summary>
		/// Holds a type number, an attached AddinAttribute and a flag; the class itself applies no
		/// rules to these values.
		/// </summary>
		class ViewDesigner
	{
		/// <summary>
		/// Gets or sets a TypeID
		/// </summary>
		internal int TypeID { get; set; }
		
		/// <summary>
		/// Gets or sets a SignAddin
		/// </summary>
		internal AddinAttribute SignAddin { get; set; }
		
		internal bool Imports { get; set; }
	}
}
