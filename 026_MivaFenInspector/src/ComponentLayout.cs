/*
 * Holds the option settings for a layout: creation seeds path, timer and colour entries in
 * ViewOptions, AllocateBitmap keeps one flag there, and a session reference is kept beside them.
 * FormatReference keeps a LoadOptions back-link on the attached session, while SearchTemplate and
 * CheckAssembly set or clear the link to another site's ViewOptions without touching that
 * back-link. When saving, InsertActivator opens the element and QuoteLine writes the bitmap flag
 * as an attribute. JoinRegistry reads that attribute back when loading.
 */
using System.Xml.XPath;
using MivaFen.Core;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Defines the layout of the component
    /// </summary>
    public class ComponentLayout : ContextSite
    {
        /// <summary>
        /// The internals session reference
        /// </summary>
        private ContextSite sessionInstance;

        /// <summary>
        /// Creates a component layout.
        /// </summary>
        public ComponentLayout()
        {
            // Seeds the dictionary with the path entry, then builds a numeric array whose length,
            // indices and values all come from the PaneScopeAspectDesigner lookups, and stores it
            // under timerHandle wrapped in QueueOptions.
            this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.previousUri; 
            var timerValues = new double[PaneScopeAspectDesigner.HideSolution(2649234)];
            timerValues[PaneScopeAspectDesigner.HideSolution(2649238)] = PaneScopeAspectDesigner.ReduceAspect(2649242);
            timerValues[PaneScopeAspectDesigner.HideSolution(2649250)] = PaneScopeAspectDesigner.ReduceAspect(2649254);
            this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(timerValues);
            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2649262); 
        }

        /// <summary>
        /// Rebuilds a layout from an existing QueueType, passing the base a flag from a lookup;
        /// unlike the public constructor it writes no path or timerHandle entries itself.
        /// </summary>
        internal ComponentLayout(QueueType firstContainer)
            : base(firstContainer, PaneScopeAspectDesigner.HideSolution(2649266) != 0)
        {
            this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2649270); 
        }

        /// <summary>
        /// Gets or sets Session reference which contains all the other data.
        /// </summary>
        public ContextSite FormatReference
        {
            get { return this.sessionInstance; }
            set
            {
                // Releases the previous session's LoadOptions back-link before replacing it, so a
                // session swapped out here keeps no link to this layout; assigning the same
                // instance again clears and then restores its link.
                if (this.sessionInstance != null)
                {
                    this.sessionInstance.LoadOptions = null;
                }
                this.sessionInstance = value;
                if (this.sessionInstance != null)
                {
                    this.sessionInstance.LoadOptions = this;
                }
            }
        }

        /// <summary>
        /// Instructs Inspector to allocate full unapplied xref entries bitmap for each active object stream.
        /// </summary>
        public bool AllocateBitmap
        {
            get
            {
                // Returns the stored idHeader value, or a default from a lookup when absent; the
                // setter always stores a new OptionsInvoker, so once assigned the default no
                // longer applies.
                return this.ViewOptions.ProcessImage(SolutionEventArgs.idHeader, 
                                                    PaneScopeAspectDesigner.HideSolution(2649226) != 0);
            }
            set
            {
                this.ViewOptions[SolutionEventArgs.idHeader] = new OptionsInvoker(value);
            }
        }

        /// <summary>
        /// Clears the nextOptions entry and the session field directly rather than through
        /// FormatReference, so the old session's LoadOptions is left as it was.
        /// </summary>
        internal void CheckAssembly()
        {
            this.ViewOptions[SolutionEventArgs.nextOptions] = null;
            this.sessionInstance = null;
        }

        /// <summary>
        /// Shares firstContainer's own ViewOptions under nextOptions and keeps it as the session,
        /// again without setting LoadOptions; a null argument throws when its ViewOptions is read.
        /// </summary>
        internal void SearchTemplate(ContextSite firstContainer)
        {
            this.ViewOptions[SolutionEventArgs.nextOptions] = firstContainer.ViewOptions;
            this.sessionInstance = firstContainer;
        }

        protected override bool InsertActivator(System.Xml.XmlWriter firstContainer)
        {
            // Opens this layout's element; the returned flag comes from a lookup and goes back to
            // the calling serializer.
            firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(654317));
            return PaneScopeAspectDesigner.HideSolution(2649230) != 0;
        }

        protected override void QuoteLine(System.Xml.XmlWriter firstContainer)
        {
            base.QuoteLine(firstContainer);
            // Writes the bitmap flag as one of two fixed strings; JoinRegistry tests only for the
            // string used for true, so the pair must stay in step.
            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663891),
                                                this.AllocateBitmap 
                                                    ? ImageOptionsAspectDesigner.BuildDomain(663566)
                                                    : ImageOptionsAspectDesigner.BuildDomain(550047));
        }

        internal override void JoinRegistry(MivaFen.Core.Xml.XmlNode firstContainer, XmlNameCache activeAddress)
        {
            base.JoinRegistry(firstContainer, activeAddress);
            string arg;
            // A present attribute sets AllocateBitmap to true only when it equals the string
            // written for true, and to false for any other text; an absent attribute leaves the
            // current value.
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663891)), 
                                                        out arg))
            {
                AllocateBitmap = arg == ImageOptionsAspectDesigner.BuildDomain(663566);
            }
        }
    }
}
