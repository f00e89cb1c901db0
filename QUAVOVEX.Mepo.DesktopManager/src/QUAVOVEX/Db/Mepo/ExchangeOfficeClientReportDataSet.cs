/*
 * Declares the column layout of each report's table as a nested DataTable subclass whose
 * constructor names the table and adds its columns. Groups of columns that several tables share
 * come from the private static helpers at the bottom. Each constructor calls them in the order the
 * columns should appear. Rows are read and written by column name, so a name or type changed here
 * must be changed wherever rows are filled or a layout reads them. The outer DataSet has no
 * constructor and adds none of these tables itself; a caller creates the table it needs.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Data;

    /// <summary>
    /// The tables of the exchange office reports; each report layout's data set declares the
    /// columns of its table.
    /// </summary>
    public class ExchangeOfficeClientReportDataSet : DataSet
    {
        public class ExchangeRateListDataTable : DataTable
        {
            public ExchangeRateListDataTable() : base("ExchangeRateList")
            {
                // Columns, in order: CurrencyCode, CurrencyCodeAlfaChar, CurrencyName, Unit,
                // BuyingRate, MiddleRate, SellingRate.
                AddRateColumns(this);
            }
        }

        public class ExchangeOfficeExchangeRateListDataTable : DataTable
        {
            public ExchangeOfficeExchangeRateListDataTable() : base("ExchangeOfficeExchangeRateList")
            {
                // Same seven columns as ExchangeRateListDataTable; only the table name differs.
                AddRateColumns(this);
            }
        }

        public class ExchangeOfficeProvisionDataTable : DataTable
        {
            public ExchangeOfficeProvisionDataTable() : base("ExchangeOfficeProvision")
            {
                // The three currency columns come first, then four decimal columns named like the
                // decimal fields of ExchangeOfficeProvision.
                AddCurrencyColumns(this);
                this.Columns.Add("Otkup", typeof(decimal));
                this.Columns.Add("OtkupOstecene", typeof(decimal));
                this.Columns.Add("OtkupVanOpticajne", typeof(decimal));
                this.Columns.Add("Prodaja", typeof(decimal));
            }
        }

        public class CashDeskStateDataTable : DataTable
        {
            public CashDeskStateDataTable() : base("CashDeskState")
            {
                // Columns run employee code and name, then ExchangeOfficeCashDeskTypeID, then the
                // three currency columns, then Ammount.
                AddEmployeeColumns(this);
                this.Columns.Add("ExchangeOfficeCashDeskTypeID", typeof(int));
                AddCurrencyColumns(this);
                this.Columns.Add("Ammount", typeof(decimal));
            }
        }

        public class BlagajnickiDnevnikDinariDataTable : DataTable
        {
            public BlagajnickiDnevnikDinariDataTable() : base("BlagajnickiDnevnikDinari")
            {
                // Unlike DnevnikTransakcija, this table has no employee, rate or provision
                // columns; it has the decimal Ulaz and Izlaz columns instead.
                this.Columns.Add("Code", typeof(int));
                this.Columns.Add("TransactionDate", typeof(DateTime));
                this.Columns.Add("ServiceName", typeof(string));
                this.Columns.Add("CurrencyCodeAlfaChar", typeof(string));
                this.Columns.Add("CurrencyAmmount", typeof(decimal));
                this.Columns.Add("Ulaz", typeof(decimal));
                this.Columns.Add("Izlaz", typeof(decimal));
            }
        }

        public class KnjigovodstveniIzvestajDataTable : DataTable
        {
            public KnjigovodstveniIzvestajDataTable() : base("KnjigovodstveniIzvestaj")
            {
                // Only the seven total columns, from ServiceName to BaseCurrencyAmmountFinal.
                AddTotalColumns(this);
            }
        }

        public class KnjigovodstveniIzvestajInterniDataTable : DataTable
        {
            public KnjigovodstveniIzvestajInterniDataTable() : base("KnjigovodstveniIzvestajInterni")
            {
                // The total columns of KnjigovodstveniIzvestaj, preceded by the employee code and
                // name.
                AddEmployeeColumns(this);
                AddTotalColumns(this);
            }
        }

        public class ExchangeOfficeMinMaxDataTable : DataTable
        {
            public ExchangeOfficeMinMaxDataTable() : base("ExchangeOfficeMinMax")
            {
                // The three currency columns, followed by the decimal MinAmmount and MaxAmmount.
                AddCurrencyColumns(this);
                this.Columns.Add("MinAmmount", typeof(decimal));
                this.Columns.Add("MaxAmmount", typeof(decimal));
            }
        }

        public class PregledProdajaBanciPoObaveziDataTable : DataTable
        {
            public PregledProdajaBanciPoObaveziDataTable() : base("PregledProdajaBanciPoObavezi")
            {
                // Only the six bank sale columns.
                AddBankSaleColumns(this);
            }
        }

        public class PregledProdajaBanciProcenatDataTable : DataTable
        {
            public PregledProdajaBanciProcenatDataTable() : base("PregledProdajaBanciProcenat")
            {
                // The bank sale columns with ProvisionPercent and ProvisionAmmount appended after
                // Obaveza.
                AddBankSaleColumns(this);
                this.Columns.Add("ProvisionPercent", typeof(decimal));
                this.Columns.Add("ProvisionAmmount", typeof(decimal));
            }
        }

        public class ZbirniDnevnikBlagajneDataTable : DataTable
        {
            public ZbirniDnevnikBlagajneDataTable() : base("ZbirniDnevnikBlagajne")
            {
                // The three currency columns, then the four journal columns.
                AddCurrencyColumns(this);
                AddJournalColumns(this);
            }
        }

        public class ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable : DataTable
        {
            public ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable() : base("ZbirniDnevnikBlagajneVanOpticajneOstecene")
            {
                // Same columns as ZbirniDnevnikBlagajne, with the desk type name as the first
                // column.
                this.Columns.Add("ExchangeOfficeCashDeskTypeName", typeof(string));
                AddCurrencyColumns(this);
                AddJournalColumns(this);
            }
        }

        public class DnevnikTransakcijaDataTable : DataTable
        {
            public DnevnikTransakcijaDataTable() : base("DnevnikTransakcija")
            {
                // The employee code is a short, like ExchangeOfficeEmployee.Code. The amount
                // columns share their names with the ExchangeOfficeTransaction fields
                // CurrencyAmmount, ExchangeRate, ProvisionAmmount and BaseCurrencyAmmountFinal.
                this.Columns.Add("ExchangeOfficeEmployeeCode", typeof(short));
                this.Columns.Add("Code", typeof(int));
                this.Columns.Add("TransactionDate", typeof(DateTime));
                this.Columns.Add("ServiceName", typeof(string));
                this.Columns.Add("CurrencyCodeAlfaChar", typeof(string));
                this.Columns.Add("CurrencyAmmount", typeof(decimal));
                this.Columns.Add("ExchangeRate", typeof(decimal));
                this.Columns.Add("ProvisionAmmount", typeof(decimal));
                this.Columns.Add("BaseCurrencyAmmountFinal", typeof(decimal));
                this.Columns.Add("StatusName", typeof(string));
            }
        }

        /// <summary>
        /// DataColumnCollection.Add throws DuplicateNameException when a name already exists,
        /// compared without regard to case. A table must therefore get these three columns from one
        /// place only; AddRateColumns already adds them.
        /// </summary>
        private static void AddCurrencyColumns(DataTable table)
        {
            table.Columns.Add("CurrencyCode", typeof(int));
            table.Columns.Add("CurrencyCodeAlfaChar", typeof(string));
            table.Columns.Add("CurrencyName", typeof(string));
        }

        /// <summary>
        /// Adds the currency columns before Unit and the three rates, so a table that uses this
        /// helper must not call AddCurrencyColumns as well.
        /// </summary>
        private static void AddRateColumns(DataTable table)
        {
            AddCurrencyColumns(table);
            table.Columns.Add("Unit", typeof(int));
            table.Columns.Add("BuyingRate", typeof(decimal));
            table.Columns.Add("MiddleRate", typeof(decimal));
            table.Columns.Add("SellingRate", typeof(decimal));
        }

        private static void AddEmployeeColumns(DataTable table)
        {
            // A short, matching the type of ExchangeOfficeEmployee.Code.
            table.Columns.Add("ExchangeOfficeEmployeeCode", typeof(short));
            table.Columns.Add("ExchangeOfficeEmployeeName", typeof(string));
        }

        private static void AddTotalColumns(DataTable table)
        {
            // TransactionCount is an int; the four amount columns that follow are decimals, in the
            // order currency, base, provision and final base amount.
            table.Columns.Add("ServiceName", typeof(string));
            table.Columns.Add("CurrencyCodeAlfaChar", typeof(string));
            table.Columns.Add("TransactionCount", typeof(int));
            table.Columns.Add("CurrencyAmmount", typeof(decimal));
            table.Columns.Add("BaseCurrencyAmmount", typeof(decimal));
            table.Columns.Add("ProvisionAmmount", typeof(decimal));
            table.Columns.Add("BaseCurrencyAmmountFinal", typeof(decimal));
        }

        private static void AddBankSaleColumns(DataTable table)
        {
            // Obaveza is added last, so tables that add more columns after this helper place them
            // after Obaveza.
            table.Columns.Add("TransactionDate", typeof(DateTime));
            table.Columns.Add("Code", typeof(int));
            table.Columns.Add("CurrencyCodeAlfaChar", typeof(string));
            table.Columns.Add("CurrencyAmmount", typeof(decimal));
            table.Columns.Add("ExchangeRate", typeof(decimal));
            table.Columns.Add("Obaveza", typeof(decimal));
        }

        private static void AddJournalColumns(DataTable table)
        {
            // The four decimal journal columns, in the order PocetnoStanje, Ulaz, Izlaz,
            // ZavrsnoStanje.
            table.Columns.Add("PocetnoStanje", typeof(decimal));
            table.Columns.Add("Ulaz", typeof(decimal));
            table.Columns.Add("Izlaz", typeof(decimal));
            table.Columns.Add("ZavrsnoStanje", typeof(decimal));
        }
    }
}
