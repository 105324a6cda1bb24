/*
 * Reads a lookup whose header is filled by PartitionTree.ListAddin, then reads each subtable. The
 * loop treats previousTimer as subtable offsets relative to the lookup start and pathDisposed as
 * the lookup type. The type picks one of nine subtable readers. ProcessIcon reports whether any
 * subtable accepts the value.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class ServerContext : PartitionTree
	{
		private ContextFactory [] lastPropStore;
		internal ServerContext () {}

		internal ContextFactory [] ExtractDatabase {
			get { return lastPropStore; }
		}

		internal static ServerContext DisconnectSolution (Stream wrapperHeader, int syncObjectCollection, DeploymentOptions urlCount)
		{
			long start = wrapperHeader.Position;
			ServerContext context = new ServerContext ();
			// A positive length is checked against the stream length; zero or a negative length
			// leaves IsValid unchanged.
			if (syncObjectCollection > 0)
				context.IsValid = start + syncObjectCollection <= wrapperHeader.Length;

			// Must run before the loop, since the loop relies on previousTimer and pathDisposed
			// being set.
			PartitionTree.ListAddin (context, wrapperHeader);

			ushort subtableType = 0;
			context.lastPropStore = new ContextFactory [context.previousTimer.Length];
			for (int i = 0; i < context.previousTimer.Length; i++) {
				wrapperHeader.Seek (start + context.previousTimer [i], SeekOrigin.Begin);

				switch (context.pathDisposed) {
				case 1:
					context.lastPropStore [i] = DirectoryHelper.DisconnectSolution (wrapperHeader);
					break;
				case 2:
					context.lastPropStore [i] = PartitionInfo.DisconnectSolution (wrapperHeader);
					break;
				case 3:
					context.lastPropStore [i] = FormSerializer.DisconnectSolution (wrapperHeader);
					break;
				case 4:
					context.lastPropStore [i] = TeltanexEventArgs.DisconnectSolution (wrapperHeader);
					break;
				case 5:
					context.lastPropStore [i] = GroupService.DisconnectSolution (wrapperHeader);
					break;
				case 6:
					context.lastPropStore [i] = ConnectionSite.DisconnectSolution (wrapperHeader);
					break;
				case 7:
					context.lastPropStore [i] = PackageInvoker.DisconnectSolution (wrapperHeader, null);
					break;
				case 8:
					context.lastPropStore [i] = ConnectionToken.DisconnectSolution (wrapperHeader, null);
					break;
				case 9:
					// Type 9 readers report the real subtable type through the out parameter, and
					// subtableType is then used on the line below.
					context.lastPropStore [i] = ConnectionList.DisconnectSolution (wrapperHeader, urlCount, out subtableType);
					break;
				}

				// Type 9 records the real type taken from the reader; every other type records the
				// lookup's own type.
				context.lastPropStore [i].SplitBuilder = context.pathDisposed == 9 ? subtableType : context.pathDisposed;
			}

			return context;
		}

		internal override bool FindAddin () {
			return false;
		}

		internal override bool ProcessIcon (int wrapperHeader) {
			bool found = false;

			// Stops at the first subtable that returns true; an empty subtable array yields false.
			for (int i = 0; i < lastPropStore.Length; i++) {
				found = lastPropStore [i].ProcessIcon (wrapperHeader);
				if (found) break;
			}

			return found;
		}

		public override string ToString () {
			return ActivatorInfo.CheckClient (130881);
		}
	}
}
