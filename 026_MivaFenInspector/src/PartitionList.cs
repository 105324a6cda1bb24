/*
 * Builds a context menu of icon items. ToggleDatabase stores its arguments in fields and adds two
 * items that turn an angle by 90 degrees. When there is more than one docking pane, it adds a
 * third item that passes the args to ViewReference. Each item's Tag holds the args and an action
 * key, and one click handler reads these back to pick the action.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class PartitionList
	{
		internal ContextMenuStrip ToggleDatabase(DiskScope drivePath, TeltanexEventArgs e, int iconSize)
		{
			// These fields must be set before the items are built, because the icon loader and the
			// Tag setup read them; a later call overwrites them.
			this.iconSize = iconSize;
			this.drivePath = drivePath;
			this.e = e;
			ContextMenuStrip cms = new ContextMenuStrip();
			cms.ShowCheckMargin = false;
			cms.ShowImageMargin = false;
			EditConfig(cms);
			RemoveProcess(cms);
			if (drivePath.BuildDockingPane.Count > 1) // add close active document here
			{
				DisposeMethod(cms);
			}

			return cms;
		}
		private const string Rotate90CW = "Rotate90CW";
		private const string Rotate90CCW = "Rotate90CCW";
		private const string Delete = "Delete";
		private TeltanexEventArgs e;
		private DiskScope drivePath;
		private int iconSize;
		
		private void EditConfig(ContextMenuStrip cms)
		{
			ComponentResolver i = new ComponentResolver();
			i.Image = (System.Drawing.Image)EditSymbol(IconConverterContextEditor.NavigateXmlFile(21153));
			i.Click += new System.EventHandler(ExitAssistant);
			// Tag captures the current event args and this action key; the click handler compares
			// the key against the same lookup to choose what to do.
			i.Tag = new object[] { e, IconConverterContextEditor.NavigateXmlFile(21153) };
			var t = cms.Items.Add(i);
		}
		private void RemoveProcess(ContextMenuStrip cms)
		{
			ComponentResolver i = new ComponentResolver();
			i.Image = (System.Drawing.Image)EditSymbol(IconConverterContextEditor.NavigateXmlFile(21174));
			i.Click += new System.EventHandler(ExitAssistant);
			i.Tag = new object[] { e, IconConverterContextEditor.NavigateXmlFile(21174) };
			var t = cms.Items.Add(i);
		}
		private void DisposeMethod(ContextMenuStrip cms)
		{
			ComponentResolver i = new ComponentResolver();
			i.Image = (System.Drawing.Image)EditSymbol(IconConverterContextEditor.NavigateXmlFile(19645));
			i.Click += new System.EventHandler(ExitAssistant);
			i.Tag = new object[] { e, IconConverterContextEditor.NavigateXmlFile(19645) };
			cms.Items.Add(i);
		}
		private void ExitAssistant(object sender, System.EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			var tags = item.Tag as object[];
			TeltanexEventArgs ea = tags[0] as TeltanexEventArgs;
			string action = tags[1] as string;

			// handle each icons clicking
			if (action == IconConverterContextEditor.NavigateXmlFile(21153)) // Rotate90CW
			{
				// One subtraction wraps the angle, e.g. 270 + 90 = 360 becomes 0; the result stays
				// within 0–359 only if the angle started there.
				int angle = ea.EditSymbol + 90;
				if (angle >= 360)
				{
					angle -= 360;
				}
				ea.EditSymbol = angle;
			}
			else if (action == IconConverterContextEditor.NavigateXmlFile(21174)) // Rotate90CCW
			{
				int angle = ea.EditSymbol - 90;
				if (angle < 0)
				{
					angle += 360;
				}
				ea.EditSymbol = angle;
			}
			else if (action == IconConverterContextEditor.NavigateXmlFile(19645)) // Delete
			{
				// drivePath is read from the field at click time, not taken from Tag, so it is
				// whatever the latest ToggleDatabase call passed.
				drivePath.ViewReference(ea);
			}
		}
		
		private Bitmap EditSymbol(string iconName)
		{
			string dpi = IconConverterContextEditor.NavigateXmlFile(20998);
			// Icon size picks one of three name suffixes by checking two thresholds, smallest
			// first; the first branch repeats the default.
			if (iconSize < PaneManagerContextEditor.SaveLine(15300)) // one big if statement
			{
				dpi = IconConverterContextEditor.NavigateXmlFile(20998);
			}
			else if (iconSize < PaneManagerContextEditor.SaveLine(15304))
			{
				dpi = IconConverterContextEditor.NavigateXmlFile(21005);
			}
			else {
				dpi = IconConverterContextEditor.NavigateXmlFile(21012);
			}

			iconName = iconName + dpi + IconConverterContextEditor.NavigateXmlFile(21019);
			// If no resource has the built name, the stream is null and loading the bitmap fails.
			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(IconConverterContextEditor.NavigateXmlFile(21028) + iconName))
			{
				// Resolution scales with icon size from 96 at 16 pixels, e.g. iconSize 32 gives
				// 192.
				float dpp = 96f * iconSize / 16; // it's always 96 for normal images
				Bitmap obj = (Bitmap)Bitmap.FromStream(stream);
				obj.SetResolution(dpp, dpp);
				return obj;
			}
		}
	}
}
