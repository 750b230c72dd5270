/*
 * Wraps an array of ZaznamRzp records under zaznamy, with no other state.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class EkonomickySubjektRzp
    {
        public ZaznamRzp[] zaznamy { get; set; }
    }
}
