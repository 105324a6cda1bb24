/*
 * Two PdfFontMetrics subclasses that answer per-code width lookups: DatabaseService from
 * dictionaries with fallback values, XmlFileFactory from a plain array indexed by code.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	internal class DatabaseService: PdfFontMetrics
	{
			private Dictionary<int, double> reasonSet;
			internal override bool ListFile
			{
					get
					{
						// True once a per-code array dictionary has been assigned through
						// ResolveTeltanex.
						return wrapperSet != null;
					}
			}
			internal Dictionary<int, double> ListClient
			{
					get
					{
							return reasonSet;
					}
					set
					{
							reasonSet = value;
					}
			}
			private bool queryID;
			private Dictionary<int, double[]> wrapperSet;
			internal Dictionary<int, double[]> ResolveTeltanex
			{
					get
					{
							return wrapperSet;
					}
					set
					{
							wrapperSet = value;
					}
			}

			private PdfEncoding containerHeader;
			internal PdfEncoding CleanDialog
			{
					get
					{
							return containerHeader;
					}
					set
					{
							containerHeader = value;
							// Assigning the encoding also records whether it is a Server, which
							// turns on the halving of fallback widths in ResolveConfig.
							queryID = containerHeader is Server;
					}
			}

			private double valuesSet;
			internal double ProcessDockingPane
			{
					get { return valuesSet; }
					set { valuesSet = value; }
			}
			private double[] dataPosition;
			internal double[] DeleteMenu
			{
					get
					{
							return dataPosition;
					}
					set
					{
							dataPosition = value;
					}
			}

			internal DatabaseService(string reasonSet, double wrapperSet, double queryID, double containerHeader, double valuesSet, double dataPosition, double messageMap, double colorToken, double nodeSet, double variableLength, double[] keywordsSet)
					: base(reasonSet, wrapperSet, queryID, containerHeader, valuesSet, dataPosition, messageMap, colorToken, nodeSet, variableLength, keywordsSet)
			{
					// Parameter names hide the fields, so the fields are set through this; the
					// defaults are an empty width table, halving off, and the fallback array
					// {-1000, 500, 880} that FormatDisk returns.
					this.reasonSet = new Dictionary<int, double>();
					this.queryID = false;
					this.dataPosition = new double[] { -1000, 500, 880 };
			}

			internal override int ResolveConfig(int reasonSet)
			{
					double val = 0;
					// A stored width wins; otherwise valuesSet is used, halved when the encoding
					// is a Server and the code is below 128 or from 161 to 223, so 1000 becomes
					// 500.
					if (!this.reasonSet.TryGetValue(reasonSet, out val))
					{
							val = valuesSet;
							if (queryID)
							{
									if (reasonSet < 128 || (reasonSet >= 161 && reasonSet <= 223))
									{
											val = val / 2;
									}
							}
					}

					// The cast truncates, so 999 halved to 499.5 returns 499.
					return (int)val;
			}

			internal override double[] FormatDisk(int reasonSet)
			{
					double[] val = null;
					// Codes missing from wrapperSet get the shared dataPosition array itself.
					if (!wrapperSet.TryGetValue(reasonSet, out val))
							val = dataPosition;

					return val;

			}
	}
	internal class XmlFileFactory : PdfFontMetrics
	{
			private int[] reasonSet;
			internal XmlFileFactory(string reasonSet, double wrapperSet, double queryID, double containerHeader, double valuesSet, double dataPosition, double messageMap, double colorToken, double nodeSet, double variableLength, double[] keywordsSet)
					: base(reasonSet, wrapperSet, queryID, containerHeader, valuesSet, dataPosition, messageMap, colorToken, nodeSet, variableLength, keywordsSet)
			{
					// 256 entries by default; ListClient can replace the array, and ResolveConfig
					// checks against whatever length it has.
					this.reasonSet = new int[256];
			}
			internal int[] ListClient
			{
					get
					{
							return reasonSet;
					}
					set
					{
							reasonSet = value;
					}
			}

			internal override int ResolveConfig(int reasonSet)
			{
					int result = 0;
					// Negative or out-of-range codes give 0 rather than an exception.
					if (reasonSet >= 0 && reasonSet < this.reasonSet.Length)
					{
							result = this.reasonSet[reasonSet];
					}
					return result;
			}
}
}
