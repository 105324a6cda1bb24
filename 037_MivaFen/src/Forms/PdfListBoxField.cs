/*
 * Builds a list-box choice field and merges incoming form data into its selection and flags. The
 * public constructor fills a new dictionary, builds widgets from it and styles the first widget.
 * The loading constructor makes sure an Opt array exists before PopulateField reads items and
 * selection from the dictionary. EditToolbar selects items by export value, restores ReadOnly, and
 * sets Sort and CommitOnSelectionChange either from one flag word or from a set/clear pair of
 * words, where long.MaxValue means the word is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	public class PdfListBoxField : PdfListField
	{
		public PdfListBoxField(string name)
			: base(name)
		{
			this.CloneDevice(name);
			this.Type = PdfFieldType.ListBox;

			// These entries form the combined field-and-widget dictionary; Opt starts as an empty
			// array so the item collection has an array to insert into.
			this.OpenToolbar[PdfNames.FT] = PdfNames.Ch;
			this.OpenToolbar[PdfNames.Type] = PdfNames.Annot;
			this.OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;
			this.OpenToolbar[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.OpenToolbar[PdfNames.F] = new PdfCosNumber(4);
			this.OpenToolbar[PdfNames.T] = new PdfCosString(name);
			this.OpenToolbar[PdfNames.Opt] = new PdfCosArray();

			PdfCosDictionary borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1d);
			this.OpenToolbar[PdfNames.BS] = borderStyle;

			// SaveQueue is derived only after every entry is in place, and BuildPartition(true)
			// then creates the widgets, so Widgets[0] exists for the styling below.
			this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);
			this.BuildPartition(true);

            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfListBoxField(string name, PdfCosDictionary fieldDictionary, bool isRoot,
			bool buildWidgets)
			: base(name)
		{
			this.Type = PdfFieldType.ListBox;
			// A missing Opt is created and stored first, because the item collection edits this
			// array in place and needs it to exist.
			PdfCosArray options = fieldDictionary[PdfNames.Opt] as PdfCosArray;
			if (options == null)
			{
				options = new PdfCosArray();
				fieldDictionary[PdfNames.Opt] = options;
			}
			this.OpenToolbar = fieldDictionary;
			// Only a root field takes the name and SaveQueue; a non-root field keeps what the base
			// constructor set.
			if (isRoot)
			{
				this.name = name;
				this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);
			}
			this.BuildPartition(buildWidgets);
			this.PopulateField();
		}

		public bool MultiSelect
		{
			// MultiSelect is a single bit of the HideDialog flag word; the setter sets or clears
			// only that bit and keeps the others.
			get { return ((this.HideDialog & (int)PdfFieldFlags.MultiSelect) == (int)PdfFieldFlags.MultiSelect); }
			set
			{
				int flags = this.HideDialog;
				if (value)
				{
					flags |= (int)PdfFieldFlags.MultiSelect;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.MultiSelect);
				}
				this.HideDialog = flags;
			}
		}

		internal override void EditToolbar(ControlFactory source)
		{
			// ReadOnly is lifted for the duration because the ReduceDisk setter ignores writes
			// while read-only; the saved value is restored afterwards.
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;
			if (source.GenerateMenuItem != null)
			{
				List<int> indexes = new List<int>();
				int index = -1;
				// Values with no matching export value are skipped, and if none match, the current
				// selection is left unchanged.
				for (int i = 0; i < source.GenerateMenuItem.Length; i++)
				{
					index = this.lastOutput.AttachEmulator(source.GenerateMenuItem[i]);
					if (index != (-1))
					{
						indexes.Add(index);
					}
				}
				if (indexes.Count > 0)
				{
					this.SelectedIndexes = indexes.ToArray();
				}
			}
			else
			{
				this.ReduceDisk = source.ShowDockingPane;
			}
			this.ReadOnly = readOnly;
			base.EditToolbar(source);
			// long.MaxValue marks a flag word as not supplied. A full word decides both flags;
			// otherwise DeletePath sets the bits and OpenDevice then clears them.
			if (source.EditToolbar != long.MaxValue)
			{
				this.Sort = (source.EditToolbar & (long)PdfFieldFlags.Sort) == (long)PdfFieldFlags.Sort;
				this.CommitOnSelectionChange = (source.EditToolbar & (long)PdfFieldFlags.CommitOnSelChange) ==
					(long)PdfFieldFlags.CommitOnSelChange;
			}
			else
			{
				if (source.DeletePath != long.MaxValue)
				{
					this.Sort = (source.DeletePath & (long)PdfFieldFlags.Sort) == (long)PdfFieldFlags.Sort;
					this.CommitOnSelectionChange = (source.DeletePath & (long)PdfFieldFlags.CommitOnSelChange) ==
						(long)PdfFieldFlags.CommitOnSelChange;
				}
				if (source.OpenDevice != long.MaxValue)
				{
					// Example: with Sort true and the Sort bit present in OpenDevice, Sort becomes
					// false; without that bit, Sort stays as it was.
					this.Sort = this.Sort && !((source.OpenDevice & (long)PdfFieldFlags.Sort) == (long)PdfFieldFlags.Sort);
					this.CommitOnSelectionChange = this.CommitOnSelectionChange && !((source.OpenDevice & (long)PdfFieldFlags.CommitOnSelChange) ==
						(long)PdfFieldFlags.CommitOnSelChange);
				}
			}
		}
	}
}
