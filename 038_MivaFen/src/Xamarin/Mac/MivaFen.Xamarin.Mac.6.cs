/*
 * Holds fixed integer data and small read-only holders. ClientHelper names ten integer constants.
 * ViewList keeps three static tables, each an array of BuilderDictionary rows in which one int key
 * owns a list of SelectionSerializer pairs, and each pair maps an int array to a single int
 * result. DomainSettings bundles three ContextEventArgs values, each beside an untyped object,
 * fixed when constructed. The tables are built by static field initializers, and their contents
 * are reached only through getters.
 */
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Constants run from 0 to 8, and cancelID and versionPosition both equal 3, so ten names cover
    /// nine distinct values and a comparison cannot tell those two apart.
    /// </summary>
    internal class ClientHelper
	{
		internal const int activeOptions = 0;
		internal const int parentFilter = 1;
		internal const int messageCount = 2;
		internal const int cancelID = 3;
		internal const int versionPosition = 3;
		internal const int pathSet = 4;
		internal const int namesInstance = 5;
		internal const int pathInitialized = 6;
		internal const int lastFilter = 7;
		internal const int activePropStore = 8;
	}

	/// <summary>
	/// Static lookup data, with nested types that give each table row and each pair a getter-only
	/// shape.
	/// </summary>
	internal class ViewList
	{
		/// <summary>
		/// One pair: an int array and one int. The array holds one value in every activeOptions and
		/// parentFilter pair and two in the messageCount pairs. The getters return the stored array
		/// itself, not a copy, so writing into UpdateSelection changes the shared static table.
		/// </summary>
		internal class SelectionSerializer
		{
			private int[] mActiveOptions;
			private int mParentFilter;

			internal SelectionSerializer(int[] activeOptions, int parentFilter)
			{
				this.mActiveOptions = activeOptions;
				this.mParentFilter = parentFilter;
			}

			internal int[] UpdateSelection
			{
				get { return mActiveOptions; }
			}

			internal int IncreaseDevice
			{
				get { return mParentFilter; }
			}
		}

		/// <summary>
		/// One table row: an int key (UpdateSelection) and its pairs (IncreaseDevice). The property
		/// names match those on SelectionSerializer but return different types here. For example,
		/// the first activeOptions row gives UpdateSelection 65169 and five pairs, the first of
		/// which yields {65250} and 64520.
		/// </summary>
		internal class BuilderDictionary
		{
			private int mActiveOptions;
			private SelectionSerializer[] mParentFilter;

			internal BuilderDictionary(int activeOptions, SelectionSerializer[] parentFilter)
			{
				this.mActiveOptions = activeOptions;
				this.mParentFilter = parentFilter;
			}

			internal int UpdateSelection
			{
				get { return mActiveOptions; }
			}

			internal SelectionSerializer[] IncreaseDevice
			{
				get { return mParentFilter; }
			}
		}

		#region Fields

		/// <summary>
		/// There are 18 rows, with keys in ascending order from 65169 to 65268. A row owns from one
		/// pair (65179) up to fourteen (65247).
		/// </summary>
		internal static BuilderDictionary[] activeOptions = new BuilderDictionary[]
		{
			new BuilderDictionary(65169, new SelectionSerializer[]{new SelectionSerializer(new int[]{65250}, 64520), new SelectionSerializer(new int[]{65252}, 64671), new SelectionSerializer(new int[]{65184}, 64668), new SelectionSerializer(new int[]{65188}, 64669), new SelectionSerializer(new int[]{65192}, 64670)}),
			new BuilderDictionary(65170, new SelectionSerializer[]{new SelectionSerializer(new int[]{65198}, 64618), new SelectionSerializer(new int[]{65254}, 64621), new SelectionSerializer(new int[]{65266}, 64623) }),
			new BuilderDictionary(65175, new SelectionSerializer[]{new SelectionSerializer(new int[]{65250}, 64526), new SelectionSerializer(new int[]{65252}, 64676), new SelectionSerializer(new int[]{65184}, 64673), new SelectionSerializer(new int[]{65188}, 64674), new SelectionSerializer(new int[]{65192}, 64675) }),
			new BuilderDictionary(65176, new SelectionSerializer[]{new SelectionSerializer(new int[]{65198}, 64624), new SelectionSerializer(new int[]{65254}, 64627), new SelectionSerializer(new int[]{65266}, 64629) }),
			new BuilderDictionary(65179, new SelectionSerializer[]{new SelectionSerializer(new int[]{65250}, 64530) }),
			
			new BuilderDictionary(65183, new SelectionSerializer[]{new SelectionSerializer(new int[]{65252}, 64680) }),
			new BuilderDictionary(65187, new SelectionSerializer[]{new SelectionSerializer(new int[]{65252}, 64682) }),
			new BuilderDictionary(65191, new SelectionSerializer[]{new SelectionSerializer(new int[]{65252}, 64684) }),
			new BuilderDictionary(65203, new SelectionSerializer[]{new SelectionSerializer(new int[]{65252}, 64688) }),
			new BuilderDictionary(65207, new SelectionSerializer[]{new SelectionSerializer(new int[]{65252}, 64816) }),
			
			new BuilderDictionary(65235, new SelectionSerializer[]{new SelectionSerializer(new int[]{65266}, 64562) }),
			
			new BuilderDictionary(65247, new SelectionSerializer[]{new SelectionSerializer(new int[]{65182}, 64575), new SelectionSerializer(new int[]{65184}, 64713), new SelectionSerializer(new int[]{65186}, 64576), new SelectionSerializer(new int[]{65188}, 64714), new SelectionSerializer(new int[]{65190}, 64577), new SelectionSerializer(new int[]{65192}, 64715), new SelectionSerializer(new int[]{65250}, 64578), new SelectionSerializer(new int[]{65252}, 64716), new SelectionSerializer(new int[]{65266}, 64580), new SelectionSerializer(new int[]{65260}, 64717), new SelectionSerializer(new int[]{65154}, 65269), new SelectionSerializer(new int[]{65156}, 65271), new SelectionSerializer(new int[]{65160}, 65273), new SelectionSerializer(new int[]{65166}, 65275)}),
			new BuilderDictionary(65248, new SelectionSerializer[]{new SelectionSerializer(new int[]{65264}, 64646), new SelectionSerializer(new int[]{65154}, 65270), new SelectionSerializer(new int[]{65156}, 65272), new SelectionSerializer(new int[]{65160}, 65274), new SelectionSerializer(new int[]{65166}, 65276)}),
			new BuilderDictionary(65251, new SelectionSerializer[]{new SelectionSerializer(new int[]{65184}, 64718), new SelectionSerializer(new int[]{65188}, 64719), new SelectionSerializer(new int[]{65192}, 64720), new SelectionSerializer(new int[]{65252}, 64721)}),
			new BuilderDictionary(65255, new SelectionSerializer[]{new SelectionSerializer(new int[]{65250}, 64590), new SelectionSerializer(new int[]{65252}, 64725), new SelectionSerializer(new int[]{65184}, 64722), new SelectionSerializer(new int[]{65188}, 64723)}),
			new BuilderDictionary(65256, new SelectionSerializer[]{new SelectionSerializer(new int[]{65266}, 64655)}),
			new BuilderDictionary(65267, new SelectionSerializer[]{new SelectionSerializer(new int[]{65184}, 64730), new SelectionSerializer(new int[]{65188}, 64731), new SelectionSerializer(new int[]{65192}, 64732), new SelectionSerializer(new int[]{65252}, 64733)}),
			
			new BuilderDictionary(65268, new SelectionSerializer[]{new SelectionSerializer(new int[]{65198}, 64657), new SelectionSerializer(new int[]{65254}, 64660)}),

		};

		/// <summary>
		/// A single row keyed 1617 with five one-value pairs, where the last pair, 1611 to 62190,
		/// falls outside the ascending order of the inner values 1612, 1614, 1615, 1616.
		/// </summary>
		internal static BuilderDictionary[] parentFilter = new BuilderDictionary[]
		{
			new BuilderDictionary(1617, new SelectionSerializer[] { new SelectionSerializer(new int[] { 1612 }, 64606), new SelectionSerializer(new int[] { 1614 }, 64608), new SelectionSerializer(new int[] { 1615 }, 64609), new SelectionSerializer(new int[] { 1616 }, 64610), new SelectionSerializer(new int[] { 1611 }, 62190) }),
		};

		/// <summary>
		/// A single row keyed 65247, the same key as an activeOptions row, whose three pairs each
		/// carry a two-value array. For instance, {65252, 65188} maps to 64904, while activeOptions
		/// maps 65252 and 65188 alone to 64716 and 64714.
		/// </summary>
		internal static BuilderDictionary[] messageCount = new BuilderDictionary[]
		{
			new BuilderDictionary(65247, new SelectionSerializer[] { new SelectionSerializer(new int[] { 65252, 65188 }, 64904), new SelectionSerializer(new int[] { 65248, 65258 }, 61953), new SelectionSerializer(new int[] { 65252, 65184 }, 61969) }),
		};
         
        #endregion
	}

	/// <summary>
	/// Bundles three ContextEventArgs values, each followed by an object in constructor order:
	/// BuildAspect with CheckVector, NavigateGroup with FindPane, and RebuildSolution with
	/// DisableComponent. The constructor stores all six arguments as given, nulls included, and
	/// with no setters the values stay fixed for the life of the instance.
	/// </summary>
	internal class DomainSettings
	{
		private DomainList.ContextEventArgs mActiveOptions;
		private object mParentFilter;
		private DomainList.ContextEventArgs mMessageCount;
		private object mCancelID;
		private DomainList.ContextEventArgs mVersionPosition;
		private object mPathSet;

		internal DomainSettings(DomainList.ContextEventArgs activeOptions,
							object parentFilter,
							DomainList.ContextEventArgs messageCount,
							object cancelID,
							DomainList.ContextEventArgs versionPosition,
							object pathSet)
		{
			this.mActiveOptions = activeOptions;
			this.mParentFilter = parentFilter;
			this.mMessageCount = messageCount;
			this.mCancelID = cancelID;
			this.mVersionPosition = versionPosition;
			this.mPathSet = pathSet;
		}

		internal DomainList.ContextEventArgs BuildAspect
		{
			get { return mActiveOptions; }
		}

		internal object CheckVector
		{
			get { return mParentFilter; }
		}

		internal DomainList.ContextEventArgs NavigateGroup
		{
			get { return mMessageCount; }
		}

		internal object FindPane
		{
			get { return mCancelID; }
		}

		internal DomainList.ContextEventArgs RebuildSolution
		{
			get { return mVersionPosition; }
		}

		internal object DisableComponent
		{
			get { return mPathSet; }
		}
	}
}
