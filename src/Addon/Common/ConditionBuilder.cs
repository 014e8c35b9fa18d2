namespace Addon.Common
{
    public static partial class Condition
    {
        /// <summary>
        /// The builder behind the shared "condition" value.
        /// </summary>
        public sealed class ConditionBuilder
        {
        }
    }
}
