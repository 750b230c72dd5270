/*
 * Holds soud and oddil strings, an int vlozka, a non-nullable datumZapisu and a nullable
 * datumVymazu.
 */
using System;

namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class SpisovaZnackaVr
    {
        public DateTime datumZapisu { get; set; }
        public DateTime? datumVymazu { get; set; }
        public string soud { get; set; }
        public string oddil { get; set; }
        public int vlozka { get; set; }
    }
}
