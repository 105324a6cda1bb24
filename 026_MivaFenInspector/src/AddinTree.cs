using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Base of the documents (002's PdfDocument): the parsed file the document lives in and its
	/// two 16-byte file identifiers. A document sets them up in ResolveNetwork; before it is
	/// written, ViewVector brings the file's structures up to date.
	/// </summary>
	public abstract class AddinTree
	{
		protected DialogProvider managerInitialized;

		protected byte[] activeMessage;

		protected byte[] lastPropStore;

		protected AddinTree()
		{
		}

		/// <summary>
		/// The parsed file.
		/// </summary>
		internal DialogProvider ChangeDomain
		{
			get
			{
				return managerInitialized;
			}
		}

		protected virtual void ResolveNetwork(DialogProvider form)
		{
		}

		protected virtual void ViewVector()
		{
		}

		public abstract void LoadReference(Stream stream, QueueDictionary storage, bool forceLoad);
	}
}
