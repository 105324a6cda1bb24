using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore;

/// <summary>
/// Executes a list of actions about multimedia content.
/// </summary>
internal class PdfRenditionAction : PdfAction
    {

    #region Constructors
    /// <summary>
    /// Initializes a new rendition action.
    /// </summary>
    internal PdfRenditionAction()
        : this(new PdfCosDictionaryContainer())

        {

        // Sets up a rendition action with empty media parameters, operation code 0, and no
        // following action.
        CosAction[PdfNames.Type] = PdfNames.Action;
        CosAction[PdfNames.S] = PdfNames.Rendition;
        this.Rendition = new PdfMediaRendition();
        Operation = 0;
        CosAction[PdfNames.Next] = null;
        }


    internal PdfRenditionAction(PdfCosDictionary actionDictionary)
        : base(actionDictionary)
        {
        // Media parameters are loaded only when /R is a dictionary; otherwise Rendition
        // stays null.
        PdfCosDictionaryContainer r = (actionDictionary[PdfNames.R] as PdfCosDictionaryContainer);
        if (r != null)
            {
            this.rendition = new PdfMediaRendition(r);
            }
        }
    #endregion

    #region Properties
    protected PdfMediaRendition rendition;

    /// <summary>
    /// Gets or sets media play parameters.
    /// </summary>
    internal PdfMediaRendition Rendition
        {
        get
            {
            return this.rendition;
            }
        set
            {
            // Keeps /R in step with the field: null removes it, otherwise the wrapped dictionary
            // is stored.
            this.rendition = value;
            if (this.rendition != null)
                {
                CosAction[PdfNames.R] = this.rendition.CosDictionary;
                }
            else
                {
                CosAction[PdfNames.R] = null;
                }
            }
        }

    /// <summary>
    /// Sets the screen annotation the action applies to.
    /// </summary>
    internal PdfScreenAnnotation Annotation
        {
        set
            {
            // A null annotation throws here, because CosAnnotation is read on it.
            CosAction[PdfNames.AN] = value.CosAnnotation;
            }

        }

    internal int Operation
        {
        get
            {
            // /OP is the operation code, and a missing entry reads as 0.
            return CosAction.GetKeyValueAsInteger("/OP", 0);
            }
        set
            {
            CosAction[PdfNames.OP] = new PdfCosNumber((double)value);
            }
        }

    #endregion

    }
