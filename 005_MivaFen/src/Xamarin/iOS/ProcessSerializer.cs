/*
 * Converts an IconSet image channel by channel, for either one or three channels. The constructor
 * allocates per-channel output buffers, takes a designer from the profile that must match the
 * channel count, and picks a one-channel or multi-channel resolver. HideStub then fetches each
 * channel through addressCount, shifts, offsets and clamps every sample row by row into
 * per-channel buffers, and hands those buffers to the resolver. It finally rewrites the image so
 * its data comes from the chosen output and its rows are packed from position 0.
 * PackageStream.JoinDockingPane is static state that HideStub sets before each channel fetch.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class ProcessSerializer : PackageStream
	{
		protected internal readonly static string captionInitialized = Environment.NewLine;

		protected internal ProcessSerializer(MenuItemProvider previous, ToolboxService profile) : base(previous, profile)
		{
			// The buffers are allocated first and sized by variableCache, which the base
			// constructor must already have set. LoadFile then throws for any count other than 1
			// or 3, before a resolver is built.
			ShowDisk();
			colorMap = LoadFile(profile);

			// With one channel the resolver gets only that channel's maximum and offset. Otherwise
			// it gets the whole maximum array.
			if (variableCache == 1)
			{
				optionsDisposed = new DockingPaneResolver(colorMap, variableToken[0], optionsMap[0]);
			}
			else
			{
				optionsDisposed = new StreamResolver(colorMap, variableToken);
			}
		}

		internal static MenuItemProvider DisableBookmark(MenuItemProvider previous, ToolboxService profile)
		{
			return new ProcessSerializer(previous, profile);
		}

		internal override IconSet HideStub(IconSet image, int index)
		{
			// Other channel counts go straight to addressCount. The loop below only handles counts
			// of 1 and 3.
			if ((variableCache != 1) && (variableCache != 3))
			{
				return addressCount.HideStub(image, index);
			}

			// Kind 3 uses int sample arrays and kind 4 uses double arrays. Any other kind throws
			// inside the loop before any output is handed on.
			int kind = image.JoinVector;

			{
				int end;
				int channel = 0;

				for ( ; channel < variableCache; channel++)
				{
					// For each channel there is a right shift, an additive offset and an upper
					// clamp, all read per channel.
					int shift = addressCount.ResolveDatabase(channel);
					int offset = optionsMap[channel];
					int maximum = variableToken[channel];

					switch (kind)
					{
						case 3:
							PackageStream.HideTeltanex(dataHeader[channel], image);
							PackageStream.HideTeltanex(currentContainer[channel], image);
							PackageStream.HideTeltanex(logCache[channel], image);
							// This shared static is set before the fetch on the next line. Its
							// value persists after the call returns.
							PackageStream.JoinDockingPane = image;
							optionsCache[channel] = (int[])dataHeader[channel].EditIcon;
							logCache[channel] = (ProjectToken)(object)addressCount.FreeTextFile(logCache[channel], channel);
							rootVariable[channel] = logCache[channel].ExtractDeployment;

							// Each row copies nextData samples from the source's row start
							// (variable + line × namesSet) into the image's own row layout.
							for (int line = 0; line < image.valuesLength; line++)
							{
								int start = logCache[channel].variable + (line * logCache[channel].namesSet);
								end = start + logCache[channel].nextData;
								int target = image.variable + (line * image.namesSet);
								int source = start;

                                while (source < end)
                                {
                                    int value = (rootVariable[channel][source] >> shift) + offset;
                                    // The result is clamped to between 0 and maximum. For example,
                                    // a sample of 1000 with shift 2, offset 10 and maximum 255
                                    // gives 250 + 10 = 260, which becomes 255.
                                    optionsCache[channel][target] = ((value < 0) ? 0 : ((value > maximum) ? maximum : value));
                                    source++;
                                    target++;
                                }
							}

							break;
						case 4:
							PackageStream.HideTeltanex(captionEnabled[channel], image);
							PackageStream.HideTeltanex(lineList[channel], image);
							PackageStream.HideTeltanex(nextCancel[channel], image);
							PackageStream.JoinDockingPane = image;
							urlAvailable[channel] = (double[])captionEnabled[channel].EditIcon;
							nextCancel[channel] = (ActivityTree)(object)addressCount.FreeTextFile(nextCancel[channel], channel);
							timerHandle[channel] = nextCancel[channel].PublishTreeNode;

							for (int line = 0; line < image.valuesLength; line++)
							{
								int start = nextCancel[channel].variable + (line * nextCancel[channel].namesSet);
								end = start + nextCancel[channel].nextData;
								int target = image.variable + (line * image.namesSet);
								int source = start;

                                while (source < end)
                                {
                                    // Same as the int path, but the sample is divided by 2 to the
                                    // power of shift. For example, 12 with shift 2 and offset 1
                                    // gives 4.
                                    double value = (timerHandle[channel][source] / (1 << shift)) + offset;
                                    urlAvailable[channel][target] = (value < 0d ? 0d : (value > maximum ? maximum : value));
                                    source++;
                                    target++;
                                }
							}

							break;
						default:
							throw new ArgumentException(SolutionQueue.TestLine(517075));
					}
				}
			}

			// Once every channel is filled, the resolver processes the buffers. The index argument
			// then chooses which channel's handlerInstance and output data go back into the image,
			// so it must be below variableCache.
			switch (kind)
			{
				case 3:
					if (variableCache == 1)
					{
						((DockingPaneResolver)optionsDisposed).RemoveDirectory(dataHeader[index], currentContainer[index]);
					}
					else
					{
						((StreamResolver)optionsDisposed).AllocateTreeNode(dataHeader, currentContainer);
					}

					image.handlerInstance = logCache[index].handlerInstance;
					image.EditIcon = currentContainer[index].EditIcon;
					break;
				case 4:
					if (variableCache == 1)
					{
						((DockingPaneResolver)optionsDisposed).RemoveDirectory(captionEnabled[index], lineList[index]);
					}
					else
					{
						((StreamResolver)optionsDisposed).AllocateTreeNode(captionEnabled, lineList);
					}

					image.handlerInstance = nextCancel[index].handlerInstance;
					image.EditIcon = lineList[index].EditIcon;
					break;
				default:
					throw new ArgumentException(SolutionQueue.TestLine(517134));
			}

			// After this the data begins at 0 with a row stride equal to the row length, so
			// readers see tightly packed rows.
			image.variable = 0;
			image.namesSet = image.nextData;
			return image;
		}

		/// <summary>
		/// The same conversion is used for both entry points.
		/// </summary>
		internal override IconSet FreeTextFile(IconSet image, int index)
		{
			return HideStub(image, index);
		}

		private void ShowDisk()
		{
			currentContainer = new ProjectToken[variableCache];
			lineList = new ActivityTree[variableCache];

			for (int i = 0; i < variableCache; i++)
			{
				currentContainer[i] = new ProjectToken();
				lineList[i] = new ActivityTree();
			}
		}

		/// <summary>
		/// The designer kind must match the channel count: kind 0 for one channel and kind 1 for
		/// three. Any mismatch or other count throws ArgumentException.
		/// </summary>
		private XmlFileDesigner LoadFile(ToolboxService profile)
		{
			switch (variableCache)
			{
				case 1:
					parentName = DomainProvider.SearchControl(profile);
					sessionDisposed = parentName.DisconnectPlugin();

					if (sessionDisposed.RemoveDirectory != 0)
					{
						throw new ArgumentException(SolutionQueue.TestLine(517193));
					}

					break;
				case 3:
					parentName = SymbolTree.SearchControl(profile);
					sessionDisposed = parentName.DisconnectPlugin();

					if (sessionDisposed.RemoveDirectory != 1)
					{
						throw new ArgumentException(SolutionQueue.TestLine(517193));
					}

					break;
				default:
					throw new ArgumentException(SolutionQueue.TestLine(517256) + variableCache + SolutionQueue.TestLine(517317));
			}

			return sessionDisposed;
		}

		internal ProjectDictionary parentName;

		internal XmlFileDesigner sessionDisposed;

		internal const char previousReason = '_';

		/// <summary>
		/// The designer returned by LoadFile, given to whichever resolver the constructor built.
		/// </summary>
		private readonly XmlFileDesigner colorMap;

		/// <summary>
		/// Holds either a DockingPaneResolver or a StreamResolver. HideStub casts it according to
		/// variableCache, so the two must agree.
		/// </summary>
		private readonly object optionsDisposed;

		private ActivityTree[] lineList;

		private ProjectToken[] currentContainer;
	}
}
