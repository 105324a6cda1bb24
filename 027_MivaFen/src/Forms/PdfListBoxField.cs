/*
 * Models a list box form field and keeps its selection settings as bits of ExitActivity. The
 * public constructor builds a new choice-field dictionary and gives the first widget a Helvetica
 * 10 pt black default look. The internal constructor wraps a dictionary already read from a
 * document and fills Items and the selection from it. ReplaceGroup applies incoming values by
 * matching item values, calls the base class, and then reads the Sort and CommitOnSelectionChange
 * bits from the settings.
 */
using System;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents list box field of a PDF interactive form.
	/// </summary>
	public class PdfListBoxField : PdfListField
	{		
		/// <summary>
		/// Initializes a new instance of the PdfListBoxField class.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		public PdfListBoxField(string name) : base(name)
		{           
            this.ListBuilder(name);
			this.Type = PdfFieldType.ListBox;

			// The field and its widget share this one dictionary, so it gets both the field
			// entries (FT Ch, T) and the annotation entries (Type Annot, Subtype Widget, Rect, F),
			// with Rect starting as a 1 by 1 box at the origin.
			this.FindPlugin[PdfNames.FT] = PdfNames.Ch;
			this.FindPlugin[PdfNames.Type] = PdfNames.Annot;
			this.FindPlugin[PdfNames.Subtype] = PdfNames.Widget;
			this.FindPlugin[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			this.FindPlugin[PdfNames.F] = new PdfCosNumber(4);
			this.FindPlugin[PdfNames.T] = new PdfCosString(name);
			// Opt must exist as an array before any item is added, because PdfListItemCollection
			// casts it and inserts into it without a null check.
			this.FindPlugin[PdfNames.Opt] = new PdfCosArray();

			PdfCosDictionary bs = new PdfCosDictionary();
			bs[PdfNames.S] = PdfNames.S;
			bs[PdfNames.W] = new PdfCosNumber(1);
			this.FindPlugin[PdfNames.BS] = bs;

			this.DisableDevice = MivaFen.Mono.IconStack.DisconnectFile(this.FindPlugin);            
            // Widgets[0] is read just below, so NavigatePage has to run first and after the
            // dictionary is complete.
            this.NavigatePage(true);

            // create default skin using helvetica 10pts font
            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);            
		}		

		internal PdfListBoxField(string name, PdfCosDictionary dictionary, bool assignName, bool initializeWidgets) : base(name)
		{
			this.Type = PdfFieldType.ListBox;
			
			// A loaded dictionary may lack Opt, so an empty array is stored back; PopulateField
			// and later item edits through PdfListItemCollection then always find one.
			PdfCosArray optionsArr = dictionary[PdfNames.Opt] as PdfCosArray;

			if (optionsArr == null)
			{
				optionsArr = new PdfCosArray();
				dictionary[PdfNames.Opt] = optionsArr;
			}

			this.FindPlugin = dictionary;

			if (assignName == true)
			{
				this.name = name;
				this.DisableDevice = MivaFen.Mono.IconStack.DisconnectFile(this.FindPlugin);                
			}

            this.NavigatePage(initializeWidgets);
			// PopulateField runs last, once the dictionary and widgets are in place, and fills
			// Items and the selection from Opt, V and I.
			this.PopulateField();
		}

		#region Public Properties
        /// <summary>
        /// Gets and sets a value indicating whether more than one item in the list box can be selected at a time.
        /// </summary>
		public bool MultiSelect              
        {
            // 2097152 is 1 << 21; the getter reads only that bit of ExitActivity, and the setter
            // changes only that bit and leaves every other bit as it was.
            get { return (this.ExitActivity & 2097152) == 2097152; }
            set
            {
                int fontSize = this.ExitActivity;

                if (value == true)
                {                    
                    fontSize = fontSize | 2097152;
                }
                else
                {
                    fontSize = fontSize & -2097153; // 0xFFDFFFFF                    
                }

                this.ExitActivity = fontSize;
            }
        }	
		#endregion

		#region Internal Methods
		internal override void ReplaceGroup(MivaFen.Mono.TemplateScope settings)
		{
			bool readOnlyValue = this.ReadOnly;   // we must have writte access to set form value
			this.ReadOnly = false;

			// With no CloneTextFile, the single DeleteNode string goes through ReduceResource,
			// which selects the first item with that Value or, in an editable field, keeps it as
			// an unlisted value. Otherwise each string is matched to an item index by Value and
			// unmatched strings are dropped; if none match, the selection stays as it was.
			if (settings.CloneTextFile == null)
			{
				this.ReduceResource = settings.DeleteNode;
			}
			else
			{
				List<int> arr = new List<int>();
				int i = -1;

				for (int j = 0; j < settings.CloneTextFile.Length; j++)
				{
					i = this.colorCount.DeployDatabase(settings.CloneTextFile[j]);

					if (i != -1)
					{
						arr.Add(i);
					}
				}

				if (arr.Count > 0)
				{
					this.SelectedIndexes = arr.ToArray();
				}
			}
			
			// ReadOnly is restored before base.ReplaceGroup runs, so the base call sees the
			// field's own setting.
			this.ReadOnly = readOnlyValue;

            base.ReplaceGroup(settings);

            // long.MaxValue marks a bit set as absent. When ReplaceGroup is present, it alone
            // decides both flags and the method returns. Otherwise ResolveActivity sets them, and
            // UncheckGroup, when present, then overrides them with the inverse of its bits; for
            // example UncheckGroup = 524288 gives Sort false and CommitOnSelectionChange true.
            if (settings.ReplaceGroup != long.MaxValue)
            {
                this.Sort = ((settings.ReplaceGroup & 524288) == 524288);
                this.CommitOnSelectionChange = ((settings.ReplaceGroup & 67108864) == 67108864);
                return;
            }
            else if (settings.ResolveActivity != long.MaxValue)
            {
                this.Sort = ((settings.ResolveActivity & 524288) == 524288);
                this.CommitOnSelectionChange = ((settings.ResolveActivity & 67108864) == 67108864);
            }

            if (settings.UncheckGroup != long.MaxValue)
            {
                this.Sort = !((settings.UncheckGroup & 524288) == 524288);
                this.CommitOnSelectionChange = !((settings.UncheckGroup & 67108864) == 67108864);
            }
		}
		#endregion
	}
}
