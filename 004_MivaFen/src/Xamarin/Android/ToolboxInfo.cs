/*
 * Describes a composite PDF font whose glyph widths come from its first descendant font
 * dictionary. The constructor stores the font dictionary, then parses the default width and the W
 * array into a code-to-width map and builds metrics from the font descriptor. GetCharWidth reads
 * that map, and AttachAspect reads one descriptor value again at each call. Widths stay in
 * thousandths of text space, while AttachAspect scales by Size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	class ToolboxInfo : PdfFont
	{
		/// <summary>
		/// Width per character code, filled only by DisconnectNetwork from the W array.
		/// </summary>
		private Dictionary<int,int> containerCache;
		/// <summary>
		/// Width for codes absent from containerCache: DW when present, else 1000.
		/// </summary>
		private int pathEnabled;

		internal ToolboxInfo(PdfCosDictionary versionCache) : base()
		{
			// Must be set before DisconnectNetwork, which reads CosFont.
			this.cosFont = versionCache;
			containerCache = new Dictionary<int,int>();
			pathEnabled = 1000;
			DisconnectNetwork();
		}
		internal override double AttachAspect
		{
			get
			{
				double d = 750;
				PdfCosDictionary databaseRoutine = null;
				PdfCosArray pdfCosArray = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
				PdfCosDictionary versionCache = pdfCosArray != null ? pdfCosArray[0] as PdfCosDictionary : null;
				databaseRoutine = versionCache != null ? versionCache[PdfNames.FontDescriptor] as PdfCosDictionary : null;
				// Takes the first descriptor key, then the second, when the value is negative or
				// no descriptor exists, and finally 750. With Size 12 and a value of 700 the
				// result is 12 * 700 / 1000 = 8.4.
				d = databaseRoutine != null ? databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66443),-1) : -1;
				if(d < 0)
				{
					d = databaseRoutine != null ? databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66394),-1) : -1;
					if(d < 0)
					{
						d = 750;
					}
				}
				return Size * d / 1000.0;
			}
		}
		internal override double SplitTeltanex
		{
			get
			{
				return Size;
			}
		}
		internal override bool PrintCommand
		{
			get
			{
				return false;
			}
		}
		private void DisconnectNetwork()
		{
			PdfCosDictionary databaseRoutine = null;
			PdfCosArray pdfCosArray = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			if(pdfCosArray != null)
			{
				PdfCosDictionary versionCache = pdfCosArray[0] as PdfCosDictionary;
				if(versionCache != null)
				{
					// Without a descendant dictionary, pathEnabled keeps 1000 and fontMetrics is
					// not assigned here.
					pathEnabled = versionCache.PublishPartition(PdfNames.DW,1000);
					PdfCosArray encodingAlert = versionCache[PdfNames.W] as PdfCosArray;
					if(encodingAlert != null)
					{
						int domainConfiguration,domainFunctions,defaultDb;
						PdfCosObject domainPanel;
						PdfCosArray widthArray = null;
						int entryCount = encodingAlert.Length;
						// W entries come in two forms. "c [w1 w2 ...]" gives consecutive codes
						// from c, so [10 [500 600]] maps 10 to 500 and 11 to 600. "cfirst clast w"
						// gives a range, so [20 22 300] maps 20, 21 and 22 to 300. An incomplete
						// trailing entry ends the loop.
						for(int i = 0; i < entryCount; i++)
						{
							if(i+1 >= entryCount)
							{
								break;
							}
							domainConfiguration = (int)encodingAlert.GetElementAsNumber(i);
							domainPanel = encodingAlert[i+1];
							widthArray = domainPanel as PdfCosArray;
							if(widthArray != null)
							{
								int widthCount = widthArray.Length;
								for(int ii = 0; ii < widthCount; ii++)
								{
									defaultDb = (int)widthArray.GetElementAsNumber(ii);
									containerCache[domainConfiguration+ii] = defaultDb;
								}
								// Together with the loop's own increment, this skips the start
								// code and its array.
								i+=1;
							}
							else
							{
								if(i+2 >= entryCount)
								{
									break;
								}
								domainFunctions = (int)encodingAlert.GetElementAsNumber(i+1);
								defaultDb = (int)encodingAlert.GetElementAsNumber(i+2);
								// Clamps the range to 0..char.MaxValue so a wide or negative range
								// cannot add codes GetCharWidth could never query.
								int rangeStart = Math.Max(domainConfiguration,0);
								int rangeEnd = Math.Min(domainFunctions,(int)char.MaxValue);
								for(int ii = rangeStart; ii <= rangeEnd; ii++)
								{
									containerCache[ii] = defaultDb;
								}
								// Together with the loop increment, this skips the three numbers
								// of a range entry.
								i+=2;
							}
						}
					}
					databaseRoutine = versionCache[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}
			if(databaseRoutine != null)
			{
				// Substring(1) drops the first character of the value read from the descriptor.
				string registryAlert = FunctionSettings.EnableMenu(databaseRoutine.NavigateControl(FunctionResolver.OpenNode(66375),FunctionResolver.OpenNode(131)).Substring(1));
				PdfCosArray reverseAlert = databaseRoutine[PdfNames.FontBBox] as PdfCosArray;
				if(reverseAlert == null)
				{
					// A missing bounding box becomes all zeros so the metrics constructor always
					// receives four values.
					reverseAlert = new PdfCosArray(new double[] {0.0,0.0,0.0,0.0});
				}
				// Each descriptor number defaults to 0 when absent.
				double captureConfiguration = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66394),0);
				double captureFunctions = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66409),0);
				double runtimeGlobal = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66426),0);
				double namespacePanel = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66443),0);
				double dbException = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66464),0);
				double dbString = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66481),0);
				double criticalStatus = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66494),0);
				double domainGlobal = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66507),0);
				double encodingGlobal = databaseRoutine.ListRegistry(FunctionResolver.OpenNode(66526),0);
				fontMetrics = new PdfFontMetrics(registryAlert,captureConfiguration,captureFunctions,runtimeGlobal,namespacePanel,dbException,dbString,criticalStatus,domainGlobal,encodingGlobal,reverseAlert.DeleteBuilder());
			}
		}
		internal override byte[] SortCommand(PdfEncoding versionCache, string rootContainer,double[] containerCache, bool cancelEnabled)
		{
			string registryAlert = DeleteLine(rootContainer);
			byte[] webSession = new byte[registryAlert.Length*2+2];
			// Encodes the original string into the buffer starting at index 1, leaving room for
			// the delimiter bytes set next.
			int defaultDb = StubStack.NavigateDrive.AttachAspect(rootContainer,webSession,1);
			webSession[0] = 40;
			webSession[webSession.Length-1] = 41;
			return webSession;
		}
		public override double GetCharWidth(char charCode)
		{
			int versionCache = pathEnabled;
			// Codes missing from the W-derived map fall back to the default width.
			if(!(containerCache.TryGetValue((int)charCode,out versionCache)))
			{
				versionCache = pathEnabled;
			}
			return (double)versionCache;
		}
	}
}
