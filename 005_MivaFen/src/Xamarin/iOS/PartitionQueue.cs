/*
 * Wraps a rendition dictionary and exposes its name, its media clip, and a boolean and a number
 * that are both stored under P and then BE. Getters walk through P, BE and deeper entries and
 * return a default when any level is missing. Setters create the missing levels and write only
 * when the value changes. The parameterless constructor builds a fresh rendition with a new clip.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
namespace MivaFen.Xamarin.iOS
{
	class PartitionQueue
	{
		PdfCosDictionaryContainer dictionary;
		TemplateQueue mediaClip;
		internal PartitionQueue()
			: this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.Rendition;
			dictionary[PdfNames.S] = PdfNames.MR;
			EnableToolbar = new TemplateQueue();
			// The getter already returns false when P is absent, so this call writes nothing.
			DisposeDialog = false;
		}
		internal PartitionQueue(PdfCosDictionaryContainer dictionary)
		{
			this.dictionary = dictionary;
		}
		internal PdfCosDictionaryContainer UncheckTemplate {
			get {
				return dictionary;
			}
		}
		internal string AttachServer {
			get {
				return dictionary.BatchBuildMenuItem(PaneToken.SplitClient(16535), PaneToken.SplitClient(480));
			}
			set {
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
		internal TemplateQueue EnableToolbar {
			get {
				return mediaClip;
			}
			set {
				mediaClip = value;
				if (mediaClip != null)
				{
					dictionary[PdfNames.C] = mediaClip.UncheckTemplate;
				}
				else
				{
					dictionary[PdfNames.C] = null;
				}
			}
		}
		internal bool DisposeDialog {
			get {
				bool result = false;
				PdfCosDictionary playParameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (playParameters != null)
				{
					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort != null)
					{
						// The flag defaults to false when BE or the key is missing.
						result = bestEffort.ConnectAssembly(PaneToken.SplitClient(12792), false);
					}
				}
				return result;
			}
			set {
				if (value != DisposeDialog)
				{
					PdfCosDictionary playParameters = dictionary[PdfNames.P] as PdfCosDictionary;
					if (playParameters == null)
					{
						playParameters = new PdfCosDictionary();
						dictionary[PdfNames.P] = playParameters;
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
		internal double BatchBuildAction {
			get {
				// -1 means no duration: it is returned when P, BE or D is missing, or when D's
				// subtype matches neither name. The other subtype yields 0, and the timed subtype
				// reads the number from T, which again defaults to -1.
				double result = -1D;
				PdfCosDictionary playParameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (playParameters != null)
				{
					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort != null)
					{
						PdfCosDictionary duration = bestEffort[PdfNames.D] as PdfCosDictionary;
						if (duration != null)
						{
							string s = duration.BatchBuildMenuItem(PaneToken.SplitClient(496), PaneToken.SplitClient(480));
							if (s == PaneToken.SplitClient(24228))
							{
								PdfCosDictionary timespan
									= duration[PdfNames.T] as PdfCosDictionary;
								if (timespan != null)
								{
									result = timespan.GenerateAddin(PaneToken.SplitClient(26683), -1D);
								}
							}
							else if (s == PaneToken.SplitClient(463))
							{
								result = 0;
							}
						}
					}
				}
				return result;
			}
			set {
				// Only -1 and non-negative values pass; -0.5 throws.
				if (value < 0 && value != -1)
				{
					throw new ArgumentOutOfRangeException(PaneToken.SplitClient(27079), PaneToken.SplitClient(27096));
				}
				// Setting -1 on a rendition with no P changes nothing, because the getter already
				// returns -1.
				if (value != BatchBuildAction)
				{
					PdfCosDictionary playParameters = dictionary[PdfNames.P] as PdfCosDictionary;
					if (playParameters == null)
					{
						playParameters = new PdfCosDictionary();
						dictionary[PdfNames.P] = playParameters;
					}
					PdfCosDictionary bestEffort = playParameters[PdfNames.BE] as PdfCosDictionary;
					if (bestEffort == null)
					{
						bestEffort = new PdfCosDictionary();
						playParameters[PdfNames.BE] = bestEffort;
					}
					PdfCosDictionary duration = bestEffort[PdfNames.D] as PdfCosDictionary;
					// D is created only for a value other than -1. For -1, an existing D is set to
					// null after bestEffort.InsertIcon, so nothing more is written.
					if (duration == null)
					{
						if (value != -1)
						{
							duration = new PdfCosDictionary();
							bestEffort[PdfNames.D] = duration;
						}
					}
					else if (value == -1)
					{
						duration = null;
						bestEffort.InsertIcon(PaneToken.SplitClient(24223));
					}
					if (duration != null)
					{
						// Setting 0 gives D subtype F and removes T. Setting 5 gives D subtype T
						// and stores 5 in T's V, creating T with subtype S if it is missing.
						if (value == 0)
						{
							duration[PdfNames.S] = PdfNames.F;
							duration[PdfNames.T] = null;
						}
						else
						{
							duration[PdfNames.S] = PdfNames.T;
							PdfCosDictionary timespan
								= duration[PdfNames.T] as PdfCosDictionary;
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
	}
}
