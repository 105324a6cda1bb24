/*
 * Matches a rule held in a BuilderToken whose three arrays, CopyMemory, BuildOutline and
 * OpenFunction, each become a ControlTree testing one part of the rule. ShowActivator passes these
 * parts to the inherited FindStub for a SelectionQueue. CleanMethod first checks the current item
 * and then passes them to HideDockingPane for a MenuSettings, and the three protected overrides
 * return ControlTree objects over the same arrays.
 */
namespace MivaFen.Mono
{
    internal class OptionsSerializer : BookmarkOptions

    {



        private BuilderToken addressCollection;




        internal OptionsSerializer(BuilderToken parentOptions)

        {

            addressCollection = parentOptions;


        }



        public override bool ShowActivator(SelectionQueue parentOptions)

        {


            ControlTree charOffsetArray =

                new ControlTree(addressCollection.CopyMemory);

            ToolbarEventArgs s =

                new ToolbarEventArgs(

                    new ControlTree(addressCollection.BuildOutline),

                    null,

                    charOffsetArray,

                    null,

                    new ControlTree(addressCollection.OpenFunction),

                    null);

            // The count excludes the first CopyMemory entry and matching starts at offset 1, so a
            // CopyMemory of length 3 gives a count of 2 checked from position 1 onward.
            return FindStub(

                parentOptions,

                addressCollection.CopyMemory.Length - 1,

                charOffsetArray.DisposeOptions,

                1,

                addressCollection.BuildOutline.Length,

                addressCollection.OpenFunction.Length,

                addressCollection.GeneratePartition,

                s);

        }



        public override bool CleanMethod(MenuSettings parentOptions)

        {



            // Returns false when DisconnectBuilder does not accept the current item's CheckMenu,
            // before any ControlTree is built.
            if (!addressCollection.DisconnectBuilder(parentOptions.BuildEditor.PrintBookmark().

                    CheckMenu))

            {

                return false;

            }



            // Each part gets its own tree so that its DisposeOptions test can be passed to
            // HideDockingPane next to that part's length.
            ControlTree charOffsetArray =

                new ControlTree(addressCollection.CopyMemory);

            ControlTree headerArray =

                new ControlTree(addressCollection.BuildOutline);

            ControlTree trailerArray =

                new ControlTree(addressCollection.OpenFunction);

            ToolbarEventArgs s =

                new ToolbarEventArgs(

                    headerArray,

                    null,

                    charOffsetArray,

                    null,


                    trailerArray,

                    null);

            return HideDockingPane(

                parentOptions,

                addressCollection.CopyMemory.Length - 1,

                charOffsetArray.DisposeOptions,

                1,

                headerArray.DisposeOptions,

                addressCollection.BuildOutline.Length,

                trailerArray.DisposeOptions,

                addressCollection.OpenFunction.Length,

                addressCollection.GeneratePartition,

                s);

        }



        /// <summary>
        /// Each call builds a new ControlTree, so two calls never return the same instance.
        /// </summary>
        protected override DeploymentQueue.ActivityOptions CheckSymbol()

        {


            return new ControlTree(

                addressCollection.CopyMemory);

        }



        protected override DeploymentQueue.ActivityOptions SelectClient()

        {


            return new ControlTree(

                addressCollection.OpenFunction);

        }



        protected override DeploymentQueue.ActivityOptions NavigateControl()

        {


            return new ControlTree(

                addressCollection.BuildOutline);

        }

    }

}
