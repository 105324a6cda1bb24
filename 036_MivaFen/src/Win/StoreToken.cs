/*
 * Holds three static tables, each an array of AspectSet. Each set pairs a base code with
 * DatabaseContext entries, and each entry maps a sequence of following codes to one result code.
 * nextWrapper uses one-code sequences, optionsHandle uses two-code sequences, and lockList holds a
 * single set. The tables are plain static arrays whose inner arrays are kept by reference, so a
 * change made through any holder is seen by every other.
 */
namespace MivaFen.Win
{
	internal class StoreToken
	{
		/// <summary>
		/// Sets are listed in ascending base-code order. Within each set no following code repeats,
		/// so a given follow-up matches at most one entry there. The same follow-up maps
		/// differently under different bases: under base 65169, 65250 gives 64520, while under base
		/// 65175 it gives 64526.
		/// </summary>
		internal static AspectSet[] nextWrapper = 
			{
				new AspectSet(65169, new DatabaseContext[]{new DatabaseContext(new int[]{65250}, 64520), new DatabaseContext(new int[]{65252}, 64671), 
					new DatabaseContext(new int[]{65184}, 64668), new DatabaseContext(new int[]{65188}, 64669), 
					new DatabaseContext(new int[]{65192}, 64670)}),

				new AspectSet(65170, new DatabaseContext[]{new DatabaseContext(new int[]{65198}, 64618), new DatabaseContext(new int[]{65254}, 64621), 
					new DatabaseContext(new int[]{65266}, 64623)}),

				new AspectSet(65175, new DatabaseContext[]{new DatabaseContext(new int[]{65250}, 64526), new DatabaseContext(new int[]{65252}, 64676), 
					new DatabaseContext(new int[]{65184}, 64673), new DatabaseContext(new int[]{65188}, 64674), 
					new DatabaseContext(new int[]{65192}, 64675)}),

				new AspectSet(65176, new DatabaseContext[]{new DatabaseContext(new int[]{65198}, 64624), new DatabaseContext(new int[]{65254}, 64627), 
					new DatabaseContext(new int[]{65266}, 64629)}),

				new AspectSet(65179, new DatabaseContext[]{new DatabaseContext(new int[]{65250}, 64530)}),

				new AspectSet(65183, new DatabaseContext[]{new DatabaseContext(new int[]{65252}, 64680)}),
				new AspectSet(65187, new DatabaseContext[]{new DatabaseContext(new int[]{65252}, 64682)}),
				new AspectSet(65191, new DatabaseContext[]{new DatabaseContext(new int[]{65252}, 64684)}),
				new AspectSet(65203, new DatabaseContext[]{new DatabaseContext(new int[]{65252}, 64688)}),
				new AspectSet(65207, new DatabaseContext[]{new DatabaseContext(new int[]{65252}, 64816)}),
				new AspectSet(65235, new DatabaseContext[]{new DatabaseContext(new int[]{65266}, 64562)}),

				new AspectSet(65247, new DatabaseContext[]{new DatabaseContext(new int[]{65182}, 64575), new DatabaseContext(new int[]{65184}, 64713), 
					new DatabaseContext(new int[]{65186}, 64576), new DatabaseContext(new int[]{65188}, 64714), 
					new DatabaseContext(new int[]{65190}, 64577), new DatabaseContext(new int[]{65192}, 64715),
					new DatabaseContext(new int[]{65250}, 64578), new DatabaseContext(new int[]{65252}, 64716),
					new DatabaseContext(new int[]{65266}, 64580), new DatabaseContext(new int[]{65260}, 64717),
					new DatabaseContext(new int[]{65154}, 65269), new DatabaseContext(new int[]{65156}, 65271), 
					new DatabaseContext(new int[]{65160}, 65273), new DatabaseContext(new int[]{65166}, 65275)}),

				new AspectSet(65248, new DatabaseContext[]{new DatabaseContext(new int[]{65264}, 64646),
					new DatabaseContext(new int[]{65154}, 65270), new DatabaseContext(new int[]{65156}, 65272), 
					new DatabaseContext(new int[]{65160}, 65274), new DatabaseContext(new int[]{65166}, 65276)}),

				new AspectSet(65251, new DatabaseContext[]{new DatabaseContext(new int[]{65184}, 64718), 
					new DatabaseContext(new int[]{65188}, 64719), new DatabaseContext(new int[]{65192}, 64720), 
					new DatabaseContext(new int[]{65252}, 64721)}),

				new AspectSet(65255, new DatabaseContext[]{new DatabaseContext(new int[]{65250}, 64590), new DatabaseContext(new int[]{65252}, 64725), 
					new DatabaseContext(new int[]{65184}, 64722), new DatabaseContext(new int[]{65188}, 64723)}),

				new AspectSet(65256, new DatabaseContext[]{new DatabaseContext(new int[]{65266}, 64655)}),

				new AspectSet(65267, new DatabaseContext[]{
					new DatabaseContext(new int[]{65184}, 64730), new DatabaseContext(new int[]{65188}, 64731), 
					new DatabaseContext(new int[]{65192}, 64732), new DatabaseContext(new int[]{65252}, 64733)}),

				new AspectSet(65268, new DatabaseContext[]{new DatabaseContext(new int[]{65198}, 64657), new DatabaseContext(new int[]{65254}, 64660)})
			};

