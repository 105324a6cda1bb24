/*
 * Subclass of PackageSite. Both constructors set generatorLength from a value that
 * PaneScopeAspectDesigner.HideSolution returns. CopyAssembly runs the base copy first, then reads
 * activeReason, currentManager and 105 attribute records into previousVariable.
 */
namespace MivaFen.Inspector
{
	public class PageSite : PackageSite
	{
		internal const char generatorCollection = 'ô';
		internal const char containerHandle = 'ü';
		internal const char currentLog = 'û';

		#region Constructor

		public PageSite()
			: base()
		{
			// generatorLength is true only when the value read is nonzero.
			generatorLength = PaneScopeAspectDesigner.HideSolution(1267876) != 0;
		}

		public PageSite(string firstContainer)
			: base(firstContainer)
		{
			generatorLength = PaneScopeAspectDesigner.HideSolution(1267880) != 0;
		}

		#endregion

		#region Copy Methods

		protected override void CopyAssembly()
		{
			base.CopyAssembly();

			activeReason = (char)PaneScopeAspectDesigner.HideSolution(1265456);
			currentManager = ImageOptionsAspectDesigner.BuildDomain(53295);

			// each pane attribute is stored as a record of 23 units:
			// key, type, border, layout length, layout bytes
			for (int i = 0; i < 105; i++)
			{
				// Records sit 23 units apart, so record 2 starts at 1265460 + 46 = 1265506; fields
				// are read at offsets 0, 4, 8, 12 and 16 from that start.
				int entry = 1265460 + i * 23;

				char key = (char)PaneScopeAspectDesigner.HideSolution(entry);
				char type = (char)PaneScopeAspectDesigner.HideSolution(entry + 4);
				int border = PaneScopeAspectDesigner.HideSolution(entry + 8);
				// The length read at entry + 12 sizes the buffer that SplitBookmark fills from
				// entry + 16.
				byte[] layout = new byte[PaneScopeAspectDesigner.HideSolution(entry + 12)];
				PaneScopeAspectDesigner.SplitBookmark(layout, entry + 16);

				previousVariable[key] = new ComponentAttribute(type, border, layout);
			}
		}

		protected override string DeleteResource(string firstContainer)
		{
			// The input comes back unchanged.
			return firstContainer;
		}

		#endregion
	}
}
