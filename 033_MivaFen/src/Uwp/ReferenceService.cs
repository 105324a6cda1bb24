/*
 * Bundles a matcher and its data object for each of the three parts of a rule: backtrack, input
 * and lookahead. DomainInvoker reads them in pairs: PublishFile and ShowCommand for backtrack,
 * PrintActivity and ViewSelection for input, and CopyAction and ProcessCondition for lookahead.
 */
namespace MivaFen.Uwp
{
	class ReferenceService
	{
		DatabaseFactory.ComponentHelper backtrackMatcher;

		/// <summary>
		/// Data may be null, as PageHelper passes it; matchers such as AddinList cast theirs.
		/// </summary>
		object backtrackData;

		DatabaseFactory.ComponentHelper inputMatcher;

		object inputData;

		DatabaseFactory.ComponentHelper lookaheadMatcher;

		object lookaheadData;

		internal ReferenceService(DatabaseFactory.ComponentHelper backtrackMatcher, object backtrackData, DatabaseFactory.ComponentHelper inputMatcher, object inputData, DatabaseFactory.ComponentHelper lookaheadMatcher, object lookaheadData)
		{
			this.backtrackMatcher = backtrackMatcher;
			this.backtrackData = backtrackData;
			this.inputMatcher = inputMatcher;
			this.inputData = inputData;
			this.lookaheadMatcher = lookaheadMatcher;
			this.lookaheadData = lookaheadData;
		}

		internal DatabaseFactory.ComponentHelper PublishFile
		{
			get
			{
				return backtrackMatcher;
			}
		}

		internal object ShowCommand
		{
			get
			{
				return backtrackData;
			}
		}

		internal DatabaseFactory.ComponentHelper PrintActivity
		{
			get
			{
				return inputMatcher;
			}
		}

		internal object ViewSelection
		{
			get
			{
				return inputData;
			}
		}

		internal DatabaseFactory.ComponentHelper CopyAction
		{
			get
			{
				return lookaheadMatcher;
			}
		}

		internal object ProcessCondition
		{
			get
			{
				return lookaheadData;
			}
		}
	}
}
