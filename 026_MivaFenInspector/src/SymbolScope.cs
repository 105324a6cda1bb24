namespace MivaFen.Inspector
{
    /// <summary>
    /// One lookup of the substitution table (missing from the files; written from its callers): the
    /// lookup header of DeploymentCollection and its subtables, read like DiskLayout reads the
    /// positioning lookups. The subtable kinds are those that ExtensionSubstitution (extension subtable) and
    /// Server map: single, alternate, multiple, ligature, context, chained context, extension.
    /// </summary>
    internal class SymbolScope : DeploymentCollection
    {
        private ServerEventArgs[] sessionInitialized;

        internal SymbolScope()
        {
        }

        internal static SymbolScope QuotePackage(System.IO.Stream lineAvailable, int managerInitialized, ProjectDesigner activeMessage)
        {
            long start = lineAvailable.Position;
            SymbolScope result = new SymbolScope();

            if (managerInitialized > 0)
            {
                result.BatchBuild = (start + managerInitialized) > lineAvailable.Length;
            }

            DeploymentCollection.DeployStub(result, lineAvailable);

            ushort extensionType = 0;
            result.sessionInitialized = new ServerEventArgs[result.messageInstance.Length];

            for (int i = 0; i < result.messageInstance.Length; i++)
            {
                lineAvailable.Seek(start + result.messageInstance[i], System.IO.SeekOrigin.Begin);

                switch (result.lastManager)
                {
                    case ComponentLoader.lineAvailable:
                        result.sessionInitialized[i] = SingleSubstitution.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.managerInitialized:
                        result.sessionInitialized[i] = DeploymentSettings.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.activeMessage:
                        result.sessionInitialized[i] = LineSerializer.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.lastPropStore:
                        result.sessionInitialized[i] = LigatureSubstitution.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.childVariable:
                        result.sessionInitialized[i] = PartitionEventArgs.QuotePackage(lineAvailable, activeMessage);
                        break;

                    case ComponentLoader.messageCollection:
                        result.sessionInitialized[i] = ReferenceConverter.QuotePackage(lineAvailable, activeMessage);
                        break;

                    case ComponentLoader.activeManager:
                        result.sessionInitialized[i] = ExtensionSubstitution.QuotePackage(lineAvailable, activeMessage, out extensionType);
                        break;
                }

                if (result.sessionInitialized[i] != null)
                {
                    result.sessionInitialized[i].HideAssistant = result.lastManager == ComponentLoader.activeManager ? extensionType : result.lastManager;
                }
            }

            return result;
        }

        /// <summary>
        /// Threads the glyph through the subtables in order, each result feeding the next.
        /// </summary>
        internal int NavigateGroup(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = 0; i < sessionInitialized.Length; i++)
            {
                if (sessionInitialized[i] != null)
                {
                    value = sessionInitialized[i].NavigateGroup(value);
                }
            }
            return value;
        }

        /// <summary>
        /// Array form of NavigateGroup; a subtable that gives no array (null) leaves it as it is.
        /// </summary>
        internal ushort[] RebuildTreeNode(ushort[] lineAvailable)
        {
            ushort[] values = lineAvailable;
            for (int i = 0; i < sessionInitialized.Length; i++)
            {
                ushort[] next = sessionInitialized[i] == null ? null : sessionInitialized[i].RebuildTreeNode(values);
                if (next != null)
                {
                    values = next;
                }
            }
            return values;
        }

        /// <summary>
        /// True for a reverse lookup (kind 8), also when it is wrapped in an extension lookup.
        /// </summary>
        internal override bool RebuildToolbox()
        {
            if (this.lastManager == ComponentLoader.activeManager)
            {
                return this.sessionInitialized.Length != 0 && this.sessionInitialized[0] != null && this.sessionInitialized[0].HideAssistant == ComponentLoader.addressAvailable;
            }

            return this.lastManager == ComponentLoader.addressAvailable;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            bool found = false;

            for (int i = 0; i < this.sessionInitialized.Length && !found; i++)
            {
                found = this.sessionInitialized[i] != null && this.sessionInitialized[i].ReplaceStream(lineAvailable);
            }

            return found;
        }
    }
}
