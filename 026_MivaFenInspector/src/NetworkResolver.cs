/*
 * Holds one string in its dictionary under colorPosition. The public constructors set the type
 * marker, and the one taking a string also stores that string through ListConfig. Reads prefer the
 * stored raw bytes, decoded as UTF-8, and fall back to the converter's string form.
 */
using System;

namespace MivaFen.Inspector
{
    public class NetworkResolver : OutlineOptions
    {
        public NetworkResolver()
            : base(XmlFileQueue.BitwiseAttrib)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.colorPosition;
        }

        /// <summary>
        /// Runs the parameterless constructor first so the marker is set, then routes the string
        /// through the ListConfig setter, which throws on null.
        /// </summary>
        public NetworkResolver(string firstContainer)
            : this()
        {
            this.ListConfig = firstContainer;
        }

        internal NetworkResolver(QueueType firstContainer, System.Collections.Generic.Dictionary<QueueType, OutlineOptions> activeAddress)
            : base(XmlFileQueue.ValueSet, firstContainer, activeAddress)
        {
        }

        public string ListConfig
        {
            get
            {
                string localControl = "";

                // When the colorPosition entry is missing or is not a ControlConverter, the result
                // is the empty string.
                ControlConverter buttonName = this.DetachControl[SolutionEventArgs.colorPosition] as ControlConverter;

                if (buttonName != null)
                {
                    // Raw bytes win over the string form. The whole array is decoded as UTF-8.
                    if (buttonName.UpdateControl != null)
                    {
                        localControl = System.Text.Encoding.UTF8.GetString(buttonName.UpdateControl, 0, buttonName.UpdateControl.Length);
                    }
                    else
                    {
                        localControl = buttonName.DisconnectToolbar;
                    }
                }

                return localControl;
            }
            set
            {
                // Null is refused with ArgumentNullException rather than being stored or clearing
                // the entry.
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(13405));
                }

                this.DetachControl[SolutionEventArgs.colorPosition] = new ControlConverter(value);
            }
        }
    }
}