		/// <summary>
		/// A single set whose base and follow-up codes lie far below those of the other two tables;
		/// here 1611 gives 62190.
		/// </summary>
		internal static AspectSet[] lockList = 
			{
				new AspectSet(1617, new DatabaseContext[]{new DatabaseContext(new int[]{1612}, 64606), new DatabaseContext(new int[]{1614}, 64608), 
					new DatabaseContext(new int[]{1615}, 64609), new DatabaseContext(new int[]{1616}, 64610), new DatabaseContext(new int[]{1611}, 62190)})
			};

		/// <summary>
		/// Follow-ups here are two-code sequences. Two entries start with 65252 and differ only in
		/// the second code: 65188 gives 64904 and 65184 gives 61969, so both codes are needed to
		/// tell them apart.
		/// </summary>
		internal static AspectSet[] optionsHandle = 
			{
				new AspectSet(65247, new DatabaseContext[]{new DatabaseContext(new int[]{65252, 65188}, 64904), 
					new DatabaseContext(new int[]{65248, 65258}, 61953), new DatabaseContext(new int[]{65252, 65184}, 61969)})
			};

		/// <summary>
		/// Pairs a sequence of following codes with the result code it yields; the constructor
		/// keeps the passed array itself, not a copy.
		/// </summary>
		internal class DatabaseContext
		{
			private int[] followingCodes;
			private int resultCode;

			internal DatabaseContext(int[] followingCodes, int resultCode)
			{
				this.followingCodes = followingCodes;
				this.resultCode = resultCode;
			}

			/// <summary>
			/// Returns the stored following-code array, so writing into it changes the shared
			/// static table.
			/// </summary>
			internal int[] LoadAspect
			{
				get
				{
					return this.followingCodes;
				}
			}

			/// <summary>
			/// The result code tied to this entry's following codes.
			/// </summary>
			internal int UpdatePage
			{
				get
				{
					return this.resultCode;
				}
			}
		}

		/// <summary>
		/// A base code with its candidate follow-ups; several sets may share a base code.
		/// </summary>
		internal class AspectSet
		{
			private int baseCode;
			private DatabaseContext[] entries;

			/// <summary>
			/// Keeps the entries array by reference, so later changes to it show through
			/// UpdatePage.
			/// </summary>
			internal AspectSet(int baseCode, DatabaseContext[] entries)
			{
				this.baseCode = baseCode;
				this.entries = entries;
			}

			internal int LoadAspect
			{
				get
				{
					return this.baseCode;
				}
			}

			/// <summary>
			/// Entries come back in their listed order; every set in these tables has at least one.
			/// </summary>
			internal DatabaseContext[] UpdatePage
			{
				get
				{
					return this.entries;
				}
			}
		}
	}
}
