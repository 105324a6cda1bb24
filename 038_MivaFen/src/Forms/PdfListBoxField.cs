/*
 * Builds and restores a list box form field over a PDF choice-field dictionary. The public
 * constructor fills a fresh widget dictionary with the choice field type, the print flag, the
 * name, an empty option array and a one-point border, registers it and gives the first widget a
 * default font. The internal constructor adopts an existing dictionary, adds an Opt array if there
 * is none, and rebuilds items and selection through PopulateField. PrintActivity applies imported
 * data to the selection, then adjusts the Sort and CommitOnSelectionChange flags.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
	public class PdfListBoxField : PdfListField
	{
		public PdfListBoxField(string name)
			: base(name)
		{
			ProcessMenu(name);

			this.Type = PdfFieldType.ListBox;

			AllocateResource[MivaFen.Core.PdfNames.FT] = MivaFen.Core.PdfNames.Ch;

			AllocateResource[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Annot;

			AllocateResource[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Widget;

			// The rectangle starts as a 1 by 1 box at the origin.
			AllocateResource[MivaFen.Core.PdfNames.Rect] = new MivaFen.Core.Cos.PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });

			AllocateResource[MivaFen.Core.PdfNames.F] = new MivaFen.Core.Cos.PdfCosNumber((int)PdfAnnotationFlags.Print);

			AllocateResource[MivaFen.Core.PdfNames.T] = new MivaFen.Core.Cos.PdfCosString(name);

			AllocateResource[MivaFen.Core.PdfNames.Opt] = new MivaFen.Core.Cos.PdfCosArray();

			MivaFen.Core.Cos.PdfCosDictionary borderStyle = new MivaFen.Core.Cos.PdfCosDictionary();
			borderStyle[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.S;
			// The border style dictionary sets a width of 1.
			borderStyle[MivaFen.Core.PdfNames.W] = new MivaFen.Core.Cos.PdfCosNumber(1.0);				
			AllocateResource[MivaFen.Core.PdfNames.BS] = borderStyle;			
			
			AllocateReference = WindowScope.PrintServer(AllocateResource);

			BuildConnection(true);

			// Widget 0 gets 10-point Helvetica in black, so a new list box has a font for its
			// appearance; PdfListBoxWidget draws no text while Font is null.
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfListBoxField(string name, PdfCosDictionary dictionary, bool assignName, bool buildOption)
			: base(name)
		{		
			this.Type = PdfFieldType.ListBox;

			// The items collection edits this Opt array in place, so one must exist before items
			// are loaded or added.
			PdfCosArray options = dictionary[MivaFen.Core.PdfNames.Opt] as PdfCosArray;

			if (options == null)
			{
				options = new PdfCosArray();
				dictionary[MivaFen.Core.PdfNames.Opt] = options;
			}

			this.AllocateResource = dictionary;

			if (assignName)
			{
				this.name = name;
                
                AllocateReference = WindowScope.PrintServer(AllocateResource);
			}

			BuildConnection(buildOption);

			PopulateField();
		}

		public bool MultiSelect
		{
			get
			{
				// True only when the Multiselect bit is set in the field flags; the setter leaves
				// every other bit as it was.
				return (BatchBuildTemplate & (int)PdfFieldFlags.Multiselect) == (int)PdfFieldFlags.Multiselect;
			}
			set
			{
				int flags = BatchBuildTemplate;

				if (value)
				{
					flags |=  (int)PdfFieldFlags.Multiselect;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.Multiselect);
				}

				BatchBuildTemplate = flags;
			}
		}

		internal override void PrintActivity(BookmarkStack data)
		{
			// ReadOnly is lifted for the update because the OpenStream setter ignores writes on a
			// read-only field; it is restored before the base call.
			bool wasReadOnly = ReadOnly;

			ReadOnly = false;

			// With no value list, the single value goes through OpenStream. Otherwise each value
			// is matched to the first item with that export value, unmatched values are dropped,
			// and if none match the selection is kept.
			if (data.ListDatabase == null)
			{
				OpenStream = data.DisconnectPlugin;
			}
			else
			{
				System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
				int index = -1;

				for (int i = 0; i < data.ListDatabase.Length; i++)
				{
					index = variableCount.JoinPlugin(data.ListDatabase[i]);

					if (index != -1)
					{
						indexes.Add(index);
					}
				}

				if (indexes.Count > 0)
				{
					SelectedIndexes = indexes.ToArray();
				}
			}

			ReadOnly = wasReadOnly;	

			base.PrintActivity(data);

			// long.MaxValue marks a flag word as absent. A present PrintActivity word sets both
			// flags outright and skips the rest. Otherwise TestStub bits can only turn flags on
			// and ToggleForm bits can only turn them off, applied in that order.
			if (data.PrintActivity != long.MaxValue)
			{
                Sort = (data.PrintActivity & (long)PdfInteractivityFlags.Sort) == (long)PdfInteractivityFlags.Sort;
                CommitOnSelectionChange = (data.PrintActivity & (long)PdfInteractivityFlags.CommitOnSelectionChange) == (long)PdfInteractivityFlags.CommitOnSelectionChange;				
				return;
			}

			if (data.TestStub != long.MaxValue)
			{
				Sort = Sort || (data.TestStub & (long)PdfInteractivityFlags.Sort) == (long)PdfInteractivityFlags.Sort;
				CommitOnSelectionChange = CommitOnSelectionChange || (data.TestStub & (long)PdfInteractivityFlags.CommitOnSelectionChange) == (long)PdfInteractivityFlags.CommitOnSelectionChange;
			}

			if (data.ToggleForm != long.MaxValue)
			{
				// For example, Sort true together with a ToggleForm word that has the Sort bit set
				// leaves Sort false.
				Sort = Sort && !((data.ToggleForm & (long)PdfInteractivityFlags.Sort) == (long)PdfInteractivityFlags.Sort);
				CommitOnSelectionChange = CommitOnSelectionChange && !((data.ToggleForm & (long)PdfInteractivityFlags.CommitOnSelectionChange) == (long)PdfInteractivityFlags.CommitOnSelectionChange);
			}
		}
    }
}
