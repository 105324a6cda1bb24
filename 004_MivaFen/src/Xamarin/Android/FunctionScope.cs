/*
 * Writes a signature dictionary to the output stream and records where its ByteRange value and its
 * Contents value start and end, so the three long properties can report those offsets afterwards.
 * One constructor keeps a signature, and at write time that signature's OrderMenuItem length sets
 * the size of a zero-filled Contents placeholder. The other constructor copies an existing
 * dictionary. ResolveOutline forwards to WriteNoCheck, and the offsets stay zero until that method
 * has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Xamarin.Android;

internal class FunctionScope : PdfCosDictionaryContainer
{
    /// <summary>
    /// Null when built from a dictionary, so WriteNoCheck then keeps the copied Contents value.
    /// </summary>
    private PdfBaseDigitalSignature signature;

    private long contentsStart;

    private long contentsEnd;

    private long byteRangePosition;

    internal FunctionScope(PdfBaseDigitalSignature signature)
    {
        this.signature = signature;
    }

    internal FunctionScope(PdfCosDictionary dictionary)
    {
        string[] array = dictionary.Keys;
        foreach (string name in array)
        {
            base[name] = dictionary[name].SortProject();
        }
        // A Contents string is replaced by an OptionsToken built from its raw bytes, matching the
        // placeholder form WriteNoCheck creates.
        if (dictionary[PdfNames.Contents] is PdfCosString pdfCosString)
        {
            string hexData = DirectoryInvoker.ExtractDisk(pdfCosString.BinaryValue);
            base[PdfNames.Contents] = new OptionsToken(hexData);
        }
    }

    /// <summary>
    /// Stream position where the Contents value begins.
    /// </summary>
    internal long ExtractFunction
    {
        get
        {
            return contentsStart;
        }
        set
        {
            contentsStart = value;
        }
    }

    /// <summary>
    /// Position just after the Contents value, so ShowAspect minus ExtractFunction gives its
    /// written length.
    /// </summary>
    internal long ShowAspect
    {
        get
        {
            return contentsEnd;
        }
        set
        {
            contentsEnd = value;
        }
    }

    /// <summary>
    /// Position where the ByteRange value begins.
    /// </summary>
    internal long ResolveProcess
    {
        get
        {
            return byteRangePosition;
        }
        set
        {
            byteRangePosition = value;
        }
    }

    internal override void ResolveOutline(CommandConverter context, long objectNumber)
    {
        WriteNoCheck(context, objectNumber);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void WriteNoCheck(object saveContextObj, long objectNumber)
    {
        CommandConverter commandConverter = saveContextObj as CommandConverter;
        if (signature != null)
        {
            // For example, a length of 4 yields four zero bytes, which are passed through
            // ExtractDisk.
            int num = signature.OrderMenuItem();
            string hexData = DirectoryInvoker.ExtractDisk(new byte[num]);
            base[PdfNames.Contents] = new OptionsToken(hexData);
        }
        // ByteRange always gets this fixed token, replacing any copied value.
        base[PdfNames.ByteRange] = new OptionsToken(FunctionResolver.OpenNode(140980));
        // Records this object's start offset under its ReduceAction number before any output.
        commandConverter.AttachDatabase[ReduceAction] = commandConverter.RemoveStream.Position;
        ActionDictionary.OrderMenuItem(commandConverter.RemoveStream, new long[1] { ReduceAction });
        ActionDictionary.OpenNode(commandConverter.RemoveStream, FunctionResolver.OpenNode(622212));
        ActionDictionary.OpenNode(commandConverter.RemoveStream, FunctionResolver.OpenNode(81146));
        foreach (KeyValuePair<PdfCosName, PdfCosObject> item in RebuildDatabase)
        {
            // Nested containers are written as their ReduceAction number plus a fixed string, not
            // by content.
            if (item.Value is PdfCosDictionaryContainer pdfCosDictionaryContainer)
            {
                ActionDictionary.OpenNode(commandConverter.RemoveStream, item.Key.Value + FunctionResolver.OpenNode(18305));
                ActionDictionary.OrderMenuItem(commandConverter.RemoveStream, new long[1] { pdfCosDictionaryContainer.ReduceAction });
                ActionDictionary.OpenNode(commandConverter.RemoveStream, FunctionResolver.OpenNode(622225));
            }
            else
            {
                ActionDictionary.OpenNode(commandConverter.RemoveStream, item.Key.Value + FunctionResolver.OpenNode(18305));
                if (item.Key.Equals(PdfNames.ByteRange))
                {
                    // Captured after the key and separator, so it marks where the value itself
                    // starts.
                    byteRangePosition = commandConverter.RemoveStream.Position;
                }
                if (item.Key.Equals(PdfNames.Contents))
                {
                    contentsStart = commandConverter.RemoveStream.Position;
                }
                item.Value.ResolveOutline(commandConverter, objectNumber);
                if (item.Key.Equals(PdfNames.Contents))
                {
                    // Taken right after the value is written, so it covers exactly the Contents
                    // bytes.
                    contentsEnd = commandConverter.RemoveStream.Position;
                }
            }
        }
        // Two fixed strings close the object after every entry.
        ActionDictionary.OpenNode(commandConverter.RemoveStream, FunctionResolver.OpenNode(622019));
        ActionDictionary.OpenNode(commandConverter.RemoveStream, FunctionResolver.OpenNode(622234));
    }
}
