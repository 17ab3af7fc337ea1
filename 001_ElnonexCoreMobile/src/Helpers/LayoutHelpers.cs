using Xamarin.Forms;

namespace Elnonex.Core.Mobile.Helpers
{
    public static class LayoutHelpers
    {
        /// <summary>
        /// Adds the children in order and returns the layout, so it can be built in one expression.
        /// </summary>
        public static T Create<T>(this T layout, params View[] children) where T : Layout<View>
        {
            foreach (var child in children)
                layout.Children.Add(child);
            return layout;
        }
    }
}
