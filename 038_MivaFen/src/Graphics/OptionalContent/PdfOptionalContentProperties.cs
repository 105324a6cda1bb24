/*
 * Models a document's optional content properties dictionary: the list of all groups and a default
 * configuration under D with ON, OFF and Locked arrays, plus a display tree built from its Order
 * array. The public constructor builds an empty dictionary for new content. The internal
 * constructor wraps an existing dictionary, adds any missing D, ON, OFF, Locked or Order entries,
 * and sets each group's DefaultState and Locked flag from those arrays. Each of the On, Off and
 * Locked lists is tied to the COS array stored under its key.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.LogicalStructure;
using MivaFen.Xmp;

namespace MivaFen.Graphics.OptionalContent
{
	public class PdfOptionalContentProperties
	{
		private PdfCosDictionary cosOptionalContentCProperties;
		private PdfOptionalContentGroupList pdfOCGs;
		private PdfOptionalContentGroupList pdfOn;
		private PdfOptionalContentGroupList pdfOff;
		private PdfOptionalContentGroupList pdfLocked;
		private PdfOptionalContentDisplayTree pdfDisplayTree;

		/// <summary>
		/// D gets a Name and empty ON, OFF and Locked arrays, with no BaseState or Order entry.
		/// </summary>
		public PdfOptionalContentProperties()
		{
			this.cosOptionalContentCProperties = new PdfCosDictionaryContainer();
			this.pdfOCGs = new PdfOptionalContentGroupList();
			this.cosOptionalContentCProperties[PdfNames.OCGs] = this.pdfOCGs.CosOCGArray;

			PdfCosDictionary cosOptionalContentDefaultProperties = new PdfCosDictionary();
			cosOptionalContentDefaultProperties[PdfNames.Name] = new PdfCosString("All layers visible by default");
			this.pdfOn = new PdfOptionalContentGroupList();
			cosOptionalContentDefaultProperties[PdfNames.ON] = this.pdfOn.CosOCGArray;
			this.pdfOff = new PdfOptionalContentGroupList();
			cosOptionalContentDefaultProperties[PdfNames.OFF] = this.pdfOff.CosOCGArray;
			this.pdfLocked = new PdfOptionalContentGroupList();
			cosOptionalContentDefaultProperties[PdfNames.Locked] = this.pdfLocked.CosOCGArray;
			this.cosOptionalContentCProperties[PdfNames.D] = cosOptionalContentDefaultProperties;
			this.pdfDisplayTree = new PdfOptionalContentDisplayTree();
		}


		internal PdfOptionalContentProperties(PdfCosDictionary cosOptionalContentCProperties)
		{
			this.cosOptionalContentCProperties = cosOptionalContentCProperties;
			this.pdfOCGs = new PdfOptionalContentGroupList(cosOptionalContentCProperties);

			PdfCosDictionary cosOptionalContentDefaultProperties = (cosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary);
			if (cosOptionalContentDefaultProperties == null)
			{
				cosOptionalContentDefaultProperties = new PdfCosDictionary();
				cosOptionalContentCProperties[PdfNames.D] = cosOptionalContentDefaultProperties;
			}

			// An absent BaseState reads as an empty string, which matches neither ON nor OFF.
			string strBaseState = cosOptionalContentDefaultProperties.GetKeyValueAsString(PdfNames.BaseState, "");
			bool isEmptyOnArray = false;

			PdfCosArray cosOn = cosOptionalContentDefaultProperties[PdfNames.ON] as PdfCosArray;
			if (cosOn == null)
			{
				cosOn = new PdfCosArray();
				cosOptionalContentDefaultProperties[PdfNames.ON] = cosOn;
				// When the file had no ON array, this flag makes every group not listed in OFF
				// count as On.
				isEmptyOnArray = true;
			}
			this.pdfOn = new PdfOptionalContentGroupList();
			// On and Off carry IsInitialization while the loop below fills them from arrays that
			// already list these groups; the flag is cleared afterwards.
			this.pdfOn.IsInitialization = true;
			this.pdfOn.CosOCGArray = cosOn;

			PdfCosArray cosOff = cosOptionalContentDefaultProperties[PdfNames.OFF] as PdfCosArray;
			if (cosOff == null)
			{
				cosOff = new PdfCosArray();
				cosOptionalContentDefaultProperties[PdfNames.OFF] = cosOff;
			}
			this.pdfOff = new PdfOptionalContentGroupList();
			this.pdfOff.IsInitialization = true;
			this.pdfOff.CosOCGArray = cosOff;

			PdfCosArray cosLocked = cosOptionalContentDefaultProperties[PdfNames.Locked] as PdfCosArray;
			if (cosLocked == null)
			{
				cosLocked = new PdfCosArray();
				cosOptionalContentDefaultProperties[PdfNames.Locked] = cosLocked;
			}
			this.pdfLocked = new PdfOptionalContentGroupList();
			this.pdfLocked.CosOCGArray = cosLocked;

			// Membership in OFF wins over ON, and Locked is independent of both. A group in
			// neither array takes BaseState only if it is ON or OFF; otherwise its DefaultState is
			// left unchanged. Example: with BaseState OFF, ON holding A, OFF empty, and groups A
			// and B, A is On and B is Off.
			for (int i = 0; i < this.pdfOCGs.Count; i++)
			{
				bool useDefaultState = false;
				if (cosOff.IndexOf(pdfOCGs[i].CosObject) != -1)
				{
					pdfOCGs[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
					this.pdfOff.Add(this.pdfOCGs[i]);
					useDefaultState = true;
				}
				else if (isEmptyOnArray || (cosOn.IndexOf(pdfOCGs[i].CosObject) != -1))
				{
					pdfOCGs[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
					this.pdfOn.Add(this.pdfOCGs[i]);
					useDefaultState = true;
				}

				if (cosLocked.IndexOf(pdfOCGs[i].CosObject) != -1)
				{
					pdfOCGs[i].Locked = true;
					this.pdfLocked.Add(pdfOCGs[i]);
				}

				if (!useDefaultState)
				{
					if (strBaseState == PdfNames.ON)
					{
						pdfOCGs[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
					}
					else if (strBaseState == PdfNames.OFF)
					{
						pdfOCGs[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
					}
				}
			}
			pdfOn.IsInitialization = false;
			pdfOff.IsInitialization = false;

			// A missing Order array is added empty before the display tree reads it.
			PdfCosArray cosOrder = cosOptionalContentDefaultProperties[PdfNames.Order] as PdfCosArray;
			if (cosOrder == null)
			{
				cosOrder = new PdfCosArray();
				cosOptionalContentDefaultProperties[PdfNames.Order] = cosOrder;
			}

			this.pdfDisplayTree = new PdfOptionalContentDisplayTree(cosOrder, pdfOCGs);
		}


		public PdfCosDictionary CosOptionalContentCProperties
		{  
			get { return this.cosOptionalContentCProperties; }
		}

		internal PdfOptionalContentGroupList OCGs
		{
			get { return this.pdfOCGs; }
		}

		internal PdfOptionalContentGroupList On
		{
			get { return this.pdfOn; }
		}

		internal PdfOptionalContentGroupList Off
		{
			get { return this.pdfOff; }
		}

		internal PdfOptionalContentGroupList Locked
		{
			get { return this.pdfLocked; }
		}

		public PdfOptionalContentDisplayTree DisplayTree
		{
			get { return this.pdfDisplayTree; }
		}
	}
}
