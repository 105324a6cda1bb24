/*
 * Base for the pixel writers: each virtual does nothing, ExtractMemory returns null and
 * JoinBuilder returns its input, so subclasses override only what they need.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class FunctionManager{
		/// <summary>
		/// Not set here; subclasses call through it, so it must be assigned before their methods
		/// run.
		/// </summary>
		internal TextFileFactory managerCache;
		public	 FunctionManager() {
		}

		internal virtual void LoadRegistry(ViewOptions dataSet) {
		}
		internal virtual void AddOutline(int dataSet, int keywordsList, int lineList, int[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed) {
		}
		internal virtual void ReduceMemory(PdfRenderingSurface dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, int outputDisposed, IMaskRenderingSurface rootSyncObject, int captionInitialized){			
		}
		internal virtual IMaskRenderingSurface ExtractMemory() {
			return null;
		}
		internal virtual int JoinBuilder(int dataSet) {			
			return dataSet;
		}
    }
}
