/*
 * Turns the current X and Y scale from syncObjectSet into 8.8 fixed-point step and inverse-step
 * values. The product of the two scales is limited to lastAddress (200) and each axis is clamped
 * between 1 and 200. The constructor keeps the DialogInfo weight table for subclasses.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class FileLayout : MenuItemTree
	{
		internal FileLayout(PdfVisualImage propStoreAvailable, ComponentService handlerEnabled, DialogInfo logDisposed, byte colorHandle)
			: base(propStoreAvailable, handlerEnabled, colorHandle)
		{
			rootWrapper = 1;
			this.firstSession = this.firstNode = 1;

			this.lastAddress = 200;

			this.handlerCache = logDisposed;
		}

		internal override void ResolveDrive()
		{
			double osx = syncObjectSet.ShowTextFile.XScale;
			double osy = syncObjectSet.ShowTextFile.YScale;

			if (osx * osy > lastAddress)
			{
				// The reduction makes the product exactly 200 because osy is computed from the
				// already reduced osx. Example: 20 by 20 gives osx 10, then osy 200/10 = 20.
				osx = osx * lastAddress / (osx * osy);
				osy = osy * lastAddress / (osx * osy);
			}

			if (osx < 1)
				osx = 1;
			if (osy < 1)
				osy = 1;

			if (osx > lastAddress)
				osx = lastAddress;
			if (osy > lastAddress)
				osy = lastAddress;

			osx *= firstSession;
			osy *= firstNode;

			if (osx < 1)
				osx = 1;
			if (osy < 1)
				osy = 1;

			// Example: osx 10 gives 2560 and round(25.6) = 26, while osy 1 gives 256 for both its
			// values.
			timerInitialized = (int)(osx * 256 + 0.5);
			addressInstance = (int)((1.0 / osx) * 256 + 0.5);
			lastReason = (int)(osy * 256 + 0.5);
			rootQuery = (int)((1.0 / osy) * 256 + 0.5);
		}

		protected DialogInfo handlerCache;
		protected int timerInitialized;
		protected int lastReason;
		protected int addressInstance;
		protected int rootQuery;
		double lastAddress, firstSession, firstNode;
	}
}
