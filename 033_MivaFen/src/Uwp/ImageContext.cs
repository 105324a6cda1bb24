/*
 * Holds a stack of StreamSet entries. ShowDirectory and CleanSymbol only build entries; CheckNode
 * pushes one under a size cap. JoinComponent pops and RebuildResource peeks, and both return null
 * when the stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Uwp
{
	internal class ImageContext
	{
		private Stack<StreamSet> nameMap;

		internal ImageContext()
		{
			this.nameMap = new Stack<StreamSet>();
		}

		internal int DisconnectActivity
		{
			get
			{
				return this.nameMap.Count;
			}
		}

		internal StreamSet ShowDirectory(int nameMap, EmulatorDictionary currentHandler)
		{
			return new StreamSet
			{
				CleanSymbol = nameMap,
				CheckNode = currentHandler,
				JoinComponent = false
			};
		}

		/// <summary>
		/// Same as ShowDirectory, except that the caller chooses JoinComponent.
		/// </summary>
		internal StreamSet CleanSymbol(int nameMap, EmulatorDictionary currentHandler, bool containerInstance)
		{
			return new StreamSet
			{
				CleanSymbol = nameMap,
				CheckNode = currentHandler,
				JoinComponent = containerInstance
			};
		}

		internal void CheckNode(StubAttribute nameMap, StreamSet currentHandler)
		{
			// The cap is OpenProcess + 2, so with OpenProcess 3 a sixth push is dropped without
			// notice.
			if (this.nameMap.Count < nameMap.OpenProcess + 2)
			{
				this.nameMap.Push(currentHandler);
			}
		}

		internal StreamSet JoinComponent()
		{
			StreamSet result = null;
			if (this.nameMap.Count > 0)
			{
				result = this.nameMap.Pop();
			}
			return result;
		}

		internal StreamSet RebuildResource()
		{
			StreamSet result = null;
			if (this.nameMap.Count > 0)
			{
				result = this.nameMap.Peek();
			}
			return result;
		}
	}
}
