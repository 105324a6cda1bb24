using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Coverage based chaining context substitution feature.
	/// </summary>
	internal class Toolbox : DeploymentType
	{
		/// <summary>
		/// Coverages of the backtrack glyph sequence.
		/// </summary>
		NetworkService[] dataHandle;
		/// <summary>
		/// Coverages of the input glyph sequence.
		/// </summary>
		NetworkService[] lockCache;
		/// <summary>
		/// Coverages of the lookahead glyph sequence.
		/// </summary>
		NetworkService[] previousGenerator;
		/// <summary>
		/// Pairs of input sequence index and lookup index.
		/// </summary>
		int[] wrapperEnabled;
		/// <summary>
		/// Default constructor.
		/// </summary>
		internal Toolbox()
		{

		}
		/// <summary>
		/// Coverages of the backtrack glyph sequence.
		/// </summary>
		internal NetworkService[] ExitEmulator { get { return dataHandle; } }
		/// <summary>
		/// Coverages of the input glyph sequence.
		/// </summary>
		internal NetworkService[] UncheckDrive { get { return lockCache; } }
		/// <summary>
		/// Coverages of the lookahead glyph sequence.
		/// </summary>
		internal NetworkService[] ListToolbox { get { return previousGenerator; } }
		/// <summary>
		/// Pairs of input sequence index and lookup index.
		/// </summary>
		internal int[] DisposeBookmark { get { return wrapperEnabled; } }
		/// <summary>
		/// Gets in memory representation of the feature.
		/// </summary>
		/// <param name="givensObjectData">Instance of a Stream that points the position to the feature table's beginning and supports reading and seeking.</param>
		/// <returns>Returns in memory representation of the feature.</returns>
		internal static Toolbox ProcessDrive(Stream givensObjectData)
		{
			// Offsets in this table are relative to its start, so the start position is captured
			// before any field is read.
			long uI16Position = givensObjectData.Position;
			Toolbox uI8TotalNum = new Toolbox();
			// The first field goes to the inherited queryInstance; every read also clears isValid
			// on failure, so one bad read marks the whole feature invalid.
			uI8TotalNum.queryInstance = OtfTable.DeleteView(givensObjectData, ref uI8TotalNum.isValid);
			ushort uI8Bit61 = OtfTable.DeleteView(givensObjectData, ref uI8TotalNum.isValid);
			// A zero count yields an empty array, so the backtrack match below succeeds without
			// checking anything.
			ushort[] validationState = new ushort[uI8Bit61];
			OtfTable.ProcessSolution(givensObjectData, validationState, ref uI8TotalNum.isValid);
			uI8TotalNum.dataHandle = new NetworkService[uI8Bit61];
			ushort stceTime = OtfTable.DeleteView(givensObjectData, ref uI8TotalNum.isValid);
			ushort[] lockContainer = new ushort[stceTime];
			OtfTable.ProcessSolution(givensObjectData, lockContainer, ref uI8TotalNum.isValid);
			uI8TotalNum.lockCache = new NetworkService[stceTime];
			ushort checkKiosk = OtfTable.DeleteView(givensObjectData, ref uI8TotalNum.isValid);
			ushort[] refreshCallback = new ushort[checkKiosk];
			OtfTable.ProcessSolution(givensObjectData, refreshCallback, ref uI8TotalNum.isValid);
			uI8TotalNum.previousGenerator = new NetworkService[checkKiosk];
			ushort loadHost = OtfTable.DeleteView(givensObjectData, ref uI8TotalNum.isValid);
			// Each lookup record is two values, so the array holds twice the record count; for
			// example, 3 records give 6 ints.
			uI8TotalNum.wrapperEnabled = new int[loadHost * 2];
			OtfTable.DeployComponent(givensObjectData, uI8TotalNum.wrapperEnabled, ref uI8TotalNum.isValid);
			// All counts and offset arrays are read before any seek, because the seeks move the
			// stream away from the header.
			for (int textBehavior = 0; textBehavior < uI8Bit61; ++textBehavior)
			{
				// A zero offset is skipped and leaves a null coverage, which the matching loops
				// would dereference.
				if (validationState[textBehavior] > 0)
				{
					long o16xBit = givensObjectData.Seek(uI16Position + validationState[textBehavior], SeekOrigin.Begin);
					uI8TotalNum.dataHandle[textBehavior] = NetworkService.PublishMenuItem(givensObjectData);
				}
			}

			for (int usingBehavior = 0; usingBehavior < stceTime; ++usingBehavior)
			{
				if (lockContainer[usingBehavior] > 0)
				{
					long originForm = givensObjectData.Seek(uI16Position + lockContainer[usingBehavior], SeekOrigin.Begin);
					uI8TotalNum.lockCache[usingBehavior] = NetworkService.PublishMenuItem(givensObjectData);
				}
			}

			for (int debugDelay = 0; debugDelay < checkKiosk; ++debugDelay)
			{
				if (refreshCallback[debugDelay] > 0)
				{
					long bSkewTime = givensObjectData.Seek(uI16Position + refreshCallback[debugDelay], SeekOrigin.Begin);
					uI8TotalNum.previousGenerator[debugDelay] = NetworkService.PublishMenuItem(givensObjectData);
				}
			}

			return uI8TotalNum;
		}
		/// <summary>
		/// Execute the feature substitution.
		/// </summary>
		/// <param name="query">Original glyph sequence.</param>
		/// <returns>Glyph sequence with applied substitutions.</returns>
		internal override ushort[] QuoteAspect(params ushort[] query)
		{
			// The result is only a capacity hint; substitutions can make the output longer or
			// shorter than the input.
			List<ushort> result = new List<ushort>(query.Length);
			for (int i = 0; i < query.Length; i++)
			{
				bool uuidHandle = false;
				int j = 0;
				// The input coverages must match consecutive glyphs from i onward; j stops at the
				// first glyph that misses.
				for (int k = i; k < query.Length && j < lockCache.Length; ++k, ++j)
				{
					if (lockCache[j].ExitToolbox(query[k]) == -1)
						break;
				}
				// The match counts only when every input coverage matched; a match cut short by
				// the end of the sequence fails here.
				if (j == lockCache.Length)
				{
					j = 0;
					// Backtrack coverages are checked walking backwards from i - 1, so backtrack
					// coverage 0 is tested against the glyph just before the input.
					for (int k = i - 1; k >= 0 && j < dataHandle.Length; --k, ++j)
					{
						if (dataHandle[j].ExitToolbox(query[k]) == -1)
							break;
					}
					if (j == dataHandle.Length)
					{
						j = 0;
						// Lookahead starts right after the matched input, for example at i + 3
						// when three input coverages exist.
						for (int k = i + lockCache.Length; k < query.Length && j < previousGenerator.Length; ++k, ++j)
						{
							if (previousGenerator[j].ExitToolbox(query[k]) == -1)
								break;
						}
						if (j == previousGenerator.Length)
						{
							j = 0;
							ushort[] matched = new ushort[lockCache.Length];
							System.Array.Copy(query, i, matched, 0, matched.Length);
							for (; j < wrapperEnabled.Length; j += 2)
							{
								// Each pair gives the input position and the lookup index; the
								// mask keeps the low 16 bits.
								int uuidLensType = wrapperEnabled[j] & 0xffff;
								int authorLang = wrapperEnabled[j + 1] & 0xffff;
								// A record that points past the end of the matched input is skipped
								// rather than failing the whole rule.
								if (uuidLensType >= matched.Length)
									continue;
								int uuidAllow = matched[uuidLensType];
								// The glyph is run through every subtable of the referenced
								// lookup, and replaced in place within the matched input.
								uuidAllow = ((TemplateScope)CloneDevice.CheckFunction.CleanPackage[authorLang]).ViewSelection(uuidAllow);
								matched[uuidLensType] = (ushort)uuidAllow;
							}
							result.AddRange(matched);

							uuidHandle = true;
							// This skips the rest of the matched input; the loop's i++ supplies
							// the final step.
							i = i + lockCache.Length - 1;
						}
					}
				}
				if (!uuidHandle)
					result.Add(query[i]);
			}
			return result.ToArray();
		}
		/// <summary>
		/// Checks whether glyph is after end of the glyph class progression chain definition.
		/// </summary>
		/// <param name="lockNode">Glyph index to examine.</param>
		/// <returns>True if the specified glyph index is after the end of the chain, false otherwise.</returns>
		internal override bool DisconnectEmulator(int lockNode)
		{
			// Only the first input coverage is consulted, so an empty input coverage array would
			// throw here.
			return lockCache[0].DisconnectEmulator(lockNode);
		}
		public override string ToString()
		{
			return SolutionQueue.TestLine(0x1FF28);
		}
	}
}
