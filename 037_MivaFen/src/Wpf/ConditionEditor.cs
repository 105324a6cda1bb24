/*
 * Tries an array of MenuHelper handlers in order and stops at the first one that accepts. For an
 * AssistantToken it first needs a nonzero SearchGroup and a JoinAspect match on the token's first
 * RegisterSymbol entry.
 */
namespace MivaFen.Wpf
{
	internal class ConditionEditor : ProcessManager
	{
		private MenuHelper[] generator;

		internal override bool ConnectPath(RegistryQueue generator)
		{
			// If the handler array is empty, the loop never runs and the method returns false.
			bool result = false;
			for (int i = 0; i < this.generator.Length; i++)
			{
				result = this.generator[i].FindVector(generator);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		internal override bool FindVector(AssistantToken generator)
		{
			bool result = false;
			if (generator.SearchGroup == 0)
			{
				return false;
			}
			if (!this.SortImage(generator.RegisterSymbol[0]))
			{
				return false;
			}
			for (int i = 0; i < this.generator.Length; i++)
			{
				result = this.generator[i].OpenAssistant(generator);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// The check goes to JoinAspect on the DirectorySettings field inherited from
		/// ProcessManager.
		/// </summary>
		internal override bool SortImage(int generator)
		{
			return this.currentManager.JoinAspect(generator);
		}
	}
}
