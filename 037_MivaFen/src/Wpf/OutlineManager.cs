namespace MivaFen.Wpf
{
	/// <summary>
	/// A run covers the inclusive index range startIndex..endIndex of a shared character array, and
	/// runs are chained through NextRun into a singly linked list.
	/// </summary>
	internal class OutlineManager
	{
		private OutlineManager nextRun;
		private ComponentConverter[] characters;
		private int startIndex;
		private int endIndex;
		private int followingLevel;
		private int level;
		private int status;
		private int precedingLevel;
		private ConnectionType startType;
		private ConnectionType endType;
		private ComponentConverter[] outputCharacters;

		/// <summary>
		/// Initializes a new instance of the OutlineManager class.
		/// </summary>
		internal OutlineManager(int level, ComponentConverter[] characters, int startIndex, int endIndex, int precedingLevel, int followingLevel)
		{
			// The preceding and following levels are stored beside the run's own level so the run
			// can be compared with its neighbours without walking the list.
			this.level = level;
			this.characters = characters;
			this.startIndex = startIndex;
			this.endIndex = endIndex;
			this.precedingLevel = precedingLevel;
			this.followingLevel = followingLevel;
			// A new run starts with status 0 and with both connection types set to
			// optionsCollection, and has no output characters until one is assigned.
			this.status = 0;
			this.startType = ConnectionType.optionsCollection;
			this.endType = ConnectionType.optionsCollection;
			this.outputCharacters = null;
			this.nextRun = null;
		}

		/// <summary>
		/// Gets or sets the next run.
		/// </summary>
		internal OutlineManager NextRun
		{
			get
			{
				return this.nextRun;
			}
			set
			{
				this.nextRun = value;
			}
		}

		/// <summary>
		/// Gets or sets the characters.
		/// </summary>
		internal ComponentConverter[] Characters
		{
			get
			{
				return this.characters;
			}
			set
			{
				this.characters = value;
			}
		}

		/// <summary>
		/// Gets the start index.
		/// </summary>
		internal int StartIndex
		{
			get
			{
				return this.startIndex;
			}
		}

		/// <summary>
		/// Gets the character at the start index.
		/// </summary>
		internal ComponentConverter StartCharacter
		{
			get
			{
				// With no character array this returns null rather than throwing; with an array,
				// startIndex must lie within it.
				if (this.characters == null)
				{
					return null;
				}
				return this.characters[this.startIndex];
			}
		}

		/// <summary>
		/// Gets the end index.
		/// </summary>
		internal int EndIndex
		{
			get
			{
				return this.endIndex;
			}
		}

		/// <summary>
		/// Gets the character at the end index.
		/// </summary>
		internal ComponentConverter EndCharacter
		{
			get
			{
				if (this.characters == null)
				{
					return null;
				}
				return this.characters[this.endIndex];
			}
		}

		/// <summary>
		/// Gets the number of characters between the start and end index, inclusive.
		/// </summary>
		internal int Length
		{
			get
			{
				// Both ends are counted, so a run with startIndex 3 and endIndex 5 has length 3,
				// and a run with equal indices has length 1.
				return this.endIndex - this.startIndex + 1;
			}
		}

		/// <summary>
		/// Gets or sets the level.
		/// </summary>
		internal int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		internal int Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		/// <summary>
		/// Gets or sets the preceding level.
		/// </summary>
		internal int PrecedingLevel
		{
			get
			{
				return this.precedingLevel;
			}
			set
			{
				this.precedingLevel = value;
			}
		}

		/// <summary>
		/// Gets or sets the start type.
		/// </summary>
		internal ConnectionType StartType
		{
			get
			{
				return this.startType;
			}
			set
			{
				this.startType = value;
			}
		}

		/// <summary>
		/// Gets or sets the end type.
		/// </summary>
		internal ConnectionType EndType
		{
			get
			{
				return this.endType;
			}
			set
			{
				this.endType = value;
			}
		}

		/// <summary>
		/// Gets or sets the output characters.
		/// </summary>
		internal ComponentConverter[] OutputCharacters
		{
			get
			{
				return this.outputCharacters;
			}
			set
			{
				this.outputCharacters = value;
			}
		}
	}
}
