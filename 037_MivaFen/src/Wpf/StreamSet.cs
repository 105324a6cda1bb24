/*
 * Wraps a media rendition dictionary and maps typed properties onto nested entries: a name string,
 * a media clip under C, and best-effort parameters under P then BE. The BE entry holds a boolean
 * and a duration. Getters walk the nesting and fall back to false or -1.0 when any level is
 * missing or is not a dictionary. Setters first compare against the current value, then create the
 * P, BE and duration dictionaries on demand. As a result, reads never change the dictionary and
 * unchanged writes leave it untouched.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents a media rendition.
	/// </summary>
	internal class StreamSet
	{
		/// <summary>
		/// The chained constructor runs first and assigns the dictionary, so these writes have a
		/// target. Setting ShowCondition to false writes nothing here: with no P entry the getter
		/// already returns false, and the setter's change check stops.
		/// </summary>
		internal StreamSet()
			: this(new MivaFen.Core.Cos.PdfCosDictionaryContainer())
		{
			this.dictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Rendition;
			this.dictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.MR;

			this.ProcessSelection = new FormFactory();

			this.ShowCondition = false;
		}


		/// <summary>
		/// Only stores the given dictionary; no entries are read or checked.
		/// </summary>
		internal StreamSet(MivaFen.Core.Cos.PdfCosDictionaryContainer renditionDictionary)
		{
			this.dictionary = renditionDictionary;
		}


		private MivaFen.Core.Cos.PdfCosDictionaryContainer dictionary;


		internal MivaFen.Core.Cos.PdfCosDictionaryContainer SortAddin
		{
			get { return this.dictionary; }
		}


		internal string CopyAddin
		{
			get { return this.dictionary.ReduceStore(MivaFen.FunctionContext.SearchEditor(15867), ""); }
			set
			{
				// Null is handled explicitly, so clearing the name stores null under N instead of
				// wrapping a null string.
				if (value != null)
				{
					this.dictionary[MivaFen.Core.PdfNames.N] = new MivaFen.Core.Cos.PdfCosString(value);
				}
				else
				{
					this.dictionary[MivaFen.Core.PdfNames.N] = null;
				}
			}
		}


		private FormFactory mediaClip;


		internal FormFactory ProcessSelection
		{
			get { return this.mediaClip; }
			set
			{
				// Unlike the boolean and duration setters, there is no change check; each
				// assignment rewrites C with the clip's dictionary or null.
				this.mediaClip = value;

				if (this.mediaClip != null)
				{
					this.dictionary[MivaFen.Core.PdfNames.C] = this.mediaClip.SortAddin;
				}
				else
				{
					this.dictionary[MivaFen.Core.PdfNames.C] = null;
				}
			}
		}


		internal bool ShowCondition
		{
			get
			{
				bool value = false;

				MivaFen.Core.Cos.PdfCosDictionary mediaParametersDictionary = this.dictionary[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;

				if (mediaParametersDictionary != null)
				{
					MivaFen.Core.Cos.PdfCosDictionary bestEffortDictionary = mediaParametersDictionary[MivaFen.Core.PdfNames.BE] as MivaFen.Core.Cos.PdfCosDictionary;

					if (bestEffortDictionary != null)
					{
						value = bestEffortDictionary.ViewGroup(MivaFen.FunctionContext.SearchEditor(13341), false);
					}
				}

				return value;
			}
			set
			{
				// The write is skipped when the value equals what is read now, so assigning false
				// to a rendition without P creates nothing.
				if (value != this.ShowCondition)
				{
					MivaFen.Core.Cos.PdfCosDictionary mediaParametersDictionary = this.dictionary[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;

					if (mediaParametersDictionary == null)
					{
						mediaParametersDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
						this.dictionary[MivaFen.Core.PdfNames.P] = mediaParametersDictionary;
					}

					MivaFen.Core.Cos.PdfCosDictionary bestEffortDictionary = mediaParametersDictionary[MivaFen.Core.PdfNames.BE] as MivaFen.Core.Cos.PdfCosDictionary;

					if (bestEffortDictionary == null)
					{
						bestEffortDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
						mediaParametersDictionary[MivaFen.Core.PdfNames.BE] = bestEffortDictionary;
					}

					bestEffortDictionary[MivaFen.Core.PdfNames.C] = new MivaFen.Core.Cos.PdfCosBoolean(value);
				}
			}
		}


		internal double ProcessAssistant
		{
			get
			{
				// A value of -1.0 means no duration. It is returned when P, BE or D is missing,
				// when the subtype matches neither code, or when the timespan lacks its value. A
				// result of 0.0 comes only from the second subtype branch.
				double value = -1.0;

				MivaFen.Core.Cos.PdfCosDictionary mediaParametersDictionary = this.dictionary[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;

				if (mediaParametersDictionary != null)
				{
					MivaFen.Core.Cos.PdfCosDictionary bestEffortDictionary = mediaParametersDictionary[MivaFen.Core.PdfNames.BE] as MivaFen.Core.Cos.PdfCosDictionary;

					if (bestEffortDictionary != null)
					{
						MivaFen.Core.Cos.PdfCosDictionary durationDictionary = bestEffortDictionary[MivaFen.Core.PdfNames.D] as MivaFen.Core.Cos.PdfCosDictionary;

						if (durationDictionary != null)
						{
							string subType = durationDictionary.ReduceStore(MivaFen.FunctionContext.SearchEditor(662), "");

							if (subType == MivaFen.FunctionContext.SearchEditor(23575))
							{
								MivaFen.Core.Cos.PdfCosDictionary timespanDictionary = durationDictionary[MivaFen.Core.PdfNames.T] as MivaFen.Core.Cos.PdfCosDictionary;

								if (timespanDictionary != null)
								{
									value = timespanDictionary.ClonePane(MivaFen.FunctionContext.SearchEditor(25895), -1.0);
								}
							}
							else if (subType == MivaFen.FunctionContext.SearchEditor(534))
							{
								value = 0.0;
							}
						}
					}
				}

				return value;
			}
			set
			{
				// Only -1.0 is accepted below zero. For example, -0.5 throws, while -1.0 passes
				// and requests removal of the duration.
				if (value < 0.0)
				{
					if (value != -1.0)
					{
						throw new System.ArgumentOutOfRangeException(MivaFen.FunctionContext.SearchEditor(26437), MivaFen.FunctionContext.SearchEditor(26454));
					}
				}

				// Comparing against the getter means that setting -1.0 on a rendition without a
				// duration creates no P or BE dictionaries.
				if (value != this.ProcessAssistant)
				{
					MivaFen.Core.Cos.PdfCosDictionary mediaParametersDictionary = this.dictionary[MivaFen.Core.PdfNames.P] as MivaFen.Core.Cos.PdfCosDictionary;

					if (mediaParametersDictionary == null)
					{
						mediaParametersDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
						this.dictionary[MivaFen.Core.PdfNames.P] = mediaParametersDictionary;
					}

					MivaFen.Core.Cos.PdfCosDictionary bestEffortDictionary = mediaParametersDictionary[MivaFen.Core.PdfNames.BE] as MivaFen.Core.Cos.PdfCosDictionary;

					if (bestEffortDictionary == null)
					{
						bestEffortDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
						mediaParametersDictionary[MivaFen.Core.PdfNames.BE] = bestEffortDictionary;
					}

					MivaFen.Core.Cos.PdfCosDictionary durationDictionary = bestEffortDictionary[MivaFen.Core.PdfNames.D] as MivaFen.Core.Cos.PdfCosDictionary;

					if (durationDictionary == null)
					{
						// A duration dictionary is created only for a real value; for -1.0 with
						// none present, nothing further is written.
						if (value != -1.0)
						{
							durationDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
							bestEffortDictionary[MivaFen.Core.PdfNames.D] = durationDictionary;
						}
					}
					else if (value == -1.0)
					{
						// Clearing the local skips the write block below, so after the
						// ClearConnection call on BE, the P and BE dictionaries stay in place.
						durationDictionary = null;
						bestEffortDictionary.ClearConnection(MivaFen.FunctionContext.SearchEditor(23570));
					}

					if (durationDictionary != null)
					{
						// Zero is stored as subtype F with no timespan. Any other value, such as
						// 2.5, sets subtype T and a timespan {S: S, V: 2.5}. An existing timespan
						// is reused and only V is overwritten.
						if (value == 0.0)
						{
							durationDictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.F;
							durationDictionary[MivaFen.Core.PdfNames.T] = null;
						}
						else
						{
							durationDictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.T;

							MivaFen.Core.Cos.PdfCosDictionary timespanDictionary = durationDictionary[MivaFen.Core.PdfNames.T] as MivaFen.Core.Cos.PdfCosDictionary;

							if (timespanDictionary == null)
							{
								timespanDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
								timespanDictionary[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.S;
								durationDictionary[MivaFen.Core.PdfNames.T] = timespanDictionary;
							}

							timespanDictionary[MivaFen.Core.PdfNames.V] = new MivaFen.Core.Cos.PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
