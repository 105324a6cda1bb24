/*
 * Object that writes its entries in a fixed layout and records where two of its values land in the
 * output. ExitReference first replaces the wrapperCount entry with a zero-filled placeholder sized
 * by signer.Join() and sets the firstName entry, then writes the header and every entry. Along the
 * way it stores the offset before the firstName value (PrintEmulator) and the offsets around the
 * wrapperCount value (ReduceDockingPane, FreeDisk). These offsets describe the output only after
 * ExitReference has run for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    internal class FormStack : ActivityAttribute
    {
        private ServerSet signer;
        private long contentsStart;
        private long contentsEnd;
        private long rangePosition;

        internal FormStack(ServerSet signer)
        {
            this.signer = signer;
        }

        /// <summary>
        /// Copies each value through OpenDeployment; when the copied contents entry is a
        /// ControlConverter, it is replaced with an XmlFileTree built from the converted text of
        /// its UpdateControl.
        /// </summary>
        internal FormStack(QueueType source)
        { 
            String[] keys = source.SelectProcess;
            foreach (String key in keys)
            {
                this[key] = source[key].OpenDeployment();
            }

            ControlConverter contents = source[SolutionEventArgs.wrapperCount] as ControlConverter;
            if (contents != null)
            {
                String text = TemplateTable.ReduceAspect(contents.UpdateControl);
                this[SolutionEventArgs.wrapperCount] = new XmlFileTree(text);
            }
        }
        
        internal long ReduceDockingPane
        {
            get { return this.contentsStart; }
            set { this.contentsStart = value; }
        }

        internal long FreeDisk
        {
            get { return this.contentsEnd; }
            set { this.contentsEnd = value; }
        }

        internal long PrintEmulator
        {
            get { return this.rangePosition; }
            set { this.rangePosition = value; }
        }

        /// <summary>
        /// Skips the base's pass and change checks, so each call writes the object again.
        /// </summary>
        internal override void DisablePane(TextFileProvider writer, long number)
        {
            this.ExitReference(writer, number);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ExitReference(object writer, long number)
        {
            int length = this.signer.Join();
            TextFileProvider provider = writer as TextFileProvider;
            // Example: a length of 8 gives a placeholder built from 8 zero bytes, so its size
            // comes from the signer and not from any earlier contents.
            string placeholder = TemplateTable.ReduceAspect(new byte[length]);
            this[SolutionEventArgs.wrapperCount] = new XmlFileTree(placeholder);
            this[SolutionEventArgs.firstName] = new XmlFileTree(ImageOptionsAspectDesigner.BuildDomain(650163));
            // The position is recorded under ListReference before any bytes of this object are
            // written.
            provider.FormatPackage[this.ListReference] = provider.ReplaceConnection.Position;
            CommandSettings.OrderPackage(provider.ReplaceConnection, new long[] { this.ListReference });
            CommandSettings.BuildDomain(provider.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(650232));
            CommandSettings.BuildDomain(provider.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(649938));

            foreach (KeyValuePair<ImageList, WindowLoader> entry in this.FindEmulator)
            {
                // Referenced objects are written as their number followed by fixed text, not
                // inline, so no offsets are taken for them.
                ActivityAttribute reference = entry.Value as ActivityAttribute;
                if (reference != null)
                {
                    CommandSettings.BuildDomain(provider.ReplaceConnection, entry.Key.DisconnectToolbar + ImageOptionsAspectDesigner.BuildDomain(1317));
                    CommandSettings.OrderPackage(provider.ReplaceConnection, new long[] { reference.ListReference });
                    CommandSettings.BuildDomain(provider.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(650245));
                }
                else
                {
                    CommandSettings.BuildDomain(provider.ReplaceConnection, entry.Key.DisconnectToolbar + ImageOptionsAspectDesigner.BuildDomain(1317));
                    if (entry.Key.Equals(SolutionEventArgs.firstName))
                    {
                        this.rangePosition = provider.ReplaceConnection.Position;
                    }

                    if (entry.Key.Equals(SolutionEventArgs.wrapperCount))
                    {
                        this.contentsStart = provider.ReplaceConnection.Position;
                    }

                    entry.Value.DisablePane(provider, number);
                    // Taken after the value is written, so FreeDisk minus ReduceDockingPane is the
                    // value's written length.
                    if (entry.Key.Equals(SolutionEventArgs.wrapperCount))
                    {
                        this.contentsEnd = provider.ReplaceConnection.Position;
                    }
                }
            }

            CommandSettings.BuildDomain(provider.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(649970));
            CommandSettings.BuildDomain(provider.ReplaceConnection, ImageOptionsAspectDesigner.BuildDomain(650254));
        }
    }
}
