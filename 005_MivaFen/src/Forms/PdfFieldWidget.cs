/*
 * Reads and writes a form field widget's settings as entries in its annotation dictionaries: the
 * MK entry for border color, background color and rotation, BS for the border, DA and DR for font
 * and text color, F for visibility, and AA for the focus and blur actions. The parsing constructor
 * first calls OrderActivator to rebuild widgetFont and its size from the DA string, then
 * ReplaceContext to load the Focus and Blur actions. ListActivator writes the DA string, and both
 * the TextColor getter and OrderActivator parse it back, so the operator forms in all three must
 * match. Most style setters write the dictionary and then call UpdateAssistant(true), but
 * BorderDashPattern, Visibility, AppearanceFont, Focus and Blur do not. The virtual
 * ResolveAssistant and RegisterLine paint the background and stroke the border into an appearance
 * stream, and RegisterLine returns the insets the border takes up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Actions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public class 
        PdfFieldWidget
        :
        PdfAnnotation
	{
        /// <summary>
        /// The form field this widget belongs to. Flatten uses it to decide whether to remove the
        /// whole field from the page or only this widget from the field.
        /// </summary>
        protected PdfField
        field;

        /// <summary>
        /// Cached Focus action. ReplaceContext fills it from the AA entry, and the Focus setter
        /// replaces it.
        /// </summary>
        private PdfAction
        focusAction;

        /// <summary>
        /// Cached Blur action, filled and replaced the same way as focusAction.
        /// </summary>
        private PdfAction
        blurAction;

        /// <summary>
        /// Font named by the DA string. OrderActivator rebuilds it when an existing dictionary is
        /// parsed, and the TextColor setter reuses it so that changing the color keeps the font
        /// operator in DA.
        /// </summary>
        private PdfFont
        widgetFont;

        /// <summary>
        /// Font kept only through the AppearanceFont property. It is not written to DA or DR.
        /// </summary>
        protected PdfFont
        appearanceFont;

        /// <summary>
        /// Builds a new widget from scratch. It sets Subtype to Widget and adds a BS dictionary
        /// with width 1, which matches the value the BorderWidth getter returns when BS is missing.
        /// </summary>
        internal
        PdfFieldWidget()
        {
            OrderMenu[PdfNames.Subtype] = PdfNames.Widget;

            PdfCosDictionary
            borderStyle = new PdfCosDictionary();

            borderStyle[PdfNames.S] = PdfNames.S;
            borderStyle[PdfNames.W] = new PdfCosNumber(1);

            OrderMenu[PdfNames.BS] = borderStyle;
            annotationType = PdfAnnotationType.Widget;
            hasStandardAppearance = true;
        }

        /// <summary>
        /// Wraps an existing dictionary. The font must be recovered from DA before the additional
        /// actions are read, and neither step calls UpdateAssistant.
        /// </summary>
        internal
        PdfFieldWidget
        (
        PdfCosDictionary 
        dictionary,
        bool 
        parse
        )
        :
        base(dictionary, parse)
        {
            annotationType = PdfAnnotationType.Widget;

            OrderActivator();
            ReplaceContext();
        }

        /// <summary>
        /// Passes the rectangle through to the base class. Setting it also calls
        /// UpdateAssistant(true), because the background and border are drawn to the appearance's
        /// width and height.
        /// </summary>
        internal 
        override 
        PdfStandardRectangle 
        InsertOptions
        {
            get
            {
                return base.InsertOptions;
            }

            set
            {
                base.InsertOptions = value;
                UpdateAssistant(true);
            }
        }

        public 
        PdfField 
        Field 
        { 
            get 
            {
                return field;
            } 

            // The setter is internal, so callers outside this assembly cannot reassign a widget to
            // another field.
            internal set 
            { 
                field = value;
            }
        }

        public
        PdfAction
        Focus
        {
            get
            {
                return focusAction;
            }

            // Stores the action and also hands it to LoadAction under the name "Focus", so the
            // cached field and the dictionary stay in step. A null value is passed on as is.
            set
            {
                focusAction = value;
                LoadAction("Focus", focusAction);
            }
        }

        public
        PdfAction
        Blur
        {
            get
            {
                return blurAction;
            }

            // Same as Focus, but under the name "Blur".
            set
            {
                blurAction = value;
                LoadAction("Blur", blurAction);
            }
        }

        public 
        PdfColor 
        BorderColor 
        {
            // Reads the BC array from the MK dictionary, and the array length picks the color
            // type. For example, [1 0.5 0] gives RGB (255, 128, 0), because 255 * 0.5 + 0.5 = 128
            // after truncation to a byte. A missing MK entry, a missing BC entry, or a length
            // other than 1, 3 or 4 (such as 0 or 2) returns null.
            get
            {
                PdfColor
                color = null;
                PdfCosDictionary
                characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                if(characteristics != null)
                {
                    PdfCosArray
                    colorArray = characteristics.ReduceWindow("BC", null);

                    if(colorArray != null)
                    {
                        double[]
                        components = colorArray.PublishToolbox();

                        switch (components.Length)
                        {
                            case 1:
                                color = new PdfGrayColor(components[0]);
                                break;

                            case 3:
                                color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                                break;

                            case 4:
                                color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                                break;
                        }
                    }
                }
                
                return color;
            }

            // A non-null color must be gray, RGB or CMYK, and the MK dictionary is created on
            // demand to hold it. A null color removes BC, and if that leaves MK empty, MK is
            // removed too, so clearing a color leaves no empty dictionary behind.
            set
            {
                if(value != null)
                {
                    if(value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk
                        )
                    {
                        throw new ArgumentOutOfRangeException("value", "Border color must be gray, rgb or cmyk.");
                    }

                    PdfCosDictionary
                    characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if(characteristics == null)
                    {
                        characteristics = new PdfCosDictionary();
                        OrderMenu[PdfNames.MK] = characteristics;
                    }

                    PdfCosArray
                    colorArray = new PdfCosArray(value.ViewTreeNode);

                    characteristics[PdfNames.BC] = colorArray;
                }
                else
                {
                    PdfCosDictionary
                    characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if(characteristics != null)
                    {
                        characteristics[PdfNames.BC] = null;

                        if(characteristics.Count == 0)
                        {
                            OrderMenu[PdfNames.MK] = null;
                        }
                    }
                }

                UpdateAssistant(true);
            }
        }

        public 
        double 
        BorderWidth 
        {
            // When the BS dictionary is missing, the width defaults to 1, and 1 is also passed as
            // the second argument to the dictionary lookup of W.
            get
            {
                double
                width = 1;
                PdfCosDictionary
                borderStyle = OrderMenu[PdfNames.BS] as PdfCosDictionary;

                if(borderStyle != null)
                {
                    width = borderStyle.UpdateAssistant("W", 1);
                }
                
                return width;
            }

            // Zero is allowed, and RegisterLine then strokes no border. Setting the same value as
            // the current width changes nothing and does not call UpdateAssistant. When BS has to
            // be created here, its S entry is filled as well, not only W.
            set
            {
                if(value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if(value != this.BorderWidth)
                {
                    PdfCosDictionary
                    borderStyle = OrderMenu[PdfNames.BS] as PdfCosDictionary;

                    if(borderStyle == null)
                    {
                        borderStyle = new PdfCosDictionary();
                        OrderMenu[PdfNames.BS] = borderStyle;
                        borderStyle[PdfNames.S] = PdfNames.S;
                    }

                    borderStyle[PdfNames.W] = new PdfCosNumber(value);

                    UpdateAssistant(true);
                }
            }
        }

        public 
        PdfAnnotationBorderStyle 
        BorderStyle 
        { 
            get
            {
                PdfAnnotationBorderStyle
                style = PdfAnnotationBorderStyle.Solid;
                PdfCosDictionary
                borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

                if(borderStyle != null)
                {
                    string
                    styleName = borderStyle.GetKeyValueAsString(PdfNames.S, "");

                    if(styleName == "S")
                    {
                        style = PdfAnnotationBorderStyle.Solid;
                    }
                    else
                    if(styleName == "D")
                    {
                        style = PdfAnnotationBorderStyle.Dashed;
                    }
                    else
                    if(styleName == "B")
                    {
                        style = PdfAnnotationBorderStyle.Beveled;
                    }
                    else
                    if(styleName == "I")
                    {
                        style = PdfAnnotationBorderStyle.Inset;
                    }
                    else
                    if(styleName == "U")
                    {
                        style = PdfAnnotationBorderStyle.Underline;
                    }
                }

                return style;
            }
                
            // An enum value that is not listed below keeps the starting name "S", so it is stored
            // as solid. The name is always written and UpdateAssistant is always called, even when
            // the style has not changed.
            set
            {
                string
                styleName = "S";

                switch(value)
                {
                    case PdfAnnotationBorderStyle.Solid:
                        styleName = "S";
                    break;

                    case PdfAnnotationBorderStyle.Dashed:
                        styleName = "D";
                        break;

                    case PdfAnnotationBorderStyle.Beveled:
                        styleName = "B";
                        break;

                    case PdfAnnotationBorderStyle.Inset:
                        styleName = "I";
                        break;

                    case PdfAnnotationBorderStyle.Underline:
                        styleName = "U";
                        break;
                }

                PdfCosDictionary
                borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

                if(borderStyle == null)
                {
                    borderStyle = new PdfCosDictionary();
                    OrderMenu[PdfNames.BS] = borderStyle;
                }

                borderStyle[PdfNames.S] = new PdfCosName(styleName);

                UpdateAssistant(true);
            }
        }

        public 
        double[] 
        BorderDashPattern 
        { 
            // Returns the D array of BS as numbers, or null when BS or D is missing. RegisterLine
            // uses null to mean "pick a default dash of three times the border width".
            get
            {
                double[]
                pattern = null;
                PdfCosDictionary
                borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

                if(borderStyle != null)
                {
                    PdfCosArray
                    patternArray = borderStyle[PdfNames.D] as PdfCosArray;

                    if(patternArray != null)
                    {
                        pattern = patternArray.PublishToolbox();
                    }
                }

                return pattern;
            }

            // The BS dictionary is created even when the value is null. A non-null array replaces
            // D, and null is passed to RegisterLine with the key "D". This setter does not call
            // UpdateAssistant.
            set
            {
                PdfCosDictionary
                borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
 
                if(borderStyle == null)
                {
                    borderStyle = new PdfCosDictionary();
                    OrderMenu[PdfNames.BS] = borderStyle;
                }

                if(value != null)
                {
                    borderStyle[PdfNames.D] = new PdfCosArray(value);
                }
                else
                {
                    borderStyle.RegisterLine("D");
                }
            }
        }

        public 
        PdfColor 
        BackgroundColor 
        {
            // Works like the BorderColor getter, but reads the BG array. Lengths 1, 3 and 4 give
            // gray, RGB and CMYK, and any other length gives null.
            get
            {
                PdfColor
                color = null;
                PdfCosDictionary
                characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                if(characteristics != null)
                {
                    PdfCosArray
                    colorArray = characteristics.ReduceWindow("BG", null);

                    if(colorArray != null)
                    {
                        double[]
                        components = colorArray.PublishToolbox();

                        switch (components.Length)
                        {
                            case 1:
                                color = new PdfGrayColor(components[0]);
                                break;

                            case 3:
                                color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                                break;

                            case 4:
                                color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                                break;
                        }
                    }
                }
                
                return color;
            }

            // Has the same rules as the BorderColor setter, applied to BG. Removing the last entry
            // from MK also removes MK.
            set
            {
                if(value != null)
                {
                    if(value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk
                        )
                    {
                        throw new ArgumentOutOfRangeException("value", "Background color must be gray, rgb or cmyk.");
                    }

                    PdfCosDictionary
                    characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if(characteristics == null)
                    {
                        characteristics = new PdfCosDictionary();
                        OrderMenu[PdfNames.MK] = characteristics;
                    }

                    PdfCosArray
                    colorArray = new PdfCosArray(value.ViewTreeNode);

                    characteristics[PdfNames.BG] = colorArray;
                }
                else
                {
                    PdfCosDictionary
                    characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if(characteristics != null)
                    {
                        characteristics[PdfNames.BG] = null;

                        if(characteristics.Count == 0)
                        {
                            OrderMenu[PdfNames.MK] = null;
                        }
                    }
                }

                UpdateAssistant(true);
            }
        }


        public 
        PdfColor 
        TextColor 
        { 
            // Scans the DA tokens from the end, so the last color operator in the string wins, and
            // the scan stops at the first color it builds. For example, "/Helv 12 Tf 0 0 1 rg"
            // ends with "rg": blue is taken from tokens[5], green from tokens[4] and red from
            // tokens[3], giving RGB (0, 0, 255). Numbers are parsed with the invariant culture, so
            // "0.5" reads the same on any locale.
            get
            {
                PdfColor
                color = null;
                string
                defaultAppearance = OutlineSerializer.DisconnectForm(OrderMenu);

                if(defaultAppearance != "")
                {
                    string[]
                    tokens = defaultAppearance.Split(new char[]{' ', '\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);

                    for(int index = tokens.Length - 1; index >= 0; index--)
                    {
                        string
                        token = tokens[index];

                        // The operand order is reversed when reading backwards: the token just
                        // before "rg" or "k" is the last color component.
                        if(token == "g")
                        {
                            color = new PdfGrayColor(double.Parse(tokens[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
                        }
                        else
                        if(token == "rg")
                        {
                            double
                            blue, green;
                            blue = double.Parse(tokens[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            green = double.Parse(tokens[index - 2], NumberStyles.Float, CultureInfo.InvariantCulture);

                            color = new PdfRgbColor((byte)(255 * double.Parse(tokens[index - 3], NumberStyles.Float, CultureInfo.InvariantCulture) + 0.5), (byte)(green * 255 + 0.5), (byte)(blue * 255 + 0.5));
                        }
                        else
                        if(token == "k")
                        {
                            double
                            black, yellow, magenta;
                            black = double.Parse(tokens[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            yellow = double.Parse(tokens[index - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            magenta = double.Parse(tokens[index - 3], NumberStyles.Float, CultureInfo.InvariantCulture);

                            color = new PdfCmykColor(double.Parse(tokens[index - 4], NumberStyles.Float, CultureInfo.InvariantCulture), magenta, yellow, black);
                        }
                        else
                        if(token == "sc")
                        {
                            List<double>
                            values = new List<double>();

                            for(int valueIndex = index - 1; valueIndex >= 0; valueIndex--)
                            {
                                double
                                value = 0;

                                if(!double.TryParse(tokens[valueIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                                {
                                    break;
                                }

                                values.Insert(0, value);
                            }

                            switch(values.Count)
                            {
                                case 1:
                                    color = new PdfGrayColor(values[0]);
                                    break;

                                case 3:
                                    color = new PdfRgbColor((byte)(values[0] * 255 + 0.5), (byte)(values[1] * 255 + 0.5), (byte)(values[2] * 255 + 0.5));
                                    break;

                                case 4:
                                    color = new PdfCmykColor(values[0], values[1], values[2], values[3]);
                                    break;
                            }
                        }

                        if(color != null)
                        {
                            break;
                        }
                    }
                }
                
                return color;
            }

            // Null is accepted and writes a DA string that has no color operator. The font in DA
            // is kept because the current widgetFont is passed back to DeployStore together with
            // the new color.
            set
            {
                if(value != null)
                {
                    if(value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk
                        )
                    {
                        throw new ArgumentOutOfRangeException("value", "Font color must be gray, rgb or cmyk.");
                    }
                }

                DeployStore(widgetFont, value);

                UpdateAssistant(true);
            }
        }

        public 
        override 
        int 
        Rotation 
        {
            // Returns the R entry of MK, or 0 when MK is missing.
            get
            {
                int
                rotation = 0;
                PdfCosDictionary
                characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                if(characteristics != null)
                {
                    rotation = characteristics.ListActivator("R", 0);
                }
                
                return rotation;
            }

            // Only quarter turns are accepted; 45, for example, throws. Setting the current
            // rotation again does nothing. Otherwise MK is created if needed and R is stored as a
            // number.
            set
            {
                if(value != 0
                    && value != 90
                    && value != 180
                    && value != 270
                    )
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if(value != this.Rotation)
                {
                    PdfCosDictionary
                    characteristics = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if(characteristics == null)
                    {
                        characteristics = new PdfCosDictionary();
                        OrderMenu[PdfNames.MK] = characteristics;
                    }

                    characteristics[PdfNames.R] = new PdfCosNumber((double)value);

                    UpdateAssistant(true);
                }
            }
        }

        public 
        PdfFont 
        Font 
        {
            get
            {
                return widgetFont;
            }

            // Subsetting is turned off for TrueType fonts before DA is rewritten. The argument
            // this.TextColor is evaluated before DeployStore overwrites DA, so the existing text
            // color survives a change of font. Setting null writes a DA string that holds only the
            // color, and DR is left unchanged.
            set
            {
                widgetFont = value;

                PdfTrueTypeFont
                trueTypeFont = widgetFont as PdfTrueTypeFont;

                if(trueTypeFont != null)
                {
                    trueTypeFont.EnableFontSubset = false;
                }
                
                DeployStore(widgetFont, this.TextColor);

                UpdateAssistant(true);
            }
        }

        public 
        PdfFont 
        AppearanceFont 
        {
            get
            {
                return appearanceFont;
            }

            set
            {
                appearanceFont = value;
            }
        }


        public 
        PdfFieldWidgetVisibility 
        Visibility 
        { 
            // Maps the annotation flags to a visibility, checked in this order: Hidden gives
            // Hidden, then NoView gives HiddenPrintable, then Print gives Visible. If no flag is
            // set the result is VisibleNonPrintable. The integer state is only an intermediate
            // step between the flags and the enum.
            get
            {
                PdfFieldWidgetVisibility
                visibility = PdfFieldWidgetVisibility.Visible;

                int
                state = 3;

                if(this.Hidden)
                {
                    state = 0;
                }
                else
                if(this.NoView)
                {
                    state = 1;
                }
                else
                if(this.Print)
                {
                    state = 3;
                }
                else
                {
                    state = 2;
                }

                switch(state)
                {
                    case 3:
                        visibility = PdfFieldWidgetVisibility.Visible;
                        break;

                    case 2:
                        visibility = PdfFieldWidgetVisibility.VisibleNonPrintable;
                        break;

                    case 1:
                        visibility = PdfFieldWidgetVisibility.HiddenPrintable;
                        break;

                    case 0:
                        visibility = PdfFieldWidgetVisibility.Hidden;
                        break;
                }
                
                return visibility;
            }

            // Writes the enum's integer value directly as F. This replaces the whole entry, so any
            // other flag bits already set in F are lost. No UpdateAssistant call follows.
            set
            {
                OrderMenu[PdfNames.F] = new PdfCosNumber((double)((int)value));
            }
        }

        public 
        int 
        TabOrder 
        {
            // Counts widget annotations on the page up to and including this one, starting from
            // -1, so the first widget gets 0. For example, in [Link, WidgetA, Text, this] the
            // count goes -1, 0 at WidgetA, then 1 at this. Without a page the result is -1, and if
            // this is not in the list, the result is the total number of widgets minus one.
            get
            {
                int
                tabOrder = -1;

                if(this.page != null)
                {
                    for(int index = 0; index < this.page.Annotations.Count; index++)
                    {
                        if(this.page.Annotations[index].Type == PdfAnnotationType.Widget)
                        {
                            tabOrder++;
                        }

                        if(this.page.Annotations[index] == this)
                        {
                            break;
                        }
                    }
                }
                
                return tabOrder;
            }

            // A negative value is clamped to 0. remaining is the number of widgets to pass, and
            // offset is the number of list slots moved, which includes non-widget annotations. For
            // example, with [Link, WidgetA, Text, this] and a value of 0: remaining starts at -1,
            // Text makes offset -1, and WidgetA makes offset -2 and brings remaining to 0. This is
            // then moved two slots to sit before WidgetA.
            set
            {
                if(value < 0)
                {
                    value = 0;
                }

                int
                currentOrder = this.TabOrder;

                if(currentOrder != value && this.page != null)
                {
                    int
                    remaining = value - currentOrder;

                    int
                    offset = 0;

                    int
                    position = this.page.Annotations.IndexOf(this);

                    if(remaining < 0)
                    {
                        for(int index = position - 1; index >= 0; index--)
                        {
                            offset--;

                            if(this.page.Annotations[index].Type == PdfAnnotationType.Widget)
                            {
                                remaining++;
                            }

                            if(remaining == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        for(int index = position + 1; index < this.page.Annotations.Count; index++)
                        {
                            offset++;

                            if(this.page.Annotations[index].Type == PdfAnnotationType.Widget)
                            {
                                remaining--;
                            }

                            if(remaining == 0)
                            {
                                break;
                            }
                        }
                    }

                    this.page.Annotations.MoveAnnotation(this, offset);
                }
            }
        }

        public
        override
        void
        Flatten
        (
            PdfStructureElement
            structureElement
        )
        {
            // The page is captured before base.Flatten and written back into page afterwards, so
            // the field removal below has its page. It is cleared at the end.
            PdfPage
            currentPage = this.Page;

            base.Flatten(structureElement);

            this.page = currentPage;

            // If this is the field's only widget, the whole field is removed from the page.
            // Otherwise only this widget is detached and the field stays with its other widgets.
            if(this.Field.Widgets.Count == 1)
            {
                bool
                removed = currentPage.Fields.Remove(this.Field);
            }
            else
            {
                bool
                removed = this.Field.Widgets.Remove(this);
            }

            this.page = null;
        }

        internal
        override
        void
        NavigateOptions()
        {
            base.NavigateOptions();
        }

        /// <summary>
        /// Recovers widgetFont from DA. The string is also split on '/', so "/Helv" becomes "Helv",
        /// and the slash is added back before the resource lookup. The scan runs toward the start
        /// without breaking, so when DA has several "Tf" operators the first one in the string
        /// wins. For example, "/Helv 12 Tf 0 g" gives the name "/Helv" and a size of 12. A size
        /// that fails to parse becomes 0, because TryParse sets its out value to 0.
        /// </summary>
        internal
        void
        OrderActivator()
        {
            string
            fontName = "";

            double
            fontSize = 0;

            string
            defaultAppearance = OutlineSerializer.DisconnectForm(OrderMenu);

            if(defaultAppearance != "")
            {
                string[]
                tokens = defaultAppearance.Split(new char[]{' ', '\r', '\n', '/'}, StringSplitOptions.RemoveEmptyEntries);

                for(int index = tokens.Length - 1; index >= 0; index--)
                {
                    if(tokens[index] == "Tf")
                    {
                        if(index - 2 >= 0)
                        {
                            fontName = "/" + tokens[index - 2];
                        }

                        bool
                        parsed = double.TryParse(tokens[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            // Without a "Tf" operator, or when the named font is not in the resources, widgetFont
            // keeps whatever value it already had.
            if(fontName != "")
            {
                PdfCosDictionary
                fontDictionary = OutlineSerializer.ResolveServer(OrderMenu, fontName);

                if(fontDictionary != null)
                {
                    widgetFont = PdfFont.SortCondition(fontDictionary);

                    if(widgetFont != null)
                    {
                        widgetFont.Size = fontSize;
                    }
                }
            }
        }

        /// <summary>
        /// After the base class has loaded its context, the Focus and Blur entries are read from AA
        /// into the cached action fields. If AA is missing, both fields are left as they were.
        /// </summary>
        internal
        override
        void
        ReplaceContext()
        {
            base.ReplaceContext();

            PdfCosDictionary
            additionalActions = OrderMenu[PdfNames.AA] as PdfCosDictionary;

            if(additionalActions != null)
            {
                InitAdditionalAction(additionalActions, "Focus", ref focusAction);
                InitAdditionalAction(additionalActions, "Blur", ref blurAction);
            }
        }

        /// <summary>
        /// Builds the DA text: "/name size Tf " followed by a color operator, and either part can
        /// be empty. The name defaults to the font's FreeToolbar and is passed through
        /// ImageSettings.DeleteAddin. The color's component count, returned by ChangeResource into
        /// doubleBuffer, chooses the operator: 1 gives "g", 3 gives "rg" and 4 gives "k". For
        /// example, a gray of 0.5 gives "0.5 g". Any other count adds no color operator.
        /// </summary>
        internal
        virtual
        string
        ListActivator
        (
        PdfFont
        font,
        string
        fontResourceName,
        PdfColor
        color
        )
        {
            string
            fontOperator = "";

            if(font != null)
            {
                if(fontResourceName == null)
                {
                    fontResourceName = font.FreeToolbar;
                }
                
                // The invariant culture keeps the decimal point as '.', which the parsers in
                // TextColor and OrderActivator expect.
                fontOperator = string.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf ", ImageSettings.DeleteAddin(fontResourceName, true), font.Size);
            }

            string
            colorOperator = "";

            if(color != null)
            {
                switch (color.ChangeResource(doubleBuffer, 0))
                {
                    case 1:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, "{0} g", doubleBuffer[0]);
                        break;

                    case 3:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                        break;

                    case 4:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
                        break;  
                }
            }

            return fontOperator + colorOperator;
        }

        /// <summary>
        /// Replaces DA with the text built by ListActivator. When a font is given, DR is created if
        /// needed, and its Font entry is replaced by a new dictionary that holds only this font
        /// under its FreeToolbar key. Fonts that were registered there before are therefore
        /// dropped. A null font leaves DR unchanged.
        /// </summary>
        internal
        void
        DeployStore
        (
        PdfFont
        font,
        PdfColor
        color
        )
        {
            string
            defaultAppearance = ListActivator(font, null, color);

            OrderMenu[PdfNames.DA] = new PdfCosString(defaultAppearance);

            if(font != null)
            {
                PdfCosDictionary
                resources = OrderMenu[PdfNames.DR] as PdfCosDictionary;

                if(resources == null)
                {
                    resources = new PdfCosDictionary();
                    OrderMenu[PdfNames.DR] = resources;
                }

                PdfCosDictionary
                fonts = new PdfCosDictionary();

                fonts[font.FreeToolbar] = font.CosFont;
                resources[PdfNames.Font] = fonts;
            }
        }

        /// <summary>
        /// Fills the whole appearance box with BackgroundColor. The four points (0,0), (width,0),
        /// (width,height) and (0,height) trace the box, and the color space is written before its
        /// components. Nothing is drawn when the background color is null.
        /// </summary>
        internal
        virtual
        void
        ResolveAssistant
        (
        PdfAnnotationAppearance
        appearance
        )
        {
            PdfColor
            backgroundColor = this.BackgroundColor;

            if(backgroundColor != null)
            {
                double
                width = appearance.Width;

                double
                height = appearance.Height;

                FileManager.SelectVector(appearance.Graphics.ReplaceFile.InternalStream, 0, 0);
                FileManager.GenerateAspect(appearance.Graphics.ReplaceFile.InternalStream, width, 0);
                FileManager.GenerateAspect(appearance.Graphics.ReplaceFile.InternalStream, width, height);
                FileManager.GenerateAspect(appearance.Graphics.ReplaceFile.InternalStream, 0, height);
                FileManager.JoinProject(appearance.Graphics.ReplaceFile.InternalStream);
                FileManager.HideTextFile(appearance.Graphics.ReplaceFile.InternalStream, backgroundColor.ColorSpace.ConnectDeployment);
                int
                componentCount = backgroundColor.ChangeResource(doubleBuffer, 0);

                FileManager.OpenPath(appearance.Graphics.ReplaceFile.InternalStream, backgroundColor.ColorSpace, doubleBuffer, 0, componentCount);
                FileManager.DetachActivator(appearance.Graphics.ReplaceFile.InternalStream);
            }
        }

        /// <summary>
        /// Strokes the border and returns the insets it takes up as [left, top, right, bottom]. All
        /// four are zero when there is no border color or the width is 0.
        /// </summary>
        internal
        virtual
        double[]
        RegisterLine
        (
        PdfAnnotationAppearance
        appearance,
        bool
        appearanceState
        )
        {
            PdfColor
            borderColor = this.BorderColor;

            double
            borderWidth = this.BorderWidth;

            PdfAnnotationBorderStyle
            borderStyle = this.BorderStyle;

            double[]
            dashPattern = this.BorderDashPattern;

            double
            left = 0;

            double
            top = 0;

            double
            right = 0;

            double
            bottom = 0;

            if(borderColor != null)
            {
                if(borderWidth > 0)
                {
                    int
                    componentCount = borderColor.ChangeResource(doubleBuffer, 0);

                    // The color, the width with the "w" operator, and for dashed borders the dash
                    // array with phase 0 and the "d" operator, must all be written before "S"
                    // strokes the rectangle.
                    NodeEditor.BatchBuildLine(appearance.Graphics.ReplaceFile.InternalStream, doubleBuffer, 0, componentCount, true);
                    NodeEditor.DisconnectForm((Stream)appearance.Graphics.ReplaceFile.InternalStream, new double[] {borderWidth});
                    NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, "w");

                    if(borderStyle == PdfAnnotationBorderStyle.Dashed)
                    {
                        if(dashPattern == null)
                        {
                            // A dashed border without a stored D array gets dashes and gaps of
                            // three times the width. For example, a width of 2 gives the pattern
                            // [6 6].
                            dashPattern = new double[] {3 * borderWidth, 3 * borderWidth};
                        }

                        NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, "[");
                        NodeEditor.DisconnectForm((Stream)appearance.Graphics.ReplaceFile.InternalStream, dashPattern);
                        NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, "]");
                        NodeEditor.DisconnectForm((Stream)appearance.Graphics.ReplaceFile.InternalStream, new double[] {0});
                        NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, "d");
                    }

                    // The rectangle is inset by half the width so that the stroke, which is
                    // centered on the path, stays inside the box. For example, a width of 2 in a
                    // 100 by 20 appearance draws at (1,1) with size 98 by 18, covering 0 to 100
                    // and 0 to 20 exactly.
                    FileManager.DeployEmulator(appearance.Graphics.ReplaceFile.InternalStream, borderWidth/2, borderWidth/2, appearance.Width - borderWidth, appearance.Height - borderWidth, 0);
                    NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, "S");

                    // Every side reports the full border width, so a caller can keep its content
                    // clear of the stroke. With a width of 2, the result is [2, 2, 2, 2].
                    top = borderWidth;
                    bottom = borderWidth;
                    right = borderWidth;
                    left = borderWidth;
                }
            }
            
            return new double[]{left, top, right, bottom};
        }
	}
}
