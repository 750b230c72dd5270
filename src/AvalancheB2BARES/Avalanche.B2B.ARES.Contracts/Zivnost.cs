/*
 * Holds a predmetPodnikani string, a non-nullable datumVzniku, a nullable datumZaniku and nested
 * ZivnostOborCinnosti entries.
 */
using System;

namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class Zivnost
    {
        public DateTime datumVzniku { get; set; }
        public DateTime? datumZaniku { get; set; }
        public string predmetPodnikani { get; set; }
        public ZivnostOborCinnosti[] oboryCinnosti { get; set; }
    }
}
