/*
 * Provides extension methods for random ordering, keeping the first item per key, capitalizing
 * words and parsing text into a DifficultyChoice, plus a converter that returns binding values
 * unchanged in both directions.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elnonex.Vallelor.Energetics.Helpers
{
    public static class ExtensionHelpers
    {
        public static IEnumerable<t> Shuffle<t>(this IEnumerable<t> target)
        {
            var rand = new Random((int)DateTime.Now.Ticks);
            // Ordering is deferred, so each enumeration draws fresh keys from the same Random and
            // yields a new order.
            return target.OrderBy(x => rand.Next());
        }

        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            if (source != null && source.Any())
            {
                HashSet<TKey> seenKeys = new HashSet<TKey>();

                foreach (TSource element in source)
                {
                    // HashSet.Add returns false for a repeated key, so only the first element per
                    // key is yielded; a null or empty source yields nothing.
                    if (seenKeys.Add(keySelector(element)))
                    {
                        yield return element;
                    }
                }
            }
        }

        public static string ToTitleCase(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            else
            {
                // Lowercases the text, then uppercases its first character and any character that
                // follows whitespace: "JUST RIGHT" becomes "Just Right".
                return Regex.Replace(source.ToLower(),
                                     @"(^\w)|(\s\w)",
                                     m => m.Value.ToUpper());
            }
        }

        public static DifficultyChoice ToDifficultyChoice(this string source)
        {
            var choice = DifficultyChoice.JustRight;

            if (!string.IsNullOrEmpty(source))
            {
                // Removing spaces turns "Just Right" into "JustRight". A failed parse leaves
                // choice at the enum's default value, so JustRight is kept only for null or empty
                // input.
                Enum.TryParse<DifficultyChoice>(source.Replace(" ", ""), out choice);
            }

            return choice;
        }
    }

    public class EnergeticsDebugConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
