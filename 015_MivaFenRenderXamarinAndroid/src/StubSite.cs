/*
 * Keeps a singly linked chain of XmlFileAttribute nodes behind a zero sentinel and reuses those
 * nodes. AddImage moves past current and overwrites the next node if one exists, and
 * RegisterNetwork rewinds to the head.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class StubSite
	{
		private XmlFileAttribute head;
		private XmlFileAttribute current;

		internal StubSite()
		{
			this.PrintQueue();
		}

		internal XmlFileAttribute AddImage(double x, double y, int kind)
		{
			XmlFileAttribute point = this.current.firstCancel;

			if (point == null)
			{
				point = new XmlFileAttribute(x, y, kind);
				this.current.firstCancel = point;
			}

			else
			{
				point.categoryInitialized = x;
				point.activeWindow = y;
				point.timerDisposed = kind;
			}

			this.current = this.current.firstCancel;
			return point;
		}

		internal void RegisterNetwork()
		{
			this.current = this.head;
		}

		internal void PrintQueue()
		{
			// Drops the old chain by starting a fresh sentinel.
			this.head = this.current = new XmlFileAttribute(0, 0, 0);
		}
	}
}
