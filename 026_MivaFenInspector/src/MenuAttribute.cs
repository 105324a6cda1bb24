/*
 * Holds the descriptive fields of one entry, with no logic of its own. Each internal property
 * reads and writes exactly one private field without checks. Note that the property names do not
 * match the field names they access.
 */
namespace MivaFen.Inspector
{
	class MenuAttribute
	{
		string name;
		string dimensionsUsage = null;
		string[] dimensionsFunction = null;
		/// <summary>
		/// The long fields start from RebuildAddin values rather than zero, so an unset property
		/// still returns those values.
		/// </summary>
		long frameUint = PaneManagerContextEditor.RebuildAddin(1633776);
		long framesUint = PaneManagerContextEditor.RebuildAddin(1633784);
		long weightsMode = PaneManagerContextEditor.RebuildAddin(1633792);
		long dataStartOffset = PaneManagerContextEditor.RebuildAddin(1633800);
		long valuesUint = PaneManagerContextEditor.RebuildAddin(1633808);
		long valuesOffset = PaneManagerContextEditor.RebuildAddin(1633816);

		/// <summary>
		/// Stays null until PublishReference is assigned.
		/// </summary>
		SolutionList list = null;

		internal MenuAttribute()
		{
		}

		internal string ExitAssistant
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Returns dimensionsUsage and not any EditSymbol dictionary, despite the shared name.
		/// </summary>
		internal string EditSymbol
		{
			get
			{
				return this.dimensionsUsage;
			}
			set
			{
				this.dimensionsUsage = value;
			}
		}

		internal string[] AttachNetwork
		{
			get
			{
				return this.dimensionsFunction;
			}
			set
			{
				this.dimensionsFunction = value;
			}
		}

		internal long ReduceDialog
		{
			get
			{
				return this.frameUint;
			}
			set
			{
				this.frameUint = value;
			}
		}

		internal long JoinEmulator
		{
			get
			{
				return this.framesUint;
			}
			set
			{
				this.framesUint = value;
			}
		}

		internal long CopyLine
		{
			get
			{
				return this.weightsMode;
			}
			set
			{
				this.weightsMode = value;
			}
		}

		internal long ReplaceTextFile
		{
			get
			{
				return this.dataStartOffset;
			}
			set
			{
				this.dataStartOffset = value;
			}
		}

		internal long HidePartition
		{
			get
			{
				return this.valuesUint;
			}
			set
			{
				this.valuesUint = value;
			}
		}

		internal long DetachStore
		{
			get
			{
				return this.valuesOffset;
			}
			set
			{
				this.valuesOffset = value;
			}
		}

		internal SolutionList PublishReference
		{
			get
			{
				return this.list;
			}
			set
			{
				this.list = value;
			}
		}
	}
}
