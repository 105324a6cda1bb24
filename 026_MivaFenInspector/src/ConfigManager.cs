/*
 * Computes each output entry as a weighted average over a small two-dimensional window of a byte
 * grid, with three byte channels per grid entry, and writes the packed result into an int array.
 * The constructor reads the grid's width, height and byte buffer from the PluginList. EnableLine
 * then walks a run of outputs: for each one it advances a fixed-point position through the
 * inherited valuesID stepper, gathers the window of grid entries, weights each by a product of two
 * entries from a shared weight table, normalizes, clamps and packs. The top packed field comes
 * from rootAddress alone, not from a channel.
 */
namespace MivaFen.Inspector
{
	internal class ConfigManager : DomainType
	{
		/// <summary>
		/// Grid bytes, laid out row by row with windowCollection entries per row, currentNames rows
		/// and logMap bytes per entry.
		/// </summary>
		protected byte[] activeSyncObject;

		protected int windowCollection;

		protected int currentNames;

		/// <summary>
		/// Masked with a loaded constant to give the shift count that scales each weight product
		/// back down.
		/// </summary>
		protected int syncObjectInstance = ConfigSetDomainLoader.ReplaceFile(38096);

		internal ConfigManager(PluginList logID, ConnectionStream firstContainer, LineProvider nodeInstance, byte valuesID)
			: base(logID, firstContainer, nodeInstance, valuesID)
		{
			// logMap sets the bytes per grid entry used as the stride in every source index.
			logMap = ConfigSetDomainLoader.ReplaceFile(38100);
			windowCollection = logID.PrintReference;
			currentNames = logID.EditMenuItem;
			// The `as` cast yields null when NavigateFunction is not a ProjectSettings, and the
			// indexer access then throws NullReferenceException.
			activeSyncObject = ((object)logID.NavigateFunction as ProjectSettings).SelectToolbox[ConfigSetDomainLoader.ReplaceFile(38104)];
		}

