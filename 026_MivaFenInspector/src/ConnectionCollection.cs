/*
 * Computes a run of packed filtered outputs over a byte grid with four byte channels per entry,
 * using the same window walk, weighting, normalization and clamping as the three-channel version.
 * An optional ServerDesigner is given the same coordinates and count first and fills its own
 * array. After the main loop, each written entry has one bit field replaced with that array's
 * value, masked and scaled by rootAddress. The top packed field here comes from the fourth channel
 * times rootAddress.
 */
namespace MivaFen.Inspector
{
	internal class ConnectionCollection : DomainType
	{
		/// <summary>
		/// Optional second source; when null, the outputs keep the field computed from the grid's
		/// own fourth channel.
		/// </summary>
		private ServerDesigner uriCount;

		protected byte[] activeSyncObject;

		protected int windowCollection;

		protected int currentNames;

		protected int syncObjectInstance = ConfigSetDomainLoader.ReplaceFile(37768);

		internal ConnectionCollection(PluginList logID, ConnectionStream firstContainer, LineProvider nodeInstance, byte valuesID, ServerDesigner windowList)
			: base(logID, firstContainer, nodeInstance, valuesID)
		{
			logMap = ConfigSetDomainLoader.ReplaceFile(37772);
			windowCollection = logID.PrintReference;
			currentNames = logID.EditMenuItem;
			// Stored as given, with no copy; EnableLine checks it for null on each call.
			uriCount = windowList;
			// The `as` cast yields null when NavigateFunction is not a ProjectSettings, and
			// indexing that throws NullReferenceException.
			activeSyncObject = ((object)logID.NavigateFunction as ProjectSettings).SelectToolbox[ConfigSetDomainLoader.ReplaceFile(37776)];
		}

