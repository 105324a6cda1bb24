using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Ligature substitution feature.
	/// </summary>
	internal class GroupDesigner : OptionsQueue
	{
		/// <summary>
		/// Coverage of the first glyphs of the ligatures.
		/// </summary>
		NetworkService previousFilter;
		/// <summary>
		/// Ligature sets, one for each covered glyph.
		/// </summary>
		LineContext[][] previousLog;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public GroupDesigner()
		{

		}
		/// <summary>
		/// Coverage of the first glyphs of the ligatures.
		/// </summary>
		internal NetworkService RemovePackage { get { return previousFilter; } set { previousFilter = value; } }
		/// <summary>
		/// Ligature sets, one for each covered glyph.
		/// </summary>
		internal LineContext[][] SelectDockingPane { get { return previousLog; } set { previousLog = value; } }
		/// <summary>
		/// Gets in memory representation of the feature.
		/// </summary>
		/// <param name="parseState">Instance of a Stream that points the position to the feature table's beginning and supports reading and seeking.</param>
		/// <returns>Returns in memory representation of the feature.</returns>
		internal static GroupDesigner PublishMenuItem(Stream parseState)
		{
			// All ligature set and ligature offsets below are taken relative to this start
			// position.
			long psmOffset = parseState.Position;
			GroupDesigner displayUrl = new GroupDesigner();
			ushort versionRegistry = OtfTable.DeleteView(parseState, ref displayUrl.isValid);
			// A zero coverage offset leaves the coverage null; substitution then returns the input
			// unchanged.
			int serverEnabled = OtfTable.DeleteView(parseState, ref displayUrl.isValid);
			ushort scannerTimes = OtfTable.DeleteView(parseState, ref displayUrl.isValid);
			ushort[] rootContent = new ushort[scannerTimes];
			OtfTable.ProcessSolution(parseState, rootContent, ref displayUrl.isValid);
			if (serverEnabled > 0)
			{
				long widgetBehavior = parseState.Seek(psmOffset + serverEnabled, SeekOrigin.Begin);
				displayUrl.previousFilter = NetworkService.PublishMenuItem(parseState);
			}
			displayUrl.previousLog = new LineContext[scannerTimes][];
			for (int ligatureSetIndex = 0; ligatureSetIndex < scannerTimes; ++ligatureSetIndex)
			{
				// Ligature offsets are relative to their own set, so the set offset is added to
				// each of them at the seek below.
				long moduleBaseOffset = parseState.Seek(psmOffset + rootContent[ligatureSetIndex], SeekOrigin.Begin);
				ushort cachePlanState = OtfTable.DeleteView(parseState, ref displayUrl.isValid);
				ushort[] utilDispatcher = new ushort[cachePlanState];
				OtfTable.ProcessSolution(parseState, utilDispatcher, ref displayUrl.isValid);
				displayUrl.previousLog[ligatureSetIndex] = new LineContext[cachePlanState];
				for (int driverCallback = 0; driverCallback < cachePlanState; ++driverCallback)
				{
					long stuffBehavior = parseState.Seek(psmOffset + rootContent[ligatureSetIndex] + utilDispatcher[driverCallback], SeekOrigin.Begin);
					displayUrl.previousLog[ligatureSetIndex][driverCallback] = LineContext.PublishMenuItem(parseState);
				}
			}
			return displayUrl;
		}
		/// <summary>
		/// Checks whether glyph is after end of the glyph class progression chain definition.
		/// </summary>
		/// <param name="browseStyle">Glyph index to examine.</param>
		/// <returns>True if the specified glyph index is after the end of the chain, false otherwise.</returns>
		internal override bool DisconnectEmulator(int browseStyle)
		{
			// This throws when the coverage offset was zero and the coverage stayed null.
			return previousFilter.DisconnectEmulator(browseStyle);
		}
		/// <summary>
		/// Execute the feature substitution.
		/// </summary>
		/// <param name="urlData">Original glyph sequence.</param>
		/// <returns>Glyph sequence with applied substitutions.</returns>
		internal override ushort[] QuoteAspect(params ushort[] urlData)
		{
			List<ushort> result = new List<ushort>();
			if (previousFilter != null)
			{
				for (int i = 0; i < urlData.Length; ++i)
				{
					int drivesDispatcher = previousFilter.ExitToolbox(urlData[i]);
					// A coverage index with no matching ligature set leaves the glyph unchanged.
					if (drivesDispatcher >= 0 && drivesDispatcher < previousLog.Length)
					{
						LineContext[] entryState = previousLog[drivesDispatcher];
						bool wrapperScope = false;
						// Ligatures are tried in table order and the first full match wins, so
						// longer ligatures must come first to take priority.
						for (int j = 0; j < entryState.Length; ++j)
						{
							int k = 0;
							// The components are compared against the glyphs that follow i;
							// running off the end of the sequence leaves k short, so that ligature
							// is rejected.
							for (int l = i + 1; l < urlData.Length && k < entryState[j].GenerateDisk.Length; ++l, ++k)
							{
								if (urlData[l] != entryState[j].GenerateDisk[k])
									break;
							}
							if (k == entryState[j].GenerateDisk.Length)
							{
								wrapperScope = true;
								result.Add((ushort)entryState[j].HideConnection);
								// This skips the consumed components; the loop's ++i moves past
								// the first glyph.
								i += k;
								break;
							}
						}
						if (!wrapperScope)
							result.Add(urlData[i]);
					}
					else
					{
						result.Add(urlData[i]);
					}
				}
				urlData = result.ToArray();
			}
			return urlData;
		}
		public override string ToString()
		{
			return SolutionQueue.TestLine(131107);
		}
	}
}
