/*
 * Builds or reads a Rendition action dictionary, where R mirrors the DockingPaneDesigner kept in
 * containerSet, AN refers to a screen annotation and OP holds an integer read back as 0 when
 * absent. The reading constructor wraps an existing R dictionary when one is present.
 */
using System;


using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	internal class ContextConverter : PdfAction
	{
		protected DockingPaneDesigner containerSet;

		/// <summary>
		/// Chains to the reading constructor with an empty dictionary, so containerSet stays null
		/// until the BatchBuildTreeNode setter assigns a new one and writes R.
		/// </summary>
		internal ContextConverter()
			: this(new PdfCosDictionaryContainer())
		{
			// set rendituon action type.
			CosAction[PdfNames.Type] = PdfNames.Action;
			CosAction[PdfNames.S] = PdfNames.Rendition;

			BatchBuildTreeNode = new DockingPaneDesigner();
			DisableDrive = 0;

			// set next action to null.
			CosAction[PdfNames.Next] = null;
		}

		// internal contructor used for action construction from document.
		internal ContextConverter(PdfCosDictionary nodeInitialized)
			: base(PdfActionType.Rendition, nodeInitialized)
		{
			PdfCosDictionaryContainer conteinerDict = nodeInitialized[PdfNames.R] as PdfCosDictionaryContainer;
			if (conteinerDict != null)
			{
				containerSet = new DockingPaneDesigner(conteinerDict);
			}
		}

		internal DockingPaneDesigner BatchBuildTreeNode
		{
			get
			{
				return containerSet;
			}
			set
			{
				containerSet = value;
				if (containerSet != null)
				{
					CosAction[PdfNames.R] = containerSet.DisconnectForm;
				}
				else
				{
					CosAction[PdfNames.R] = null;
				}
			}
		}

		internal PdfScreenAnnotation UpdateOptions
		{
			set
			{
				CosAction[PdfNames.AN] = value.OrderMenu;
			}
		}

		internal int DisableDrive
		{
			get
			{
				return CosAction.ListActivator(PdfNames.OP, 0);
			}
			set
			{
				CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
