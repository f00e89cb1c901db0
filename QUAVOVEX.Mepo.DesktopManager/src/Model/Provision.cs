/*
 * Provision values for one currency, one decimal each for Otkup, OtkupOstecene, OtkupVanOpticajne
 * and Prodaja; WorkDay keeps a list of these.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    public class Provision
    {
        public int CurrencyCode { get; set; }
        public decimal Otkup { get; set; }
        public decimal OtkupOstecene { get; set; }
        public decimal OtkupVanOpticajne { get; set; }
        public decimal Prodaja { get; set; }
    }
}
