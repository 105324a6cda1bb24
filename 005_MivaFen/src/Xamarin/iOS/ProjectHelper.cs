/*
 * Parses two 16-bit fields and a 32-bit count, followed by that many IconEditor groups. OpenPath
 * then maps a 16-bit id to a 32-bit value and a 16-bit value through those groups. It scans groups
 * whose ShowXmlFile..RebuildVector range contains the id, and within them the AssistantEditor
 * entries whose ExtractForm..OrderProcess range contains it. The first match wins.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class ProjectHelper : OtfTable
	{
		private ushort previousOutput;

		private ushort activeLock;

		private IconEditor[] pathLength;

		internal ProjectHelper()
		{
			this.tag = 1128418371u;
		}

		internal static ProjectHelper ToggleDevice(Stream previousOutput, uint activeLock)
		{
			long position = previousOutput.Position;
			ProjectHelper projectHelper = new ProjectHelper();
			if (activeLock > 0u)
			{
				projectHelper.IsValid = (position + (long)((ulong)activeLock) <= previousOutput.Length);
			}
			projectHelper.previousOutput = OtfTable.BuildImage(previousOutput, ref projectHelper.isValid);
			projectHelper.activeLock = OtfTable.BuildImage(previousOutput, ref projectHelper.isValid);
			uint count = OtfTable.OrderBookmark(previousOutput, ref projectHelper.isValid);
			// A count exceeding the bytes left in the stream marks the table invalid and reads no
			// groups; for example, 1000 with 200 bytes remaining.
			if ((long)((ulong)count) > previousOutput.Length - previousOutput.Position)
			{
				projectHelper.IsValid = false;
				count = 0u;
			}
			projectHelper.pathLength = new IconEditor[(ulong)count];
			for (int i = 0; (long)i < (long)((ulong)count); i++)
			{
				// Every group gets the start position of this table, narrowed to uint.
				projectHelper.pathLength[i] = IconEditor.ToggleDevice(previousOutput, 0u, (uint)position);
			}
			return projectHelper;
		}

		internal void OpenPath(ushort previousOutput, out uint activeLock, out ushort lastNames)
		{
			// Both outputs stay 0 when no range contains the id.
			activeLock = 0u;
			lastNames = 0;
			for (int i = 0; i < this.pathLength.Length; i++)
			{
				if (this.pathLength[i].ShowXmlFile <= previousOutput && previousOutput <= this.pathLength[i].RebuildVector)
				{
					AssistantEditor[] splitResource = this.pathLength[i].SplitResource;
					for (int j = 0; j < splitResource.Length; j++)
					{
						if (splitResource[j].ExtractForm <= previousOutput && previousOutput <= splitResource[j].OrderProcess)
						{
							// Adds QuoteAspect to DeploySolution's result, which receives the id
							// and the matching range start.
							activeLock = splitResource[j].ChangeVector.HideConfig.QuoteAspect + splitResource[j].ChangeVector.DeploySolution(previousOutput, splitResource[j].ExtractForm);
							lastNames = splitResource[j].ChangeVector.HideConfig.ListBookmark;
							// Returns on the first match, so later overlapping ranges are never
							// consulted.
							return;
						}
					}
				}
			}
		}
	}
}
