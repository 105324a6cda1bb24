using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore;

/// <summary>
/// Executes a list of actions about multimedia content.
/// </summary>
internal class ClientResolver : PdfAction
    {

    #region Constructors
    /// <summary>
    /// Initializes a new rendition action.
    /// </summary>
    internal ClientResolver()
        : this(new PdfCosDictionaryContainer())

        {

        // Sets up a rendition action with empty media parameters, operation code 0, and no
        // following action.
        CosAction[PdfNames.Type] = PdfNames.Action;
        CosAction[PdfNames.S] = PdfNames.Rendition;
        this.ClearConnection = new PdfMediaRendition();
        InsertRegistry = 0;
        CosAction[PdfNames.Next] = null;
        }


    internal ClientResolver(PdfCosDictionary syncObjectToken)
        : base(syncObjectToken)
        {
        // Media parameters are loaded only when /R is a dictionary; otherwise ClearConnection
        // stays null.
        PdfCosDictionaryContainer r = (syncObjectToken[PdfNames.R] as PdfCosDictionaryContainer);
        if (r != null)
            {
            this.sessionCollection = new PdfMediaRendition(r);
            }
        }
    #endregion

    #region Properties
    protected PdfMediaRendition sessionCollection;

    /// <summary>
    /// Gets or sets media play parameters.
    /// </summary>
    internal PdfMediaRendition ClearConnection
        {
        get
            {
            return this.sessionCollection;
            }
        set
            {
            // Keeps /R in step with the field: null removes it, otherwise the wrapped dictionary
            // is stored.
            this.sessionCollection = value;
            if (this.sessionCollection != null)
                {
                CosAction[PdfNames.R] = this.sessionCollection.CosDictionary;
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
    internal PdfScreenAnnotation ViewAddin
        {
        set
            {
            // A null annotation throws here, because JoinVector is read on it.
            CosAction[PdfNames.AN] = value.CosAnnotation;
            }

        }

    internal int InsertRegistry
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
