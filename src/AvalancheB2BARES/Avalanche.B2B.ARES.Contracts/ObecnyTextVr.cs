/*
 * Holds a hodnota string, a non-nullable datumZapisu and a nullable datumVymazu that stays null
 * when unset.
 */
using System;

namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class ObecnyTextVr
    {
        public DateTime datumZapisu { get; set; }
        public DateTime? datumVymazu { get; set; }
        public string hodnota { get; set; }
    }
}
