/*
 * Flat data holder of strings plus a nested Adresa in sidlo; ico and dic are kept as text, not
 * numbers.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class EkonomickySubjekt
    {
        public string ico { get; set; }
        public string obchodniJmeno { get; set; }
        public Adresa sidlo { get; set; }
        public string pravniForma { get; set; }
        public string dic { get; set; }
        public string primarniZdroj { get; set; }
    }
}