		internal override void EnableLine(int[] logID, int firstContainer, int nodeInstance, int valuesID, int windowList)
		{
			this.valuesID.ClearFile(nodeInstance + variableLength, valuesID + lastFilter, windowList);
			int[] channels = new int[ConfigSetDomainLoader.ReplaceFile(37372)];
			// firstContainer advances once per output inside the loop, so the starting slot is
			// kept here for the merge pass after the loop.
			int startOffset = firstContainer;
			int scale = (int)rootWrapper.UnregisterComponent;
			int kernelLimit = scale << ConfigSetDomainLoader.ReplaceFile(37380);
			int offsetX = scale * managerPosition >> ConfigSetDomainLoader.ReplaceFile(37384);
			int offsetY = scale * firstLog >> ConfigSetDomainLoader.ReplaceFile(37388);
			short[] weights = rootWrapper.DisconnectConnection;
			// Sized to the original output count, before the loop counts windowList down; a
			// negative count makes this allocation throw.
			int[] maskValues = new int[windowList];
			if (uriCount != null)
			{
				// Called before the loop because the loop rewrites nodeInstance and valuesID, so
				// the second source sees the same starting coordinates as this one.
				uriCount.EnableLine(maskValues, ConfigSetDomainLoader.ReplaceFile(37400), nodeInstance, valuesID, windowList);
			}
			do
			{
				// this.valuesID is the ConnectionStream stepper field, while valuesID on the right
				// is the int coordinate parameter it adjusts by reference.
				this.valuesID.RegisterResource(ref nodeInstance, ref valuesID);
				nodeInstance += idCache - offsetX;
				valuesID += lineEnabled - offsetY;
				// All four accumulators restart from one loaded constant for each output entry.
				channels[ConfigSetDomainLoader.ReplaceFile(37404)] = channels[ConfigSetDomainLoader.ReplaceFile(37408)] = channels[ConfigSetDomainLoader.ReplaceFile(37412)] = channels[ConfigSetDomainLoader.ReplaceFile(37416)] = ConfigSetDomainLoader.ReplaceFile(37420);
				// High bits of the coordinate pick the first row, and masked low bits pick the
				// starting offset into the weight table.
				int rowStart = valuesID >> ConfigSetDomainLoader.ReplaceFile(37424);
				int weightY = (ConfigSetDomainLoader.ReplaceFile(37428) - (valuesID & ConfigSetDomainLoader.ReplaceFile(37432))) * filterCache >> ConfigSetDomainLoader.ReplaceFile(37436);
				int weightSum = ConfigSetDomainLoader.ReplaceFile(37440);
				int columnStart = nodeInstance >> ConfigSetDomainLoader.ReplaceFile(37444);
				int firstWeightX = (ConfigSetDomainLoader.ReplaceFile(37448) - (nodeInstance & ConfigSetDomainLoader.ReplaceFile(37452))) * childCancel >> ConfigSetDomainLoader.ReplaceFile(37456);
				int column = columnStart;
				int row = rowStart;
				while (true)
				{
					// Out-of-range rows and columns are pulled back to fixed edge values so the
					// index below stays inside activeSyncObject.
					int clampedRow = row;
					if (clampedRow < ConfigSetDomainLoader.ReplaceFile(37460))
					{
						clampedRow = ConfigSetDomainLoader.ReplaceFile(37464);
					}
					else if ((clampedRow < currentNames ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37468))
					{
						clampedRow = currentNames - ConfigSetDomainLoader.ReplaceFile(37472);
					}
					int rowWeight = weights[weightY];
					int weightX = firstWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < ConfigSetDomainLoader.ReplaceFile(37476))
						{
							clampedColumn = ConfigSetDomainLoader.ReplaceFile(37480);
						}
						else if ((clampedColumn < windowCollection ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37484))
						{
							clampedColumn = windowCollection - ConfigSetDomainLoader.ReplaceFile(37488);
						}
						// Same reversed-row, row-major addressing as the three-channel version,
						// with a stride of logMap bytes; the four reads below take consecutive
						// offsets from sourceIndex.
						int sourceIndex = ((currentNames - clampedRow - ConfigSetDomainLoader.ReplaceFile(37492)) * windowCollection + clampedColumn) * logMap;
						// The rounding constant is added before the shift is applied, since `+`
						// binds tighter than `>>`.
						int weight = rowWeight * weights[weightX] + ConfigSetDomainLoader.ReplaceFile(37496) >> (syncObjectInstance & ConfigSetDomainLoader.ReplaceFile(37500));
						channels[ConfigSetDomainLoader.ReplaceFile(37504)] += activeSyncObject[sourceIndex] * weight;
						channels[ConfigSetDomainLoader.ReplaceFile(37508)] += activeSyncObject[sourceIndex + ConfigSetDomainLoader.ReplaceFile(37512)] * weight;
						channels[ConfigSetDomainLoader.ReplaceFile(37516)] += activeSyncObject[sourceIndex + ConfigSetDomainLoader.ReplaceFile(37520)] * weight;
						channels[ConfigSetDomainLoader.ReplaceFile(37524)] += activeSyncObject[sourceIndex + ConfigSetDomainLoader.ReplaceFile(37528)] * weight;
						weightSum += weight;
						weightX += childCancel;
						// Stops once weightX reaches kernelLimit; the outer loop does the same
						// with weightY and resets column to columnStart for the next row.
						if ((weightX < kernelLimit ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37532))
						{
							break;
						}
						column += ConfigSetDomainLoader.ReplaceFile(37536);
					}
					weightY += filterCache;
					if ((weightY < kernelLimit ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37540))
					{
						break;
					}
					column = columnStart;
					row += ConfigSetDomainLoader.ReplaceFile(37544);
				}
				// Normalizes by the summed weights; a weightSum of zero throws
				// DivideByZeroException.
				channels[ConfigSetDomainLoader.ReplaceFile(37548)] /= weightSum;
				channels[ConfigSetDomainLoader.ReplaceFile(37552)] /= weightSum;
				channels[ConfigSetDomainLoader.ReplaceFile(37556)] /= weightSum;
				channels[ConfigSetDomainLoader.ReplaceFile(37560)] /= weightSum;
				// Each channel is clamped on both sides so that its shifted value stays within its
				// own bit field.
				if (channels[ConfigSetDomainLoader.ReplaceFile(37564)] < ConfigSetDomainLoader.ReplaceFile(37568))
					channels[ConfigSetDomainLoader.ReplaceFile(37572)] = ConfigSetDomainLoader.ReplaceFile(37576);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37580)] < ConfigSetDomainLoader.ReplaceFile(37584))
					channels[ConfigSetDomainLoader.ReplaceFile(37588)] = ConfigSetDomainLoader.ReplaceFile(37592);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37596)] < ConfigSetDomainLoader.ReplaceFile(37600))
					channels[ConfigSetDomainLoader.ReplaceFile(37604)] = ConfigSetDomainLoader.ReplaceFile(37608);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37612)] < ConfigSetDomainLoader.ReplaceFile(37616))
					channels[ConfigSetDomainLoader.ReplaceFile(37620)] = ConfigSetDomainLoader.ReplaceFile(37624);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37628)] > ConfigSetDomainLoader.ReplaceFile(37632))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(37636)] = ConfigSetDomainLoader.ReplaceFile(37640);
				}
				if (channels[ConfigSetDomainLoader.ReplaceFile(37644)] > ConfigSetDomainLoader.ReplaceFile(37648))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(37652)] = ConfigSetDomainLoader.ReplaceFile(37656);
				}
				if (channels[ConfigSetDomainLoader.ReplaceFile(37660)] > ConfigSetDomainLoader.ReplaceFile(37664))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(37668)] = ConfigSetDomainLoader.ReplaceFile(37672);
				}
				if (channels[ConfigSetDomainLoader.ReplaceFile(37676)] > ConfigSetDomainLoader.ReplaceFile(37680))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(37684)] = ConfigSetDomainLoader.ReplaceFile(37688);
				}
				// The fourth channel is scaled by rootAddress, rounded and shifted into the top
				// field; the other three are shifted into their own fields and added.
				logID[firstContainer] = (channels[ConfigSetDomainLoader.ReplaceFile(37692)] * rootAddress + ConfigSetDomainLoader.ReplaceFile(37696) >> ConfigSetDomainLoader.ReplaceFile(37700) << ConfigSetDomainLoader.ReplaceFile(37704)) + (channels[ConfigSetDomainLoader.ReplaceFile(37708)] << ConfigSetDomainLoader.ReplaceFile(37712)) + (channels[ConfigSetDomainLoader.ReplaceFile(37716)] << ConfigSetDomainLoader.ReplaceFile(37720)) + channels[ConfigSetDomainLoader.ReplaceFile(37724)];
				firstContainer += ConfigSetDomainLoader.ReplaceFile(37728);
				// Replacing the field with the returned stepper carries the advanced position to
				// the next output.
				this.valuesID = ConnectionStream.DisableAction(this.valuesID);
				windowList -= ConfigSetDomainLoader.ReplaceFile(37732);
			}
			while (windowList > ConfigSetDomainLoader.ReplaceFile(37736));
			// Runs only after every grid output is written, since it rewrites those same slots.
			if (uriCount != null)
			{
				for (int i = ConfigSetDomainLoader.ReplaceFile(37740); i < maskValues.Length; i += ConfigSetDomainLoader.ReplaceFile(37764))
				{
					// The mask keeps the grid-derived fields of each output, and the second
					// source's masked value, scaled by rootAddress and rounded, is shifted into
					// the remaining field.
					logID[startOffset + i] = (logID[startOffset + i] & ConfigSetDomainLoader.ReplaceFile(37744)) + ((maskValues[i] & ConfigSetDomainLoader.ReplaceFile(37748)) * rootAddress + ConfigSetDomainLoader.ReplaceFile(37752) >> ConfigSetDomainLoader.ReplaceFile(37756) << ConfigSetDomainLoader.ReplaceFile(37760));
				}
			}
		}
	}
}
