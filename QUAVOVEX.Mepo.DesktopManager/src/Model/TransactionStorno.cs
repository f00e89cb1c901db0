/*
 * The date and description of a reversal that belongs to a transaction.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    public class TransactionStorno
    {
        public DateTime StornoDate { get; set; }
        public string StornoDescription { get; set; }
    }
}
