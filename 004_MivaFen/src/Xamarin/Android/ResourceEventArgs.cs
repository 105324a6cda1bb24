/*
 * Reads and writes rendition entries straight in a wrapped dictionary container, so most
 * properties are views over it, and only the ServerHelper is also kept as a field. Playback
 * settings sit in a nested chain of P, BE, D and T dictionaries. Getters walk that chain without
 * creating anything, while setters build it on demand and do nothing when the value already
 * matches.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Xamarin.Android
{
	internal class ResourceEventArgs
	{
		/// <summary>
		/// A new container has no P entry, so ChangePage already reads false. Setting it to false
		/// therefore writes nothing and creates no P dictionary.
		/// </summary>
		internal ResourceEventArgs() : this(new PdfCosDictionaryContainer())
		{
			versionCache[PdfNames.Type] = PdfNames.Rendition;
			versionCache[PdfNames.S] = PdfNames.MR;

			ConnectServer = new ServerHelper();
			ChangePage = false;
		}

		internal ResourceEventArgs(PdfCosDictionaryContainer dictionaryContainer)
		{
			versionCache = dictionaryContainer;
		}

		internal PdfCosDictionaryContainer JoinImage
		{
			get
			{
				return versionCache;
			}
		}

		internal string ReduceOutline
		{
			get
			{
				return versionCache.DetachStub(TextFileStack.ShowDomain(15867), string.Empty);
			}
			set
			{
				// A null value writes null for N instead of wrapping it in a PdfCosString.
				if (value != null)
				{
					versionCache[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					versionCache[PdfNames.N] = null;
				}
			}
		}

		internal ServerHelper ConnectServer
		{
			get
			{
				return currentHandler;
			}
			set
			{
				currentHandler = value;

				// C is filled from the helper's JoinImage read at assignment time, and the helper
				// itself is kept in currentHandler so the getter returns the same object.
				if (currentHandler != null)
				{
					versionCache[PdfNames.C] = currentHandler.JoinImage;
				}
				else
				{
					versionCache[PdfNames.C] = null;
				}
			}
		}

		internal bool ChangePage
		{
			get
			{
				bool flag = false;

				if (versionCache[PdfNames.P] is PdfCosDictionary parentDictionary)
				{
					if (parentDictionary[PdfNames.BE] is PdfCosDictionary playbackDictionary)
					{
						flag = playbackDictionary.ResolveTextFile(TextFileStack.ShowDomain(12792), false);
					}
				}

				return flag;
			}
			set
			{
				if (value != this.ChangePage)
				{
					if (versionCache[PdfNames.P] is not PdfCosDictionary parentDictionary)
					{
						parentDictionary = new PdfCosDictionary();
						versionCache[PdfNames.P] = parentDictionary;
					}

					if (parentDictionary[PdfNames.BE] is not PdfCosDictionary playbackDictionary)
					{
						playbackDictionary = new PdfCosDictionary();
						parentDictionary[PdfNames.BE] = playbackDictionary;
					}

					playbackDictionary[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal double EditComponent
		{
			get
			{
				// -1 means no duration: it is returned when P, BE or D is missing, when T is
				// missing under the matching subtype, or when the subtype matches neither compared
				// token.
				double result = -1;

				if (versionCache[PdfNames.P] is PdfCosDictionary parentDictionary &&
					parentDictionary[PdfNames.BE] is PdfCosDictionary playbackDictionary &&
					playbackDictionary[PdfNames.D] is PdfCosDictionary durationDictionary)
				{
					string s = durationDictionary.DetachStub(TextFileStack.ShowDomain(496), string.Empty);

					if (s == TextFileStack.ShowDomain(23575))
					{
						if (durationDictionary[PdfNames.T] is PdfCosDictionary progressDictionary)
						{
							result = progressDictionary.DeletePartition(TextFileStack.ShowDomain(26030), -1);
						}
					}
					else if (s == TextFileStack.ShowDomain(463))
					{
						result = 0;
					}
				}

				return result;
			}
			set
			{
				// Only -1 and non-negative values pass; for example, -0.5 throws, while -1 and 0
				// are accepted.
				if (value < 0 && value != -1)
				{
					throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(26426), TextFileStack.ShowDomain(26443));
				}

				if (value != this.EditComponent)
				{
					if (versionCache[PdfNames.P] is not PdfCosDictionary parentDictionary)
					{
						parentDictionary = new PdfCosDictionary();
						versionCache[PdfNames.P] = parentDictionary;
					}

					if (parentDictionary[PdfNames.BE] is not PdfCosDictionary playbackDictionary)
					{
						playbackDictionary = new PdfCosDictionary();
						parentDictionary[PdfNames.BE] = playbackDictionary;
					}

					PdfCosDictionary durationDictionary = playbackDictionary[PdfNames.D] as PdfCosDictionary;
					if (durationDictionary == null)
					{
						// With no D yet, -1 needs nothing written, so D is created only for 0 or a
						// positive value.
						if (value != -1)
						{
							durationDictionary = new PdfCosDictionary();
							playbackDictionary[PdfNames.D] = durationDictionary;
						}
					}
					else
					{
						if (value == -1)
						{
							durationDictionary = null;
							playbackDictionary.IncreaseBuilder(TextFileStack.ShowDomain(23570));
						}
					}

					if (durationDictionary != null)
					{
						// Zero writes subtype F and clears T. A positive value such as 5 writes
						// subtype T, creates T with S set to S when absent, and stores 5 as V.
						if (value == 0)
						{
							durationDictionary[PdfNames.S] = PdfNames.F;
							durationDictionary[PdfNames.T] = null;
						}
						else
						{
							durationDictionary[PdfNames.S] = PdfNames.T;

							if (durationDictionary[PdfNames.T] is not PdfCosDictionary progressDictionary)
							{
								progressDictionary = new PdfCosDictionary();
								progressDictionary[PdfNames.S] = PdfNames.S;
								durationDictionary[PdfNames.T] = progressDictionary;
							}

							progressDictionary[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}

		private PdfCosDictionaryContainer versionCache;

		private ServerHelper currentHandler;
	}
}
