using System;
using System.Text.RegularExpressions;

namespace Elnonex.Core.Mobile.Helpers
{
    public static class EnumHelpers
    {
        /// <summary>
        /// The value's name with a space before each inner capital: WayTooEasy gives "Way Too Easy".
        /// </summary>
        public static string ToEnumText(this Enum value)
        {
            return Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
