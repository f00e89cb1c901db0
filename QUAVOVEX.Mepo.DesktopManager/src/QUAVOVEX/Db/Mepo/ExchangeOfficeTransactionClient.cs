namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The client of a transaction; it shares its key with the transaction.
    /// </summary>
    public partial class ExchangeOfficeTransactionClient
    {
        public Guid ExchangeOfficeTransactionID { get; set; }
        public string ClientName { get; set; }
        public string ClientDocumentCode { get; set; }
        public string ClientDocumentIsuerName { get; set; }
        public Nullable<int> ClientDocumentTypeID { get; set; }
        public string ClientDocumentTypeDescription { get; set; }
    }
}
