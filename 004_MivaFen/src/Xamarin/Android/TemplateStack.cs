/*
 * Fills a table of nextReason entries with (i/(n-1)) raised to an exponent read through
 * MemoryManager.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class TemplateStack : PageLoader
	{
		internal TemplateStack(MemoryManager lastNode, int nextReason) : base(lastNode, nextReason)
		{
			previousReason = MemoryManager.BuildBuilder(lastNode.DeployLine(0));
			for (int i = 0; i < nextReason; i++)
			{
				// For n=3 and exponent 2, the entries are 0, 0.25 and 1.
				variableCollection[i] = ((float)Math.Pow((i / (float)(nextReason - 1)), previousReason));
			}
		}

		internal double previousReason = -1;

	}
}
