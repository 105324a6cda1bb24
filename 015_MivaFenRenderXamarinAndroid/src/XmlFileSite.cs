/*
 * Pool of cells chained through propStoreHeader behind a sentinel head. SplitDirectory reuses the
 * next cell in the chain, resetting its values and both links, or appends a new one. FreeConfig
 * rewinds so cells are reused, while QuoteDockingPane drops the whole chain.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal class XmlFileSite {
		private TemplateOptions head;
		private TemplateOptions current;
		internal XmlFileSite() {
			QuoteDockingPane();
		}

		internal TemplateOptions SplitDirectory(int x, int y, int cover, int area) {
			TemplateOptions cell = current.propStoreHeader;
			if(cell == null) {
				cell = new TemplateOptions(x,y,cover,area);
				current.propStoreHeader = cell;
			}
			else {
				cell.firstWindow = x;
				cell.currentSession = y;
				cell.valuesMap = cover;
				cell.valuesToken = area;
				cell.queryInitialized = null;
				cell.childWrapper = null;
			}
			current = current.propStoreHeader;
			return cell;
		}

		internal void FreeConfig() {
			current = head;
		}

		internal void QuoteDockingPane() {
			head = current = new TemplateOptions(32767,32767,0,0);
		}
	}
}
