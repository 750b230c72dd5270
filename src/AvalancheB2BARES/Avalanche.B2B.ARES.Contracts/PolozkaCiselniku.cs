/*
 * One Ciselnik entry holding kod, an array of NazevPolozky, a non-nullable platnostOd, a nullable
 * platnostDo and a kodNadrizeny string.
 */
using System;

namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class PolozkaCiselniku
    {
        public string kod { get; set; }
        public NazevPolozky[] nazev { get; set; }
        public DateTime platnostOd { get; set; }
        public DateTime? platnostDo { get; set; }
        public string kodNadrizeny { get; set; }
    }
}
