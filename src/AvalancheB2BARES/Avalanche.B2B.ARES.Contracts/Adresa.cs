/*
 * Plain data holder of string properties plus two nullable ints, cisloDomovni and psc, so absent
 * numbers stay null rather than zero.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class Adresa
    {
        public string kodStatu { get; set; }
        public string nazevObce { get; set; }
        public string nazevUlice { get; set; }
        public int? cisloDomovni { get; set; }
        public string nazevCastiObce { get; set; }
        public int? psc { get; set; }
        public string pscTxt { get; set; }
    }
}
