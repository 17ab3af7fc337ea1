/*
 * Subclasses EImage without changes, keeping its start anchoring and aspect fill.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Elnonex.Vallelor.Energetics.Views
{
    public class ECardRoundedImage : EImage
    {
        public ECardRoundedImage()
        {

        }
    }
}
