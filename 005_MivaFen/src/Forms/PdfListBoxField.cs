/*
 * Models a list-box choice field. The public constructor builds a new field dictionary with widget
 * annotation keys, an empty Opt array and a one-point border style. The internal constructor wraps
 * an existing dictionary and loads its options and selection through PopulateField. MultiSelect
 * switches bit 21 of the ConnectDeployment flag word with the same read-modify-write pattern the
 * base class uses for Sort and CommitOnSelectionChange. UpdateGroup writes incoming field data,
 * either as one plain value or as value strings matched to items, then sets those two flag bits
 * from whichever flag source is present.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public class PdfListBoxField : PdfListField
	{
		#region Constructors

		public PdfListBoxField(string name) : base(name)
		{
			ViewTreeNode(name);

			Type = PdfFieldType.ListBox;

			// Form fields [Ch], annotation dictionary [Widget]
			OrderForm[PdfNames.FT] = PdfNames.Ch;
			OrderForm[PdfNames.Type] = PdfNames.Annot;
			OrderForm[PdfNames.Subtype] = PdfNames.Widget;
			// The annotation starts as a 1x1 rectangle at the origin.
			OrderForm[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// In the PDF annotation flags, 4 is the Print bit.
			OrderForm[PdfNames.F] = new PdfCosNumber(4);
			OrderForm[PdfNames.T] = new PdfCosString(name);
			// Opt has to exist before any item is added, because PdfListItemCollection writes each
			// change straight into this array.
			OrderForm[PdfNames.Opt] = new PdfCosArray();
			// Default border style
			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.S] = PdfNames.S;
			dictionary[PdfNames.W] = new PdfCosNumber(1);
			OrderForm[PdfNames.BS] = dictionary;
			ChangeResource = OutlineSerializer.BuildPage(OrderForm);
			CopyPartition(true);
			// Widgets[0] is used right after CopyPartition, so this code relies on that call
			// leaving at least one widget.
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfListBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool partitionFlag) : base(fieldName)
		{
			Type = PdfFieldType.ListBox;

			// If the loaded dictionary has no Opt array, an empty one is stored, so item sync and
			// PopulateField always have an array to work on.
			if (!(fieldDictionary[PdfNames.Opt] is PdfCosArray options))
			{
				options = new PdfCosArray();
				fieldDictionary[PdfNames.Opt] = options;
			}

			OrderForm = fieldDictionary;
			if (assignName)
			{
				name = fieldName;
				ChangeResource = OutlineSerializer.BuildPage(OrderForm);
			}

			CopyPartition(partitionFlag);

			PopulateField();
		}

		#endregion

		#region Properties

		public bool MultiSelect
		{
			// True only when bit 21 is set; a flag word of 0x200000 reads as true, and 0 reads as
			// false.
			get => (ConnectDeployment & (1 << 21)) == (1 << 21);
            set
			{
				var f = ConnectDeployment;
				if (value)
				{
					f |= (1 << 21);
				}
				else
				{
					f &= ~(1 << 21);
				}

				ConnectDeployment = f;
			}
		}

		#endregion

		#region Methods

		internal override void UpdateGroup(XmlFile fieldData)
		{
			// ReadOnly is lifted for the duration because the OpenPath setter returns without
			// effect on a read-only field; the saved value is restored before base.UpdateGroup
			// runs.
			var readOnly = ReadOnly;
			ReadOnly = false;

			if (fieldData.BuildFile == null)
			{
				OpenPath = fieldData.CloseMenuItem;
			}
			else
			{
				var options = new List<int>();
				var index = -1;
				// Value strings that match no item are skipped, and if none match, the current
				// selection is left as it was.
				for (var i = 0; i < fieldData.BuildFile.Length; i++)
				{
					index = filterAvailable.ResolveServer(fieldData.BuildFile[i]);
					if (index != -1)
					{
						options.Add(index);
					}
				}

				if (options.Count > 0)
				{
					SelectedIndexes = options.ToArray();
				}
			}

			ReadOnly = readOnly;

			base.UpdateGroup(fieldData);

			// A full UpdateGroup value wins and returns early. Otherwise ExitGroup is applied and
			// then each bit set in PrintControl clears its option.
			if (fieldData.UpdateGroup != long.MaxValue)
			{
				Sort = (fieldData.UpdateGroup & (1 << 19)) == (1 << 19);
				CommitOnSelectionChange = (fieldData.UpdateGroup & (1 << 26)) == (1 << 26);
				return;
			}
			else if (fieldData.ExitGroup != long.MaxValue)
			{
				Sort = (fieldData.ExitGroup & (1 << 19)) == (1 << 19);
				CommitOnSelectionChange = (fieldData.ExitGroup & (1 << 26)) == (1 << 26);
			}

			if (fieldData.PrintControl != long.MaxValue)
			{
				if ((fieldData.PrintControl & (1 << 19)) == (1 << 19)) Sort = false;
				if ((fieldData.PrintControl & (1 << 26)) == (1 << 26)) CommitOnSelectionChange = false;
			}
		}

		#endregion Methods
	}
}
