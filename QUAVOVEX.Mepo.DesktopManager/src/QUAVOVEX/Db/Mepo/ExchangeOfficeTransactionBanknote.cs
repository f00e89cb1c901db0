namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The banknote serial numbers of a transaction; it shares its key with the transaction.
    /// </summary>
    public partial class ExchangeOfficeTransactionBanknote
    {
        public Guid ExchangeOfficeTransactionID { get; set; }
        public string BanknoteSerialNumber { get; set; }
    }
}
