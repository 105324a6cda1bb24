using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <exclude/>
    public class ServerTable<T> : ConfigFactory where T : struct
    {
        /// <summary>
        /// Holds the buffer's array as object so one field serves both element types; RemoveToolbar
        /// casts it back to T[].
        /// </summary>
        private object m_authorizationKeys;

        /// <exclude/>
        public ServerTable(int textCapacity, int adaptiveMode) : this(PaneScopeAspectDesigner.HideSolution(37196), PaneScopeAspectDesigner.HideSolution(37200), textCapacity, adaptiveMode)
        {
        }

        /// <exclude/>
        public ServerTable() : this(PaneScopeAspectDesigner.HideSolution(37204), PaneScopeAspectDesigner.HideSolution(37208), PaneScopeAspectDesigner.HideSolution(37212), PaneScopeAspectDesigner.HideSolution(37216))
        {
        }

        /// <summary>
        /// Passes no initial array, so the buffer object creates its own storage.
        /// </summary>
        internal ServerTable(int textCapacity, int adaptiveMode, int speed, int placeForSingleChild) : this((T[])null, textCapacity, adaptiveMode, speed, placeForSingleChild)
        {
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ServerTable(T[] pointerCapacity, int textCapacity, int adaptiveMode, int speed, int placeForSingleChild) : base()
        {
            handler = PaneScopeAspectDesigner.HideSolution(37220) != 0;

            // The byte path ignores pointerCapacity; only the int path hands it to TreeNodeList.
            if (typeof(T) == typeof(byte))
            {
                valuesPosition = new WindowSite(textCapacity, adaptiveMode, speed, placeForSingleChild);
                m_authorizationKeys = (valuesPosition as WindowSite).RemoveToolbar;
            }
            else if (typeof(T) == typeof(int))
            {
                // Goes through object because a T[] cannot be cast to int[] directly in generic
                // code.
                int[] content = (object)pointerCapacity as int[];

                valuesPosition = new TreeNodeList(content, textCapacity, adaptiveMode, speed, placeForSingleChild);
                m_authorizationKeys = (valuesPosition as TreeNodeList).RemoveToolbar;
            }
            else
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34036));
            }

            // These fields are copied from valuesPosition after it is created, so they always
            // match its settings.
            addressMap = valuesPosition.FindQueue;
            previousContainer = valuesPosition.CheckDisk;
            timer = speed;
            managerInstance = placeForSingleChild;
        }

        /// <exclude/>
        public T[] RemoveToolbar
        {
            get
            {
                return m_authorizationKeys as T[];
            }
        }

        internal override bool CleanPage
        {
            get
            {
                return valuesPosition.CleanPage;
            }
            set
            {
                valuesPosition.CleanPage = value;
            }
        }

        /// <summary>
        /// Any array read earlier from RemoveToolbar may be out of date after this call, so the
        /// cached reference is read again afterwards.
        /// </summary>
        internal override void DisposeActivator(int textCapacity, int adaptiveMode, int speed, int placeForSingleChild)
        {
            timer = speed;
            managerInstance = placeForSingleChild;

            valuesPosition.DisposeActivator(textCapacity, adaptiveMode, speed, placeForSingleChild);

            // A type other than byte or int cannot reach this point, because the constructor
            // already rejects it.
            if (typeof(T) == typeof(byte))
            {
                m_authorizationKeys = (valuesPosition as WindowSite).RemoveToolbar;
            }
            else if (typeof(T) == typeof(int))
            {
                m_authorizationKeys = (valuesPosition as TreeNodeList).RemoveToolbar;
            }
        }

        internal override ControlScope ExitReference()
        {
            return valuesPosition.ExitReference();
        }

        internal override bool EditStub(int textCapacity, int adaptiveMode)
        {
            return valuesPosition.EditStub(textCapacity, adaptiveMode);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override DeploymentTree HideTreeNode(bool textCapacity)
        {
            return valuesPosition.HideTreeNode(textCapacity);
        }

        /// <summary>
        /// Writes one row at a time through a reusable scratch row, so the stored array is never
        /// changed; only the stream receives the rearranged bytes.
        /// </summary>
        internal override void DisablePane(Stream gamma, int[] textCapacity, int[] adaptiveMode)
        {
            int responseBrowserUrl = generatorCache.Publish;
            int editorRepoInterval = generatorCache.ReduceAspect;
            // Row length in bytes. Buffer.BlockCopy counts offsets in bytes even for int[], so row
            // * elementSupplierModification is a byte offset into either array.
            int elementSupplierModification = responseBrowserUrl * PaneScopeAspectDesigner.HideSolution(37068);

            byte[] content = new byte[elementSupplierModification];

            if (typeof(T) == typeof(byte))
            {
                byte[] stats = (object)RemoveToolbar as byte[];

                for (int welcomeWorksheetConfiguration = PaneScopeAspectDesigner.HideSolution(37072); welcomeWorksheetConfiguration < editorRepoInterval; welcomeWorksheetConfiguration += PaneScopeAspectDesigner.HideSolution(37116))
                {
                    Buffer.BlockCopy(stats, welcomeWorksheetConfiguration * elementSupplierModification, content, PaneScopeAspectDesigner.HideSolution(37076), elementSupplierModification);

                    // Rearranges the bytes inside each group in place; setter keeps the group's
                    // first byte until its last slot is written.
                    for (int indexEditor = PaneScopeAspectDesigner.HideSolution(37080); indexEditor < elementSupplierModification; indexEditor += PaneScopeAspectDesigner.HideSolution(37108))
                    {
                        byte setter = content[indexEditor];

                        content[indexEditor] = content[indexEditor + PaneScopeAspectDesigner.HideSolution(37084)];
                        content[indexEditor + PaneScopeAspectDesigner.HideSolution(37088)] = content[indexEditor + PaneScopeAspectDesigner.HideSolution(37092)];
                        content[indexEditor + PaneScopeAspectDesigner.HideSolution(37096)] = content[indexEditor + PaneScopeAspectDesigner.HideSolution(37100)];
                        content[indexEditor + PaneScopeAspectDesigner.HideSolution(37104)] = setter;
                    }

                    // Writes exactly one row's bytes, so the stream grows by ReduceAspect times
                    // the row length in total.
                    gamma.Write(content, PaneScopeAspectDesigner.HideSolution(37112), elementSupplierModification);
                }
            }
            else
            {
                int[] stats = (object)RemoveToolbar as int[];

                for (int welcomeWorksheetConfiguration = PaneScopeAspectDesigner.HideSolution(37120); welcomeWorksheetConfiguration < editorRepoInterval; welcomeWorksheetConfiguration += PaneScopeAspectDesigner.HideSolution(37148))
                {
                    Buffer.BlockCopy(stats, welcomeWorksheetConfiguration * elementSupplierModification, content, PaneScopeAspectDesigner.HideSolution(37124), elementSupplierModification);

                    // Swaps two bytes within each step; the bound is content.Length, which equals
                    // the row length because content is sized to one row.
                    for (int indexEditor = PaneScopeAspectDesigner.HideSolution(37128); indexEditor < content.Length; indexEditor += PaneScopeAspectDesigner.HideSolution(37140))
                    {
                        byte setter = content[indexEditor + PaneScopeAspectDesigner.HideSolution(37132)];

                        content[indexEditor + PaneScopeAspectDesigner.HideSolution(37136)] = content[indexEditor];
                        content[indexEditor] = setter;
                    }

                    gamma.Write(content, PaneScopeAspectDesigner.HideSolution(37144), elementSupplierModification);
                }
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateIcon(int textCapacity, byte[] adaptiveMode, int speed, int placeForSingleChild)
        {
            int elementSupplierModification = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(37152);

            if (typeof(T) == typeof(byte))
            {
                byte[] stats = (object)RemoveToolbar as byte[];

                Buffer.BlockCopy(stats, textCapacity * elementSupplierModification, adaptiveMode, speed, elementSupplierModification);

                // Works in place on the caller's array, and the range runs from speed to speed
                // plus the row length, so bytes outside that range are not touched.
                for (int indexEditor = speed; indexEditor < elementSupplierModification + speed; indexEditor += PaneScopeAspectDesigner.HideSolution(37180))
                {
                    byte setter = adaptiveMode[indexEditor];

                    adaptiveMode[indexEditor] = adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37156)];
                    adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37160)] = adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37164)];
                    adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37168)] = adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37172)];
                    adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37176)] = setter;
                }
            }
            else
            {
                int[] stats = (object)RemoveToolbar as int[];

                Buffer.BlockCopy(stats, textCapacity * elementSupplierModification, adaptiveMode, speed, elementSupplierModification);

                // Uses the same two-byte swap as the int path of DisablePane, shifted by speed, so
                // both methods give the same byte order for a row.
                for (int indexEditor = speed; indexEditor < elementSupplierModification + speed; indexEditor += PaneScopeAspectDesigner.HideSolution(37192))
                {
                    byte setter = adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37184)];

                    adaptiveMode[indexEditor + PaneScopeAspectDesigner.HideSolution(37188)] = adaptiveMode[indexEditor];
                    adaptiveMode[indexEditor] = setter;
                }
            }
        }
    }
}
