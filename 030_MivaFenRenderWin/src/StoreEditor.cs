/*
 * Maps integer codes to rows of parameters held in flat, sorted range tables, and translates codes
 * through optional device and lookup tables. ChangeStub does the range search that both CloseNode
 * and ReplaceDrive use. The length of the default row it is given fixes the row width of the table
 * being searched. UpdateDisk chains RemoveActivator, the resolver in ExitDirectory and the
 * RegisterMenu array to turn one code into another.
 */
using System;

namespace MivaFen.Render.Win
{

	internal class StoreEditor
	{
		private int userDataCount;

		private double previousUserData;

		private double propStoreID;

		private double optionsPosition;

		private double firstHandler;

		private double activeColor;

		private double userDataInitialized;

		private CommandSettings nextData;

		private bool reasonHandle;

		private bool parentMessage;

		private DeviceInfo windowPosition;

		private DeviceInfo currentCaption;

		private DeviceInfo lastVersion;

		private ushort[] variableHandle;

		private ushort[] uriCollection;

		private int[] keywordsInitialized;

		private int[] firstContainer;

		private int[] categoryInitialized;

		private int[] captionHandle;

		internal StoreEditor()
		{
			// These default rows fix each table's row width: three ints for SelectDomain and five
			// for InsertStream. Like table rows, each starts with an inclusive low and high bound,
			// here 0 and 65535.
			this.keywordsInitialized = new int[] { 0, 65535, 1000 };
			this.categoryInitialized = new int[] { 0, 65535, -1000, 500, 880 };
			this.uriCollection = new ushort[0];
			this.parentMessage = true;
		}

		internal int EnableLine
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

		internal double CheckBookmark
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

		internal double RemoveDeployment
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

		internal double LoadComponent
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

		internal double LoadAssembly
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

		internal double JoinDevice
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

		internal double BatchBuildForm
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

		internal CommandSettings ExitDirectory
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

		internal bool ConnectCondition
		{
			get
			{
				return this.reasonHandle;
			}
			set
			{
				this.reasonHandle = value;
			}
		}

		internal bool DeployEditor
		{
			get
			{
				return this.parentMessage;
			}
			set
			{
				this.parentMessage = value;
			}
		}

		internal DeviceInfo GenerateNetwork
		{
			get
			{
				return this.windowPosition;
			}
			set
			{
				this.windowPosition = value;
			}
		}

		internal DeviceInfo QuoteBookmark
		{
			get
			{
				return this.currentCaption;
			}
			set
			{
				this.currentCaption = value;
			}
		}

		internal DeviceInfo RemoveActivator
		{
			get
			{
				return this.lastVersion;
			}
			set
			{
				this.lastVersion = value;
			}
		}

		internal ushort[] RegisterMenu
		{
			get
			{
				return this.variableHandle;
			}
			set
			{
				this.variableHandle = value;
			}
		}

		internal ushort[] Build
		{
			get
			{
				return this.uriCollection;
			}
			set
			{
				this.uriCollection = value;
			}
		}

		internal int[] PublishAssistant
		{
			get
			{
				return this.keywordsInitialized;
			}
			set
			{
				this.keywordsInitialized = value;
			}
		}

		internal int[] SelectDomain
		{
			get
			{
				return this.firstContainer;
			}
			set
			{
				this.firstContainer = value;
			}
		}

		internal int[] SortClient
		{
			get
			{
				return this.categoryInitialized;
			}
			set
			{
				this.categoryInitialized = value;
			}
		}

		internal int[] InsertStream
		{
			get
			{
				return this.captionHandle;
			}
			set
			{
				this.captionHandle = value;
			}
		}

		/// <summary>
		/// Returns true when the code lies inside a SelectDomain row. On a miss, the
		/// PublishAssistant defaults are written instead. The target needs at least three entries.
		/// </summary>
		internal bool CloseNode(int userDataCount, double[] previousUserData)
		{
			return this.ChangeStub(userDataCount, previousUserData, this.firstContainer, this.keywordsInitialized);
		}

		/// <summary>
		/// The target needs at least five entries. When InsertStream has no matching row, the
		/// SortClient defaults are copied in and then entry 3 is overridden. For example, if
		/// SelectDomain also misses, array[2] is 1000 and previousUserData[3] becomes 500.
		/// </summary>
		internal void ReplaceDrive(int userDataCount, double[] previousUserData)
		{
			if (this.ChangeStub(userDataCount, previousUserData, this.captionHandle, this.categoryInitialized))
				return;
			// Sized to three, the PublishAssistant row width, because ChangeStub copies a whole
			// row into it.
			double[] array = new double[3];
			this.ChangeStub(userDataCount, array, this.firstContainer, this.keywordsInitialized);
			previousUserData[3] = array[2] / 2;
		}

		/// <summary>
		/// A null table counts as a miss: the default row is copied and false is returned.
		/// </summary>
		internal bool ChangeStub(int userDataCount, double[] previousUserData, int[] propStoreID, int[] optionsPosition)
		{
			int num = optionsPosition.Length;
			bool result = false;
			if (propStoreID == null)
				Array.Copy(optionsPosition, previousUserData, num);
			else
			{
				int i = 0;
				// Index of the last whole row. For example, 15 ints with a width of 5 give rows 0
				// to 2, so num2 is 2, and leftover ints beyond a full row are ignored. The binary
				// search only works if rows are sorted by bound and do not overlap.
				int num2 = propStoreID.Length / num - 1;
				while (i <= num2)
				{
					int num3 = (i + num2) >> 1;
					// The code is below this row's low bound, so the search continues in the lower
					// half.
					if (userDataCount < propStoreID[num * num3])
					{
						num2 = num3 - 1;
						continue;
					}
					// The code is above the inclusive high bound, so the search continues in the
					// upper half. For example, with rows {10,20,…} and {30,40,…} and code 35, mid
					// 0 fails here, then mid 1 matches.
					if (userDataCount > propStoreID[num * num3 + 1])
					{
						i = num3 + 1;
						continue;
					}
					// Copies the whole matching row, including its two bounds, to the start of the
					// output.
					Array.Copy(propStoreID, num * num3, previousUserData, 0, num);
					result = true;
					break;
				}
				// Codes that fall in a gap between rows, or outside all rows, get the defaults.
				if (!result)
					Array.Copy(optionsPosition, previousUserData, num);
			}
			return result;
		}

		/// <summary>
		/// With no resolver, the code is returned unchanged. When RemoveActivator is set, the code
		/// goes through its DeployClient and then through the resolver's UpdateStore. RegisterMenu
		/// is then used as a lookup even if RemoveActivator is null, but only for indexes within
		/// its bounds. Negative or too-large codes pass through.
		/// </summary>
		internal int UpdateDisk(int userDataCount)
		{
			if (this.nextData.HideEmulator != null)
			{
				if (this.lastVersion != null)
				{
					userDataCount = this.lastVersion.DeployClient(userDataCount);
					userDataCount = this.nextData.HideEmulator.UpdateStore(userDataCount);
				}
				if (this.variableHandle != null && userDataCount < this.variableHandle.Length && userDataCount >= 0)
					return this.variableHandle[userDataCount];
				return userDataCount;
			}
			return userDataCount;
		}
	}
}
