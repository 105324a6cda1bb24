/*
 * Hands out CommandStack nodes along a chain linked through parentFilter and starting at a
 * sentinel head, reusing nodes left from earlier passes; Rewind restarts reuse from the head and
 * Reset discards the whole chain.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System.Windows;

namespace SeldaZo
{
	class CommandStackPool
	{
		CommandStack head, current;


		internal CommandStackPool()
		{
			Reset();
		}
		
		internal CommandStack Next(int x, int y, int count, int value)
		{
			var deltaOld = current.parentFilter;
			if (deltaOld == null)
			{
				// there is no deltaOld, create the new one.
				deltaOld = new CommandStack(x, y, count, value);
				current.parentFilter = deltaOld;
			}
			else
			{
				// reuse the previous one
				deltaOld.valuesEnabled = x;
				deltaOld.optionsCollection = y;
				deltaOld.currentMessage = count;
				deltaOld.currentLog = value;

				// Clearing these two references keeps a reused node from carrying values set
				// during its previous use.
				deltaOld.firstId = null;
				deltaOld.colorHandle = null;
			}

			current = current.parentFilter;
			return deltaOld;
		}

		internal void Rewind()
		{
			// move to base
			current = head;
		}	

		internal void Reset()
		{
			head = current = new CommandStack(short.MaxValue, short.MaxValue, 0, 0);
		}

	}
}
