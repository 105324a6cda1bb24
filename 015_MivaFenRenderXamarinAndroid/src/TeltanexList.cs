/*
 * Drives rasterization: while the rasterizer fills the scanline, each line goes to the renderer.
 * It is passed either directly or after a generator fills firstWindow with colors span by span.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal class TeltanexList {
		internal int[] firstWindow;
		internal TeltanexList(int[] colors) {
			firstWindow = colors;
		}

		internal void OpenDisk(ActionProvider rasterizer,ProjectDictionary scanline,IconInvoker renderer,bool option,double scale) {
			// Nothing is drawn when UncheckWindow returns false. The scanline is first initialized
			// from rasterizer.rootColor.
			if(rasterizer.UncheckWindow()) {
				scanline.InsertDatabase(rasterizer.rootColor.queryInitialized,rasterizer.rootColor.childWrapper,null);
				while(rasterizer.SplitResource(scanline,option,scale)) {
					renderer.GenerateResource(scanline);
				}
			}
		}

		internal void SplitDirectory(ActionProvider rasterizer,ProjectDictionary scanline,IconInvoker renderer,TreeNodeDictionary generator) {
			if(rasterizer.UncheckWindow()) {
				scanline.InsertDatabase(rasterizer.rootColor.queryInitialized,rasterizer.rootColor.childWrapper,null);
				generator.FreeMemory();
				while(rasterizer.SplitResource(scanline,false,1)) {
					FreeConfig(scanline,renderer,generator);
				}
			}
		}

		internal void FreeConfig(ProjectDictionary scanline,IconInvoker renderer,TreeNodeDictionary generator) {
			int y = scanline.ResolveDirectory;
			for(int spanCount = scanline.DisconnectNode(),i = 1;i <= spanCount;i++) {
				// The generator overwrites the shared color array from index 0 for each span
				// before the renderer reads it, so the array must hold the longest span.
				generator.ReplaceResource(firstWindow,0,scanline.previousUrl[i].firstWindow,y,scanline.previousUrl[i].currentSession);
				renderer.TogglePane(scanline.previousUrl[i].firstWindow,y,scanline.previousUrl[i].currentSession,firstWindow,0,scanline.managerHeader,scanline.previousUrl[i].valuesMap);
			}
		}
	}
}
