/*
 * Holds the serial number of a banknote that belongs to a transaction.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    public class TransactionBanknote
    {
        public string BanknoteSerialNumber { get; set; }
    }
}
