/*
 * Exposes a rendition dictionary through typed properties: each setter writes straight into the
 * wrapped PdfCosDictionaryContainer and each getter reads it back, so the dictionary, shared
 * through Register, holds the state. ListPage and DisconnectFile live under the nested P then BE
 * dictionaries, which setters create on demand and getters treat as absent by returning a default.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class DriveType
	{
		private PdfCosDictionaryContainer dictionary;

		private MemoryLoader mediaClip;

		/// <summary>
		/// Setting ListPage to false writes nothing here, since the getter already returns false
		/// while P is missing, so no P dictionary is created.
		/// </summary>
		internal DriveType()
			: this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.Rendition;
			dictionary[PdfNames.S] = PdfNames.MR;
			AddOutline = new MemoryLoader();
			ListPage = false;
		}

		/// <summary>
		/// Wraps the dictionary as is, so mediaClip stays null even when a C entry already exists.
		/// </summary>
		internal DriveType(PdfCosDictionaryContainer dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionaryContainer Register => dictionary;

		internal string DeployDatabase
		{
			get
			{
				return dictionary.ViewCommand("N", "");
			}
			set
			{
				if (value != null)
				{
					dictionary[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					dictionary[PdfNames.N] = null;
				}
			}
		}

		internal MemoryLoader AddOutline
		{
			get
			{
				return mediaClip;
			}
			set
			{
				mediaClip = value;
				if (mediaClip != null)
				{
					dictionary[PdfNames.C] = mediaClip.Register;
				}
				else
				{
					dictionary[PdfNames.C] = null;
				}
			}
		}

		internal bool ListPage
		{
			get
			{
				bool result = false;
				PdfCosDictionary parameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (parameters != null)
				{
					PdfCosDictionary bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort != null)
					{
						result = bestEffort.ViewDomain("C", false);
					}
				}
				return result;
			}
			set
			{
				// Writing only on a change keeps an assignment of the current value from creating
				// empty P or BE dictionaries.
				if (value != ListPage)
				{
					PdfCosDictionary parameters = dictionary[PdfNames.P] as PdfCosDictionary;
					if (parameters == null)
					{
						parameters = new PdfCosDictionary();
						dictionary[PdfNames.P] = parameters;
					}
					PdfCosDictionary bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort == null)
					{
						bestEffort = new PdfCosDictionary();
						parameters[PdfNames.BE] = bestEffort;
					}
					bestEffort[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal double DisconnectFile
		{
			get
			{
				// -1 means no duration; an S of F gives 0, an S of T gives the V of T, and any
				// other S keeps -1.
				double result = -1.0;
				PdfCosDictionary parameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (parameters != null)
				{
					PdfCosDictionary bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort != null)
					{
						PdfCosDictionary duration = bestEffort[PdfNames.D] as PdfCosDictionary;
						if (duration != null)
						{
							string value = duration.ViewCommand("S", "");
							if (value == "T")
							{
								PdfCosDictionary timespan = duration[PdfNames.T] as PdfCosDictionary;
								if (timespan != null)
								{
									result = timespan.ToggleAssembly("V", -1.0);
								}
							}
							else if (value == "F")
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
				// Among negative values only -1 passes; for example -0.5 throws.
				if (value < 0.0 && value != -1.0)
				{
					throw new System.ArgumentOutOfRangeException("value", "Value must be positive, zero or -1.");
				}
				if (value != DisconnectFile)
				{
					PdfCosDictionary parameters = dictionary[PdfNames.P] as PdfCosDictionary;
					if (parameters == null)
					{
						parameters = new PdfCosDictionary();
						dictionary[PdfNames.P] = parameters;
					}
					PdfCosDictionary bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort == null)
					{
						bestEffort = new PdfCosDictionary();
						parameters[PdfNames.BE] = bestEffort;
					}
					// Setting 2.5 on an empty dictionary creates P, BE and D, sets D/S to T and T
					// to a dictionary holding S and a V of 2.5, which the getter reads back as
					// 2.5. For -1 no D is created, or an existing one is passed to FindDeployment,
					// and the setter returns.
					PdfCosDictionary duration = bestEffort[PdfNames.D] as PdfCosDictionary;
					if (duration == null)
					{
						if (value != -1.0)
						{
							duration = new PdfCosDictionary();
							bestEffort[PdfNames.D] = duration;
						}
					}
					else if (value == -1.0)
					{
						duration = null;
						bestEffort.FindDeployment("D");
					}
					if (duration == null)
					{
						return;
					}
					// Zero stores S as F and clears T, so the getter returns 0.
					if (value == 0.0)
					{
						duration[PdfNames.S] = PdfNames.F;
						duration[PdfNames.T] = null;
						return;
					}
					duration[PdfNames.S] = PdfNames.T;
					PdfCosDictionary timespan = duration[PdfNames.T] as PdfCosDictionary;
					if (timespan == null)
					{
						timespan = new PdfCosDictionary();
						timespan[PdfNames.S] = PdfNames.S;
						duration[PdfNames.T] = timespan;
					}
					timespan[PdfNames.V] = new PdfCosNumber(value);
				}
			}
		}
	}
}
