/*
 * Maps three properties onto entries of the inherited AttachCommand store: a plain string and two
 * enums kept as text. The enum getters compare the stored text exactly against a fixed list and
 * fall back to a default otherwise. The setters choose the text for the given value, so any text
 * the comparisons do not list reads back as the default.
 */
using System;

namespace MivaFen.Inspector
{
    public class ImageConverter : EditorSite
    {
        public ImageConverter()
        {
            // Marks a new instance with SelectionLoader.cancelSet under the shared previousPath
            // key.
            this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.cancelSet;
        }

        public string QuoteComponent
        {
            get
            {
                return this.AttachCommand.CleanPackage(SelectionLoader.managerMap, "");
            }
            set
            {
                AddinHelper addinHelper = this.AttachCommand;
                DriveLoader key = SelectionLoader.managerMap;
                BuilderResolver value2;
                // A null string writes a null entry rather than a BuilderResolver wrapping null.
                if (value == null)
                {
                    value2 = null;
                }
                else
                {
                    value2 = new BuilderResolver(value);
                }
                addinHelper[key] = value2;
            }
        }

        public AssistantEventArgs ChangeDomain
        {
            get
            {
                // Default returned when the text under rootWindow equals none of the five texts
                // compared below, in order.
                AssistantEventArgs result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074895);
                string text = this.AttachCommand.CleanPackage(SelectionLoader.rootWindow, "");
                string value = text;
                if (value == IconConverterContextEditor.NavigateXmlFile(50119))
                {
                    result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074899);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50126))
                {
                    result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074903);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50133))
                {
                    result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074907);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50140))
                {
                    result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074911);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50147))
                {
                    result = (AssistantEventArgs)PaneManagerContextEditor.SaveLine(1074915);
                }
                return result;
            }
            set
            {
                // value2 stays null for enum values outside the five handled cases, and the entry
                // is then cleared rather than given a fallback text.
                string value2 = null;
                // Switches on the enum's integer value minus SaveLine(1074919). A value 2 above
                // that base selects the NavigateXmlFile(50133) text. A value below the base gives
                // a negative offset, which matches no case.
                switch ((int)value - PaneManagerContextEditor.SaveLine(1074919))
                {
                    case 0:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50119);
                        break;
                    case 1:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50126);
                        break;
                    case 2:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50133);
                        break;
                    case 3:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50140);
                        break;
                    case 4:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50147);
                        break;
                }
                AddinHelper addinHelper = this.AttachCommand;
                DriveLoader key = SelectionLoader.rootWindow;
                DriveLoader value3;
                if (value2 == null)
                {
                    value3 = null;
                }
                else
                {
                    value3 = new DriveLoader(value2);
                }
                // Writing null here makes the getter return its default for values the switch did
                // not handle.
                addinHelper[key] = value3;
            }
        }

        public ConditionSerializer CleanComponent
        {
            get
            {
                // Default used when the text under idAvailable equals none of the three fixed
                // texts compared below.
                ConditionSerializer result = (ConditionSerializer)PaneManagerContextEditor.SaveLine(1074923);
                string text = this.AttachCommand.CleanPackage(SelectionLoader.idAvailable, "");
                string value = text;
                if (value == IconConverterContextEditor.NavigateXmlFile(50154))
                {
                    result = (ConditionSerializer)PaneManagerContextEditor.SaveLine(1074927);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50163))
                {
                    result = (ConditionSerializer)PaneManagerContextEditor.SaveLine(1074931);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50170))
                {
                    result = (ConditionSerializer)PaneManagerContextEditor.SaveLine(1074935);
                }
                return result;
            }
            set
            {
                // Stores the prefix plus the lower-cased enum name, so a member named Alpha is
                // stored as the prefix followed by alpha. ToLower uses the current culture. The
                // getter recognizes only the three texts it compares against exactly.
                this.AttachCommand[SelectionLoader.idAvailable] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString().ToLower());
            }
        }
    }
}
