/*
 * One row of a provision list: the list and currency it belongs to, and the four provision
 * fractions. For example, an Otkup of 0.015 stands for 1.5 %. It also keeps client-side creation
 * and change times.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// One currency's provisions, as fractions (0.01 is 1 %).
    /// </summary>
    public partial class ExchangeOfficeProvision
    {
        public Guid ID { get; set; }
        public Guid ExchangeOfficeProvisionListID { get; set; }
        public Guid CurrencyID { get; set; }
        public decimal Otkup { get; set; }
        public decimal OtkupOstecene { get; set; }
        public decimal OtkupVanOpticajne { get; set; }
        public decimal Prodaja { get; set; }
        public DateTime ClientCreateDate { get; set; }
        public DateTime ClientLastChangeDate { get; set; }

        public virtual Currency Currency { get; set; }
        public virtual ExchangeOfficeProvisionList ExchangeOfficeProvisionList { get; set; }
    }
}
