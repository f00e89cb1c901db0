/*
 * An amount of one currency for one employee code and TypeID; WorkDay lists these as the cash desk
 * state at the start and at the end of a day.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    public class CashDeskItem
    {
        public int TypeID { get; set; }
        public short ExchangeOfficeEmployeeCode { get; set; }
        public int CurrencyCode { get; set; }
        public decimal Ammount { get; set; }
    }
}
