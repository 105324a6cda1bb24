/*
 * Extends QueueType with two boolean flags, each a property over a private field that stays false
 * until set.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class DockingPaneEventArgs : QueueType
	{
		/// <summary>
		/// Passes the dictionary straight to the base constructor; it sets nothing else.
		/// </summary>
		internal DockingPaneEventArgs(PdfCosDictionary logPosition) : base(logPosition)
		{
		}

		private bool nextHandler;
		internal bool UncheckEditor { get { return nextHandler; } set { nextHandler = value; } }

		private bool keywordsList;
		internal bool ReduceNode { get { return keywordsList; } set { keywordsList = value; } }
	}
}
