namespace MivaFen.Inspector
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Base class for an opened document. It holds the save identifier, the underlying
    /// parser/writer, a pair of identifier byte arrays, and the security settings. CleanPage picks
    /// the concrete subclass.
    /// </summary>
    public abstract class EditorTable
    {
        protected int firstContainer;
        protected FunctionDesigner activeAddress;
        protected byte[] userDataDisposed;
        protected byte[] currentNode;
        protected DiskList addressSet;
        protected VectorContext queryHeader;

        protected EditorTable()
        {
            this.firstContainer = PaneScopeAspectDesigner.HideSolution(2028);
            this.activeAddress = new FunctionDesigner();
        }

        /// <summary>
        /// Fills userDataDisposed with cryptographically random bytes. It then copies part of them
        /// into currentNode, so both identifiers start out related.
        /// </summary>
        protected virtual void NavigateIcon(FunctionDesigner firstContainer)
        {
            this.userDataDisposed = new byte[PaneScopeAspectDesigner.HideSolution(1968)];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(this.userDataDisposed);
            }
            this.currentNode = new byte[PaneScopeAspectDesigner.HideSolution(1972)];
            Buffer.BlockCopy(this.userDataDisposed, PaneScopeAspectDesigner.HideSolution(1976), this.currentNode, PaneScopeAspectDesigner.HideSolution(1980), PaneScopeAspectDesigner.HideSolution(1984));
        }

        protected virtual void CheckTeltanex()
        {
        }

        public static EditorTable CleanPage(string firstContainer)
        {
            return CleanPage(firstContainer, null);
        }

        public static EditorTable CleanPage(string firstContainer, string activeAddress)
        {
            // The file stream is disposed after parsing returns. The returned table must not
            // depend on reading the stream later.
            using (FileStream stream = new FileStream(firstContainer, (FileMode)PaneScopeAspectDesigner.HideSolution(1988), (FileAccess)PaneScopeAspectDesigner.HideSolution(1992), (FileShare)PaneScopeAspectDesigner.HideSolution(1996)))
            {
                return CleanPage(stream, activeAddress);
            }
        }

        public static EditorTable CleanPage(Stream firstContainer)
        {
            return CleanPage(firstContainer, null);
        }

        /// <summary>
        /// Chooses the subclass by whether one document-dictionary entry is present. The password
        /// may be null for unprotected documents.
        /// </summary>
        public static EditorTable CleanPage(Stream firstContainer, string activeAddress)
        {
            EditorTable table = null;
            FunctionDesigner service = new FunctionDesigner(firstContainer, activeAddress, null);
            if (service.GenerateResource[SolutionEventArgs.firstMessage] == null)
            {
                table = new MemoryEditor(service);
            }
            else
            {
                table = new ComponentService(service);
            }
            return table;
        }

        public void EditStub(string firstContainer)
        {
            this.EditStub(firstContainer, null, PaneScopeAspectDesigner.HideSolution(2000) != 0);
        }

        public void EditStub(string firstContainer, DiskList activeAddress)
        {
            this.EditStub(firstContainer, activeAddress, PaneScopeAspectDesigner.HideSolution(2004) != 0);
        }

        public void EditStub(string firstContainer, bool activeAddress)
        {
            this.EditStub(firstContainer, null, activeAddress);
        }

        /// <summary>
        /// Opens the target file, writes through the stream overload, then flushes before the using
        /// block disposes the stream.
        /// </summary>
        public virtual void EditStub(string firstContainer, DiskList activeAddress, bool userDataDisposed)
        {
            using (FileStream stream = new FileStream(firstContainer, (FileMode)PaneScopeAspectDesigner.HideSolution(2008), (FileAccess)PaneScopeAspectDesigner.HideSolution(2012), (FileShare)PaneScopeAspectDesigner.HideSolution(2016)))
            {
                this.EditStub(stream, activeAddress, userDataDisposed);
                stream.Flush();
                stream.Close();
            }
        }

        public void EditStub(Stream firstContainer)
        {
            this.EditStub(firstContainer, null);
        }

        public void EditStub(Stream firstContainer, DiskList activeAddress)
        {
            this.EditStub(firstContainer, activeAddress, PaneScopeAspectDesigner.HideSolution(2020) != 0);
        }

        public void EditStub(Stream firstContainer, bool activeAddress)
        {
            this.EditStub(firstContainer, null, activeAddress);
        }

        /// <summary>
        /// If the save identifier still holds its initial value, it is replaced by a random value
        /// once. Later saves reuse that value.
        /// </summary>
        public virtual void EditStub(Stream firstContainer, DiskList activeAddress, bool userDataDisposed)
        {
            Random random = this.activeAddress.UpdateIcon();
            if (this.firstContainer == PaneScopeAspectDesigner.HideSolution(2024))
            {
                this.firstContainer = random.Next();
            }
            this.activeAddress.CleanPage(firstContainer, this.userDataDisposed, this.currentNode, activeAddress, userDataDisposed, this.firstContainer);
        }

        internal int ListConfig
        {
            set
            {
                this.firstContainer = value;
            }
        }

        internal FunctionDesigner UpdateIcon
        {
            get
            {
                return this.activeAddress;
            }
        }

        public QueueType JoinFile
        {
            get
            {
                return this.activeAddress.GenerateResource;
            }
        }

        /// <summary>
        /// The getter concatenates both identifier arrays into one buffer. The setter requires
        /// exactly that total length and splits the value back into the existing arrays. A null or
        /// wrongly sized value throws ArgumentException.
        /// </summary>
        public byte[] SaveActivator
        {
            get
            {
                byte[] dst = new byte[PaneScopeAspectDesigner.HideSolution(1920)];
                Buffer.BlockCopy(this.userDataDisposed, PaneScopeAspectDesigner.HideSolution(1924), dst, PaneScopeAspectDesigner.HideSolution(1928), this.userDataDisposed.Length);
                Buffer.BlockCopy(this.currentNode, PaneScopeAspectDesigner.HideSolution(1932), dst, PaneScopeAspectDesigner.HideSolution(1936), this.currentNode.Length);
                return dst;
            }
            set
            {
                if ((value == null) || (value.Length != PaneScopeAspectDesigner.HideSolution(1940)))
                {
                    throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(1470));
                }
                Buffer.BlockCopy(value, PaneScopeAspectDesigner.HideSolution(1952), this.userDataDisposed, PaneScopeAspectDesigner.HideSolution(1956), this.userDataDisposed.Length);
                Buffer.BlockCopy(value, PaneScopeAspectDesigner.HideSolution(1960), this.currentNode, PaneScopeAspectDesigner.HideSolution(1964), this.currentNode.Length);
            }
        }

        public DiskList HideTreeNode
        {
            get
            {
                return this.addressSet;
            }
        }

        public VectorContext DeployRegistry
        {
            get
            {
                return this.queryHeader;
            }
            // Keeps the document entry in step with the property. A null clears the entry, and
            // otherwise the entry is set to the settings object's value.
            set
            {
                this.queryHeader = value;
                if (this.queryHeader == null)
                {
                    this.activeAddress.GenerateResource[SolutionEventArgs.currentManager] = null;
                }
                else
                {
                    this.activeAddress.GenerateResource[SolutionEventArgs.currentManager] = this.queryHeader.Publish;
                }
            }
        }

        /// <summary>
        /// A missing entry reads as null, and assigning null removes the entry instead of storing
        /// an empty value.
        /// </summary>
        public virtual string SortDisk
        {
            get
            {
                return this.activeAddress.GenerateResource.PrintResource(SolutionEventArgs.containerAvailable, (string)null);
            }
            set
            {
                if (value == null)
                {
                    this.activeAddress.GenerateResource[SolutionEventArgs.containerAvailable] = null;
                }
                else
                {
                    this.activeAddress.GenerateResource[SolutionEventArgs.containerAvailable] = new ControlConverter(value);
                }
            }
        }
    }
}
