/*
 * Holds two long values and a long array behind plain get/set properties, with no logic or
 * validation, so the setters accept any value, including null for TestCondition.
 */
namespace SeldaZo
{
    internal class BuilderSettings
    {
        private long connectStub;

        private long viewIcon;

        private long[] testCondition;

        internal long ConnectStub
        {
          get { return this.connectStub; }
          set { this.connectStub = value; }
        }

        internal long ViewIcon
        {
          get { return this.viewIcon; }
          set { this.viewIcon = value; }
        }

        internal long[] TestCondition
        {
          get { return this.testCondition; }
          set { this.testCondition = value; }
        }
    }
}
