/*
 * Turns one page of encoded drawing commands into an entry of a new QueueSite. NavigateXmlFile
 * fetches the page's bytes from the PageTable. When there are enough of them, it replays them
 * through EnableLine between AddAssembly and DisposeGroup on the builder, passes six values (two
 * divided by the table's LoadBitmap) to SelectIcon, and adds what ResolveNetwork returns.
 * EnableLine decodes opcodes with two-byte signed operands and calls one builder method per
 * command.
 */
using System;
// ReSharper disable InconsistentNaming

namespace MivaFen.Inspector
{
	internal class ViewAttribute
	{
		/// <summary>
		/// Supplies the page bytes and the LoadBitmap divisor; set once in the constructor.
		/// </summary>
		PageTable Right;

		internal ViewAttribute(PageTable page)
		{
			Right = page;
		}

		internal QueueSite NavigateXmlFile(int page, BuilderSerializer managerInitialized)
		{
			var result = new QueueSite();

            // A page failing the lower-bound test yields an empty QueueSite without touching the
            // table.
            if ((page < PaneManagerContextEditor.SaveLine(1068525) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1068529))
				return result;

            byte[] archive = Right.SaveMenu(page);
            // For a null array a constant decides the outcome; otherwise the length must exceed a
            // threshold, and an empty result is returned when the block is skipped.
            if ((archive == null ? PaneManagerContextEditor.SaveLine(1068537) : archive.Length > PaneManagerContextEditor.SaveLine(1068533) ? 1 : 0) != 0)
			{
				// AddAssembly comes before the replay and DisposeGroup after it, so every replayed
				// command falls between these two builder calls.
				managerInitialized.AddAssembly();
				EnableLine(archive, managerInitialized);
				managerInitialized.DisposeGroup();
				// The first and fourth values are divided by Right.LoadBitmap; the other four are
				// passed unchanged.
				var assemblyAction = new ActionEventArgs(PaneManagerContextEditor.AttachDrive(1068541) / Right.LoadBitmap,
													 PaneManagerContextEditor.AttachDrive(1068549),
													 PaneManagerContextEditor.AttachDrive(1068557),
													 PaneManagerContextEditor.AttachDrive(1068565) / Right.LoadBitmap,
													 PaneManagerContextEditor.AttachDrive(1068573),
													 PaneManagerContextEditor.AttachDrive(1068581));
				managerInitialized.SelectIcon(assemblyAction);
				// One entry is added for each page that passes the checks above.
				result.NavigateXmlFile.Add(managerInitialized.ResolveNetwork());
			}

			return result;
		}

		/// <summary>
		/// The index starts at a constant and jumps past each command's opcode and operands; the
		/// loop ends once it reaches the array length.
		/// </summary>
		private void EnableLine(byte[] opentype, BuilderSerializer tag)
		{
			int i = PaneManagerContextEditor.SaveLine(1068589);
			while (i < opentype.Length)
			{
				byte opcode = opentype[i];

				if (opcode == PaneManagerContextEditor.SaveLine(1068597))
				{
					// Each operand is built from two bytes, the first multiplied by a factor plus
					// the second, and then cast to Int16, so values above 32767 become negative.
					var cs = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068669)]*PaneManagerContextEditor.SaveLine(1068673) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068677)]);
					var cl = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068681)]*PaneManagerContextEditor.SaveLine(1068685) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068689)]);
					var ce = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068693)]*PaneManagerContextEditor.SaveLine(1068697) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068701)]);
					var ct = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068705)]*PaneManagerContextEditor.SaveLine(1068709) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068713)]);
					var context = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068717)]*PaneManagerContextEditor.SaveLine(1068721) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068725)]);
					var ca = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068729)]*PaneManagerContextEditor.SaveLine(1068733) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068737)]);

					// The six operands go to SelectProcess in the order they were read.
					tag.SelectProcess(cs, cl, ce, ct, context, ca);

					i += PaneManagerContextEditor.SaveLine(1068741);
				}
				else if (opcode == PaneManagerContextEditor.SaveLine(1068601))
				{
					// This opcode carries no operands, so only the index moves past it.
					tag.PublishReference();
					i += PaneManagerContextEditor.SaveLine(1068745);
				}
				else if (opcode == PaneManagerContextEditor.SaveLine(1068605))
				{
					var x = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068641)]*PaneManagerContextEditor.SaveLine(1068645) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068649)]);
					var y = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068653)]*PaneManagerContextEditor.SaveLine(1068657) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068661)]);

					// Two operands; the next branch has the same shape but uses different offsets
					// and a different step.
					tag.RemoveGroup(x, y);

					i += PaneManagerContextEditor.SaveLine(1068665);
				}
				else if (opcode == PaneManagerContextEditor.SaveLine(1068609))
				{
					var sx = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068613)]*PaneManagerContextEditor.SaveLine(1068617) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068621)]);
					var sy = (Int16) (opentype[i + PaneManagerContextEditor.SaveLine(1068625)]*PaneManagerContextEditor.SaveLine(1068629) +
						opentype[i + PaneManagerContextEditor.SaveLine(1068633)]);

					tag.ExitToolbar(sx, sy);

					i += PaneManagerContextEditor.SaveLine(1068637);
				}
				else
				{
					// An unrecognised byte is skipped one at a time, so decoding continues at the
					// next recognised opcode.
					i++;
				}
			}
		}
    }
}
