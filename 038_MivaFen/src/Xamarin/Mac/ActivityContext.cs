/*
 * Wraps a rendition dictionary and gives typed access to its entries, so callers never touch the
 * nested dictionaries themselves. The parameterless constructor starts a new media rendition with
 * a fresh PaneManager clip, and the other constructor wraps an existing dictionary unchanged. Play
 * settings sit two levels deep, under P and then BE. Setters build those levels only when a value
 * really changes, and getters fall back to defaults when any level is absent.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	class ActivityContext
	{
		PdfCosDictionaryContainer renditionDictionary;
		PaneManager mediaClip;

		/// <summary>
		/// Chaining to the wrapping constructor sets renditionDictionary first, so the entries
		/// below go into the new dictionary. Assigning false to UnregisterLine writes nothing,
		/// because the getter already returns false without P, so a new rendition has no P entry.
		/// </summary>
		internal ActivityContext() : this(new PdfCosDictionaryContainer())
		{
			renditionDictionary[PdfNames.Type] = PdfNames.Rendition;
			renditionDictionary[PdfNames.S] = PdfNames.MR;
			this.RemoveLine = new PaneManager();
			this.UnregisterLine = false;
		}

		internal ActivityContext(PdfCosDictionaryContainer renditionDictionary)
		{
			this.renditionDictionary = renditionDictionary;
		}

		internal PdfCosDictionaryContainer SelectTeltanex
		{
			get { return this.renditionDictionary; }
		}

		internal string ProcessTeltanex
		{
			get { return (string)this.renditionDictionary.UncheckMenu(PdfNames.N, ""); }
			set
			{
				// A null name stores null under N instead of wrapping it in a PdfCosString.
				if (value != null)
				{
					this.renditionDictionary[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					this.renditionDictionary[PdfNames.N] = null;
				}
			}
		}

		internal PaneManager RemoveLine
		{
			get { return this.mediaClip; }
			set
			{
				this.mediaClip = value;

				// The clip's current dictionary object is stored under C at assignment time, so
				// giving the PaneManager another SelectTeltanex later leaves this entry unchanged.
				if (this.mediaClip != null)
				{
					this.renditionDictionary[PdfNames.C] = mediaClip.SelectTeltanex;
				}
				else
				{
					this.renditionDictionary[PdfNames.C] = null;
				}
			}
		}

		internal bool UnregisterLine
		{
			get
			{
				bool showControls = false;

				// The result stays false unless both P and BE exist. When they do, JoinStore's
				// result for C, called with false as its second argument, is cast to bool.
				PdfCosDictionary playParameters = this.renditionDictionary[PdfNames.P] as PdfCosDictionary;

				if (playParameters != null)
				{
					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;

					if (bestEffort != null)
					{
						showControls = (bool)bestEffort.JoinStore(PdfNames.C, false);
					}
				}

				return showControls;
			}
			set
			{
				// Comparing with the current value first stops a no-op assignment from creating
				// empty P and BE dictionaries.
				if (value != this.UnregisterLine)
				{
					PdfCosDictionary playParameters = this.renditionDictionary[PdfNames.P] as PdfCosDictionary;

					if (playParameters == null)
					{
						playParameters = new PdfCosDictionary();
						this.renditionDictionary[PdfNames.P] = playParameters;
					}

					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;

					if (bestEffort == null)
					{
						bestEffort = new PdfCosDictionary();
						playParameters[PdfNames.BE] = bestEffort;
					}

					bestEffort[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal double BatchBuildOutline
		{
			get
			{
				// -1 means no usable duration: a missing level, or an S other than T or F. S = F
				// reads as 0, and S = T reads V from the timespan.
				double duration = -1;
				PdfCosDictionary playParameters = this.renditionDictionary[PdfNames.P] as PdfCosDictionary;

				if (playParameters != null)
				{
					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;

					if (bestEffort != null)
					{
						PdfCosDictionary durationDictionary = bestEffort[PdfNames.D] as PdfCosDictionary;

						if (durationDictionary != null)
						{
							string durationType = (string)durationDictionary.UncheckMenu(PdfNames.S, "");

							if (durationType == "T")
							{
								PdfCosDictionary timeSpan = durationDictionary[PdfNames.T] as PdfCosDictionary;

								if (timeSpan != null)
								{
									duration = timeSpan.CopyDatabase(PdfNames.V, -1);
								}
							}
							else if (durationType == "F")
							{
								duration = 0;
							}
						}
					}
				}

				return duration;
			}
			set
			{
				// Only -1 and non-negative values pass, so -0.5 throws.
				if (value < 0 && value != -1)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater than or equal to 0 or -1.");
				}

				if (value != this.BatchBuildOutline)
				{
					// Ensure target structure exists

					PdfCosDictionary playParameters = this.renditionDictionary[PdfNames.P] as PdfCosDictionary;

					if (playParameters == null)
					{
						playParameters = new PdfCosDictionary();
						this.renditionDictionary[PdfNames.P] = playParameters;
					}

					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;

					if (bestEffort == null)
					{
						bestEffort = new PdfCosDictionary();
						playParameters[PdfNames.BE] = bestEffort;
					}

					PdfCosDictionary durationDictionary = bestEffort[PdfNames.D] as PdfCosDictionary;

					if (durationDictionary == null)
					{
						// Setting -1 with no D adds nothing, and with D present it drops D through
						// SortAssistant while leaving P and BE in place.
						if (value != -1)
						{
							durationDictionary = new PdfCosDictionary();
							bestEffort[PdfNames.D] = durationDictionary;
						}
					}
					else if (value == -1)
					{
						durationDictionary = null;
						bestEffort.SortAssistant("D");
					}

					if (durationDictionary != null)
					{
						// 0 writes S = F and clears T. Setting 2.5 on a new rendition builds P,
						// BE, D and a timespan T whose S is S (seconds in the PDF timespan
						// dictionary), then stores 2.5 in V.
						if (value == 0)
						{
							durationDictionary[PdfNames.S] = PdfNames.F;
							durationDictionary[PdfNames.T] = null;
						}
						else
						{
							durationDictionary[PdfNames.S] = PdfNames.T;
							PdfCosDictionary timeSpan = durationDictionary[PdfNames.T] as PdfCosDictionary;

							if (timeSpan == null)
							{
								timeSpan = new PdfCosDictionary();
								timeSpan[PdfNames.S] = PdfNames.S;
								durationDictionary[PdfNames.T] = timeSpan;
							}

							timeSpan[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
