/*
 * Holds two strings, kodJazyka and nazev, forming one entry of the PolozkaCiselniku.nazev array.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class NazevPolozky
    {
        public string kodJazyka { get; set; }
        public string nazev { get; set; }
    }
}
