namespace QUAVOVEX.Mepo.DesktopManager.ViewModel
{
    using QUAVOVEX.Db.Mepo;

    /// <summary>
    /// An employee's three cash desks of one state: notes in circulation (with the dinars),
    /// damaged notes and notes out of circulation.
    /// </summary>
    public class ExchangeOfficeCashDeskStateViewModel
    {
        public ExchangeOfficeCashDesk Opticajne { get; set; }
        public ExchangeOfficeCashDesk Ostecene { get; set; }
        public ExchangeOfficeCashDesk Vanopticajne { get; set; }
    }
}
