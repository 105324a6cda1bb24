/*
 * Event data wrapping a ContextResolver, with a settable flag that handlers may change and that
 * starts true only when the resolver's PublishResource is a NetworkResolver.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	public class TeltanexEditor : EventArgs
	{
		private ContextResolver firstContainer;

		private bool activeAddress;

		public ContextResolver HideSolution => firstContainer;

		public bool OrderPackage
		{
			get
			{
				return activeAddress;
			}
			set
			{
				activeAddress = value;
			}
		}

		internal TeltanexEditor(ContextResolver firstContainer)
		{
			this.firstContainer = firstContainer;
			// A null PublishResource also yields false, since the is test fails on null.
			activeAddress = firstContainer.PublishResource is NetworkResolver;
		}
	}
}
