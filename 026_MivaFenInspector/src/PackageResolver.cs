/*
 * Implements a SolutionOptions whose colours are component vectors named by colorants. A tint
 * transform turns them into values for an alternate space. The internal constructor reads the
 * names, alternate space, transform and optional attributes from a SolutionList by position, and
 * the parameterless one builds such a list from default parts. Setters write their new objects
 * back into the list to keep it in step. Conversion runs the transform and hands the result to the
 * alternate space, caching output bytes keyed by the input. ResolveImage must run before
 * SelectIcon, because it creates that method's cache and buffer.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
namespace MivaFen.Inspector
{
    public class PackageResolver : SolutionOptions
    {
        private ResourceSerializer tintTransform;
        private ClientManager colorantNames;
        private SolutionOptions alternateSpace;
        private RegistryProvider attributes;
        /// <summary>
        /// One dictionary per cache index, each keyed by a single component value and holding the
        /// output bytes produced for it.
        /// </summary>
        private System.Collections.Generic.Dictionary<double, byte[]>[] colorCaches;
        /// <summary>
        /// Created by ResolveImage; SelectIcon keys it with the packed input bytes.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, byte[]> sampleCache;
        /// <summary>
        /// Scratch input reused by SelectIcon and overwritten on each call.
        /// </summary>
        private double[] sampleBuffer;
        internal PackageResolver(SolutionList array, int cacheCount) : base(array)
        {
            // Entries are read from fixed table positions: names, alternate space and tint
            // transform, then the optional attributes.
            SolutionList namesArray = LoadReference[PaneManagerContextEditor.SaveLine(1300201)] as SolutionList;
            colorantNames = new ClientManager(namesArray);
            OptionsConverter alternateObject = LoadReference.PublishPane(PaneManagerContextEditor.SaveLine(1300205));
            alternateSpace = SolutionOptions.ViewVector(alternateObject);
            AddinHelper tintObject = LoadReference[PaneManagerContextEditor.SaveLine(1300209)] as AddinHelper;
            if (tintObject != null)
            {
                // tintTransform is assigned only when that entry is an AddinHelper.
                tintTransform = ResourceSerializer.CopyLine(tintObject);
            }
            // The attributes entry is read only when the list holds more entries than a table
            // count.
            if (LoadReference.OpenQueue > PaneManagerContextEditor.SaveLine(1300213))
            {
                AddinHelper attributesObject = LoadReference[PaneManagerContextEditor.SaveLine(1300217)] as AddinHelper;
                if (attributesObject != null)
                {
                    attributes = new RegistryProvider(attributesObject);
                }
            }
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1300221);
            lastPropStore = IconConverterContextEditor.NavigateXmlFile(56803);
            childVariable = IconConverterContextEditor.NavigateXmlFile(56810);
            // cacheCount dictionaries are made up front; AddAssembly throws
            // IndexOutOfRangeException for a cacheIndex outside 0 to cacheCount-1.
            colorCaches = new System.Collections.Generic.Dictionary<double, byte[]>[cacheCount];
            for (int i = PaneManagerContextEditor.SaveLine(1300225); i < cacheCount; i += PaneManagerContextEditor.SaveLine(1300229))
            {
                colorCaches[i] = new System.Collections.Generic.Dictionary<double, byte[]>();
            }
        }
        public PackageResolver() : base(new SolutionList())
        {
            // Entries are appended in this order: a fixed DriveLoader string, the names list, the
            // alternate space object, then the transform object.
            LoadReference.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(28702)));
            SolutionList namesArray = new SolutionList();
            LoadReference.ExtractOutline(namesArray);
            colorantNames = new ClientManager(namesArray);
            alternateSpace = new StubSite();
            LoadReference.ExtractOutline(alternateSpace.CloneMenuItem);
            tintTransform = new AspectInvoker();
            // The domain, range and sample arrays for the default transform are sized and filled
            // from table data through ToggleDatabase.
            double[] domain = new double[PaneManagerContextEditor.SaveLine(1300233)];
            domain[PaneManagerContextEditor.SaveLine(1300237)] = PaneManagerContextEditor.AttachDrive(1300241);
            tintTransform.ReduceDialog = domain;
            double[] range = new double[PaneManagerContextEditor.SaveLine(1300249)];
            PaneManagerContextEditor.ToggleDatabase(range, 1300253);
            tintTransform.JoinEmulator = range;
            byte[] samples = new byte[PaneManagerContextEditor.SaveLine(1300318)];
            PaneManagerContextEditor.ToggleDatabase(samples, 1300322);
            ((AspectInvoker)tintTransform).ReplaceTextFile = samples;
            LoadReference.ExtractOutline(tintTransform.EditSymbol);
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1300336);
            lastPropStore = IconConverterContextEditor.NavigateXmlFile(56803);
            childVariable = IconConverterContextEditor.NavigateXmlFile(56810);
            // A cache array of table length is created, but only one table-indexed slot receives a
            // dictionary.
            colorCaches = new System.Collections.Generic.Dictionary<double, byte[]>[PaneManagerContextEditor.SaveLine(1300340)];
            colorCaches[PaneManagerContextEditor.SaveLine(1300344)] = new System.Collections.Generic.Dictionary<double, byte[]>();
        }
        internal SolutionList LoadReference
        {
            get
            {
                return CloneMenuItem as SolutionList;
            }
        }
        public ResourceSerializer QuoteComponent
        {
            get
            {
                return tintTransform;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56528), IconConverterContextEditor.NavigateXmlFile(56555));
                }
                tintTransform = value;
                // Writing EditSymbol back at a fixed position keeps the list aligned with the
                // field, so a resolver rebuilt from the list sees the same transform.
                LoadReference[PaneManagerContextEditor.SaveLine(1300041)] = tintTransform.EditSymbol;
            }
        }
        public ClientManager ChangeDomain
        {
            get
            {
                return colorantNames;
            }
        }
        public SolutionOptions CleanComponent
        {
            get
            {
                return alternateSpace;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56612), IconConverterContextEditor.NavigateXmlFile(56651));
                }
                alternateSpace = value;
                // The alternate space's own object replaces the list entry at its fixed position.
                LoadReference[PaneManagerContextEditor.SaveLine(1300045)] = alternateSpace.CloneMenuItem;
            }
        }
        public RegistryProvider ClearResource
        {
            get
            {
                return attributes;
            }
            set
            {
                // The entry at a table position is removed first when either a non-null value maps
                // to a set table flag, or a null value meets a list length equal to a table count.
                if ((value != null ? PaneManagerContextEditor.SaveLine(1300053) : (LoadReference.OpenQueue == PaneManagerContextEditor.SaveLine(1300049) ? 1 : 0)) != 0)
                {
                    LoadReference.TestSelection(PaneManagerContextEditor.SaveLine(1300057));
                }
                attributes = value;
                if (attributes != null)
                {
                    // Only a non-null value is written back; a null one just clears the field.
                    LoadReference[PaneManagerContextEditor.SaveLine(1300061)] = attributes.NavigateXmlFile;
                }
            }
        }
        public override int SelectMenuItem
        {
            get
            {
                // One component per colorant name, so renaming through ChangeDomain changes the
                // component count.
                return colorantNames.Count;
            }
        }
        internal override PaneLoader DisableAssistant
        {
            get
            {
                return alternateSpace.DisableAssistant;
            }
        }
        /// <summary>
        /// More components than a table count always convert without caching. Otherwise the
        /// first-looked-up component keys colorCaches[cacheIndex]: a hit copies a table count of
        /// bytes, and a miss converts and then stores those bytes. For example, repeated calls with
        /// 0.25 reuse the first result, while 0.5 gets its own entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddAssembly(
            double[] components ,
            int offset,
            byte[] destination,
            int destinationOffset,
            int cacheIndex)
        {
            if (components.Length > PaneManagerContextEditor.SaveLine(1300065))
            {
                double[] converted = tintTransform.ToggleDatabase(components);
                alternateSpace.AddAssembly(converted, PaneManagerContextEditor.SaveLine(1300069), destination, destinationOffset);
            }
            else
            {
                if (colorCaches[cacheIndex].ContainsKey(components[PaneManagerContextEditor.SaveLine(1300073)]))
                {
                    byte[] cached = colorCaches[cacheIndex][components[PaneManagerContextEditor.SaveLine(1300077)]];
                    for (int i = PaneManagerContextEditor.SaveLine(1300081); i < PaneManagerContextEditor.SaveLine(1300089); i += PaneManagerContextEditor.SaveLine(1300085))
                    {
                        destination[destinationOffset + i] = cached[i];
                    }
                }
                else
                {
                    double[] converted = tintTransform.ToggleDatabase(components);
                    alternateSpace.AddAssembly(converted, PaneManagerContextEditor.SaveLine(1300093), destination, destinationOffset);
                    byte[] color = new byte[PaneManagerContextEditor.SaveLine(1300097)];
                    for (int i = PaneManagerContextEditor.SaveLine(1300101); i < PaneManagerContextEditor.SaveLine(1300109); i += PaneManagerContextEditor.SaveLine(1300105))
                    {
                        color[i] = destination[destinationOffset + i];
                    }
                    // Indexer assignment is used instead of Add, so a key that is already present
                    // is overwritten rather than causing a throw.
                    colorCaches[cacheIndex][components[PaneManagerContextEditor.SaveLine(1300113)]] = color;
                }
            }
        }

        internal override void CopyMethod(double[] source, int offset, double[] destination, int destinationOffset)
        {
            double[] converted = tintTransform.ToggleDatabase(source);
            alternateSpace.CopyMethod(converted, PaneManagerContextEditor.SaveLine(1300117), destination, destinationOffset);
        }
        internal override MenuType DisposeGroup(double[] values)
        {
            AssistantSet color = new AssistantSet(this);
            color.FreeView = new double[SelectMenuItem];
            // Copies one value per colorant; Array.Copy throws ArgumentNullException for a null
            // array and ArgumentException when values is shorter, while extra values are ignored.
            Array.Copy(values, color.FreeView, color.FreeView.Length);
            return color;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResolveImage()
        {
            // Calling this again discards every cached SelectIcon result.
            sampleCache = new System.Collections.Generic.Dictionary<long, byte[]>();
            sampleBuffer = new double[PaneManagerContextEditor.SaveLine(1300121)];
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SelectIcon(byte[] source, int offset, int count, byte[] destination, int destinationOffset)
        {
            // count is checked against a table bound before the buffer is written.
            if (count > PaneManagerContextEditor.SaveLine(1300125))
            {
                throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(56720));
            }
            // The key packs the bytes in order: each byte is ORed into the low bits and the key is
            // shifted by a table amount s. Bytes a then b give ((a << s) | b) << s.
            long key = PaneManagerContextEditor.SaveLine(1300129);
            for (int i = PaneManagerContextEditor.SaveLine(1300133); i < count; i += PaneManagerContextEditor.SaveLine(1300149))
            {
                // Each byte is scaled into the buffer by dividing by a constant.
                sampleBuffer[i] = source[i + offset] / PaneManagerContextEditor.AttachDrive(1300137);
                key |= source[i + offset];
                key = key << PaneManagerContextEditor.SaveLine(1300145);
            }
            if (sampleCache.ContainsKey(key))
            {
                byte[] cached = sampleCache[key];
                destination[destinationOffset] = cached[PaneManagerContextEditor.SaveLine(1300153)];
                destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300157)] = cached[PaneManagerContextEditor.SaveLine(1300161)];
                destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300165)] = cached[PaneManagerContextEditor.SaveLine(1300169)];
            }
            else
            {
                // On a miss the whole buffer goes through the transform, and the three written
                // bytes are cached under the key.
                double[] converted = tintTransform.ToggleDatabase(sampleBuffer);
                alternateSpace.AddAssembly(converted, PaneManagerContextEditor.SaveLine(1300173), destination, destinationOffset);
                byte[] color = new byte[PaneManagerContextEditor.SaveLine(1300177)];
                color[PaneManagerContextEditor.SaveLine(1300181)] = destination[destinationOffset];
                color[PaneManagerContextEditor.SaveLine(1300185)] = destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300189)];
                color[PaneManagerContextEditor.SaveLine(1300193)] = destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300197)];
                sampleCache[key] = color;
            }
        }
    }
}
