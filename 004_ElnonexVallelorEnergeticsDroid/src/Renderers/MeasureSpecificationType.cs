/*
 * Android view measure-spec modes, which live in the top two bits of a 32-bit measure spec.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Android.Widget;
using ListView = Xamarin.Forms.ListView;

namespace Elnonex.Vallelor.Energetics.Droid.Renderers
{
    [Flags]
    internal enum MeasureSpecificationType
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
        /// <summary>
        /// AND a spec with Mask to read its mode, leaving out the size bits.
        /// </summary>
        Mask = unchecked((int)0xC0000000)
    }
}
