/*
 * Hands out TemplateLoader nodes from a chain linked through categoryID, starting after a sentinel
 * head. FreeBitmap rewinds to the head so later calls reuse nodes, and UpdateWindow allocates only
 * when nothing follows current.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class EmulatorConverter
	{
		private TemplateLoader head;

		private TemplateLoader current;

		internal EmulatorConverter()
		{
			CheckDatabase();
		}

		internal TemplateLoader UpdateWindow(int x, int y, int width, int height)
		{
			TemplateLoader templateLoader = current.categoryID;
			if (templateLoader == null)
			{
				templateLoader = (current.categoryID = new TemplateLoader(x, y, width, height));
			}
			else
			{
				templateLoader.rootSyncObject = x;
				templateLoader.childReason = y;
				templateLoader.uriLength = width;
				templateLoader.timerList = height;
				templateLoader.colorToken = null;
				// A reused node has its other two links cleared so none from an earlier pass
				// remain.
				templateLoader.logDisposed = null;
			}
			current = current.categoryID;
			return templateLoader;
		}

		internal void FreeBitmap()
		{
			current = head;
		}

		internal void CheckDatabase()
		{
			head = (current = new TemplateLoader(32767, 32767, 0, 0));
		}
	}
}
