namespace QUAVOVEX.Db.Mepo
{
    /// <summary>
    /// Transaction status codebook: 0 active, 9 reversed.
    /// </summary>
    public partial class ExchangeOfficeTransactionStatus
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
