/*
 * Bundles a QueueFactory with flags, a double array, bounding boxes and an int array, all exposed
 * as get/set properties. DetachProcess builds an instance by asking QueueFactory.CleanProcess for
 * the QueueFactory and records one flag. Any exception from that call is caught, which leaves
 * InsertActivator null, and PartitionStream.ExitDatabase then returns codes unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryList
	{
		private QueueFactory nextData;

		private bool pathCache;

		private bool managerAvailable;

		private bool namesAvailable;

		private double[] messageToken;

		private bool parentFilter;

		private MivaFen.Rendering.Core.BoundingBox[] nextMessage;

		private int[] lastTimer;

		internal QueueFactory InsertActivator
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		internal bool SelectNode
		{
			get
			{
				return pathCache;
			}
			set
			{
				pathCache = value;
			}
		}

		internal bool ProcessBitmap
		{
			get
			{
				return managerAvailable;
			}
			set
			{
				managerAvailable = value;
			}
		}

		internal bool BuildDirectory
		{
			get
			{
				return namesAvailable;
			}
			set
			{
				namesAvailable = value;
			}
		}

		internal double[] JoinDatabase
		{
			get
			{
				return messageToken;
			}
			set
			{
				messageToken = value;
			}
		}

		internal bool ListServer
		{
			get
			{
				return parentFilter;
			}
			set
			{
				parentFilter = value;
			}
		}

		internal MivaFen.Rendering.Core.BoundingBox[] ExtractAddin
		{
			get
			{
				return nextMessage;
			}
			set
			{
				nextMessage = value;
			}
		}

		internal int[] FreeProcess
		{
			get
			{
				return lastTimer;
			}
			set
			{
				lastTimer = value;
			}
		}

		internal double[] DetachTeltanex(int nextData, MivaFen.Graphics.PdfMatrix pathCache, double[] managerAvailable)
		{
			// The stored array is cloned before transforming, so the stored points are not
			// changed; the clone replaces the incoming array and is returned.
			managerAvailable = (double[])messageToken.Clone();
			pathCache.TransformPoints(managerAvailable);
			return managerAvailable;
		}

		internal static RegistryList DetachProcess(System.IO.Stream nextData, string pathCache, string managerAvailable, int namesAvailable, bool messageToken, bool parentFilter, bool nextMessage)
		{
			RegistryList registryList = new RegistryList();
			try
			{
				registryList.InsertActivator = QueueFactory.CleanProcess(nextData, pathCache, managerAvailable, namesAvailable, parentFilter, nextMessage);
			}
			catch
			{
			}
			// ListServer is set from messageToken even when CleanProcess threw.
			registryList.ListServer = messageToken;
			return registryList;
		}
	}
}
