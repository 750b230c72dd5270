/*
 * Holds kodCiselniku, nazevCiselniku and zdrojCiselniku strings together with an array of
 * PolozkaCiselniku entries, with no logic.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class Ciselnik
    {
        public string kodCiselniku { get; set; }
        public string nazevCiselniku { get; set; }
        public PolozkaCiselniku[] polozkyCiselniku { get; set; }
        public string zdrojCiselniku { get; set; }
    }
}
