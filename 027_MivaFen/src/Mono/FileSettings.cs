/*
 * Wraps each entry of a MemoryQueue's CleanPath array in a MemoryStack subclass chosen by the
 * entry's JoinRegistry code. ExitAssembly (for a MenuSettings) and CleanMethod (for a
 * SelectionQueue) then try those wrappers in array order and stop at the first that reports
 * success. DisposeOptions forwards to the stored queue's DisconnectBuilder, so the same queue
 * supplies both the wrappers and the gate check.
 */
namespace MivaFen.Mono
{
    internal class FileSettings : ContextFactory

    {



        /// <summary>
        /// One wrapper per CleanPath entry, in the same order; that order decides which entry wins
        /// when several could succeed.
        /// </summary>
        private MemoryStack[] parentOptions;




        public FileSettings(MemoryQueue parentOptions)

        {

            // Kept for DisposeOptions, which CleanMethod uses as a gate before any wrapper is
            // asked.
            valuesPosition = parentOptions;


            this.parentOptions = new MemoryStack[parentOptions.CleanPath.Length];

            for (int regionIndex = 0;

                 regionIndex < this.parentOptions.Length;

                 regionIndex++)

            {
                // Codes 1 to 5 build a wrapper directly around the cast entry, and 6 goes through
                // BookmarkOptions.RemoveSymbol. A cast that does not match the entry's type throws
                // InvalidCastException, and any other code leaves the slot null.
                switch (parentOptions.CleanPath[regionIndex].JoinRegistry)

                {


                    case 1:

                        this.parentOptions[regionIndex] =

                            new ServerTree(

                                (DialogSettings)parentOptions.

                                    CleanPath[regionIndex]);

                        break;


                    case 2:

                        this.parentOptions[regionIndex] =

                            new FormFactory(

                                (DockingPaneConverter)parentOptions.

                                    CleanPath[regionIndex]);

                        break;


                    case 3:

                        this.parentOptions[regionIndex] =

                            new PathResolver(

                                (CommandTree)parentOptions.CleanPath[regionIndex]);

                        break;


                    case 4:

                        this.parentOptions[regionIndex] =

                            new RegistryManager(

                                (DirectoryEditor)

                                parentOptions.CleanPath[regionIndex]);

                        break;


                    case 5:

                        this.parentOptions[regionIndex] =

                            new RegistryDictionary(

                                (MenuConverter)parentOptions.CleanPath[regionIndex]);

                        break;



                    case 6:

                        this.parentOptions[regionIndex] =

                            BookmarkOptions.RemoveSymbol(

                                (ContextTable)

                                parentOptions.CleanPath[regionIndex]);

                        break;


                }

            }

        }




        /// <summary>
        /// Returns true at the first wrapper whose CleanMethod succeeds, so later wrappers are not
        /// asked; an empty array yields false.
        /// </summary>
        internal override bool ExitAssembly(MenuSettings parentOptions)

        {


            bool returnValue = false;


            for (int regionIndex = 0;

                 regionIndex < this.parentOptions.Length;

                 regionIndex++)

            {


                returnValue =

                    this.parentOptions[regionIndex].CleanMethod(parentOptions);


                if (returnValue)

                {


                    break;

                }

            }


            return returnValue;

        }



        internal override bool CleanMethod(SelectionQueue parentOptions)

        {


            bool returnValue = false;



            // An empty selection cannot match, and this check also guards the CheckSymbol[0] read
            // below.
            if (parentOptions.NavigateControl == 0)

            {

                return false;

            }



            // If DisconnectBuilder rejects the first symbol, the call returns false before any
            // wrapper is consulted.
            if (!DisposeOptions(parentOptions.CheckSymbol[0]))

            {

                return false;

            }



            for (int regionIndex = 0;

                 regionIndex < this.parentOptions.Length;

                 regionIndex++)

            {


                returnValue =


                    this.parentOptions[regionIndex].ShowActivator(parentOptions);

                if (returnValue)

                {


                    break;

                }

            }


            return returnValue;

        }



        internal override bool DisposeOptions(int parentOptions)

        {


            return valuesPosition.DisconnectBuilder(parentOptions);

        }

    }

}
