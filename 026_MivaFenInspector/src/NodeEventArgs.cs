/*
 * Views a FormSet as a node description. One property maps a stored name to a Deployment value and
 * back. Another attaches a TextFileService whose own set is kept under idDisposed. The default
 * constructor builds a complete set with a nested inner set, while the other constructor adopts an
 * existing set unchanged.
 */
namespace MivaFen.Inspector
{
	public class NodeEventArgs
	{
		private FormSet logID;
		private TextFileService firstContainer;

		public NodeEventArgs()
		{
			// The inner set is nested under outputLength, and four of its entries share
			// StreamTable.DisposeDevice.
			var innerSet = new FormSet();
			innerSet[TextFileConverter.nameToken] = (FormToken)StreamTable.DisposeDevice;
			innerSet[TextFileConverter.uriID] = (FormToken)StreamTable.DisposeDevice;
			innerSet[TextFileConverter.windowAvailable] = (FormToken)StreamTable.DisposeDevice;
			innerSet[TextFileConverter.namesHeader] = (FormToken)StreamTable.DisposeDevice;
			innerSet[TextFileConverter.urlCollection] = (FormToken)TextFileConverter.containerCache;
			
			this.logID = new FormSet();
			// This is the same token the UnregisterDirectory setter writes for Deployment.logID.
			this.logID[TextFileConverter.versionHandle] = (FormToken)TextFileConverter.windowHandle;
			this.logID[TextFileConverter.outputLength] = (FormToken)innerSet;
			this.logID[TextFileConverter.messageCollection] = (FormToken)TextFileConverter.firstReason;
		}

		internal NodeEventArgs(FormSet logID)
		{
			// JoinControl starts as null here, even if the set already has an idDisposed entry.
			this.logID = logID;
		}

		internal FormSet ReplaceFile
		{
			get { return this.logID; }
		}

		public Deployment UnregisterDirectory
		{
			get
			{
				Deployment r = (Deployment)ConfigSetDomainLoader.ReplaceFile(2422892);

				// A result matching none of the three compared values leaves r at the value
				// assigned above.
				string contextName = this.logID.EditStub(TextFileTokenDomainLoader.CloneDialog(421910), TextFileTokenDomainLoader.CloneDialog(427537)) as string;
				var kind = (contextName);
				if (kind == TextFileTokenDomainLoader.CloneDialog(427537))
					r = (Deployment)ConfigSetDomainLoader.ReplaceFile(2422896);
				else if (kind == TextFileTokenDomainLoader.CloneDialog(425131))
					r = (Deployment)ConfigSetDomainLoader.ReplaceFile(2422900);
				else if (kind == TextFileTokenDomainLoader.CloneDialog(425451))
					r = (Deployment)ConfigSetDomainLoader.ReplaceFile(2422904);
				return r;
			}
			set
			{
				Deployment contextName = value;
				// Deployment values other than these three leave the versionHandle entry
				// unchanged.
				if (contextName == Deployment.logID)
					this.logID[TextFileConverter.versionHandle] = (FormToken)TextFileConverter.windowHandle;
				else if (contextName == Deployment.firstContainer)
					this.logID[TextFileConverter.versionHandle] = (FormToken)TextFileConverter.rootOptions;
				else if (contextName == Deployment.nodeInstance)
					this.logID[TextFileConverter.versionHandle] = (FormToken)TextFileConverter.pathMap;
			}
		}

		public TextFileService JoinControl
		{
			get
			{
				return this.firstContainer;
			}
			set
			{
				this.firstContainer = value;
				// Keeps firstContainer and the idDisposed entry in step. The getter returns the
				// field, not the stored set.
				this.logID[TextFileConverter.idDisposed] = (FormToken)(this.firstContainer != null ? this.firstContainer.ReplaceFile : null);
			}
		}
	}
}
