/*
 * A bounded stack of ControlList records. The two factory methods create records without pushing
 * them. FindVector pushes only while the depth is under a limit taken from ComponentService.
 * OpenAssistant pops and RegisterSymbol peeks, and both return null on an empty stack instead of
 * throwing. ShowStub reports the current depth.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class StoreDictionary
	{
		internal StoreDictionary()
		{
			this.generator = new Stack<ControlList>();
		}

		internal int ShowStub
		{
			get
			{
				return this.generator.Count;
			}
		}

		internal ControlList ConnectPath(int generator, BookmarkSet currentManager)
		{
			return new ControlList
			{
				SortImage = generator,
				FindVector = currentManager,
				OpenAssistant = false
			};
		}

		internal ControlList SortImage(int generator, BookmarkSet currentManager, bool parentAddress)
		{
			return new ControlList
			{
				SortImage = generator,
				FindVector = currentManager,
				OpenAssistant = parentAddress
			};
		}

		internal void FindVector(ComponentService generator, ControlList currentManager)
		{
			// The limit is EditSolution plus 2. With EditSolution 3 the stack holds five records,
			// and later pushes are dropped without any signal to the caller.
			if (this.generator.Count >= (int)(generator.EditSolution + '\u0002'))
			{
				return;
			}
			this.generator.Push(currentManager);
		}

		internal ControlList OpenAssistant()
		{
			ControlList result = null;
			if (this.generator.Count > 0)
			{
				result = this.generator.Pop();
			}
			return result;
		}

		internal ControlList RegisterSymbol()
		{
			ControlList result = null;
			if (this.generator.Count > 0)
			{
				result = this.generator.Peek();
			}
			return result;
		}

		private Stack<ControlList> generator;
	}
}
