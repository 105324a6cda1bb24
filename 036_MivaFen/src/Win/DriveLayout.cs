/*
 * Describes a run of entries by its first and last record ids into a shared DeploymentSet array.
 * It also holds further integer values, two QueueProvider values and a link to another
 * DriveLayout, so runs can be chained. The class only stores values and reads nothing from a
 * stream.
 */
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DriveLayout
	{

		private DriveLayout nextWrapper;
		private DeploymentSet[] lockList;

		private int optionsHandle;
		private int wrapperDisposed;
		private int currentAddress;
		private int keywordsCache;
		private int filterHeader;
		private int previousGenerator;
		private QueueProvider filterToken;
		private QueueProvider wrapperID;
		private DeploymentSet[] cancelID;


		/// <summary>
		/// Parameters do not map to fields by name. The first is exposed as ReduceTemplate, the
		/// fifth as UpdateClient, and the sixth goes to the currentAddress field. ExtractOptions
		/// starts at 0, both QueueProvider values start at QueueProvider.lockList, and ListDisk and
		/// ExitIcon start at null.
		/// </summary>
		internal DriveLayout(int nextWrapper, DeploymentSet[] lockList, int optionsHandle, int wrapperDisposed, int currentAddress, int keywordsCache)
		{
			this.keywordsCache = nextWrapper;
			this.lockList = lockList;
			this.optionsHandle = optionsHandle;
			this.wrapperDisposed = wrapperDisposed;
			previousGenerator = currentAddress;
			this.currentAddress = keywordsCache;
			filterHeader = 0;
			filterToken = QueueProvider.lockList;
			wrapperID = QueueProvider.lockList;
			cancelID = null;
			this.nextWrapper = null;
		}


		internal DriveLayout ExitIcon { get { return nextWrapper; } set { nextWrapper = value; } }
		/// <summary>
		/// Swapping the array changes what ConnectStore and UncheckImage return. Both ids must be
		/// valid indexes into it. HideRegistry counts them inclusively, so ids 3 to 7 give 5.
		/// </summary>
		internal DeploymentSet[] ResolveConfig { get { return lockList; } set { lockList = value; } }

		/// <summary>
		/// First entry record ID
		/// </summary>
		internal int RegisterStream { get { return optionsHandle; } }

		/// <summary>
		/// First entry
		/// </summary>
		internal DeploymentSet ConnectStore { get { return lockList == null ? null : lockList[RegisterStream]; } }

		/// <summary>
		/// Last entry record ID
		/// </summary>
		internal int DisableTextFile { get { return wrapperDisposed; } }

		/// <summary>
		/// Last Entry
		/// </summary>
		internal DeploymentSet UncheckImage { get { return lockList == null ? null : lockList[DisableTextFile]; } }

		/// <summary>
		/// How many records in the list 
		/// </summary>
		internal int HideRegistry { get { return (DisableTextFile - RegisterStream + 1); } }

		internal int ReduceTemplate { get { return keywordsCache; } set { keywordsCache = value; } }
		internal int ExtractOptions { get { return filterHeader; } set { filterHeader = value; } }
		internal int UpdateClient { get { return previousGenerator; } set { previousGenerator = value; } }

		internal QueueProvider HideConnection { get { return filterToken; } set { filterToken = value; } }
		internal QueueProvider HideBuilder { get { return wrapperID; } set { wrapperID = value; } }

		internal DeploymentSet[] ListDisk { get { return cancelID; } set { cancelID = value; } }


	}
}
