/*
 * Bundles three token and value pairs, passed in at construction, into one record that is never
 * changed afterward and is read back through six properties.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class AddinTree
	{
		private DialogConverter.ContextToken firstToken;
		/// <summary>
		/// Each value is stored as object, so a reader must cast it before use.
		/// </summary>
		private object firstValue; 
		private DialogConverter.ContextToken secondToken;
		private object secondValue;
		private DialogConverter.ContextToken thirdToken;
		private object thirdValue;

		internal AddinTree (DialogConverter.ContextToken firstToken, object firstValue, DialogConverter.ContextToken secondToken, object secondValue, DialogConverter.ContextToken thirdToken, object thirdValue)
		{
			this.firstToken = firstToken;
			this.firstValue = firstValue;
			this.secondToken = secondToken;
			this.secondValue = secondValue;
			this.thirdToken = thirdToken;
			this.thirdValue = thirdValue;
		}

		/// <summary>
		/// Property names do not follow the fields: BatchBuildAction and LoadDialog return the
		/// first pair, FindClient and OpenAddin the second, and EnableForm and NavigateNode the
		/// third.
		/// </summary>
		internal DialogConverter.ContextToken BatchBuildAction
		{
			get { return this.firstToken; }
		}

		internal object LoadDialog
		{
			get { return this.firstValue; }
		}

		internal DialogConverter.ContextToken FindClient
		{
			get { return this.secondToken; }
		}

		internal object OpenAddin
		{
			get { return this.secondValue; }
		}

		internal DialogConverter.ContextToken EnableForm
		{
			get { return this.thirdToken; }
		}

		internal object NavigateNode
		{
			get { return this.thirdValue; }
		}
	}
}
