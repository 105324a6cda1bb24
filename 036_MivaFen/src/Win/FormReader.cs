/*
 * Models a tree of named values: each SolutionQueueAddinService holds a name, a value and an
 * optional child list, and AssemblyFactoryAddinService is that list. Nothing here builds the tree,
 * and children stays null until it is assigned.
 */
namespace MivaFen.Win
{
	internal class SolutionQueueAddinService
	{
		private string name;
		private string value;
		private AssemblyFactoryAddinService children;

		internal SolutionQueueAddinService(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public string DisconnectForm
		{
			get
			{
				return name;
			}

			internal set
			{
				name = value;
			}
		}

		public string AddAddin
		{
			get
			{
				return this.value;
			}

			internal set
			{
				this.value = value;
			}
		}

		internal AssemblyFactoryAddinService ConnectPane
		{
			get
			{
				return children;
			}

			set
			{
				children = value;
			}
		}
	}

	internal sealed class AssemblyFactoryAddinService : System.Collections.Generic.List<SolutionQueueAddinService>
	{
		internal AssemblyFactoryAddinService(OutlineStackAddinService outline)
		{
		}
	}
}
