/*
 * ActivityAttribute wraps a PDF media rendition dictionary and exposes its entries as typed
 * properties. Every property reads and writes that dictionary directly, with no cached copies,
 * except the rendering pane, which is also held in a field. The play-controls flag and the
 * duration live in nested P and BE dictionaries. Their setters create those nested dictionaries
 * only when the new value differs from what the getter currently reports.
 */
namespace MivaFen.Mono
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	/// <summary>
	/// Represents a media rendition.
	/// </summary>
	internal class ActivityAttribute
	{
		#region Fields

		/// <summary>
		/// Rendition dictionary.
		/// </summary>
		private readonly PdfCosDictionaryContainer renditionDictionary;

		/// <summary>
		/// Rendering.
		/// </summary>
		private DockingPane rendering;

		#endregion

		/// <summary>
		/// Initializes a new instance of the ActivityAttribute class.
		/// </summary>
		internal ActivityAttribute() : this(new PdfCosDictionaryContainer())
		{
			// Marks a freshly created dictionary as a media rendition; these entries are not
			// written when wrapping an existing dictionary.
			renditionDictionary[PdfNames.Type] = PdfNames.Rendition;
			renditionDictionary[PdfNames.S] = PdfNames.MR;

			// Setting the pane through the property also links its dictionary under C, so the new
			// pane is written into the rendition dictionary.
			ClearSymbol = new DockingPane();
			// The getter reports false when no P dictionary exists, so this assignment is a no-op
			// and creates no P or BE entries.
			GenerateRegistry = false;
		}

		/// <summary>
		/// Initializes a new instance of the ActivityAttribute class.
		/// </summary>
		internal ActivityAttribute(PdfCosDictionaryContainer renditionDictionary)
		{
			this.renditionDictionary = renditionDictionary;
		}

		/// <summary>
		/// Gets media rendition dictionary.
		/// </summary>
		internal PdfCosDictionaryContainer BatchBuildTemplate
		{
			get
			{
				return renditionDictionary;
			}
		}

		/// <summary>
		/// Gets or sets name of rendition object.
		/// </summary>
		internal string OpenToolbar
		{
			get
			{
				// An absent entry yields an empty string, never null.
				return renditionDictionary.SortToolbar(TeltanexType.OrderToolbar(16077), "");
			}

			set
			{
				// Passing null clears the N entry instead of storing an empty string.
				if (value != null)
				{
					renditionDictionary[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					renditionDictionary[PdfNames.N] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets rendering.
		/// </summary>
		internal DockingPane ClearSymbol
		{
			get
			{
				return rendering;
			}

			set
			{
				rendering = value;
				// Keeps the C entry in step with the field; assigning null drops the link from the
				// dictionary.
				if (rendering != null)
				{
					renditionDictionary[PdfNames.C] = rendering.BatchBuildTemplate;
				}
				else
				{
					renditionDictionary[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether to show media rendition controls on rendition start.
		/// </summary>
		internal bool GenerateRegistry
		{
			get
			{
				bool result = false;

				// Any missing or non-dictionary level along P, then BE, makes the result false.
				PdfCosDictionary playerDict = renditionDictionary[PdfNames.P] as PdfCosDictionary;
				if (playerDict != null)
				{
					PdfCosDictionary beDict = playerDict[PdfNames.BE] as PdfCosDictionary;
					if (beDict != null)
					{
						result = beDict.FindSelection(TeltanexType.OrderToolbar(12792), false);
					}
				}

				return result;
			}

			set
			{
				// Comparing with the getter first avoids creating empty P and BE dictionaries when
				// nothing changes.
				if (value != GenerateRegistry)
				{
					PdfCosDictionary playerDict = renditionDictionary[PdfNames.P] as PdfCosDictionary;

					if (playerDict == null)
					{
						playerDict = new PdfCosDictionary();
						renditionDictionary[PdfNames.P] = playerDict;
					}

					PdfCosDictionary beDict = playerDict[PdfNames.BE] as PdfCosDictionary;

					if (beDict == null)
					{
						beDict = new PdfCosDictionary();
						playerDict[PdfNames.BE] = beDict;
					}

					beDict[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets standard duration.
		/// </summary>
		/// <remarks>A value of -1 means that no duration is set.</remarks>
		internal double Uncheck
		{
			get
			{
				// -1 is returned when any level of P, BE or D is missing, or when the mode matches
				// neither known value.
				double result = -1d;

				PdfCosDictionary playerDict = renditionDictionary[PdfNames.P] as PdfCosDictionary;
				if (playerDict != null)
				{
					PdfCosDictionary beDict = playerDict[PdfNames.BE] as PdfCosDictionary;
					if (beDict != null)
					{
						PdfCosDictionary durDict = beDict[PdfNames.D] as PdfCosDictionary;

						if (durDict != null)
						{
							string durationMode = durDict.SortToolbar(TeltanexType.OrderToolbar(496), "");
							if (durationMode == TeltanexType.OrderToolbar(23770))
							{
								PdfCosDictionary timingDict = durDict[PdfNames.T] as PdfCosDictionary;
								if (timingDict != null)
								{
									result = timingDict.LoadMemory(TeltanexType.OrderToolbar(26236), -1d);
								}
							}
							else if (durationMode == TeltanexType.OrderToolbar(463))
							{
								result = 0;
							}
						}
					}
				}

				return result;
			}

			set
			{
				// -1 is the only negative value allowed; for example, -0.5 throws.
				if ((value < 0d) && (value != -1))
				{
					throw new ArgumentOutOfRangeException(TeltanexType.OrderToolbar(26632), TeltanexType.OrderToolbar(26649));
				}

				// Setting -1 when no D exists matches the getter and writes nothing.
				if (value != Uncheck)
				{
					PdfCosDictionary playerDict = renditionDictionary[PdfNames.P] as PdfCosDictionary;

					if (playerDict == null)
					{
						playerDict = new PdfCosDictionary();
						renditionDictionary[PdfNames.P] = playerDict;
					}

					PdfCosDictionary beDict = playerDict[PdfNames.BE] as PdfCosDictionary;

					if (beDict == null)
					{
						beDict = new PdfCosDictionary();
						playerDict[PdfNames.BE] = beDict;
					}

					PdfCosDictionary durDict = beDict[PdfNames.D] as PdfCosDictionary;

					if (durDict == null)
					{
						// The D dictionary is created only for a real duration. A value of -1
						// never creates one.
						if (value != -1)
						{
							durDict = new PdfCosDictionary();
							beDict[PdfNames.D] = durDict;
						}
					}
					else
					{
						// For -1, clearing the local reference prevents the block below from
						// rewriting entries after QuoteAddin runs.
						if (value == -1)
						{
							durDict = null;
							beDict.QuoteAddin(TeltanexType.OrderToolbar(23765));
						}
					}

					if (durDict != null)
					{
						// Zero stores mode F and clears T, matching the getter's branch that
						// returns 0.
						if (value == 0)
						{
							durDict[PdfNames.S] = PdfNames.F;
							durDict[PdfNames.T] = null;
						}
						else
						{
							// For example, a value of 5 sets S to T and writes 5 into V of the
							// timing dictionary. The getter then returns 5.
							durDict[PdfNames.S] = PdfNames.T;

							PdfCosDictionary timingDict = durDict[PdfNames.T] as PdfCosDictionary;

							if (timingDict == null)
							{
								timingDict = new PdfCosDictionary();
								timingDict[PdfNames.S] = PdfNames.S;
								durDict[PdfNames.T] = timingDict;
							}

							timingDict[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
