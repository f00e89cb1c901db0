namespace QUAVOVEX.Db.Mepo
{
    /// <summary>
    /// How the program reaches its database: the local file, or the file shared by the machine
    /// named in DbConnectionController.DbServerName.
    /// </summary>
    public enum ModelControllerConnectionTypeEnum
    {
        LocalSqlExpress = 1,
        Network = 2
    }

    /// <summary>
    /// Record status of codebook rows (currencies).
    /// </summary>
    public enum StatusEnum
    {
        Active = 20
    }

    /// <summary>
    /// Currency.TypeID: 1 is the base currency (dinar), whose rates the central bank lists.
    /// </summary>
    public enum CurrencyType
    {
        CurrencyCentralBankExchangeRate = 1
    }

    /// <summary>
    /// ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID: the balance at the start of the
    /// day, and the current (at the end, closing) balance.
    /// </summary>
    public enum ExchangeOfficeCashDeskStateTypeEnum
    {
        Before = 1,
        After = 2
    }

    /// <summary>
    /// ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID: notes in circulation (also the dinar
    /// desk), damaged notes, and notes out of circulation.
    /// </summary>
    public enum ExchangeOfficeCashDeskTypeEnum
    {
        Indoor = 1,
        Outdoor = 2,
        Transit = 3
    }

    /// <summary>
    /// ExchangeOfficeWorkDay.StatusID: open, closed and waiting to be sent. A sent day has 40.
    /// </summary>
    public enum ExchangeOfficeWorkDayStatusTypeEnum
    {
        Otvoren = 20,
        Zatvoren = 30
    }

    /// <summary>
    /// ExchangeOfficeSoftwareLicence.StatusID.
    /// </summary>
    public enum ExchangeOfficeSoftwareLicenceStatusTypeEnum
    {
        Aktivan = 20
    }

    public class DbConstantLibrary
    {
        /// <summary>
        /// The two services a conversion is made of (compared with ExchangeOfficeService.ID),
        /// and the exchange of unusable notes (compared with ExchangeOfficeService.TypeID).
        /// </summary>
        public enum ExchangeOfficeServiceTypeEnum
        {
            ExternalSaleKupovinaDeviza = 2004,
            ExternalPurchaseProdajaDeviza = 2000,
            InternalExchangeRateUsageServiceNaplataNeispravneMenice = 50
        }
    }
}
