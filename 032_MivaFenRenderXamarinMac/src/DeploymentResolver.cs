/*
 * Keeps an ordered list of ConnectionSet points and prunes points that coincide with a neighbour,
 * using ConnectionSet.ChangeServer as the test. That call also stores the measured distance in the
 * earlier point's urlLength.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeploymentResolver
    {
        internal System.Collections.Generic.List<ConnectionSet> generatorCollection;

        internal DeploymentResolver()
        {
            generatorCollection = new System.Collections.Generic.List<ConnectionSet>();
        }

        /// <summary>
        /// Before appending, drops the current last point if it coincides with the one before it,
        /// so only the newest point can duplicate its predecessor.
        /// </summary>
        internal void QuoteMethod(ConnectionSet generatorCollection)
        {
            int count = this.generatorCollection.Count;

            if (count > 1)
            {
                if (!this.generatorCollection[count - 2].ChangeServer(this.generatorCollection[count - 1]))
                {
                    this.generatorCollection.RemoveAt(count - 1);
                }
            }

            this.generatorCollection.Add(generatorCollection);
        }

        /// <summary>
        /// Replaces the last point in place, or adds the point when the list is empty.
        /// </summary>
        internal void ChangePackage(ConnectionSet generatorCollection)
        {
            if (this.generatorCollection.Count > 0)
            {
                this.generatorCollection[this.generatorCollection.Count - 1] = generatorCollection;
            }
            else
            {
                this.generatorCollection.Add(generatorCollection);
            }
        }

        /// <summary>
        /// Collapses a coincident tail by keeping the newer point's value in the earlier slot. When
        /// the flag is true, it then drops trailing points that coincide with the first point, e.g.
        /// a final point equal to the start.
        /// </summary>
        internal void NavigateMethod(bool generatorCollection)
        {
            int count = this.generatorCollection.Count;

            while (count > 1)
            {
                if (this.generatorCollection[count - 2].ChangeServer(this.generatorCollection[count - 1]))
                {
                    break;
                }

                ConnectionSet last = this.generatorCollection[count - 1];

                this.generatorCollection.RemoveAt(count - 1);

                count = this.generatorCollection.Count;

                this.generatorCollection[count - 1] = last;
            }

            if (generatorCollection)
            {
                while (count > 1)
                {
                    if (this.generatorCollection[count - 1].ChangeServer(this.generatorCollection[0]))
                    {
                        break;
                    }

                    this.generatorCollection.RemoveAt(count - 1);

                    count = this.generatorCollection.Count;
                }
            }
        }
    }
}
