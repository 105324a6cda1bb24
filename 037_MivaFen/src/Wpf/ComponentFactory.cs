using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Internal class.
    /// </summary>
    internal class ComponentFactory : Content.PdfContentParser
    {
    /// <summary>
    /// The three flags only ever go from false to true. Each one stays set once any operator in
    /// this stream or a nested form uses that colour space.
    /// </summary>
    private bool   usesRgb;
    private bool   usesCmyk;
    private bool usesGray;

        /// <summary>
        /// Internal class constructor.
        /// </summary>
        /// <param name="container">Content container to parse.</param>
        /// <param name="buffer">Work buffer.</param>
        internal ComponentFactory(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer)
        {
        }

        /// <summary>
        /// Reports whether DeviceRGB was seen, either as a colour space name or through an RGB
        /// colour operator.
        /// </summary>
        internal bool RegisterIcon { get { return usesRgb; } }
        /// <summary>
        /// Reports whether DeviceCMYK was seen.
        /// </summary>
        internal bool ProcessActivity { get { return usesCmyk; } }
        /// <summary>
        /// Reports whether DeviceGray was seen.
        /// </summary>
        internal bool OpenDeployment { get { return usesGray; } }

        /// <summary>
        /// Handle PDF operator.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
    
                // A missing resource or a non-stream entry yields null, and the operator is then
                // ignored.
                PdfCosStream stream = PdfContentStreamContainer.BuildReference(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
    
                if (stream != null)
                {
                    // Only form XObjects are descended into. Image XObjects and other stream types
                    // add nothing to the flags.
                    if (stream.ListMemory(AssemblyDesigner.ViewDomain(510), "") == PdfNames.Form)
                    {
                        // A form already on the current chain of ancestors is skipped. Without
                        // this, a form that draws itself directly or indirectly would recurse
                        // without end.
                        if (ancestors.Contains((PdfCosDictionary)stream))
                            return;
    
                        bool added = ancestors.Add((PdfCosDictionary)stream);
    
                        // A separate scanner is used so the nested form gets its own flags and
                        // context. Its results are merged back below.
                        ComponentFactory scanner = new ComponentFactory(new PdfFormXObject(stream), workBuffer);
    
                        // The form is linked to the calling context only while it is being parsed.
                        // The link is cleared straight after, so the stream is left as it was
                        // found.
                        stream[PdfNames.Parent] = context as PdfCosDictionary;
                        scanner.Context = stream;
                        scanner.ParseContent(stream.DecodedStream, false, true, ancestors);
                        stream[PdfNames.Parent] = null;
    
                        // The results are OR-ed in, so a nested form can set flags but never clear
                        // them.
                        usesRgb = usesRgb || scanner.RegisterIcon;
                        usesCmyk = usesCmyk || scanner.ProcessActivity;
                        usesGray = usesGray || scanner.OpenDeployment;
    
                        // The form is removed from the chain again, so a later, non-recursive use
                        // of the same form on this page is still scanned.
                        bool removed = ancestors.Remove((PdfCosDictionary)stream);
    
                        return;
                    }
                }
            }
            else
                if (op == PdfContentStreamOperatorType.BeginImage)
                {
                    // The inline image dictionary is read only to move past it. Its entries do not
                    // affect the flags.
                    PdfCosDictionary imageDictionary = managerList.HideActivity(workBuffer, 0L, 0);

                    int currentValue = managerList.ExtractIcon.ReadByte();

                    // There should be exactly one white-space character after the ID operator. If the white-space is a carriage return, it can be followed by a line feed.
                    if (currentValue == '\r')
                    {
                        if (managerList.ExtractIcon.Peek() == '\n')
                        {
                            currentValue = managerList.ExtractIcon.ReadByte();
                        }
                    }

                    // The second white-space character must be immediately followed by the 'E' and 'I' characters. 
                    int previousValue = 0;
                    // Reaching the end of the stream without finding a valid EI ends the skip
                    // quietly.
                    while (currentValue != -1)
                    {
                        // This sequence is the preferred way of indicating the end of the data; but in addition, a viewer application should recognize any of the following as ending the data:
                        // * EI followed by EOF
                        // * EI followed by Q
                        // * EI followed by any of the standard PDF operators (including BT, BI)
                        // * Whitespace or delimiter, then EI, followed by whitespace or delimiter
                        // ** The current implementation searches for an instance of the EI operator that's preceded by any white space character, '>' or '~' and followed by any white space character
                        if (currentValue == 'E')
                        {
                            currentValue = managerList.ExtractIcon.ReadByte();
                            // EI only counts as the end if the byte after it is white space. This
                            // keeps an "EI" pair inside binary image data from ending the skip
                            // early.
                            if (currentValue == 'I' && ProcessConverter.ExtractIcon(managerList.ExtractIcon.Peek()))
                            {
                                // The byte before E must also be white space, '>' or '~'. For
                                // example, "...>EI\n" ends the data, but "...xEI\n" does not.
                                if (ProcessConverter.ExtractIcon(previousValue) || previousValue == '>' || previousValue == '~')
                                {
                                    return;
                                }
                            }
                        }
                        previousValue = currentValue;
                        currentValue = managerList.ExtractIcon.ReadByte();
                    }
                }
                else
                    if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        // SetStrokeColorSpace and SetFillColorSpace only count the three device
                        // names. Named or other colour spaces leave the flags unchanged.
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        usesRgb = usesRgb || name.Value == PdfNames.DeviceRGB;
                        usesCmyk = usesCmyk || name.Value == PdfNames.DeviceCMYK;
                        usesGray = usesGray || name.Value == PdfNames.DeviceGray;
                    }
                    else
                        if (op == PdfContentStreamOperatorType.SetFillColorSpace)
                        {
                            PdfCosName name = objectOperands[0] as PdfCosName;
                            usesRgb = usesRgb || name.Value == PdfNames.DeviceRGB;
                            usesCmyk = usesCmyk || name.Value == PdfNames.DeviceCMYK;
                            usesGray = usesGray || name.Value == PdfNames.DeviceGray;
                        }
                        else
                            if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
                            {
                                usesRgb = true;
                            }
                            else
                                if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
                                {
                                    usesCmyk = true;
                                }
                                else
                                    if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
                                    {
                                        usesGray = true;
                                    }
        }
    }
}
