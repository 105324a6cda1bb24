/*
 * Wraps an ActivityAttribute dictionary, tagged under childContainer with containerList when built
 * fresh, and exposes the dictionary plus two of its entries.
 */
namespace MivaFen.Inspector
{
	public class IconScope: ContextService
	{
#region Fields (2)

		private QueueType dictionary;
		private XmlFileInvoker invoker;
#endregion

		public IconScope()
		{
			dictionary = new ActivityAttribute();
			dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.containerList;
		}

		internal IconScope(QueueType dictionary)
		{
			this.dictionary = dictionary;
		}

		#region Properties (3)

		public WindowLoader GenerateForm {
			get {
				return dictionary;
			}
		}
		
		public XmlFileInvoker EnablePage{
			get {
				return invoker;
			}
			
			set {
				invoker = value;
				// The invoker is kept in the field, while only its SelectProcess value goes into
				// the dictionary; null clears the entry.
				dictionary[SolutionEventArgs.captionInitialized] = invoker != null ? invoker.SelectProcess : null;
			}
		}
		
		public ActivityAttribute PrintNetwork{
			get {
				return dictionary[SolutionEventArgs.versionID] as ActivityAttribute;
			}
			
			set {
				dictionary[SolutionEventArgs.versionID] = value;
			}
		}
#endregion
	}
}
