/*
 * Pairs an array of integer code points with a DatabaseQueue that describes them. It can also turn
 * the code points back into text split on two separator characters.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
	class ContextAttribute
	{
		int[] lineAvailable;
		DatabaseQueue managerInitialized;
		internal ContextAttribute(int[] lineAvailable, DatabaseQueue managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
		}
		internal int[] SaveLine
		{
			get
			{
				return lineAvailable;															
			}
		}
		internal DatabaseQueue RebuildAddin
		{
			get
			{
				return managerInitialized;														
			}
		}
		/// <summary>
		/// Each element goes through char.ConvertFromUtf32, which throws
		/// ArgumentOutOfRangeException for surrogate values or values above 0x10FFFF, so the array
		/// must hold valid code points.
		/// </summary>
		internal string[] ReplaceComponent()
		{
			StringBuilder objectSerializer = new StringBuilder();							

			for (int x = PaneManagerContextEditor.SaveLine(1401946); x < lineAvailable.Length; x = PaneManagerContextEditor.SaveLine(1401950) + x)
			{
				objectSerializer.Append(char.ConvertFromUtf32(lineAvailable[x]));	
			}

			string s = objectSerializer.ToString();											

			// The array length, slot indexes, separator characters and split options all come from
			// SaveLine keys, so changing a key changes how the text is split.
			char[] separator = new char[PaneManagerContextEditor.SaveLine(1401954)];													
			separator[PaneManagerContextEditor.SaveLine(1401958)] = (char)PaneManagerContextEditor.SaveLine(1401962);																
			separator[PaneManagerContextEditor.SaveLine(1401966)] = (char)PaneManagerContextEditor.SaveLine(1401970);
			return s.Split(separator, (StringSplitOptions)PaneManagerContextEditor.SaveLine(1401974));				
		}
	}
}
