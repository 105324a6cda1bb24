/*
 * Wraps a COS dictionary and exposes typed properties that read and write its entries, including
 * nested player dictionaries created on demand. The parameterless constructor builds a fresh
 * dictionary with Type and S entries and an empty thumbnail, while the other constructor adopts an
 * existing dictionary as is. Getters return defaults when any level of nesting is missing. Setters
 * compare against the current getter value first and write nothing when it already matches.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Navigation;
using MivaFen.Core.Exceptions;

namespace MivaFen.Core.Interactive
{
	/// <summary>
	/// Represents a single rendition of the rendered object.
	/// </summary>
	internal class PortfolioTree
	{
		#region Fields

		private PdfCosDictionaryContainer _definition;
		private ImageDesigner _thumbnailTemplate;
		#endregion

		#region Constructors

		/// <summary>
		/// The chained constructor runs first, so _definition exists before the Thumbnail setter
		/// writes into it.
		/// </summary>
		internal PortfolioTree() : this(new PdfCosDictionaryContainer())
		{
			_definition[PdfNames.Type] = PdfNames.Rendition;
			_definition[PdfNames.S] = PdfNames.MR;
			Thumbnail = new ImageDesigner();
			// The getter already yields false on a fresh dictionary, so this assignment writes
			// nothing and no P dictionary is created.
			AllowFullscreen = false;
		}

		internal PortfolioTree(PdfCosDictionaryContainer definition)
		{
			_definition = definition;
		}
		#endregion

		internal PdfCosDictionaryContainer Definition
		{
			get
			{
				return _definition;
			}
		}

		internal string Description
		{
			get
			{
				// A missing N entry reads as an empty string rather than null.
				return _definition.GetString(PdfNames.N, "");
			}

			set
			{
				if (value != null)
				{
					_definition[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					_definition[PdfNames.N] = null;
				}
			}
		}

		internal ImageDesigner Thumbnail
		{
			get
			{
				return _thumbnailTemplate;
			}

			set
			{
				_thumbnailTemplate = value;
				// The field and the C entry are kept in step: a thumbnail stores its Definition
				// dictionary, and null assigns null to C.
				if (_thumbnailTemplate != null)
				{
					_definition[PdfNames.C] = value.Definition;
				}
				else
				{
					_definition[PdfNames.C] = null;
				}
			}
		}

		internal bool AllowFullscreen
		{
			get
			{
				// False unless P, its BE dictionary and a C entry in BE all exist.
				var result = false;
				var playerSettings = _definition[PdfNames.P] as PdfCosDictionary;
				if (playerSettings != null)
				{
					var browserSettings = playerSettings[PdfNames.BE] as PdfCosDictionary;
					if (browserSettings != null)
					{
						result = browserSettings.GetBoolean(PdfNames.C, false);
					}
				}

				return result;
			}

			set
			{
				// Only a change creates the P and BE dictionaries, so setting the value already
				// read leaves the dictionary untouched.
				if (value != this.AllowFullscreen)
				{
					var playerSettings = _definition[PdfNames.P] as PdfCosDictionary;
					if (playerSettings == null)
					{
						playerSettings = new PdfCosDictionary();
						_definition[PdfNames.P] = playerSettings;
					}

					var browserSettings = playerSettings[PdfNames.BE] as PdfCosDictionary;
					if (browserSettings == null)
					{
						browserSettings = new PdfCosDictionary();
						playerSettings[PdfNames.BE] = browserSettings;
					}

					browserSettings[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal double PlaceholderView
		{
			get
			{
				// -1 means unset: returned when P, BE or D is missing, when D's S entry is neither
				// T nor F, or when T has no V.
				var result = -1d;
				var playerSettings = _definition[PdfNames.P] as PdfCosDictionary;
				if (playerSettings != null)
				{
					var browserSettings = playerSettings[PdfNames.BE] as PdfCosDictionary;
					if (browserSettings != null)
					{
						var defaultSettings = browserSettings[PdfNames.D] as PdfCosDictionary;
						if (defaultSettings != null)
						{
							// S set to F means 0; S set to T means the number stored under T's V
							// entry.
							var suppressMode = defaultSettings.GetString(PdfNames.S, "");
							if (suppressMode == PdfNames.T)
							{
								var floatingPlayer = defaultSettings[PdfNames.T] as PdfCosDictionary;
								if (floatingPlayer != null)
								{
									result = floatingPlayer.GetDouble(PdfNames.V, -1d);
								}
							}
							else if (suppressMode == PdfNames.F)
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
				// Only -1 or values of zero and above are accepted; -0.5 throws.
				if (value < 0 && value != -1)
					throw new ArgumentOutOfRangeException("value", ExceptionMessages.PlaceholderViewArgumentOutOfRange);

				if (value != this.PlaceholderView)
				{
					var playerSettings = _definition[PdfNames.P] as PdfCosDictionary;
					if (playerSettings == null)
					{
						playerSettings = new PdfCosDictionary();
						_definition[PdfNames.P] = playerSettings;
					}

					var browserSettings = playerSettings[PdfNames.BE] as PdfCosDictionary;
					if (browserSettings == null)
					{
						browserSettings = new PdfCosDictionary();
						playerSettings[PdfNames.BE] = browserSettings;
					}

					var defaultSettings = browserSettings[PdfNames.D] as PdfCosDictionary;
					if (defaultSettings == null)
					{
						// D is created only for a real value; -1 with no D leaves nothing to
						// write.
						if (value != -1)
						{
							defaultSettings = new PdfCosDictionary();
							browserSettings[PdfNames.D] = defaultSettings;
						}
					}
					else
					{
						// Setting -1 removes D entirely, so the getter falls back to -1.
						if (value == -1)
						{
							defaultSettings = null;
							browserSettings.Remove(PdfNames.D);
						}
					}

					if (defaultSettings != null)
					{
						// Zero is stored as mode F with the T entry cleared.
						if (value == 0)
						{
							defaultSettings[PdfNames.S] = PdfNames.F;
							defaultSettings[PdfNames.T] = null;
						}
						else
						{
							defaultSettings[PdfNames.S] = PdfNames.T;
							var floatingPlayer = defaultSettings[PdfNames.T] as PdfCosDictionary;
							if (floatingPlayer == null)
							{
								floatingPlayer = new PdfCosDictionary();
								floatingPlayer[PdfNames.S] = PdfNames.S;
								defaultSettings[PdfNames.T] = floatingPlayer;
							}
							// On a fresh dictionary, setting 2.5 creates P, BE, D and T, sets D's
							// S to T, and stores 2.5 under T's V, which the getter then returns.
							floatingPlayer[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
