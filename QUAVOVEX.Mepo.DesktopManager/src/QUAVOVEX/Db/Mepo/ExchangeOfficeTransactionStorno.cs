namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The reversal of a transaction; it shares its key with the transaction.
    /// </summary>
    public partial class ExchangeOfficeTransactionStorno
    {
        public Guid ExchangeOfficeTransactionID { get; set; }
        public DateTime StornoDate { get; set; }
        public string StornoDescription { get; set; }
    }
}
