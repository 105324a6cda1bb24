/*
 * Keeps a stack of SolutionInfo records. The first two methods build records from an int, an
 * ImageSet and a flag; the flag is false in the first and supplied by the caller in the second.
 * ClearClient pushes a record only while the depth stays below a limit taken from an
 * AssemblyHelper. QuoteTemplate pops and OpenStream peeks, and both return null when the stack is
 * empty.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;
	using System.Collections.Generic;

	using MivaFen;
	using MivaFen.Rendering;
	using MivaFen.Core;
	using MivaFen.Core.Primitives;
	using MivaFen.Descriptors;
	using MivaFen.Graphics;

	internal class DirectorySerializer
	{
		private Stack<SolutionInfo> uriCollection;

		internal DirectorySerializer ()
		{
			this.uriCollection = new Stack<SolutionInfo> ();
		}

		/// <summary>
		/// Current stack depth.
		/// </summary>
		internal int CheckConnection {
			get{ return this.uriCollection.Count; }
		}

		internal SolutionInfo SavePartition (int uriCollection, ImageSet containerCache)
		{
			return new SolutionInfo { DeployResource = uriCollection, ClearClient = containerCache, QuoteTemplate = false };
		}

		internal SolutionInfo DeployResource (int uriCollection, ImageSet containerCache, bool filterInitialized)
		{
			return new SolutionInfo { DeployResource = uriCollection, ClearClient = containerCache, QuoteTemplate = filterInitialized };
		}

		internal void ClearClient (AssemblyHelper uriCollection, SolutionInfo containerCache)
		{
			// The push is dropped once the depth reaches SaveProject + 2; with SaveProject 3, at
			// most five records are kept.
			if (this.uriCollection.Count < (uriCollection.SaveProject + 2))
				this.uriCollection.Push (containerCache);
		}

		internal SolutionInfo QuoteTemplate ()
		{
			SolutionInfo result = null;

			// An empty stack returns null instead of throwing.
			if (this.uriCollection.Count > 0)
				result = this.uriCollection.Pop ();

			return result;
		}

		internal SolutionInfo OpenStream ()
		{
			SolutionInfo result = null;

			if (this.uriCollection.Count > 0)
				result = this.uriCollection.Peek ();

			return result;

		}
	}
}
