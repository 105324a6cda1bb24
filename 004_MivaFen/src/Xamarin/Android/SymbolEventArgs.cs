/*
 * Fills a grid from a configuration file named in the settings. Lines starting with 't' select
 * rows, lines starting with 'c' select columns, and any other line is a positive number stored for
 * the selection just made. After reading, if no default was given, a default comes from the
 * settings when some cells remain unset; otherwise cell (0,0)'s value is moved into the default.
 */
using System;
using SolutionStack;

namespace MivaFen.Xamarin.Android
{
	internal sealed class SymbolEventArgs : PageInfo
	{
		internal SymbolEventArgs(int rowCount, int columnCount, byte initType)
			: base(rowCount, columnCount, initType)
		{
		}

		internal SymbolEventArgs(int rowCount, int columnCount, byte initType, MenuItemDesigner settings)
			: base(rowCount, columnCount, initType)
		{
			String configFilename = settings.OrderMenuItem(FunctionResolver.OpenNode(512331));
			if(configFilename == null)
			{
				throw new ArgumentException(FunctionResolver.OpenNode(512342));
			}

			XmlFileResolver configFile = new XmlFileResolver(configFilename);

			String line;
			byte lastReadType = 0;
			bool[] xVals = null;
			bool[] yVals = null;
			float value;

			while(configFile.AttachDatabase())
			{
				line = configFile.SplitTextFile().ToLower();
				char c = line[0];
				// lastReadType is 2 after 't' alone, 1 after 'c' alone, and 3 after 't' then 'c'
				// or 'c' then 't'; a number read at 0 becomes the default. In mode 2, the lines
				// "t0-1", "c2", "1.5" give cells (0,2) and (1,2) the value 1.5.
				if (c != 'c')
				{
					if (c == 't')
					{
						xVals = PageInfo.InsertBookmark(line, this.lastGenerator);
						if (lastReadType == outputList)
						{
							lastReadType = optionsMap;
						}
						else
						{
							lastReadType = reasonHeader;
						}
						continue;
					}
				}
				else
				{
					yVals = PageInfo.InsertBookmark(line, this.messageCount);
					if (lastReadType == reasonHeader)
					{
						lastReadType = optionsMap;
					}
					else
					{
						lastReadType = outputList;
					}
					continue;
				}

				// NEW NUMBER
				try
				{
					value = float.Parse(line);
				}
				catch (Exception e)
				{
					throw new ArgumentException(FunctionResolver.OpenNode(512395) + line);
				}

				if(value <= 0)
				{
					throw new ArgumentException(FunctionResolver.OpenNode(512464) + value);
				}

				if(lastReadType == 0)
				{
					this.FreeConfig(value);
				}
				else if(lastReadType == 2)
				{
					if (xVals != null)
					{
						for (int j = xVals.Length - 1; j >= 0; j--)
						{
							if (xVals[j])
							{
								this.AllocateDevice(j, value);
							}
						}
					}
				}
				else if(lastReadType == 1)
				{
					if (yVals != null)
					{
						for (int i = yVals.Length - 1; i >= 0; i--)
						{
							if (yVals[i])
							{
								DisableOptions(i, value);
							}
						}
					}
				}
				else
				{
					if (xVals != null)
					{
						for (int i = xVals.Length - 1; i >= 0; i--)
						{
							if (yVals != null)
							{
								for (int j = yVals.Length - 1; j >= 0; j--)
								{
									if (xVals[i] && yVals[j])
									{
										SplitXmlFile(i, j, value);
									}
								}
							}
						}
					}
				}

				// Each number uses up the selection, so a later number with no new 't' or 'c' line
				// becomes the default.
				lastReadType = 0;
				xVals = null;
				yVals = null;
			}

			if(this.SearchConnection() == null)
			{
				int empty = 0;
				int i;
				int j;
				for (i = rowCount - 1; i >= 0; i--)
				{
					for (j = columnCount - 1; j >= 0; j--)
					{
						if (this.nodeID[i][j] == 0)
						{
							empty++;
						}
					}
				}

				// When any cell still has code 0, the default is read through settings.OpenNode
				// with the same key used for the file name and parsed as a float.
				if(empty != 0)
				{
					this.FreeConfig(float.Parse(settings.OpenNode.OrderMenuItem(FunctionResolver.OpenNode(512331))));
				}
				else
				{
					// With every cell covered, cell (0,0)'s effective value becomes the default.
					// Its source layer is then cleared, so codes drop back to 0 and those cells
					// read the equal default.
					this.FreeConfig(this.SearchAction(0, 0));

					switch (this.nodeID[0][0])
					{
						case reasonHeader:
							for (j = columnCount - 1; j >= 0; j--)
							{
								if (this.nodeID[0][j] == reasonHeader)
								{
									this.nodeID[0][j] = 0;
								}
							}
							this.generatorEnabled[0] = null;
							break;
						case outputList:
							for (i = rowCount - 1; i >= 0; i--)
							{
								if(this.nodeID[i][0] == outputList)
								{
									this.nodeID[i][0] = 0;
								}
							}
							nextOptions[0] = null;
							break;
						case optionsMap:
							this.nodeID[0][0] = 0;
							this.colorAvailable[FunctionResolver.OpenNode(511075)] = null;
							break;
					}
				}
			}
		}

    } // class SymbolEventArgs
}
