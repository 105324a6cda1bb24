/*
 * Pairs a name string with a CommandStack and derives a bounding rectangle from it. ToString and
 * ToggleSolution both return the name. OpenResource can only be assigned inside the assembly.
 */
using System;

namespace MivaFen.Inspector
{
    public class SolutionLayout
    {
        private string keyValue;

        private CommandStack valueValue;

        internal SolutionLayout(string keyValue)
        {
            this.keyValue = keyValue;
        }

        public string ToggleSolution
        {
            get
            {
                return keyValue;
            }
        }

        public CommandStack OpenResource
        {
            get
            {
                return valueValue;
            }
            internal set
            {
                valueValue = value;
            }
        }

        /// <summary>
        /// Takes the first point of items 0, 1, Count-2 and Count-1 and returns the smallest box
        /// around them. Only these four entries count toward the box. With points (10,20), (50,20),
        /// (50,60) and (10,60) it gives left 10, top 20, width 40 and height 40. OpenResource must
        /// be set and must hold at least two items. With exactly two, indices 0 and Count-2 refer
        /// to the same item, as do 1 and Count-1.
        /// </summary>
        public EmulatorStream DeploySelection
        {
            get
            {
                AssistantContext firstPoint = valueValue[0].BuildAspect[0];
                AssistantContext secondPoint = valueValue[1].BuildAspect[0];
                AssistantContext beforeLastPoint = valueValue[valueValue.Count - 2].BuildAspect[0];
                AssistantContext lastPoint = valueValue[valueValue.Count - 1].BuildAspect[0];

                double left = Math.Min(Math.Min(firstPoint.ToggleSolution, beforeLastPoint.ToggleSolution), Math.Min(lastPoint.ToggleSolution, secondPoint.ToggleSolution));
                double top = Math.Min(Math.Min(firstPoint.OpenResource, beforeLastPoint.OpenResource), Math.Min(lastPoint.OpenResource, secondPoint.OpenResource));
                double right = Math.Max(Math.Max(firstPoint.ToggleSolution, beforeLastPoint.ToggleSolution), Math.Max(lastPoint.ToggleSolution, secondPoint.ToggleSolution));
                double bottom = Math.Max(Math.Max(firstPoint.OpenResource, beforeLastPoint.OpenResource), Math.Max(lastPoint.OpenResource, secondPoint.OpenResource));

                // Width and height are max minus min, so they are never negative.
                return new EmulatorStream(left, top, right - left, bottom - top);
            }
        }

        public override string ToString()
        {
            return keyValue;
        }
    }
}
