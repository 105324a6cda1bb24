/*
 * Wraps a PDF dictionary of type Rendition, subtype MR, and reads or writes entries along the P →
 * BE path. A PageTable's dictionary is linked under C, a boolean is stored under BE's C key, and a
 * number under BE's D sub-dictionary. Setters create the P and BE dictionaries only when a value
 * actually changes. Getters return defaults, false or -1, when the path is missing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class Toolbox
	{
		/// <summary>
		/// Setting ListBitmap to false matches the getter's default, so the setter writes nothing
		/// and no P dictionary is created here.
		/// </summary>
		internal Toolbox() : this(new PdfCosDictionaryContainer())
		{
			this.configuration[PdfNames.Type] = PdfNames.Rendition;
			this.configuration[PdfNames.S] = PdfNames.MR;
			this.SortBookmark = new PageTable();
			this.ListBitmap = false;
		}

		/// <summary>
		/// Wraps an existing container unchanged, and SortBookmark starts as null even if the
		/// dictionary already has a C entry.
		/// </summary>
		internal Toolbox(PdfCosDictionaryContainer cosDictionaryContainer)
		{
			this.configuration = cosDictionaryContainer;
		}

		internal PdfCosDictionaryContainer NavigateForm
		{
			get
			{
				return this.configuration;
			}
		}

		internal string ConnectOptions
		{
			get
			{
				return this.configuration.ShowPath(CommanselneNoer.TestPartition(15867), "");
			}
			set
			{
				// A null name writes null under N rather than an empty string.
				if (value != null)
				{
					this.configuration[PdfNames.N] = new PdfCosString(value);
					return;
				}
				this.configuration[PdfNames.N] = null;
			}
		}

		internal PageTable SortBookmark
		{
			get
			{
				return this.definition;
			}
			set
			{
				// The field and the dictionary's C entry are updated together, so later edits to
				// the PageTable show up in this dictionary.
				this.definition = value;
				if (this.definition != null)
				{
					this.configuration[PdfNames.C] = this.definition.NavigateForm;
					return;
				}
				this.configuration[PdfNames.C] = null;
			}
		}

		internal bool ListBitmap
		{
			get
			{
				bool result = false;
				PdfCosDictionary pdfCosDictionary = this.configuration[PdfNames.P] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						result = pdfCosDictionary2.SortDevice(CommanselneNoer.TestPartition(13341), false);
					}
				}
				return result;
			}
			set
			{
				// Comparing with the current value first means an unchanged value never creates
				// the nested dictionaries.
				if (value != this.ListBitmap)
				{
					PdfCosDictionary pdfCosDictionary = this.configuration[PdfNames.P] as PdfCosDictionary;
					if (pdfCosDictionary == null)
					{
						pdfCosDictionary = new PdfCosDictionary();
						this.configuration[PdfNames.P] = pdfCosDictionary;
					}
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
					if (pdfCosDictionary2 == null)
					{
						pdfCosDictionary2 = new PdfCosDictionary();
						pdfCosDictionary[PdfNames.BE] = pdfCosDictionary2;
					}
					pdfCosDictionary2[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		/// <summary>
		/// Returns -1 when any dictionary on the path is missing or the type string matches neither
		/// known value. Returns 0 for one type string, and for the other it reads the number from
		/// the T sub-dictionary, again -1 if absent.
		/// </summary>
		internal double SearchAspect
		{
			get
			{
				double result = -1.0;
				PdfCosDictionary pdfCosDictionary = this.configuration[PdfNames.P] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[PdfNames.D] as PdfCosDictionary;
						if (pdfCosDictionary3 != null)
						{
							string type = pdfCosDictionary3.ShowPath(CommanselneNoer.TestPartition(662), "");
							if (type == CommanselneNoer.TestPartition(23575))
							{
								PdfCosDictionary pdfCosDictionary4 = pdfCosDictionary3[PdfNames.T] as PdfCosDictionary;
								if (pdfCosDictionary4 != null)
								{
									result = pdfCosDictionary4.RebuildLine(CommanselneNoer.TestPartition(25895), -1.0);
								}
							}
							else if (type == CommanselneNoer.TestPartition(534))
							{
								result = 0.0;
							}
						}
					}
				}
				return result;
			}
			set
			{
				// Only -1 or values of 0 and above are accepted; any other negative throws.
				if (value < 0.0 && value != -1.0)
				{
					throw new ArgumentOutOfRangeException(CommanselneNoer.TestPartition(26437), CommanselneNoer.TestPartition(26454));
				}
				if (value != this.SearchAspect)
				{
					PdfCosDictionary pdfCosDictionary = this.configuration[PdfNames.P] as PdfCosDictionary;
					if (pdfCosDictionary == null)
					{
						pdfCosDictionary = new PdfCosDictionary();
						this.configuration[PdfNames.P] = pdfCosDictionary;
					}
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.BE] as PdfCosDictionary;
					if (pdfCosDictionary2 == null)
					{
						pdfCosDictionary2 = new PdfCosDictionary();
						pdfCosDictionary[PdfNames.BE] = pdfCosDictionary2;
					}
					PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[PdfNames.D] as PdfCosDictionary;
					if (pdfCosDictionary3 == null)
					{
						if (value != -1.0)
						{
							pdfCosDictionary3 = new PdfCosDictionary();
							pdfCosDictionary2[PdfNames.D] = pdfCosDictionary3;
						}
					}
					else if (value == -1.0)
					{
						pdfCosDictionary3 = null;
						pdfCosDictionary2.ResolveLine(CommanselneNoer.TestPartition(23570));
					}
					if (pdfCosDictionary3 != null)
					{
						// Zero is stored as subtype F with no T entry. Any positive value is
						// stored as subtype T, with its number under V in a T sub-dictionary that
						// is created on first use.
						if (value == 0.0)
						{
							pdfCosDictionary3[PdfNames.S] = PdfNames.F;
							pdfCosDictionary3[PdfNames.T] = null;
							return;
						}
						pdfCosDictionary3[PdfNames.S] = PdfNames.T;
						PdfCosDictionary pdfCosDictionary4 = pdfCosDictionary3[PdfNames.T] as PdfCosDictionary;
						if (pdfCosDictionary4 == null)
						{
							pdfCosDictionary4 = new PdfCosDictionary();
							pdfCosDictionary4[PdfNames.S] = PdfNames.S;
							pdfCosDictionary3[PdfNames.T] = pdfCosDictionary4;
						}
						pdfCosDictionary4[PdfNames.V] = new PdfCosNumber(value);
					}
				}
			}
		}

		private PdfCosDictionaryContainer configuration;

		private PageTable definition;
	}
}
