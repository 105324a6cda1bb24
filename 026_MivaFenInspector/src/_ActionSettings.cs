/*
 * Runs a stepwise pass over a TextFileQueue. ConditionFactory.ChangeNetwork decides whether any
 * work happens. When it does, the queue is primed with the factory's colorMap.addressSet and
 * addressMap, and DisconnectXmlFile is then called until it returns false. BuildDomain hands each
 * step to an AspectSerializer's SplitBookmark. HideSolution calls FindBuilder once and then runs
 * OrderPackage for each step. OrderPackage pairs OptionsService.PublishServer with
 * AspectSerializer.Join for every generatorCache entry, with this instance's int[] as the buffer
 * between them.
 */
namespace MivaFen.Inspector
{
    internal class ActionSettings
    {
        #region Fields

        /// <summary>
        /// Buffer owned by this instance. OrderPackage passes it to PublishServer and then to Join
        /// for each entry, so both calls for an entry work on the same array.
        /// </summary>
        internal int[] firstContainer;

        #endregion Fields

        #region Constructors

        internal ActionSettings(int[] firstContainer)
        {
            this.firstContainer = firstContainer;
        }

        #endregion Constructors

        #region Methods

        internal void BuildDomain(ConditionFactory firstContainer, TextFileQueue activeAddress, AspectSerializer userDataDisposed, bool currentNode)
        {
            // When ChangeNetwork returns false, the method returns without priming the queue or
            // calling any consumer.
            bool applyAlpha = firstContainer.ChangeNetwork();

            if (applyAlpha)
            {
                activeAddress.UncheckEmulator(
                    firstContainer.colorMap.addressSet,
                    firstContainer.colorMap.addressMap,
                    null);

                // The caller's currentNode flag goes unchanged to every DisconnectXmlFile call,
                // and the loop ends on the first false result.
                while (firstContainer.DisconnectXmlFile(activeAddress, currentNode))
                {
                    userDataDisposed.SplitBookmark(activeAddress);
                }
            }
        }

        internal void HideSolution(ConditionFactory firstContainer, TextFileQueue activeAddress, AspectSerializer userDataDisposed, OptionsService currentNode)
        {
            bool applyAlpha = firstContainer.ChangeNetwork();

            if (applyAlpha)
            {
                activeAddress.UncheckEmulator(
                    firstContainer.colorMap.addressSet,
                    firstContainer.colorMap.addressMap,
                    null);

                // FindBuilder runs once, before the loop. BuildDomain has no matching step.
                currentNode.FindBuilder();

                // This flag is not taken from the caller. It comes from comparing
                // HideSolution(46616) with zero.
                while (firstContainer.DisconnectXmlFile(activeAddress, PaneScopeAspectDesigner.HideSolution(46616) != 0))
                {
                    this.OrderPackage(activeAddress, userDataDisposed, currentNode);
                }
            }
        }

        internal void OrderPackage(TextFileQueue firstContainer, AspectSerializer activeAddress, OptionsService userDataDisposed)
        {
            // GenerateForm is read once, so every entry in this pass uses the same value.
            int colorInfo = firstContainer.GenerateForm;

            int end = firstContainer.QuoteReference();

            // The loop continues while the 1-or-0 result of i > end equals HideSolution(46636).
            // The start value and the step also come from HideSolution.
            for (int i = PaneScopeAspectDesigner.HideSolution(46620); (i > end ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(46636); i += PaneScopeAspectDesigner.HideSolution(46632))
            {
                // PublishServer fills the shared buffer for entry i before Join is given that same
                // buffer, so these two calls must stay in this order.
                userDataDisposed.PublishServer(
                    this.firstContainer,
                    PaneScopeAspectDesigner.HideSolution(46624),
                    firstContainer.generatorCache[i].firstContainer,
                    colorInfo,
                    firstContainer.generatorCache[i].activeAddress);

                activeAddress.Join(
                    firstContainer.generatorCache[i].firstContainer,
                    colorInfo,
                    firstContainer.generatorCache[i].activeAddress,
                    this.firstContainer,
                    PaneScopeAspectDesigner.HideSolution(46628),
                    firstContainer.previousContainer,
                    firstContainer.generatorCache[i].userDataDisposed);
            }
        }

        #endregion Methods
    }
}
