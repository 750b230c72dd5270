/*
 * Groups four arrays of ObecnyTextVr entries; nothing here initializes them, so each stays null
 * until assigned.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class CinnostiVr
    {
        public ObecnyTextVr[] predmetPodnikani { get; set; }
        public ObecnyTextVr[] doplnkovaCinnost { get; set; }
        public ObecnyTextVr[] predmetCinnosti { get; set; }
        public ObecnyTextVr[] ucel { get; set; }
    }
}
