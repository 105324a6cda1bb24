using System;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Base of the part's images (ComponentInfo&lt;T&gt;, EmulatorScope&lt;T&gt;, ServerTable&lt;T&gt;,
	/// StubEditor&lt;T0&gt;, ProcessOptions): the bounds on the page (generatorCache, left/top/right/bottom),
	/// the width and height in pixels (timer, managerInstance) and the per-image workers (queryHeader).
	/// Written from the derived classes, which set these fields and override the members below; a member
	/// an image kind does not override throws NotSupportedException.
	/// </summary>
	public abstract class ConfigFactory
	{
		internal LineList generatorCache;
		internal int timer;
		internal int managerInstance;
		internal AspectSerializer[] queryHeader;
		internal DirectoryList addressMap;
		internal bool handler;
		internal int previousContainer;

		/// <summary>Left edge of the bounds.</summary>
		internal int DisableAspect
		{
			get { return generatorCache.firstContainer; }
		}

		/// <summary>Top edge of the bounds.</summary>
		internal int ChangeVector
		{
			get { return generatorCache.activeAddress; }
		}

		/// <summary>Width of the bounds.</summary>
		internal int DisconnectDirectory
		{
			get { return generatorCache.Publish; }
		}

		/// <summary>Height of the bounds.</summary>
		internal int ReplaceServer
		{
			get { return generatorCache.ReduceAspect; }
		}

		internal virtual bool CleanPage { get; set; }

		/// <summary>Sets the bounds (x, y, width, height) and the size.</summary>
		internal virtual void DisposeActivator(int x, int y, int width, int height)
		{
			generatorCache = new LineList(x, y, x + width, y + height);
			timer = width;
			managerInstance = height;
		}

		internal virtual void GenerateResource(int count)
		{
			throw NotSupported();
		}

		public virtual void FindBuilder(byte bitDepth)
		{
			throw NotSupported();
		}

		internal virtual DeploymentTree ShowBookmark(int x, int y, int width, int height)
		{
			throw NotSupported();
		}

		internal virtual ConfigFactory BuildDialog(int x, int y, int width, int height)
		{
			throw NotSupported();
		}

		internal virtual int AttachAspect()
		{
			throw NotSupported();
		}

		internal virtual void QuoteView(Stream output)
		{
			throw NotSupported();
		}

		internal virtual ControlScope ExitReference()
		{
			throw NotSupported();
		}

		internal virtual bool EditStub(int x, int y)
		{
			throw NotSupported();
		}

		internal virtual void DisablePane(Stream output, int[] firstContainer, int[] activeAddress)
		{
			throw NotSupported();
		}

		public virtual void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode)
		{
			throw NotSupported();
		}

		public virtual void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode)
		{
			throw NotSupported();
		}

		internal virtual void PublishServer()
		{
			throw NotSupported();
		}

		public virtual ConfigFactory NavigateIcon(int x, int y, int width, int height, bool addressSet)
		{
			throw NotSupported();
		}

		public virtual DeploymentTree HideTreeNode(bool firstContainer)
		{
			throw NotSupported();
		}

		public virtual void InsertProject(int firstContainer)
		{
			throw NotSupported();
		}

		private NotSupportedException NotSupported()
		{
			return new NotSupportedException(GetType().Name + " does not support this operation.");
		}
	}

	/// <summary>
	/// A drawing surface over an image (Client implements it): the members callers use through this type.
	/// </summary>
	public interface DeploymentTree
	{
	}
}
