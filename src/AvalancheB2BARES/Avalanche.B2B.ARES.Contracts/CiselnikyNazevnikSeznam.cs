/*
 * Pairs a Ciselnik array with pocetCelkem, an int that nothing here ties to the array's length.
 */
namespace Avalanche.B2B.ARES.Contracts
{
    internal sealed class CiselnikyNazevnikSeznam
    {
        public int pocetCelkem { get; set; }
        public Ciselnik[] ciselniky { get; set; }
    }
}
