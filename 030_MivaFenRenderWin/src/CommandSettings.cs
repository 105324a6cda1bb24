/*
 * Builds and holds settings read by other rendering code. DeployClient makes an instance, asks
 * StubResolver.ShowEmulator to build a resolver from the stream and the other arguments, stores it
 * in HideEmulator, and then sets EnableAspect from its own flag. DisableIcon maps a copy of the
 * JoinPath coordinates through a PdfMatrix. The remaining properties are plain get/set storage.
 * StoreEditor.UpdateDisk reads HideEmulator through its ExitDirectory property.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{

	internal class CommandSettings
	{
		private StubResolver userDataCount;
		private bool previousUserData;
		private bool propStoreID;
		private bool optionsPosition;
		private double[] firstHandler;
		private bool activeColor;
		private BoundingBox[] userDataInitialized;
		private int[] nextData;

		internal StubResolver HideEmulator
		{
			get
			{
				return this.userDataCount;
			}
			set
			{
				this.userDataCount = value;
			}
		}

		internal bool FormatPath
		{
			get
			{
				return this.previousUserData;
			}
			set
			{
				this.previousUserData = value;
			}
		}

		internal bool QuoteFunction
		{
			get
			{
				return this.propStoreID;
			}
			set
			{
				this.propStoreID = value;
			}
		}

		internal bool SortPath
		{
			get
			{
				return this.optionsPosition;
			}
			set
			{
				this.optionsPosition = value;
			}
		}

		internal double[] JoinPath
		{
			get
			{
				return this.firstHandler;
			}
			set
			{
				this.firstHandler = value;
			}
		}

		internal bool EnableAspect
		{
			get
			{
				return this.activeColor;
			}
			set
			{
				this.activeColor = value;
			}
		}

		internal BoundingBox[] DisableDialog
		{
			get
			{
				return this.userDataInitialized;
			}
			set
			{
				this.userDataInitialized = value;
			}
		}

		internal int[] DeleteSolution
		{
			get
			{
				return this.nextData;
			}
			set
			{
				this.nextData = value;
			}
		}

		/// <summary>
		/// Returns a transformed copy of JoinPath. Cloning first keeps TransformPoints from
		/// changing the stored coordinates in place, so repeated calls with different matrices all
		/// start from the same points.
		/// </summary>
		internal double[] DisableIcon(int userDataCount, PdfMatrix previousUserData, double[] propStoreID)
		{
			propStoreID = (double[])this.firstHandler.Clone();
			previousUserData.TransformPoints(propStoreID);
			return propStoreID;
		}

		internal static CommandSettings DeployClient(Stream userDataCount, string previousUserData,
			string propStoreID, int optionsPosition, bool firstHandler, bool activeColor, bool userDataInitialized)
		{
			CommandSettings settings = new CommandSettings();
			// If ShowEmulator throws, the exception is swallowed and HideEmulator stays null. The
			// settings are still returned with EnableAspect set, and StoreEditor.UpdateDisk then
			// passes codes through unmapped.
			try
			{
				settings.HideEmulator = StubResolver.ShowEmulator(userDataCount, previousUserData,
						propStoreID, optionsPosition, activeColor, userDataInitialized);
			}
			catch
			{
			}
			settings.EnableAspect = firstHandler;
			return settings;
		}
	}
}
