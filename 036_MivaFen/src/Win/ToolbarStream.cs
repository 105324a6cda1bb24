/*
 * Reads a record of a format number and two signed values, plus trailing fields that depend on the
 * format. Format 2 stores one extra ushort. Format 3 reads two ushorts and drops them, so the
 * stream still moves past them. DetachBuilder hands out the two signed values as doubles for
 * formats 1 to 3 and throws NotSupportedException for any other format.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ToolbarStream : OtfTable
	{
		private ushort previousNode;
		private short managerHandle;
		private short nodeSet;

		private ushort log;

		// end fields

		public ToolbarStream()
		{
		}



		internal short BuildStore
		{
			get { return managerHandle; }
		}

		internal short SplitResource
		{
			get { return nodeSet; }
		}


		// static methods
		internal static ToolbarStream DisposeActivator(Stream dataSet)
		{
			ToolbarStream act = new ToolbarStream();

			act.previousNode = PrintActivator(dataSet, ref act.isValid);
			act.managerHandle = AllocateToolbar(dataSet, ref act.isValid);
			act.nodeSet = AllocateToolbar(dataSet, ref act.isValid);


			if (act.previousNode == 2)
			{
				act.log = PrintActivator(dataSet, ref act.isValid);
			}
			else if (act.previousNode == 3)
			{
				ushort var_selector = PrintActivator(dataSet, ref act.isValid);
				ushort name_record = PrintActivator(dataSet, ref act.isValid);
			}

			return act;
		}


		internal void DetachBuilder(Graphics.Fonts.Otf.OtfFont dataSet, out double keywordsList, out double lineList)
		{
			// All supported formats give the same result: for example, managerHandle -50 and
			// nodeSet 700 give -50.0 and 700.0.
			switch (previousNode)
			{
				case 1:
					{
						keywordsList = managerHandle;
						lineList = nodeSet;

						break;
					}
				case 2:
					{
						keywordsList = managerHandle;
						lineList = nodeSet;

						break;
					}
				case 3:
					{
						keywordsList = managerHandle;
						lineList = nodeSet;

						break;
					}

				default: 
					throw new NotSupportedException();
			}
		}
	}

}
