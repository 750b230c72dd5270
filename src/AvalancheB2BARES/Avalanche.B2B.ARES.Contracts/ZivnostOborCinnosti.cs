/*
 * Holds an oborNazev string with a non-nullable platnostOd, which is DateTime.MinValue if unset,
 * and a nullable platnostDo.
 */
using System;

namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class ZivnostOborCinnosti
    {
        public DateTime platnostOd { get; set; }
        public DateTime? platnostDo { get; set; }
        public string oborNazev { get; set; }
    }
}
