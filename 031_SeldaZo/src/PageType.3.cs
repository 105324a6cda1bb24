/*
 * Decides whether content inside a marked-content section should be drawn, from its property
 * dictionary and the requested render target. ChangeLine either judges a single dictionary or
 * collects one result per dictionary in its OCGs entry and combines them according to P.
 * ExtractAddin produces each single result from the dictionary's own state and its usage
 * overrides. HandleOperator calls ChangeLine for BDC and ANDs the result into the current
 * visibility.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Rendering;


namespace SeldaZo
{
	partial class PageType
	{
		#region Optional Content Methods.

		//обработчик видимости объекта на странице 
		internal bool ChangeLine(PdfCosDictionary propertyResource, PdfLayerRenderTarget renderTarget)
		{
			//задается фильтр - по умолчанию - показывать 
			bool mustShow = true;
			
			// With no ocgs dictionary given to the constructor, every section is shown.
			if(this.ocgs!=null)
			{
				//одиночная группа
				string oc = propertyResource.GetKeyValueAsString (PdfNames.Type, "");

				// A Type matching SelectPage(3286) is judged as one dictionary, and one matching
				// SelectPage(3295) combines several. Any other Type, including a missing one,
				// leaves the content shown.
				if (oc == AspectStack.SelectPage(3286))
				{
					mustShow = ExtractAddin(propertyResource, renderTarget);
				}
					//набор групп
				else if (oc == AspectStack.SelectPage(3295))
				{
					PdfCosArray ocgsArray = propertyResource[PdfNames.OCGs] as PdfCosArray;

					// An OCGs entry holding a single dictionary instead of an array is wrapped
					// into a one-item array, so the same loop handles both.
					if(ocgsArray == null)
					{
						PdfCosDictionary singleOCG = propertyResource[PdfNames.OCGs] as PdfCosDictionary;

						if(singleOCG != null)
						{
							ocgsArray = new PdfCosArray();
							ocgsArray.Add(singleOCG);
						}
					}

					if(ocgsArray != null)
					{
						List<bool> ocgList = new List<bool>();

						for(int i =0; i<ocgsArray.Length;i++)
						{
							PdfCosDictionary ocgEntry = ocgsArray[i] as PdfCosDictionary;
							// Entries that are not dictionaries are skipped and add no result.
							if(ocgEntry != null)
							{
								ocgList.Add(ExtractAddin(ocgEntry, renderTarget));
							}
						}
						bool[] ocgResults = ocgList.ToArray();
						
						// P defaults to SelectPage(3306). 3319 needs every result true, 3306 any
						// result true, 3332 none true, and 3347 not all true. With results {true,
						// false} these give false, true, false, true. With no usable entries they
						// give true, false, true, false. A P value matching none of them keeps
						// true.
						string placeToFind = propertyResource.GetKeyValueAsString(PdfNames.P , AspectStack.SelectPage(3306));
						if (placeToFind == AspectStack.SelectPage(3319))
						{
							mustShow = true;

							for (int i = 0; i < ocgResults.Length; i++)
							{
								mustShow = mustShow && ocgResults[i];
							}
						}
						else if (placeToFind == AspectStack.SelectPage(3306))
						{
							mustShow = false;

							for (int i = 0; i < ocgResults.Length; i++)
							{
								mustShow = mustShow || ocgResults[i];
							}
						}
						else if (placeToFind == AspectStack.SelectPage(3332))
						{
							mustShow = false;

							for (int i = 0; i < ocgResults.Length; i++)
							{
								mustShow = mustShow || ocgResults[i];
							}

							mustShow = !mustShow;
						}
						else if (placeToFind == AspectStack.SelectPage(3347))
						{
							mustShow = true;

							for (int i = 0; i < ocgResults.Length; i++)
							{
								mustShow = mustShow && ocgResults[i];
							}

							mustShow =!mustShow;
						}
					}
				}
			}

			return mustShow;
		}

		private bool ExtractAddin (PdfCosDictionary oc, PdfLayerRenderTarget renderTarget)
		{
            // None makes every group count as visible without reading its dictionary.
            if (renderTarget == PdfLayerRenderTarget.None)
            {
                return true;
            }

			// Starts visible only when ViewState equals SelectPage(3362). A missing key reads as
			// an empty string, so the group starts hidden.
			bool mustShow = oc.GetKeyValueAsString(PdfCustomNames.ViewState, "") == AspectStack.SelectPage(3362);

			PdfCosDictionary usageDictionary = oc[PdfNames.Usage]as PdfCosDictionary;

			if (usageDictionary != null)
			{
				PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View]as PdfCosDictionary;

				if (viewDictionary != null)
				{
                    // The View usage overrides the start value: 3362 forces visible, 3369 forces
                    // hidden, and anything else keeps it.
                    string viewStateOverride = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");

					if (viewStateOverride == AspectStack.SelectPage(3362))
					{
						mustShow = true;
					}
					else if (viewStateOverride == AspectStack.SelectPage(3369))
					{
						mustShow = false;
					}
				}

				// For Print and Export, the matching usage entry is applied after the View one, so
				// it wins when both are set. Any other target keeps the View result.
				switch (renderTarget)
				{
					case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;

                            if (printDictionary != null)
                            {
                                string printStateOverride = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (printStateOverride == AspectStack.SelectPage(3362))
                                {
                                    mustShow = true;
                                }
                                else if (printStateOverride == AspectStack.SelectPage(3369))
                                {
                                    mustShow = false;
                                }
                            }
                        }
						break;

                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;

                            if (exportDictionary != null)
                            {
                                string exportStateOverride = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (exportStateOverride == AspectStack.SelectPage(3362))
                                {
                                    mustShow = true;
                                }
                                else if (exportStateOverride == AspectStack.SelectPage(3369))
                                {
                                    mustShow = false;
                                }
                            }
                        }
						break;
				}
			}

			return mustShow;
		}

		#endregion //Optional Content Methods.
	}
}
