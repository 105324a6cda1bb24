namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One mapping range of a CMap (Pane): codes HideRegistry .. RegisterView map to Allocate
	/// onwards; ExtractResource tells how (see Pane.UncheckAssembly).
	/// </summary>
	internal class XmlFileInfo
	{
		internal ushort HideRegistry;
		internal ushort RebuildActivity;
		internal CMapType ExtractResource;
		internal ushort Allocate;

		internal XmlFileInfo()
		{
		}

		internal XmlFileInfo(ushort start, ushort length, CMapType kind, ushort value)
		{
			HideRegistry = start;
			RebuildActivity = length;
			ExtractResource = kind;
			Allocate = value;
		}

		/// <summary>
		/// The last code of the range.
		/// </summary>
		internal int RegisterView
		{
			get { return HideRegistry + RebuildActivity; }
		}

		/// <summary>
		/// Orders ranges by their first code.
		/// </summary>
		internal static int RemoveProject(XmlFileInfo x, XmlFileInfo y)
		{
			return x.HideRegistry.CompareTo(y.HideRegistry);
		}
	}
}
