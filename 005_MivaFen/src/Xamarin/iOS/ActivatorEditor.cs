/*
 * Keeps either one DomainTree, or three DomainTree objects with three SolutionQueue objects in
 * parallel arrays that share the same slot indexes. The static DisableDrive overloads choose the
 * concrete layout: the single-tree overload forwards to MemoryScope and the six-argument overload
 * to AddinLayout. UpdateOptions reports which of the two layout constants applies, so callers can
 * tell whether _queues exists.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
		internal abstract class ActivatorEditor
	{
		internal const int singleTableLayout = 0;

				internal const int tripleTableLayout = 1;

				#region Fields

		internal static readonly int thirdIndex;

		internal static readonly int singleIndex;

		internal static readonly int secondIndex;

		internal static readonly int firstIndex;

		internal SolutionQueue[] _queues;

		internal DomainTree[] _trees;

		internal static readonly string newLine = System.Environment.NewLine;

		#endregion


		#region Methods

		internal static ActivatorEditor DisableDrive(DomainTree first, DomainTree second, DomainTree third, SolutionQueue firstQueue, SolutionQueue secondQueue, SolutionQueue thirdQueue)
		{
			return AddinLayout.DisableDrive(first, second, third, firstQueue, secondQueue, thirdQueue);
		}

		internal static ActivatorEditor DisableDrive(DomainTree tree)
		{
			return MemoryScope.DisableDrive(tree);
		}

		#endregion


		#region Properties

		internal abstract int UpdateOptions
		{
			get;
		}

		#endregion


		#region Constructors

		protected internal ActivatorEditor(DomainTree tree)
		{
			_trees = new DomainTree[1];
			// The single layout has no queues, so code reading _queues must check UpdateOptions
			// first or it will hit a null array.
			_queues = null;
			// singleIndex is 0 by the time this runs, because the static constructor finishes
			// before any instance constructor, so this writes the only slot of the one-element
			// array.
			_trees[singleIndex] = tree;
		}

		protected internal ActivatorEditor(DomainTree first, DomainTree second, DomainTree third, SolutionQueue firstQueue, SolutionQueue secondQueue, SolutionQueue thirdQueue)
		{
			_trees = new DomainTree[3];
			_queues = new SolutionQueue[3];
			_trees[firstIndex] = first;
			_trees[secondIndex] = second;
			_trees[thirdIndex] = third;
			_queues[firstIndex] = firstQueue;
			_queues[secondIndex] = secondQueue;
			_queues[thirdIndex] = thirdQueue;
		}

		/// <summary>
		/// firstIndex and singleIndex both map to slot 0, so the first tree of the triple layout
		/// and the lone tree share a position.
		/// </summary>
		static ActivatorEditor()
		{
			thirdIndex = 2;
			singleIndex = 0;
			secondIndex = 1;
			firstIndex = 0;
		}

		#endregion
	}
}
