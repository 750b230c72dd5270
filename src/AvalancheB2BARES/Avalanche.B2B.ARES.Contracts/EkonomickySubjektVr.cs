/*
 * Wraps an array of ZaznamVr records under zaznamy, with no other state.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class EkonomickySubjektVr
    {
        public ZaznamVr[] zaznamy { get; set; }
    }
}
