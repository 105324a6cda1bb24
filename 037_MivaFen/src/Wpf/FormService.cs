/*
 * Wraps a PDF Rendition action dictionary and keeps the DockingPaneSite field paired with its R
 * entry. Reading starts from an existing dictionary, while creating a new action chains to that
 * path with an empty container and then writes the entries.
 */
using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Wpf
	{
	/// <summary>
	/// Rendition action. Controls the presentation of multimedia annotations.
	/// </summary>
	internal class FormService :PdfAction
{
	protected DockingPaneSite colorHandle;


	/// <summary>
	/// Writes Type and S, assigns a new rendition through BatchBuildForm so that R is set, sets OP
	/// to 0 and clears Next.
	/// </summary>
	internal FormService() : this(new PdfCosDictionaryContainer())
	{
	//Add args
	CosAction[PdfNames.Type] = PdfNames.Action;
	//"this action is a RENDITION action".
	CosAction[PdfNames.S] = PdfNames.Rendition;
	BatchBuildForm = new DockingPaneSite();
	ExitView = 0;
	CosAction[PdfNames.Next] = null;
	}

	
	//Read Rendition Action
	internal FormService(PdfCosDictionary valuesEnabled) : base(PdfActionType.Rendition, valuesEnabled)
	{
	// A missing R entry, or one that is not a container, leaves colorHandle null.
	PdfCosDictionaryContainer dic = valuesEnabled[PdfNames.R] as PdfCosDictionaryContainer;
	if (dic != null) 
		colorHandle = new DockingPaneSite(dic);
	}
	
	
	internal DockingPaneSite BatchBuildForm
	{
		get { return colorHandle; }
		set
		{
		colorHandle = value;
		if (colorHandle != null) 
			CosAction[PdfNames.R] = colorHandle.SearchTextFile;
		else
			CosAction[PdfNames.R] = null;
		}
	} // BatchBuildForm	

	internal PdfScreenAnnotation Build
	{
		// A null annotation throws here, because InsertXmlFile is read from it.
		set { CosAction[PdfNames.AN] = value.InsertXmlFile; }
	}
	
	internal int ExitView
	{
		get { return CosAction.OpenPlugin(AssemblyDesigner.ViewDomain(77106), 0); }
		set { CosAction[PdfNames.OP] = new PdfCosNumber(value); }
	} // Op
	}
}
