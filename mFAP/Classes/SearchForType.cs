/*
 * Lists the kinds of item a search can target, stored as UInt32.
 */
using System;

namespace mFAP.Classes
{
    public enum SearchForType : UInt32
    {
        /// <summary>
        /// The values are distinct powers of two, so they can be combined with bitwise OR, and zero
        /// means no target.
        /// </summary>
        None = 0,
        Artikel = 0x01,
        Person = 0x02,
        Mandant = 0x04,
        Wartung = 0x08
    }
}
