namespace MivaFen.Inspector
{
	/// <summary>
	/// One match of a text search (MethodInvoker.HidePartition): the matched text and the fragments
	/// of the match and of the context before and after it. The texts of the context, which the search
	/// passes in too, are read by no caller and not kept.
	/// </summary>
	public sealed class MethodSite
	{
		private string lineAvailable;
		private ProjectQueue lastPropStore;
		private ProjectQueue childVariable;
		private ProjectQueue messageCollection;

		internal MethodSite(string lineAvailable, string managerInitialized, string activeMessage)
		{
			this.lineAvailable = lineAvailable;
		}

		/// <summary>The matched text.</summary>
		public string ToggleDatabase
		{
			get
			{
				return this.lineAvailable;
			}
		}

		/// <summary>The fragments of the match.</summary>
		public ProjectQueue DisposeMethod
		{
			get
			{
				return this.lastPropStore;
			}

			internal set
			{
				this.lastPropStore = value;
			}
		}

		/// <summary>The fragments of the context before the match.</summary>
		public ProjectQueue ExitAssistant
		{
			get
			{
				return this.childVariable;
			}

			internal set
			{
				this.childVariable = value;
			}
		}

		/// <summary>The fragments of the context after the match.</summary>
		public ProjectQueue EditSymbol
		{
			get
			{
				return this.messageCollection;
			}

			internal set
			{
				this.messageCollection = value;
			}
		}
	}
}
