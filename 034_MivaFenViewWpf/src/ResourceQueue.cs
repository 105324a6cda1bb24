/*
 * Keeps the TeltanexConverter passed at construction, exposed read-only, together with one untyped
 * value that callers may read and replace freely.
 */
using System.Windows;
using System.Windows.Automation;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf;

internal class ResourceQueue
{
    /* Protected Fields */
    protected TeltanexConverter optionsCollection;
    protected object currentMessage;

    /* Internal Constructors */
    internal ResourceQueue(TeltanexConverter valuesEnabled)
    {
        optionsCollection = valuesEnabled;
    }

    /* Internal Public Properties */
    internal TeltanexConverter CloneXmlFile
    {
        get
        { 
            return optionsCollection; 
        }
    }

    internal object HideActivity
    {
        get 
        { 
            return currentMessage; 
        }

        set 
        { 
            currentMessage = value; 
        }
    }
}