		internal override void EnableLine(int[] logID, int firstContainer, int nodeInstance, int valuesID, int windowList)
		{
			// The int parameter valuesID shadows the ConnectionStream field, so this.valuesID is
			// the stepper and plain valuesID is the vertical coordinate.
			this.valuesID.ClearFile(nodeInstance + variableLength, valuesID + lastFilter, windowList);
			int[] channels = new int[ConfigSetDomainLoader.ReplaceFile(37780)];
			int scale = (int)rootWrapper.UnregisterComponent;
			// The weight indices run from their start up to kernelLimit, so this bound fixes how
			// many taps each row and column of the window gets.
			int kernelLimit = scale << ConfigSetDomainLoader.ReplaceFile(37788);
			int offsetX = scale * managerPosition >> ConfigSetDomainLoader.ReplaceFile(37792);
			int offsetY = scale * firstLog >> ConfigSetDomainLoader.ReplaceFile(37796);
			short[] weights = rootWrapper.DisconnectConnection;
			do
			{
				this.valuesID.RegisterResource(ref nodeInstance, ref valuesID);
				// Moves the position by idCache and back by offsetX, so the window is placed
				// relative to the sampled point rather than starting at it.
				nodeInstance += idCache - offsetX;
				valuesID += lineEnabled - offsetY;
				channels[ConfigSetDomainLoader.ReplaceFile(37808)] = channels[ConfigSetDomainLoader.ReplaceFile(37812)] = channels[ConfigSetDomainLoader.ReplaceFile(37816)] = ConfigSetDomainLoader.ReplaceFile(37820);
				// High bits of the fixed-point coordinate pick the first grid row, and the masked
				// low bits choose where in the weight table this row's weights begin.
				int rowStart = valuesID >> ConfigSetDomainLoader.ReplaceFile(37824);
				int weightY = (ConfigSetDomainLoader.ReplaceFile(37828) - (valuesID & ConfigSetDomainLoader.ReplaceFile(37832))) * filterCache >> ConfigSetDomainLoader.ReplaceFile(37836);
				int weightSum = ConfigSetDomainLoader.ReplaceFile(37840);
				int columnStart = nodeInstance >> ConfigSetDomainLoader.ReplaceFile(37844);
				int firstWeightX = (ConfigSetDomainLoader.ReplaceFile(37848) - (nodeInstance & ConfigSetDomainLoader.ReplaceFile(37852))) * childCancel >> ConfigSetDomainLoader.ReplaceFile(37856);
				int column = columnStart;
				int row = rowStart;
				while (true)
				{
					// Rows outside the grid are pulled back to fixed rows so reads stay inside
					// activeSyncObject; columns get the same treatment below against
					// windowCollection.
					int clampedRow = row;
					if (clampedRow < ConfigSetDomainLoader.ReplaceFile(37860))
					{
						clampedRow = ConfigSetDomainLoader.ReplaceFile(37864);
					}
					else if ((clampedRow < currentNames ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37868))
					{
						clampedRow = currentNames - ConfigSetDomainLoader.ReplaceFile(37872);
					}
					int rowWeight = weights[weightY];
					int weightX = firstWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < ConfigSetDomainLoader.ReplaceFile(37876))
						{
							clampedColumn = ConfigSetDomainLoader.ReplaceFile(37880);
						}
						else if ((clampedColumn < windowCollection ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37884))
						{
							clampedColumn = windowCollection - ConfigSetDomainLoader.ReplaceFile(37888);
						}
						// Rows are read in reverse order from currentNames; for example, if the
						// row term comes to 5 with windowCollection 4, clampedColumn 2 and logMap
						// 3, the index is (5*4+2)*3 = 66.
						int sourceIndex = ((currentNames - clampedRow - ConfigSetDomainLoader.ReplaceFile(37892)) * windowCollection + clampedColumn) * logMap;
						// The rounding constant is added before the shift, because `+` binds
						// tighter than `>>` in C#.
						int weight = rowWeight * weights[weightX] + ConfigSetDomainLoader.ReplaceFile(37896) >> (syncObjectInstance & ConfigSetDomainLoader.ReplaceFile(37900));
						channels[ConfigSetDomainLoader.ReplaceFile(37904)] += activeSyncObject[sourceIndex] * weight;
						channels[ConfigSetDomainLoader.ReplaceFile(37908)] += activeSyncObject[sourceIndex + ConfigSetDomainLoader.ReplaceFile(37912)] * weight;
						channels[ConfigSetDomainLoader.ReplaceFile(37916)] += activeSyncObject[sourceIndex + ConfigSetDomainLoader.ReplaceFile(37920)] * weight;
						weightSum += weight;
						weightX += childCancel;
						// Ends this row of taps once weightX reaches kernelLimit; the column is
						// advanced only when another tap follows.
						if ((weightX < kernelLimit ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37924))
						{
							break;
						}
						column += ConfigSetDomainLoader.ReplaceFile(37928);
					}
					weightY += filterCache;
					if ((weightY < kernelLimit ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(37932))
					{
						break;
					}
					column = columnStart;
					row += ConfigSetDomainLoader.ReplaceFile(37936);
				}
				// Dividing by the summed weights turns the sums into averages; a weightSum of zero
				// would throw DivideByZeroException.
				channels[ConfigSetDomainLoader.ReplaceFile(37940)] /= weightSum;
				channels[ConfigSetDomainLoader.ReplaceFile(37944)] /= weightSum;
				channels[ConfigSetDomainLoader.ReplaceFile(37948)] /= weightSum;
				// Clamps each channel into a fixed range before packing, so no channel spills into
				// a neighbouring bit field.
				if (channels[ConfigSetDomainLoader.ReplaceFile(37952)] < ConfigSetDomainLoader.ReplaceFile(37956))
					channels[ConfigSetDomainLoader.ReplaceFile(37960)] = ConfigSetDomainLoader.ReplaceFile(37964);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37968)] < ConfigSetDomainLoader.ReplaceFile(37972))
					channels[ConfigSetDomainLoader.ReplaceFile(37976)] = ConfigSetDomainLoader.ReplaceFile(37980);
				if (channels[ConfigSetDomainLoader.ReplaceFile(37984)] < ConfigSetDomainLoader.ReplaceFile(37988))
					channels[ConfigSetDomainLoader.ReplaceFile(37992)] = ConfigSetDomainLoader.ReplaceFile(37996);
				if (channels[ConfigSetDomainLoader.ReplaceFile(38000)] > ConfigSetDomainLoader.ReplaceFile(38004))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(38008)] = ConfigSetDomainLoader.ReplaceFile(38012);
				}
				if (channels[ConfigSetDomainLoader.ReplaceFile(38016)] > ConfigSetDomainLoader.ReplaceFile(38020))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(38024)] = ConfigSetDomainLoader.ReplaceFile(38028);
				}
				if (channels[ConfigSetDomainLoader.ReplaceFile(38032)] > ConfigSetDomainLoader.ReplaceFile(38036))
				{
					channels[ConfigSetDomainLoader.ReplaceFile(38040)] = ConfigSetDomainLoader.ReplaceFile(38044);
				}
				// Channels are shifted into separate bit fields and added together.
				logID[firstContainer] = (ConfigSetDomainLoader.ReplaceFile(38048) * rootAddress + ConfigSetDomainLoader.ReplaceFile(38052) >> ConfigSetDomainLoader.ReplaceFile(38056) << ConfigSetDomainLoader.ReplaceFile(38060)) + (channels[ConfigSetDomainLoader.ReplaceFile(38064)] << ConfigSetDomainLoader.ReplaceFile(38068)) + (channels[ConfigSetDomainLoader.ReplaceFile(38072)] << ConfigSetDomainLoader.ReplaceFile(38076)) + channels[ConfigSetDomainLoader.ReplaceFile(38080)];
				firstContainer += ConfigSetDomainLoader.ReplaceFile(38084);
				// The returned stepper replaces the field, so the next RegisterResource call reads
				// the advanced state.
				this.valuesID = ConnectionStream.DisableAction(this.valuesID);
				// Counts down the remaining outputs; as a do-while, the body runs once even when
				// windowList starts at or below the bound.
				windowList -= ConfigSetDomainLoader.ReplaceFile(38088);
			}
			while (windowList > ConfigSetDomainLoader.ReplaceFile(38092));
		}
	}
}
