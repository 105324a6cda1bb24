using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// A loaded document: the parsed file (ChangeDomain) and the parts built over it that the views
	/// and the other classes use: the pages (NavigateAssembly), the shared tree of named groups
	/// (ExtractTemplate) and the per-dictionary entries other classes register (FormatTeltanex).
	/// Parts a file may lack (optional content in DeployNode, the form in AddMethod) stay null
	/// until a caller creates them, as the callers expect.
	/// </summary>
	public class ContextConverter
	{
		private DialogProvider lineAvailable;
		private DirectoryInvoker managerInitialized;
		private DatabaseAttribute activeMessage;
		private StubQueue lastPropStore;
		private Dictionary<AddinHelper, StreamService> childVariable = new Dictionary<AddinHelper, StreamService>();
		private byte[] messageCollection;
		private CommandToken activeManager;
		private NodeResolver addressAvailable;

		/// <summary>
		/// An empty document.
		/// </summary>
		public ContextConverter()
			: this(new DialogProvider())
		{
		}

		public ContextConverter(string path)
			: this(File.OpenRead(path), null)
		{
		}

		/// <summary>
		/// Parses the stream; a wrong or missing password for an encrypted file throws the parser's
		/// GroupSettings, which the main window answers with the password dialog.
		/// </summary>
		public ContextConverter(Stream stream, string password)
			: this(new DialogProvider(stream, password))
		{
			ExtractSelection();
		}

		public ContextConverter(Stream stream, string password, ProjectTree options)
			: this(new DialogProvider(stream, password, options))
		{
			ExtractSelection();
		}

		/// <summary>
		/// A parsed file's bookmarks, read from the file into a list owned by this document.
		/// </summary>
		private void ExtractSelection()
		{
			activeManager = lineAvailable.ShowConnection();
			activeManager.ReplaceComponent = this;
		}

		private ContextConverter(DialogProvider parsed)
		{
			lineAvailable = parsed;
			managerInitialized = new DirectoryInvoker(this, false, false, false);
			activeMessage = new DatabaseAttribute(this, parsed.BuildBitmap);
			// A fresh 16-byte identifier, drawn from System.Random when the document is built.
			Random random = new Random();
			messageCollection = new byte[16];
			random.NextBytes(messageCollection);
		}

		internal DialogProvider ChangeDomain
		{
			get { return lineAvailable; }
		}

		/// <summary>
		/// The parsed file's security handler, which reading its objects goes through.
		/// </summary>
		internal QueueDictionary ResolveImage
		{
			get { return lineAvailable.ResolveNetwork; }
		}

		/// <summary>
		/// The document's identifier, which the form data export writes as its ids.
		/// </summary>
		internal byte[] ClearResource
		{
			get { return messageCollection; }
		}

		/// <summary>
		/// The document's top-level bookmarks; a new document starts with an empty list.
		/// </summary>
		internal CommandToken FreeActivator
		{
			get
			{
				if (activeManager == null)
				{
					activeManager = new CommandToken(null);
					activeManager.ReplaceComponent = this;
				}
				return activeManager;
			}
		}

		/// <summary>
		/// The document's named destinations, read from the parsed file on first use.
		/// </summary>
		internal NodeResolver OpenQueue
		{
			get
			{
				if (addressAvailable == null)
				{
					addressAvailable = lineAvailable.FreeView();
				}
				return addressAvailable;
			}
		}

		internal DirectoryInvoker NavigateAssembly
		{
			get { return managerInitialized; }
		}

		internal DatabaseAttribute ExtractTemplate
		{
			get { return activeMessage; }
		}

		/// <summary>
		/// The document's metadata holder; created empty on first use.
		/// </summary>
		internal StubQueue TestSelection
		{
			get
			{
				if (lastPropStore == null)
				{
					lastPropStore = new StubQueue();
				}
				return lastPropStore;
			}
		}

		internal Dictionary<AddinHelper, StreamService> FormatTeltanex
		{
			get { return childVariable; }
		}

		internal LineType DeployNode { get; set; }

		internal DeviceSet AddMethod { get; set; }

		/// <summary>
		/// The output stream while the document is being written; null otherwise.
		/// </summary>
		internal DeviceStream ExtractStub { get; set; }

		/// <summary>
		/// The cross-reference entries, which the Cross-Reference Table shows.
		/// </summary>
		internal DeviceLoader[] LoadCommand
		{
			get { return lineAvailable.LoadReference; }
		}

		/// <summary>
		/// Saves the document: the parsed file is written out whole through its writer, unencrypted and without
		/// object streams, with the document's identifier in the trailer.
		/// </summary>
		internal void LoadReference(Stream stream)
		{
			lineAvailable.AttachCommand(stream, ClearResource, ClearResource, null, false, lineAvailable.ClearResource().Next());
		}

		internal void LoadReference(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				LoadReference(stream);
			}
		}
	}
}
