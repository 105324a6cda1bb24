/*
 * Linked vertex node holding x and y coordinates, a command code, and a next-node reference.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal class DatabaseStack {
		internal int messageAvailable;

		internal DatabaseStack nameSet;

		internal double fontAvailable;

		internal double rootPath;

		internal DatabaseStack(double x, double y, int command) {
			this.messageAvailable = command;
			this.fontAvailable = x;
			this.rootPath = y;
		}
	}
}
