/*
 * Wraps a PDF action dictionary of the Rendition type. The R entry is held both as a ServerTree
 * object and as a dictionary value, and EnableEmulator keeps the two in step.
 */
using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class AssistantProvider : PdfAction
	{
		protected ServerTree activeVariable;

		/// <summary>
		/// The chained constructor runs first and finds no R entry in the empty container. The body
		/// then sets Type and S, creates a new R, sets the operation to 0 and clears Next.
		/// </summary>
		internal AssistantProvider()
			: this(new PdfCosDictionaryContainer())
		{
			CosAction[PdfNames.Type] = PdfNames.Action;
			CosAction[PdfNames.S] = PdfNames.Rendition;

			EnableEmulator = new ServerTree();
			UncheckConnection = 0;
			CosAction[PdfNames.Next] = null;
		}

		internal AssistantProvider(PdfCosDictionary namesList)
			: base(PdfActionType.Rendition, namesList)
		{
			var relationshipCollection = namesList[PdfNames.R] as PdfCosDictionaryContainer;

			if (relationshipCollection != null)
				activeVariable = new ServerTree(relationshipCollection);
		}

		internal ServerTree EnableEmulator
		{
			get
			{
				return activeVariable;
			}
			set
			{
				activeVariable = value;

				// Assigning null removes R from the dictionary, so a stale entry does not outlive
				// the object.
				if (activeVariable != null)
					CosAction[PdfNames.R] = activeVariable.SelectConnection;
				else
					CosAction[PdfNames.R] = null;
			}
		}

		internal PdfScreenAnnotation CloseTextFile
		{
			set
			{
				CosAction[PdfNames.AN] = value.DisposeWindow;
			}
		}

		internal int UncheckConnection
		{
			get
			{
				return this.CosAction.AttachGroup(DeploymentList.DeleteControl(76991), 0);
			}
			set
			{
				this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
