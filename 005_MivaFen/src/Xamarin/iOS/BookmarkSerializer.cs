/*
 * Parses a font table from a stream and runs values through the lookups it holds. PublishMenuItem
 * reads five header values from the table start. It seeks to start plus the third value to parse a
 * ClientList, and to start plus the fourth to parse a PluginTable. For each feature enabled in the
 * PdfTrueTypeFontFeatures, it uses the PluginTable entries to fill an index list. Last, it seeks
 * to start plus the fifth value to parse a DomainCollection. The int and ushort[] methods then
 * pass a value through the DomainCollection entries that one index list names, in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class BookmarkSerializer : OtfTable
	{
		ushort activeValues;

		ushort urlDisposed;

		ushort activeUrl;

		ushort filterLength;

		ushort namesToken;

		ClientList parentCancel;

		PluginTable cancelMap;

		DomainCollection parentCaption;

		/// <summary>
		/// Index lists into parentCaption.CleanPackage. PublishMenuItem fills nodeCollection,
		/// currentWrapper, variableHandle, dataAvailable and log when the matching feature flag is
		/// set, and each apply method below walks one list.
		/// </summary>
		List<int> nodeCollection;

		List<int> currentWrapper;

		List<int> variableHandle;

		List<int> dataAvailable;

		List<int> generatorMap;

		List<int> windowCount;

		List<int> log;

		List<int> idCount;

		internal BookmarkSerializer()
		{
			// Every list starts empty, so each apply method returns its input unchanged until its
			// list is filled.
			tag = 0x47535542;
			nodeCollection = new List<int>();
			currentWrapper = new List<int>();
			variableHandle = new List<int>();
			dataAvailable = new List<int>();
			generatorMap = new List<int>();
			windowCount = new List<int>();
			log = new List<int>();
			idCount = new List<int>();
		}


		internal ushort SearchPane
		{
			get
			{
				return activeValues;
			}

			set
			{
				activeValues = value;
			}
		}


		internal ushort SaveOptions
		{
			get
			{
				return urlDisposed;
			}

			set
			{
				urlDisposed = value;
			}
		}


		internal ushort SearchNetwork
		{
			get
			{
				return activeUrl;
			}

			set
			{
				activeUrl = value;
			}
		}


		internal ushort ViewEmulator
		{
			get
			{
				return filterLength;
			}

			set
			{
				filterLength = value;
			}
		}


		internal ushort RegisterMenuItem
		{
			get
			{
				return namesToken;
			}

			set
			{
				namesToken = value;
			}
		}


		internal ClientList DetachServer
		{
			get
			{
				return parentCancel;
			}

			set
			{
				parentCancel = value;
			}
		}


		internal PluginTable ProcessReference
		{
			get
			{
				return cancelMap;
			}

			set
			{
				cancelMap = value;
			}
		}


		internal DomainCollection CheckFunction
		{
			get
			{
				return parentCaption;
			}

			set
			{
				parentCaption = value;
			}
		}


		internal static BookmarkSerializer PublishMenuItem(Stream activeValues, uint urlDisposed, PdfTrueTypeFontFeatures keywordsMap)
		{
			// The header offsets are relative to this start position, so every Seek below adds
			// them to num.
			long num = activeValues.Position;
			BookmarkSerializer gPOS = new BookmarkSerializer();

			// A length of zero skips the bounds check; otherwise the table is marked invalid when
			// it would run past the stream end, e.g. start 100 plus length 50 against a 120-byte
			// stream gives false.
			if (urlDisposed > 0)
				gPOS.IsValid = num + urlDisposed <= activeValues.Length;

			// The five header values are read in this fixed order, each call taking isValid by
			// reference; the third, fourth and fifth are used as offsets below.
			gPOS.activeValues = OtfTable.DeleteView(activeValues, ref gPOS.isValid);
			gPOS.urlDisposed = OtfTable.DeleteView(activeValues, ref gPOS.isValid);
			gPOS.activeUrl = OtfTable.DeleteView(activeValues, ref gPOS.isValid);
			gPOS.filterLength = OtfTable.DeleteView(activeValues, ref gPOS.isValid);
			gPOS.namesToken = OtfTable.DeleteView(activeValues, ref gPOS.isValid);
			var read = activeValues.Seek(num + gPOS.activeUrl, SeekOrigin.Begin);
			gPOS.parentCancel = ClientList.PublishMenuItem(activeValues, 0);
			read = activeValues.Seek(num + gPOS.filterLength, SeekOrigin.Begin);
			// cancelMap must be parsed before the SearchDrive calls, because they read its
			// ChangeDomain entries.
			gPOS.cancelMap = PluginTable.PublishMenuItem(activeValues, 0, keywordsMap);

			if (keywordsMap.EnableVerticalGlyphs)
				gPOS.SearchDrive(gPOS.nodeCollection, FunctionSite.handler);

			if (keywordsMap.EnableSmallCapsForUppercase)
				gPOS.SearchDrive(gPOS.currentWrapper, FunctionSite.parentQuery);

			if (keywordsMap.EnableSmallCapsForLowercase)
				gPOS.SearchDrive(gPOS.variableHandle, FunctionSite.rootPath);

			if (keywordsMap.EnableOldStyleFigures)
				gPOS.SearchDrive(gPOS.dataAvailable, FunctionSite.fontCount);

			if (keywordsMap.EnableStandardLigatures)
				gPOS.SearchDrive(gPOS.log, FunctionSite.colorList);

			read = activeValues.Seek(num + gPOS.namesToken, SeekOrigin.Begin);
			// Parsed last, after the index lists are filled, and handed this instance.
			gPOS.parentCaption = DomainCollection.PublishMenuItem(activeValues, 0, gPOS, null);
			return gPOS;
		}


		/// <summary>
		/// Appends each PluginTable entry whose OpenPartition equals the given site, in array order
		/// and keeping duplicates; cancelMap must already be parsed.
		/// </summary>
		internal void SelectOptions(List<XmlFileTable> activeValues, FunctionSite urlDisposed)
		{
			int num = 0;

			while (num < cancelMap.ChangeDomain.Length)
			{
				if (cancelMap.ChangeDomain[num].OpenPartition == urlDisposed)
					activeValues.Add(cancelMap.ChangeDomain[num]);

				num++;
			}
		}


		/// <summary>
		/// Gathers the HideTemplate values of every matching entry into a set, so an index shared
		/// by several entries is added once; e.g. {3,1} and {1,5} append 1, 3, 5. The whole list is
		/// then sorted, including anything it already held, which is not deduplicated against the
		/// new values.
		/// </summary>
		internal void SearchDrive(List<int> activeValues, FunctionSite urlDisposed)
		{
			HashSet<int> hashSet = new HashSet<int>();

			for (int i = 0; i < cancelMap.ChangeDomain.Length; i++)
			{
				if (cancelMap.ChangeDomain[i].OpenPartition == urlDisposed)
				{
					int num = 0;

					while (num < cancelMap.ChangeDomain[i].DetachForm.HideTemplate.Length)
					{
						var dummy = hashSet.Add(cancelMap.ChangeDomain[i].DetachForm.HideTemplate[num]);
						num++;
					}
				}
			}

			activeValues.AddRange(hashSet);
			activeValues.Sort();
		}


		/// <summary>
		/// Passes the value through ViewSelection of each entry indexed by nodeCollection, feeding
		/// each result into the next. Indexes outside CleanPackage are skipped, and an empty list
		/// returns the input. The five int methods below work the same way over their own lists.
		/// </summary>
		internal int BatchBuildXmlFile(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in nodeCollection)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		internal int UncheckAssembly(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in currentWrapper)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		internal int DisableReference(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in variableHandle)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		internal int SaveMemory(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in dataAvailable)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		internal int ClearCondition(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in generatorMap)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		internal int RebuildProcess(int activeValues)
		{
			int newValue = activeValues;

			foreach (int item in windowCount)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					newValue = (parentCaption.CleanPackage[item] as TemplateScope).ViewSelection(newValue);
			}

			return newValue;
		}

		/// <summary>
		/// Same fold as the int methods but over ushort arrays with QuoteAspect, using the log
		/// list; when no index applies, the input array itself is returned.
		/// </summary>
		internal ushort[] ReduceBuilder(ushort[] activeValues)
		{
			var ret = activeValues;

			foreach (int item in log)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					ret = (parentCaption.CleanPackage[item] as TemplateScope).QuoteAspect(ret);
			}

			return ret;
		}


		/// <summary>
		/// Same as ReduceBuilder but driven by idCount.
		/// </summary>
		internal ushort[] SearchTreeNode(ushort[] activeValues)
		{
			var ret = activeValues;

			foreach (int item in idCount)
			{
				if (item >= 0 && item < parentCaption.CleanPackage.Length)
					ret = (parentCaption.CleanPackage[item] as TemplateScope).QuoteAspect(ret);
			}

			return ret;
		}
	}
}
