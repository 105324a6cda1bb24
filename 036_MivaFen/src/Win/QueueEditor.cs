/*
 * Serves as the base for class tables. SearchAspect reads the format number and builds a
 * ReferenceLayout for format 1 or a LineResolver for format 2, returning null for anything else.
 * UncheckStream maps a value to its class, and the base version answers -1 for every input.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class QueueEditor : OtfTable
{
    protected ushort optionsToken;

    internal ushort RemoveDatabase
    {
        get
        {
            return optionsToken;
        }
        set
        {
            optionsToken = value;
        }
    }

    public QueueEditor()
    {
    }

    internal static QueueEditor SearchAspect(Stream nextWrapper)
    {
        var valid = true;
        QueueEditor result = null;
        // The format is consumed here without rewinding, so the format parsers start reading at
        // the field after it.
        var format = AllocateOutline(nextWrapper, ref valid);
        switch (format)
        {
            case 1:
                result = ReferenceLayout.PrintAspect(nextWrapper);
                break;
            case 2:
                result = LineResolver.DeployDrive(nextWrapper);
                break;
            default:
                valid = false;
                break;
        }
        return result;
    }

    internal virtual int UncheckStream(int nextWrapper)
    {
        return -1;
    }
}
