/*
 * Wraps a rendition dictionary holding a name, a media clip wrapper stored under C, and play
 * parameters nested under P and BE. The getters fall back to defaults (empty name, false, -1) when
 * any level is missing. The setters create the P and BE levels only when the stored value actually
 * changes.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win;

internal class FileCollection
{
	private PdfCosDictionaryContainer dictionary;
	private RegistryDictionary mediaClip;

	internal FileCollection()
		: this(new PdfCosDictionaryContainer())
	{
		dictionary[PdfNames.Type] = PdfNames.Rendition;
		dictionary[PdfNames.S] = PdfNames.MR;
		SelectSolution = new RegistryDictionary();
		DisconnectMemory = false;
	}

	/// <summary>
	/// Wrapping does not read an existing C entry, so SelectSolution returns null until it is
	/// assigned.
	/// </summary>
	internal FileCollection(PdfCosDictionaryContainer dictionary)
	{
		this.dictionary = dictionary;
	}

	internal PdfCosDictionaryContainer RegisterClient
	{
		get
		{
			return dictionary;
		}
	}

	internal string OrderDockingPane
	{
		get
		{
			return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(15867), string.Empty);
		}
		set
		{
			if (value != null)
			{
				dictionary[PdfNames.N] = new PdfCosString(value);
			} else
			{
				dictionary[PdfNames.N] = null;
			}
		}
	}

	internal RegistryDictionary SelectSolution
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
				dictionary[PdfNames.C] = mediaClip.RegisterClient;
			} else
			{
				dictionary[PdfNames.C] = null;
			}
		}
	}

	internal bool DisconnectMemory
	{
		get
		{
			bool result = false;
			if (dictionary[PdfNames.P] is PdfCosDictionary parameters)
			{
				if (parameters[PdfNames.BE] is PdfCosDictionary bestEffort)
				{
					result = bestEffort.ListCondition(ActivatorEditor.ConnectActivity(13341), false);
				}
			}

			return result;
		}
		set
		{
			if (value != DisconnectMemory)
			{
				var parameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (parameters == null)
				{
					parameters = new PdfCosDictionary();
					dictionary[PdfNames.P] = parameters;
				}

				var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
				if (bestEffort == null)
				{
					bestEffort = new PdfCosDictionary();
					parameters[PdfNames.BE] = bestEffort;
				}

				bestEffort[PdfNames.C] = new PdfCosBoolean(value);
			}
		}
	}

	internal double GenerateToolbar
	{
		get
		{
			// -1 means no usable duration. It is returned when P, BE or D is missing, when the
			// type matches neither compared string, or when the T dictionary lacks the number. The
			// second matched type yields 0.
			double result = -1d;
			if (dictionary[PdfNames.P] is PdfCosDictionary parameters)
			{
				if (parameters[PdfNames.BE] is PdfCosDictionary bestEffort)
				{
					if (bestEffort[PdfNames.D] is PdfCosDictionary duration)
					{
						string durationType = duration.ClearEditor(ActivatorEditor.ConnectActivity(1222), string.Empty);
						if (durationType == ActivatorEditor.ConnectActivity(23575))
						{
							if (duration[PdfNames.T] is PdfCosDictionary timeSpan)
							{
								result = timeSpan.ToggleStream(ActivatorEditor.ConnectActivity(25046), -1d);
							}
						} else
						{
							if (durationType == ActivatorEditor.ConnectActivity(648))
							{
								result = 0;
							}
						}
					}
				}
			}

			return result;
		}
		set
		{
			// Among negative values only -1 is accepted, so -0.5 throws, while -1 asks for the D
			// entry to be dropped.
			if (value < 0)
			{
				if (value != -1d)
				{
					throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(25205), ActivatorEditor.ConnectActivity(25222));
				}
			}

			// Comparing with the current value makes setting -1 on a dictionary without D do
			// nothing, so no empty P or BE levels are created.
			if (value != GenerateToolbar)
			{
				var parameters = dictionary[PdfNames.P] as PdfCosDictionary;
				if (parameters == null)
				{
					parameters = new PdfCosDictionary();
					dictionary[PdfNames.P] = parameters;
				}

				var bestEffort = parameters[PdfNames.BE] as PdfCosDictionary;
				if (bestEffort == null)
				{
					bestEffort = new PdfCosDictionary();
					parameters[PdfNames.BE] = bestEffort;
				}

				var duration = bestEffort[PdfNames.D] as PdfCosDictionary;
				if (duration == null)
				{
					if (value != -1d)
					{
						duration = new PdfCosDictionary();
						bestEffort[PdfNames.D] = duration;
					}
				} else
				{
					if (value == -1d)
					{
						duration = null;
						bestEffort.UpdatePane(ActivatorEditor.ConnectActivity(23570));
					}
				}

				if (duration != null)
				{
					// Worked case: setting 5 on a fresh dictionary creates P, BE and D, sets D's S
					// to T, and stores under T a dictionary with S and V set to 5. Setting 0 sets
					// S to F and clears T.
					if (value == 0)
					{
						duration[PdfNames.S] = PdfNames.F;
						duration[PdfNames.T] = null;
					} else
					{
						duration[PdfNames.S] = PdfNames.T;
						var timeSpan = duration[PdfNames.T] as PdfCosDictionary;
						if (timeSpan == null)
						{
							timeSpan = new PdfCosDictionary();
							timeSpan[PdfNames.S] = PdfNames.S;
							duration[PdfNames.T] = timeSpan;
						}

						timeSpan[PdfNames.V] = new PdfCosNumber(value);
					}
				}
			}
		}
	}
}
