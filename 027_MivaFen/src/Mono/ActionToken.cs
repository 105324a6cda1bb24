/*
 * Keeps a list of value ranges, each mapped to one number, and answers which number a given value
 * falls in.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class ActionToken : ToolbarLayout
	{
		private ushort[] managerInstance;

		internal ActionToken()
		{
			this.generatorDisposed = 2;
		}

		internal static ActionToken ToggleImage(Stream rootPath)
		{
			ActionToken rootLogLast = new ActionToken();

			ushort releaseBoolean = ExtractProcess(rootPath, ref rootLogLast.isValid);

			if (rootLogLast.isValid)
			{
				// Each range takes three ushorts (start, end, mapped value), so a count of 4 reads
				// 12 values.
				rootLogLast.managerInstance = new ushort[releaseBoolean * 3];
				EnableForm(rootPath, rootLogLast.managerInstance, ref rootLogLast.isValid);
			}

			return rootLogLast;
		}

		/// <summary>
		/// Scans the ranges in stored order and returns the first match, or -1 if none holds the
		/// value; with the triple (10,20,3), input 15 gives 3 and input 21 gives -1.
		/// </summary>
		internal override int IncreaseAssistant(int rootPath)
		{
			for (int captionHeader = 0; captionHeader < this.managerInstance.Length; captionHeader += 3)
			{
				if (this.managerInstance[captionHeader] <= rootPath && rootPath <= this.managerInstance[captionHeader + 1])
				{
					return this.managerInstance[captionHeader + 2];
				}
			}

			return -1;
		}
	}
}
