/*
 * Node of a singly linked list: SplitEmulator is the next node and RegisterAspect is the
 * VectorService it holds, and both start null.
 */
namespace MivaFen.Mono
{
	internal class SolutionSettings
	{
		private SolutionSettings next;

		private VectorService vector;

		internal SolutionSettings SplitEmulator
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		internal VectorService RegisterAspect
		{
			get
			{
				return vector;
			}
			set
			{
				vector = value;
			}
		}

		internal SolutionSettings()
		{
			next = null;
			vector = null;
		}
	}
}
