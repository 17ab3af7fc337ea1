using System.Resources;

namespace Elnonex.Vallelor.Energetics
{
    /// <summary>
    /// Texts from Resources/AppResources.resx.
    /// </summary>
    public static class L10n
    {
        private static readonly ResourceManager Resources = new ResourceManager("Elnonex.Vallelor.Energetics.Resources.AppResources", typeof(L10n).Assembly);

        public static string Localize(string key)
        {
            return Resources.GetString(key);
        }
    }
}
