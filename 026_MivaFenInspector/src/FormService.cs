/*
 * Holds a keyed store plus typed views over two nested sets in it: a NodeEventArgs under currentId
 * and a DomainInfo under linePosition. The views' setters write the child's set back into logID,
 * so logID must be assigned before either view is set. The constructors either create default
 * views or wrap nested sets that are already present.
 */
namespace MivaFen.Inspector
{
	public class FormService
	{
		private FormSet logID;
		private NodeEventArgs firstContainer;
		private DomainInfo nodeInstance;

		public FormService()
		{
			this.logID = new PackageLoader();
			this.logID[TextFileConverter.messageCollection] = (FormToken)TextFileConverter.colorToken;
			this.JoinControl = new NodeEventArgs();
			this.DetachDirectory = new DomainInfo();
		}

		internal FormService(FormSet logID)
		{
			this.logID = logID;
			// An existing nested set is wrapped through the field, so nothing is written back.
			// Only a missing set gets a default through the property, which stores it.
			var nodeSet = logID[TextFileConverter.currentId] as FormSet;
			if (nodeSet != null)
			{
				this.firstContainer = new NodeEventArgs(nodeSet);
			}
			else
			{
				this.JoinControl = new NodeEventArgs();
			}
			var domainSet = logID[TextFileConverter.linePosition] as FormSet;
			if (domainSet != null)
			{
				this.nodeInstance = new DomainInfo(domainSet);
			}
			else
			{
				this.DetachDirectory = new DomainInfo();
			}
		}

		internal FormSet UnregisterDirectory
		{
			get
			{
				return this.logID;
			}
			set
			{
				// Swapping the store does not refresh the cached NodeEventArgs and DomainInfo
				// views.
				this.logID = value;
			}
		}

		public NodeEventArgs JoinControl
		{
			get
			{
				return this.firstContainer;
			}
			internal set
			{
				this.firstContainer = value;
				this.logID[TextFileConverter.currentId] = (FormToken)(this.firstContainer != null ? this.firstContainer.ReplaceFile : null);
			}
		}

		public DomainInfo DetachDirectory
		{
			get
			{
				return this.nodeInstance;
			}
			internal set
			{
				this.nodeInstance = value;
				this.logID[TextFileConverter.linePosition] = (FormToken)(this.nodeInstance != null ? this.nodeInstance.CloneDialog : null);
			}
		}
	}
}
