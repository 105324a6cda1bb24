/*
 * Reorders glyphs inside each cluster of an OutlineStack and then marks one glyph per cluster.
 * ExtractWindow first runs ProcessCollection.GeneratePlugin. It then walks the clusters with
 * CloneEmulator and passes each one to JoinPlugin, which rotates glyphs in place. A final pass
 * marks each cluster's first DetachConnection glyph.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Primitives;
using MivaFen.Filters;
namespace MivaFen.Xamarin.Mac
{
	class PageHelper: BookmarkInvoker
	{
		/// <summary>
		/// Bit mask built from ProcessLine results; in JoinPlugin a glyph whose
		/// ConnectActivity(LoadImage) shares any bit with it stops the forward scan.
		/// </summary>
		static long stopCategories = ToolbarLoader.ProcessLine(24) | ToolbarLoader.ProcessLine(25) | 
		      ToolbarLoader.ProcessLine(26) | ToolbarLoader.ProcessLine(45) | ToolbarLoader.ProcessLine(46) | 
		      ToolbarLoader.ProcessLine(47) | ToolbarLoader.ProcessLine(27) | ToolbarLoader.ProcessLine(28) | 
		      ToolbarLoader.ProcessLine(29) | ToolbarLoader.ProcessLine(30) | ToolbarLoader.ProcessLine(33) | 
		      ToolbarLoader.ProcessLine(34) | ToolbarLoader.ProcessLine(35) | ToolbarLoader.ProcessLine(22) | 
		      ToolbarLoader.ProcessLine(37) | ToolbarLoader.ProcessLine(38) | ToolbarLoader.ProcessLine(39) | 
		      ToolbarLoader.ProcessLine(23);

		public PageHelper()
		{
		}

		public bool ExtractWindow(IconScope addressInstance, OtfFont queryHeader, 
			OutlineStack currentCategory)
		{
			bool changed = false;

			int options = 0;

			// The returned flag reflects only this call; the reordering and marking below never
			// change it.
			if (ProcessCollection.GeneratePlugin(queryHeader, currentCategory, 7, 1, 18, options))
			{
				changed = true;
			}

			ToolbarDesigner[] glyphs;
			int count = currentCategory.CheckDatabase;
			int start = 0;
			// CloneEmulator(start) gives the end of the cluster that begins at start, so clusters
			// are walked as half-open ranges; an empty buffer skips the loop.
			int end = count != 0 ? currentCategory.CloneEmulator(0) : 0;
			while (start < count)
			{
				JoinPlugin(currentCategory, start, end);

				start = end;
				end = currentCategory.CloneEmulator(start);
			}
			glyphs = currentCategory.LoadImage;
			int total = currentCategory.CheckDatabase;
			int clusterStart = 0;
			int clusterEnd = total != 0 ? currentCategory.CloneEmulator(0) : 0;
			while (clusterStart < total)
			{
				for (int index = clusterStart; index < clusterEnd; index++)
				{
					if (glyphs[index].DetachConnection())
					{
						glyphs[index].LoadImage = 22;

						// Only the first matching glyph in a cluster is changed.
						break;
					}
				}
				clusterStart = clusterEnd;
				clusterEnd = currentCategory.CloneEmulator(clusterStart);
			}

			return changed;
		}

		private void JoinPlugin(OutlineStack buffer, int start, int end)
		{
			// Clusters whose first glyph's low four NavigateConnection bits map to no category in
			// this set are left as they are.
			if ((ToolbarLoader.PrintDockingPane(buffer.LoadImage[start].NavigateConnection & 
				15) & (ToolbarLoader.ChangeNode(0) | ToolbarLoader.ChangeNode(1) |
				ToolbarLoader.ChangeNode(2) | ToolbarLoader.ChangeNode(5) | ToolbarLoader.ChangeNode(7) | 0)) == 0)
			{
				return;
			}

			ToolbarDesigner[] glyphs = buffer.LoadImage;

			// Moves the leading glyph to just before the first stop glyph. For example, with start
			// 0, end 4 and a stop at 3, index becomes 2, LoadDialog(0, 3) runs, glyphs 1 and 2
			// shift left and the first glyph lands at 2.
			if (glyphs[start].LoadImage == 18 && end - start > 1)
			{
				for (int index = start + 1; index < end; index++)
				{
					bool stop = (ToolbarLoader.ConnectActivity(glyphs[index].LoadImage) & PageHelper.stopCategories) != 0L || PrintDockingPane(glyphs[index]);

					if (stop || index == end - 1)
					{
						if (stop)
						{
							index--;
						}

						buffer.LoadDialog(start, index + 1);

						ToolbarDesigner first = glyphs[start];

						for (int k = 0; k < index - start; k++)
						{
							glyphs[start + k] = glyphs[start + 1 + k];
						}

						glyphs[index] = first;

						break;
					}
				}
			}

			// Glyphs matched by PrintDockingPane move insertAt past themselves; a later glyph with
			// category bit 22 or 23 and RegisterConfig() 0 is rotated right into insertAt.
			int insertAt = start;

			for (int index = start; index < end; index++)
			{
				int category = ToolbarLoader.PrintDockingPane(glyphs[index].LoadImage);

				if (PrintDockingPane(glyphs[index]))
				{
					insertAt = index + 1;
				}
				else
				{
					if ((category & (ToolbarLoader.ChangeNode(22) | ToolbarLoader.ChangeNode(23))) != 0 && glyphs[index].RegisterConfig() == 0 && insertAt < index)
					{
						buffer.LoadDialog(insertAt, index + 1);

						ToolbarDesigner glyph = glyphs[index];

						for (int k = index - insertAt - 1; k >= 0; k--)
						{
							glyphs[insertAt + 1 + k] = glyphs[insertAt + k];
						}

						glyphs[insertAt] = glyph;
					}
				}
			}
		}

		/// <summary>
		/// For three LoadImage values this returns the negation of ShowAspect; every other glyph
		/// gives false.
		/// </summary>
		private bool PrintDockingPane(ToolbarDesigner glyph)
		{
			if (glyph.LoadImage == 12 || glyph.LoadImage == 53 || glyph.LoadImage == 44)
			{
				return !glyph.ShowAspect();
			}

			return false;
		}
	}
}
