/*
 * Pairs a primarniZaznam flag with SpisovaZnackaVr entries and a single nested CinnostiVr object.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class ZaznamVr
    {
        public bool primarniZaznam { get; set; }
        public SpisovaZnackaVr[] spisovaZnacka { get; set; }
        public CinnostiVr cinnosti { get; set; }
    }
}
