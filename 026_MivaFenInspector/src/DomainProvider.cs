namespace MivaFen.Inspector
{
	/// <summary>
	/// Base of the digital signatures a signature field (ActivatorType) holds: the field stores the
	/// signature's dictionary as its value entry.
	/// </summary>
	public abstract class DomainProvider
	{
		protected DomainProvider()
		{
		}

		/// <summary>
		/// The signature dictionary.
		/// </summary>
		public AddinHelper RemoveProcess { get; internal set; }

		// The signer's contact, the reason and the location are text entries of the signature
		// dictionary (the lines the signature field's appearance prints, TemplateSet). Their key
		// names are kept in the hidden key table (SelectionLoader), which this part cannot name,
		// so these stand-ins throw.

		/// <summary>The signer's contact text (stand-in: key name in the hidden table).</summary>
		public string ReduceDialog
		{
			get { throw HiddenTable.NotShipped(); }
		}

		/// <summary>The reason for signing (stand-in: key name in the hidden table).</summary>
		public string EditSymbol
		{
			get { throw HiddenTable.NotShipped(); }
		}

		/// <summary>The place of signing (stand-in: key name in the hidden table).</summary>
		public string ExitAssistant
		{
			get { throw HiddenTable.NotShipped(); }
		}
	}
}
