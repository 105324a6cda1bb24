/*
 * Pairs a mask surface with stored integers and forwards pixel-index and mask-row lookups to that
 * surface using those integers. The default constructor leaves the surface null, so Allocate has
 * to run before ViewForm or SearchContext.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{	
	internal class StoreProvider
	{
		internal StoreProvider()
		{
			this.namesList = 0;
			this.nextUri = 0;
			this.nameInstance = 0;
			this.lineHeader = 0;
			this.outputID = null;
		}
		
		internal StoreProvider(IMaskRenderingSurface namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			this.Allocate(namesList, nextUri, nameInstance, lineHeader, outputID);
		}
		
		internal int ViewForm(int namesList, int nextUri)
		{
			// The three stored values follow the pixel coordinates as extra arguments.
			return this.outputID.GetIndexForPixel(namesList, nextUri, this.namesList, this.nextUri, this.nameInstance);
		}
		
		internal byte[] SearchContext(int namesList)
		{
			// Only the second stored value goes along with the row.
			return this.outputID.GetMaskLine(namesList, this.nextUri);
		}
		
		internal void Allocate(IMaskRenderingSurface namesList, int nextUri, int nameInstance, int lineHeader, int outputID)
		{
			this.outputID = namesList;
			this.namesList = nextUri;
			this.nextUri = nameInstance;
			this.nameInstance = lineHeader;
			this.lineHeader = outputID;
		}
		
		private int namesList;
		
		private int nextUri;
		
		private int nameInstance;
		
		private int lineHeader;
		
		internal IMaskRenderingSurface outputID;
	}
}
