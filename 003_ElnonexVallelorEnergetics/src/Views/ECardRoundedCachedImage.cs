/*
 * Adds no behaviour to ECachedImage; the empty constructor keeps every inherited default.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class ECardRoundedCachedImage : ECachedImage
    {
        public ECardRoundedCachedImage()
        {

        }
    }
}
