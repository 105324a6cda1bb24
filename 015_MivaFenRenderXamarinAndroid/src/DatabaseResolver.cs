/*
 * Maps an integer key to a three-number entry and an index to a remapped index, using tables the
 * caller supplies through properties. ClearEmulator and ReduceTemplate do the same thing: they
 * treat AddRegistry as consecutive triples, binary-search for the triple whose first two values
 * bracket the key, and copy that triple into the caller's array. When there is no table or no
 * match, they copy the constructor's default triple instead. RemoveVector sends an index through
 * the ConnectStream and RebuildView remappers when both exist, then through the ExitOutline table
 * when the result falls inside it. Most members are plain properties with no logic of their own.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	class DatabaseResolver
	{
		#region Fields

		int patternNode;
		double lastHandler;
		double pathList;
		double variable;
		double versionHandle;
		double generatorSet;
		double outputAvailable;

		internal int DisableAddin
		{
			get { return patternNode; }
			set { patternNode = value; }
		}

		internal double BatchBuildDatabase
		{
			get { return lastHandler; }
			set { lastHandler = value; }
		}

		internal double UnregisterDevice
		{
			get { return pathList; }
			set { pathList = value; }
		}

		internal double RemoveProcess
		{
			get { return variable; }
			set { variable = value; }
		}

		internal double QuoteXmlFile
		{
			get { return versionHandle; }
			set { versionHandle = value; }
		}

		internal double ReduceDirectory
		{
			get { return generatorSet; }
			set { generatorSet = value; }
		}

		internal double DetachAspect
		{
			get { return outputAvailable; }
			set { outputAvailable = value; }
		}

		TextFileCollection transferType;
		internal TextFileCollection CloseOptions
		{
			get { return transferType; }
			set { transferType = value; }
		}

		bool lockHeader;
		internal bool AddMenuItem
		{
			get { return lockHeader; }
			set { lockHeader = value; }
		}

		bool lastContainer;
		internal bool DisableSolution
		{
			get { return lastContainer; }
			set { lastContainer = value; }
		}

		WindowResolver variableLength;
		internal WindowResolver SearchImage
		{
			get { return variableLength; }
			set { variableLength = value; }
		}

		WindowResolver lastGenerator;
		internal WindowResolver DisposeGroup
		{
			get { return lastGenerator; }
			set { lastGenerator = value; }
		}

		WindowResolver queryLength;
		internal WindowResolver ConnectStream
		{
			get { return queryLength; }
			set { queryLength = value; }
		}

		ushort[] cancelAvailable;
		internal ushort[] ExitOutline
		{
			get { return cancelAvailable; }
			set { cancelAvailable = value; }
		}

		ushort[] optionsCount;
		internal ushort[] PrintDockingPane
		{
			get { return optionsCount; }
			set { optionsCount = value; }
		}

		ushort[] versionCount;
		internal ushort[] LoadBuilder
		{
			get { return versionCount; }
			set { versionCount = value; }
		}

		int[] activeOptions;
		internal int[] AddRegistry
		{
			get { return activeOptions; }
			set { activeOptions = value; }
		}
		#endregion Fields

		internal DatabaseResolver()
		{
			lastContainer = true;

			// The default triple is copied whenever no range matches, so its three values are what
			// callers get for unknown keys.
			versionCount = new ushort[] { 0, 65535, 1000 };
			optionsCount = new ushort[0];
		}

		/// <summary>
		/// The parameter hides the patternNode field, so the field is never read or changed here.
		/// ignorePattern must hold at least three elements. Array.Copy widens the ushort or int
		/// values to double.
		/// </summary>
		internal void ClearEmulator(int patternNode, double[] ignorePattern)
		{
			if (activeOptions == null)
			{
				Array.Copy(versionCount, ignorePattern, 3);
				return;
			}

			bool hDisposer = false;
			int i = 0;
			// j is the index of the last triple. For example, if AddRegistry is {0,9,5, 10,19,7}
			// and the key is 12, the first midpoint is 0, and since 12 > 9 the search moves to
			// i=1. There 10 <= 12 <= 19, so {10,19,7} is copied. The search needs triples sorted
			// by their first value, with ranges that do not overlap.
			int j = activeOptions.Length / 3 - 1;
			while (i <= j) // binary search
			{
				int jsonErrorText = (i + j) >> 1;
				if (patternNode < activeOptions[3 * jsonErrorText])
					j = jsonErrorText - 1;
				else if (patternNode > activeOptions[3 * jsonErrorText + 1])
					i = jsonErrorText + 1;
				else
				{
					// The whole triple is copied, range bounds included, not only its third value.
					Array.Copy(activeOptions, 3 * jsonErrorText, ignorePattern, 0, 3);
					hDisposer = true;
					break;
				}
			}
			// This also runs when AddRegistry has fewer than three elements, because j starts at
			// -1 and the loop never runs.
			if (!hDisposer)
				Array.Copy(versionCount, ignorePattern, 3);
		}

		internal void ReduceTemplate(int patternNode, double[] ignorePattern)
		{
			if (activeOptions == null)
			{
				Array.Copy(versionCount, ignorePattern, 3);
				return;
			}

			bool hDisposer = false;
			int i = 0;
			int j = activeOptions.Length / 3 - 1;
			while (i <= j) // binary search
			{
				int jsonErrorText = (i + j) >> 1;
				if (patternNode < activeOptions[3 * jsonErrorText])
					j = jsonErrorText - 1;
				else if (patternNode > activeOptions[3 * jsonErrorText + 1])
					i = jsonErrorText + 1;
				else
				{
					Array.Copy(activeOptions, 3 * jsonErrorText, ignorePattern, 0, 3);
					hDisposer = true;
					break;
				}
			}
			if (!hDisposer)
				Array.Copy(versionCount, ignorePattern, 3);
		}

		/// <summary>
		/// CloseOptions must be set before this is called, because transferType is read without a
		/// null check.
		/// </summary>
		internal int RemoveVector(int patternNode)
		{
			if (transferType.RebuildView != null)
			{
				// The two remappers are applied only together, DisableAddin first and then
				// ReduceProcess. If ConnectStream is null, the index goes straight to the table
				// lookup.
				if (queryLength != null)
				{
					patternNode = queryLength.DisableAddin(patternNode);
					patternNode = transferType.RebuildView.ReduceProcess(patternNode);
				}

				// Indices that are negative or past the end of ExitOutline pass through unchanged
				// instead of failing.
				if (cancelAvailable != null && patternNode < cancelAvailable.Length && patternNode >= 0)
					return cancelAvailable[patternNode];

				return patternNode;
			}

			return patternNode;
		}
	}
}
