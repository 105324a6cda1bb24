/*
 * Base for a reader that takes single bytes or byte pairs, skips bytes or copies them out of a
 * buffer installed by firstContainer, with currentNode counting unread bytes and addressSet
 * holding the next read position. When the unread count runs out, the readers call the abstract
 * UncheckEmulator to refill, and a failed refill comes back as the failure result. DeployProject
 * instead drives an ActivitySerializerAspectDesigner through a loop of classified states,
 * reporting each one.
 */
namespace MivaFen.Inspector
{
    internal abstract class ProjectProviderAspectDesigner
    {
        private byte[] userDataDisposed;
        private int currentNode;
        private int addressSet;

        protected ProjectProviderAspectDesigner() { }

        public abstract void CleanEditor();
        public abstract bool UncheckEmulator();

        /// <summary>
        /// The second argument becomes the unread count, not an offset, and the read position
        /// restarts at a fixed HideSolution value, so reads after each refill resume from that
        /// position.
        /// </summary>
        protected void firstContainer(byte[] firstContainer, int activeAddress)
        {
            currentNode = activeAddress;
            userDataDisposed = firstContainer;
            addressSet = PaneScopeAspectDesigner.HideSolution(2928547);
        }

        /// <summary>
        /// Skips the given number of bytes, refilling through UncheckEmulator whenever the skip is
        /// longer than what is buffered; a failed refill ends the skip.
        /// </summary>
        public virtual void IncreaseDatabase(int firstContainer)
        {
            if (firstContainer > PaneScopeAspectDesigner.HideSolution(2928551))
            {
                // Skipping 10 with 4 buffered leaves 6 to skip; if the refill then leaves 8
                // buffered, the position moves 6 ahead and 2 remain unread.
                while (firstContainer > currentNode)
                {
                    firstContainer -= currentNode;
                    if (!UncheckEmulator()) return;
                }

                addressSet += firstContainer;
                currentNode -= firstContainer;
            }
        }

