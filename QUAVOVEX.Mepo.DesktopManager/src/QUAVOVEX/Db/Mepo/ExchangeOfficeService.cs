/*
 * A service the office offers, with three name fields, an ASCII name, display order, type, client
 * type, currency type, desk type, status and description. ModelController filters its currencies
 * by the type, currency type and desk type.
 */
namespace QUAVOVEX.Db.Mepo
{
    public partial class ExchangeOfficeService
    {
        public int ID { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string NameAscii { get; set; }
        public int TypeID { get; set; }
        public int OrderNumber { get; set; }
        public int TypeClientID { get; set; }
        public int CurrencyTypeID { get; set; }
        public int ExchangeOfficeCashDeskTypeID { get; set; }
        public int StatusID { get; set; }
        public string Description { get; set; }
    }
}
