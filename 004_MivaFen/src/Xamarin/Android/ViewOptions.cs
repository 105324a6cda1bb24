/*
 * Fills a grid of string values from a configuration file. As in the numeric variant, 't' and 'c'
 * lines select rows and columns, while value lines start with 'r', 'd' or 'e' and must match one
 * of three fixed strings from OpenNode. When settings.QuoteSolution for OpenNode(512594) is true,
 * only OpenNode(512545) is accepted and it is also the fallback default; otherwise the fallback is
 * OpenNode(512611). The properties and methods compare effective values with these strings.
 */
using System;
using SolutionStack;

namespace MivaFen.Xamarin.Android
{
	internal sealed class ViewOptions : PageInfo
	{
		internal ViewOptions(int rowCount, int columnCount, byte initType)
			: base(rowCount, columnCount, initType)
		{
		}

		internal ViewOptions(int rowCount, int columnCount, byte initType, MenuItemDesigner settings)
			: base(rowCount, columnCount, initType)
		{
			String configFilename = settings.OrderMenuItem(FunctionResolver.OpenNode(512583));
			if(configFilename == null)
			{
				// With no file, only the default is set, so every cell reads it.
				if (settings.QuoteSolution(FunctionResolver.OpenNode(512594)))
				{
					this.FreeConfig(FunctionResolver.OpenNode(512545));
				}
				else
				{
					this.FreeConfig(FunctionResolver.OpenNode(512611));
				}
			}
			else
			{
			XmlFileResolver configFile = new XmlFileResolver(configFilename);

			String line;
			byte lastReadType = 0;
			bool[] xVals = null;
			bool[] yVals = null;

			while(configFile.AttachDatabase())
			{
				line = configFile.SplitTextFile().ToLower();

				char c = line[0];
				switch (c)
				{
					case 'c':
						yVals = PageInfo.InsertBookmark(line, this.messageCount);
						if (lastReadType == reasonHeader)
						{
							lastReadType = optionsMap;
						}
						else
						{
							lastReadType = outputList;
						}
						break;
					// Line is lowercased, so the case labels are lowercase.
					case 'r':
					case 'd':
					case 'e':
						// The match ignores case because both sides go through ToUpper; a line
						// with any other first character throws in the default branch.
						if(!line.ToUpper().Equals(FunctionResolver.OpenNode(512545).ToUpper()) &&
							!line.ToUpper().Equals(FunctionResolver.OpenNode(512566).ToUpper()) &&
							!line.ToUpper().Equals(FunctionResolver.OpenNode(512611).ToUpper()))
						{
							throw new ArgumentException(FunctionResolver.OpenNode(512630) + line);
						}
						if (settings.QuoteSolution(FunctionResolver.OpenNode(512594)))
						{
							if (line.ToUpper().Equals(FunctionResolver.OpenNode(512566).ToUpper()) ||
								line.ToUpper().Equals(FunctionResolver.OpenNode(512611).ToUpper()))
							{
								throw new ArgumentException(FunctionResolver.OpenNode(512709));
							}
						}

						// 0 sets the default, 2 the selected rows, 1 the selected columns and 3
						// every selected row-column pair; the selection is then cleared.
						if(lastReadType == 0)
						{
							this.FreeConfig(line);
						}
						else if(lastReadType == 2)
						{
							if (xVals != null)
							{
								for (int j = xVals.Length - 1; j >= 0; j--)
								{
									if (xVals[j])
									{
										this.AllocateDevice(j, line);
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
										DisableOptions(i, line);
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
												SplitXmlFile(i, j, line);
											}
										}
									}
								}
							}
						}
						
						lastReadType = 0;
						xVals = null;
						yVals = null;
						break;
					case 't':
						xVals = PageInfo.InsertBookmark(line, this.lastGenerator);
						if (lastReadType == outputList)
						{
							lastReadType = optionsMap;
						}
						else
						{
							lastReadType = reasonHeader;
						}
						break;
					default:
						throw new ArgumentException(FunctionResolver.OpenNode(512630) + line);
				}
			}

			// A missing default comes from the settings-based choice if any cell has code 0.
			// Otherwise it is taken from cell (0,0), and that cell's source is cleared as in the
			// numeric variant.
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

				if (empty != 0)
				{
					if (settings.QuoteSolution(FunctionResolver.OpenNode(512594)))
					{
						this.FreeConfig(FunctionResolver.OpenNode(512545));
					}
					else
					{
						this.FreeConfig(FunctionResolver.OpenNode(512611));
					}
				}
				else
				{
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
								if (this.nodeID[i][0] == outputList)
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
		}

		/// <summary>
		/// True only when the default is OpenNode(512545) and no cell has a column, row or cell
		/// override.
		/// </summary>
		internal bool AttachTemplate
		{
			get
			{
				if(((String)this.SearchConnection()).Equals(FunctionResolver.OpenNode(512545)))
				{
					for (int i = lastGenerator - 1; i >= 0; i--)
					{
						for (int j = messageCount - 1; j >= 0; j--)
						{
							if(this.nodeID[i][j] != 0)
							{
								return false;
							}
						}
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True when no cell's effective value equals OpenNode(512545); every value is cast to
		/// String.
		/// </summary>
		internal bool DeleteBuilder
		{
			get
			{
				for (int i = lastGenerator - 1; i >= 0; i--)
				{
					for (int j = messageCount - 1; j >= 0; j--)
					{
						if (((String)this.IncreaseIcon(i, j)).Equals(FunctionResolver.OpenNode(512545)))
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// SearchAction throws unless address is mode 2. The result is true when the cell's
		/// effective value equals OpenNode(512566).
		/// </summary>
		internal bool UpdateDisk(int row, int column)
		{
			if (((String)this.SearchAction(row, column)).Equals(FunctionResolver.OpenNode(512566)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same check, against OpenNode(512545).
		/// </summary>
		internal bool SortProject(int row, int column)
		{
			if (((String)this.SearchAction(row, column)).Equals(FunctionResolver.OpenNode(512545)))
			{
				return true;
			}
			return false;
		}
    } // class ViewOptions
}