        /// <summary>
        /// Sends the ActivitySerializer's firstNames and the given value through generatorCache,
        /// then repeatedly classifies firstNames into a state, reports it with lockAvailable and
        /// acts on it until a state ends the call.
        /// </summary>
        public virtual bool DeployProject(ActivitySerializerAspectDesigner firstContainer, int activeAddress)
        {
            object[] startArgs = new object[PaneScopeAspectDesigner.HideSolution(2928559)];
            startArgs[PaneScopeAspectDesigner.HideSolution(2928563)] = firstContainer.firstNames;
            startArgs[PaneScopeAspectDesigner.HideSolution(2928567)] = activeAddress;
            firstContainer.generatorCache((DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2928555), startArgs);
            while (true)
            {
                int state;
                // The tests run in order and the first match wins: below a lower bound, outside a
                // range, equal to one of two targets of the form base + ((activeAddress + k) &
                // mask), equal to one of two formed with activeAddress - k, otherwise a default
                // state.
                if (firstContainer.firstNames < PaneScopeAspectDesigner.HideSolution(2928571)) state = PaneScopeAspectDesigner.HideSolution(2928575);
                else if ((firstContainer.firstNames < PaneScopeAspectDesigner.HideSolution(2928579)) || (firstContainer.firstNames > PaneScopeAspectDesigner.HideSolution(2928583))) state = PaneScopeAspectDesigner.HideSolution(2928587);
                else if ((firstContainer.firstNames == (PaneScopeAspectDesigner.HideSolution(2928591) + ((activeAddress + PaneScopeAspectDesigner.HideSolution(2928595)) & (PaneScopeAspectDesigner.HideSolution(2928599))))) || (firstContainer.firstNames == (PaneScopeAspectDesigner.HideSolution(2928603) + ((activeAddress + PaneScopeAspectDesigner.HideSolution(2928607)) & (PaneScopeAspectDesigner.HideSolution(2928611)))))) state = PaneScopeAspectDesigner.HideSolution(2928615);
                else if ((firstContainer.firstNames == (PaneScopeAspectDesigner.HideSolution(2928619) + ((activeAddress - PaneScopeAspectDesigner.HideSolution(2928623)) & (PaneScopeAspectDesigner.HideSolution(2928627))))) || (firstContainer.firstNames == (PaneScopeAspectDesigner.HideSolution(2928631) + ((activeAddress - PaneScopeAspectDesigner.HideSolution(2928635)) & (PaneScopeAspectDesigner.HideSolution(2928639)))))) state = PaneScopeAspectDesigner.HideSolution(2928643);
                else state = PaneScopeAspectDesigner.HideSolution(2928647);
                object[] stateArgs = new object[PaneScopeAspectDesigner.HideSolution(2928659)];
                stateArgs[PaneScopeAspectDesigner.HideSolution(2928663)] = firstContainer.firstNames;
                stateArgs[PaneScopeAspectDesigner.HideSolution(2928667)] = state;
                firstContainer.lockAvailable(PaneScopeAspectDesigner.HideSolution(2928651), (DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2928655), stateArgs);
                // Relative to the base, 2 returns at once, 0 overwrites firstNames and returns,
                // and 1 calls urlHandle.currentNode() and returns only if that fails; every other
                // state, and 1 after success, loops to classify again.
                switch (state - PaneScopeAspectDesigner.HideSolution(2928671))
                {
                    case 2:
                        return PaneScopeAspectDesigner.HideSolution(2928687) != 0;

                    case 0:
                        firstContainer.firstNames = PaneScopeAspectDesigner.HideSolution(2928675);
                        return PaneScopeAspectDesigner.HideSolution(2928679) != 0;

                    case 1:
                        if (!firstContainer.urlHandle.currentNode()) return PaneScopeAspectDesigner.HideSolution(2928683) != 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Empty overridable hook; nothing in this class calls it.
        /// </summary>
        public virtual void InsertBookmark()
        {
        }

        /// <summary>
        /// Reads two bytes, each guarded by EnablePage, and combines them as (first &lt;&lt; shift)
        /// + second with the shift from HideSolution. If no first byte can be had, the out value is
        /// a fixed HideSolution value; if only the second is missing, the out value keeps the
        /// shifted first byte alone.
        /// </summary>
        public virtual bool BuildFile(out int firstContainer)
        {
            if (!EnablePage())
            {
                firstContainer = PaneScopeAspectDesigner.HideSolution(2928691);
                return PaneScopeAspectDesigner.HideSolution(2928695) != 0;
            }

            currentNode -= PaneScopeAspectDesigner.HideSolution(2928699);
            int position = addressSet;
            addressSet = position + PaneScopeAspectDesigner.HideSolution(2928703);
            firstContainer = (userDataDisposed[position] << PaneScopeAspectDesigner.HideSolution(2928707));
            if (!EnablePage()) return PaneScopeAspectDesigner.HideSolution(2928711) != 0;
            currentNode -= PaneScopeAspectDesigner.HideSolution(2928715);
            position = addressSet;
            addressSet = position + PaneScopeAspectDesigner.HideSolution(2928719);
            firstContainer += userDataDisposed[position];

            return PaneScopeAspectDesigner.HideSolution(2928723) != 0;
        }

        /// <summary>
        /// Single-byte read that refills only when nothing is unread, then takes the byte at the
        /// position and advances it.
        /// </summary>
        public virtual bool GenerateForm(out int firstContainer)
        {
            if ((currentNode == 0) && (!UncheckEmulator())) { firstContainer = PaneScopeAspectDesigner.HideSolution(2928727); return PaneScopeAspectDesigner.HideSolution(2928731) != 0; }
            currentNode -= PaneScopeAspectDesigner.HideSolution(2928735);
            int position = addressSet;
            addressSet = position + PaneScopeAspectDesigner.HideSolution(2928739);
            firstContainer = userDataDisposed[position];

            return PaneScopeAspectDesigner.HideSolution(2928743) != 0;
        }

        /// <summary>
        /// Never refills and returns min(request, unread): asking for 10 with 4 unread returns 4,
        /// so a caller wanting the rest must trigger a refill itself.
        /// </summary>
        public virtual int QuoteReference(byte[] firstContainer, int activeAddress)
        {
            int count = activeAddress;
            if (count > currentNode) count = currentNode;
            for (int index = PaneScopeAspectDesigner.HideSolution(2928747); index < count; index += PaneScopeAspectDesigner.HideSolution(2928759))
            {
                firstContainer[index] = userDataDisposed[addressSet];
                addressSet += PaneScopeAspectDesigner.HideSolution(2928751);
                currentNode -= PaneScopeAspectDesigner.HideSolution(2928755);
            }
            return count;
        }

        /// <summary>
        /// Calls UncheckEmulator only when no bytes remain, so buffered data is never replaced
        /// early; one result means bytes are available, the other that the refill failed.
        /// </summary>
        public virtual bool EnablePage()
        {
            if ((currentNode == 0) && (!UncheckEmulator())) return PaneScopeAspectDesigner.HideSolution(2928763) != 0;
            return PaneScopeAspectDesigner.HideSolution(2928767) != 0;
        }
    }
}
