/*
 * Wraps a PDF stream that holds an embedded file and reads or writes its content, subtype and
 * dates. The content setter replaces the stream data with the output of Filter.AddMenu, marks it
 * FlateDecode, records the original byte count and stamps the modification date. Dates and size
 * live in a Params dictionary that each setter creates on first use. The date getters return
 * DateTime.MinValue when that dictionary or the date is missing.
 */
using System;

namespace MivaFen.Uwp;

/// <summary>
/// Provides low-level access to an embedded file stream.
/// </summary>
internal class TeltanexLayout
{
    private Core.Cos.PdfCosStream stream;

    /// <summary>
    /// Class constructor.
    /// </summary>
    internal TeltanexLayout()
    {
        // The parameterless constructor starts with a new empty stream; the other one wraps an
        // existing stream, so changes go straight into that stream.
        stream = new Core.Cos.PdfCosStream();
    }

    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="stream">PDF stream.</param>
    internal TeltanexLayout(Core.Cos.PdfCosStream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Gets PDF stream.
    /// </summary>
    internal Core.Cos.PdfCosStream JoinDeployment
    {
        get { return stream; }
    }

    /// <summary>
    /// Gets or sets a file, which is stored inside PDF document.
    /// </summary>
    internal byte[] OrderPane
    {
        get
        {
            // Reads from DecodedStream, not from InternalStream, which is what the setter writes.
            return (stream.DecodedStream as Core.PdfBlockStream).ToArray();
        }

        set
        {
            if (value == null)
            {
                throw new System.ArgumentNullException("fileData", "fileData cannot be null.");
            }

            stream.InternalStream = Core.Filters.Filter.AddMenu(new System.IO.MemoryStream(value));

            stream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
            // DL and Params Size both hold the byte count of the given data, for example 2048 for
            // a 2048-byte file, not the length of the stored stream.
            stream[Core.PdfNames.DL] = new Core.Cos.PdfCosNumber(value.Length);

            Core.Cos.PdfCosDictionary paramsCosDictionary = stream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;

            if (paramsCosDictionary == null)
            {
                paramsCosDictionary = new Core.Cos.PdfCosDictionary();
                stream[Core.PdfNames.Params] = paramsCosDictionary;
            }

            paramsCosDictionary[Core.PdfNames.Size] = new Core.Cos.PdfCosNumber(value.Length);
            // Setting the content also sets the modification date to the current local time
            // through the CleanAspect setter.
            CleanAspect = DateTime.Now;
        }
    }

    /// <summary>
    /// Gets or sets file subtype.
    /// </summary>
    internal string CloseConfig
    {
        get
        {
            // The leading slash of the stored name is cut off before ImageLayout.UnregisterNetwork
            // is applied; a missing Subtype returns the empty string unchanged.
            string subtype = stream.SavePage("/Subtype", "");

            if (subtype.Length > 0)
            {
                subtype = ImageLayout.UnregisterNetwork(subtype.Substring(1));
            }

            return subtype;
        }

        set
        {
            string subtypeValue = ImageLayout.CleanAspect(value);
            // The setter reverses the getter: it applies ImageLayout.CleanAspect, then puts the
            // slash back to form the name.
            stream[Core.PdfNames.Subtype] = new Core.Cos.PdfCosName("/" + subtypeValue);
        }
    }

    /// <summary>
    /// Gets or sets the creation date of the file.
    /// </summary>
    internal DateTime DisconnectBitmap
    {
        get
        {
            // Stays DateTime.MinValue when there is no Params dictionary or no CreationDate entry
            // in it.
            DateTime date = DateTime.MinValue;
            Core.Cos.PdfCosDictionary paramsCosDictionary = stream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;

            if (paramsCosDictionary != null)
            {
                string createdOnPdfFormat = paramsCosDictionary.SavePage("/CreationDate", "");

                if (createdOnPdfFormat != "")
                {
                    date = ProcessLayout.ExitDockingPane(createdOnPdfFormat);
                }
            }

            return date;
        }

        set
        {
            Core.Cos.PdfCosDictionary paramsCosDictionary = stream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;

            if (paramsCosDictionary == null)
            {
                paramsCosDictionary = new Core.Cos.PdfCosDictionary();
                stream[Core.PdfNames.Params] = paramsCosDictionary;
            }

            // Dates are stored as strings made by ProcessLayout.AddPlugin and read back through
            // ProcessLayout.ExitDockingPane.
            paramsCosDictionary[Core.PdfNames.CreationDate] = new Core.Cos.PdfCosString(ProcessLayout.AddPlugin(value));
        }
    }

    /// <summary>
    /// Gets or sets the modification date of the file.
    /// </summary>
    public DateTime CleanAspect
    {
        get
        {
            // Same scheme as DisconnectBitmap, but using the ModDate entry.
            DateTime date = DateTime.MinValue;
            Core.Cos.PdfCosDictionary paramsCosDictionary = stream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;

            if (paramsCosDictionary != null)
            {
                string modifiedOnPdfFormat = paramsCosDictionary.SavePage("/ModDate", "");

                if (modifiedOnPdfFormat != "")
                {
                    date = ProcessLayout.ExitDockingPane(modifiedOnPdfFormat);
                }
            }

            return date;
        }

        set
        {
            Core.Cos.PdfCosDictionary paramsCosDictionary = stream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;

            if (paramsCosDictionary == null)
            {
                paramsCosDictionary = new Core.Cos.PdfCosDictionary();
                stream[Core.PdfNames.Params] = paramsCosDictionary;
            }

            paramsCosDictionary[Core.PdfNames.ModDate] = new Core.Cos.PdfCosString(ProcessLayout.AddPlugin(value));
        }
    }
}
