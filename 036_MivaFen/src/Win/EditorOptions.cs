/*
 * Pairs an array of code points with an AssistantFactory, and turns the code points back into text
 * split into words.
 */
using System;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
using System.Reflection.Emit;

namespace MivaFen.Win
{
	internal class EditorOptions
	{
		private int[] u16s;
		private AssistantFactory raster;

		internal EditorOptions(int[] u16s, AssistantFactory raster)
		{
			this.u16s = u16s;
			this.raster = raster;
		}

		internal int[] SplitDockingPane
		{
			get
			{
				return this.u16s;
			}
		}

		internal AssistantFactory IncreaseXmlFile
		{
			get
			{
				return this.raster;
			}
		}

		internal string[] NavigateSelection()
		{
			StringBuilder str = new StringBuilder();
			
			for(int i=0; i<u16s.Length; i++)
			{
				// ConvertFromUtf32 throws for surrogate or out-of-range values.
				str.Append(Char.ConvertFromUtf32(this.u16s[i]));
			}
			// Empty pieces are dropped, so "a  b\n" yields two words.
			return str.ToString().Split(new char[]{' ','\n'}, StringSplitOptions.RemoveEmptyEntries);
		}
		
	}
}
