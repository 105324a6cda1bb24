/*
 * Keeps a stack of SolutionManager entries whose depth is capped by the DriveFactory passed to
 * each push. SortAddin and CopyAddin only build entries; they differ in whether ShowCondition is
 * forced to false. ProcessSelection pushes, ShowCondition pops and ProcessAssistant peeks. Pop and
 * peek return null on an empty stack.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	class DeviceAttribute
	{
		private Stack<SolutionManager> stack;

		internal DeviceAttribute()
		{
			this.stack = new Stack<SolutionManager>();
		}

		internal int SearchEditor
		{
			get
			{
				return this.stack.Count;
			}
		}

		internal SolutionManager SortAddin(int index, VectorDesigner lookup)
		{
			return new SolutionManager() { CopyAddin = index, ProcessSelection = lookup, ShowCondition = false };
		}

		internal SolutionManager CopyAddin(int index, VectorDesigner lookup, bool flag)
		{
			return new SolutionManager() { CopyAddin = index, ProcessSelection = lookup, ShowCondition = flag };
		}

		internal void ProcessSelection(DriveFactory shaping, SolutionManager entry)
		{
			// Once Count reaches ViewXmlFile + 2, pushes are dropped silently. For example,
			// ViewXmlFile 3 allows five entries.
			if (this.stack.Count < shaping.ViewXmlFile + 2)
			{
				this.stack.Push(entry);
			}
		}

		internal SolutionManager ShowCondition()
		{
			SolutionManager entry = null;

			if (this.stack.Count > 0)
			{
				entry = this.stack.Pop();
			}

			return entry;
		}

		internal SolutionManager ProcessAssistant()
		{
			SolutionManager entry = null;

			if (this.stack.Count > 0)
			{
				entry = this.stack.Peek();
			}

			return entry;
		}
	}
}
