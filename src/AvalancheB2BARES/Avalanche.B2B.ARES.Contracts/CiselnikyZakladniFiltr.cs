/*
 * Carries start and pocet ints plus two string selectors; the ints stay zero when left unset.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class CiselnikyZakladniFiltr
    {
        public int start { get; set; }
        public int pocet { get; set; }
        public string zdrojCiselniku { get; set; }
        public string kodCiselniku { get; set; }
    }
}
