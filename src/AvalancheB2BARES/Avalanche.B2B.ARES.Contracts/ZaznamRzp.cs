/*
 * Pairs a primarniZaznam flag with an array of Zivnost entries.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class ZaznamRzp
    {
        public bool primarniZaznam { get; set; }
        public Zivnost[] zivnosti { get; set; }
    }
}
