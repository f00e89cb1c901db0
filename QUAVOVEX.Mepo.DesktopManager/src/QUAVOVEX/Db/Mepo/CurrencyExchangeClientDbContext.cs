namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// The local database (SQLite). Navigations load lazily, as the program reads them on
    /// entities it loaded without Include.
    /// </summary>
    public partial class CurrencyExchangeClientDbContext : DbContext
    {
        public virtual DbSet<AppParam> AppParam { get; set; }
        public virtual DbSet<AppBusinessSetting> AppBusinessSetting { get; set; }
        public virtual DbSet<AppTechSetting> AppTechSetting { get; set; }
        public virtual DbSet<LegalEntityExchangeMarket> LegalEntityExchangeMarket { get; set; }
        public virtual DbSet<ExchangeOffice> ExchangeOffice { get; set; }
        public virtual DbSet<ExchangeOfficeSoftwareLicence> ExchangeOfficeSoftwareLicence { get; set; }
        public virtual DbSet<ExchangeOfficeSoftwareLicenceParam> ExchangeOfficeSoftwareLicenceParam { get; set; }
        public virtual DbSet<ExchangeOfficeEmployee> ExchangeOfficeEmployee { get; set; }
        public virtual DbSet<ExchangeOfficeServiceType> ExchangeOfficeServiceType { get; set; }
        public virtual DbSet<ExchangeOfficeService> ExchangeOfficeService { get; set; }
        public virtual DbSet<Currency> Currency { get; set; }
        public virtual DbSet<ExchangeRateList> ExchangeRateList { get; set; }
        public virtual DbSet<ExchangeOfficeWorkDay> ExchangeOfficeWorkDay { get; set; }
        public virtual DbSet<ExchangeOfficeCashDesk> ExchangeOfficeCashDesk { get; set; }
        public virtual DbSet<ExchangeOfficeCashDeskItem> ExchangeOfficeCashDeskItem { get; set; }
        public virtual DbSet<ExchangeOfficeExchangeRateList> ExchangeOfficeExchangeRateList { get; set; }
        public virtual DbSet<ExchangeOfficeExchangeRate> ExchangeOfficeExchangeRate { get; set; }
        public virtual DbSet<ExchangeOfficeProvisionList> ExchangeOfficeProvisionList { get; set; }
        public virtual DbSet<ExchangeOfficeProvision> ExchangeOfficeProvision { get; set; }
        public virtual DbSet<ExchangeOfficeTransaction> ExchangeOfficeTransaction { get; set; }
        public virtual DbSet<ExchangeOfficeTransactionState> ExchangeOfficeTransactionState { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseLazyLoadingProxies().UseSqlite(DbConnectionController.GetConnectionString());
        }

        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // SQLite has no decimal type; as REAL the amounts and rates can be compared and
            // aggregated in queries.
            configurationBuilder.Properties<decimal>().HaveConversion<double>();
            configurationBuilder.Properties<decimal?>().HaveConversion<double>();
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Keys that come from the codebooks or the central server are never generated here.
            modelBuilder.Entity<AppParam>().Property(x => x.ID).ValueGeneratedNever();
            modelBuilder.Entity<AppBusinessSetting>().Property(x => x.ID).ValueGeneratedNever();
            modelBuilder.Entity<AppTechSetting>().Property(x => x.ID).ValueGeneratedNever();
            modelBuilder.Entity<ExchangeOfficeServiceType>().Property(x => x.ID).ValueGeneratedNever();
            modelBuilder.Entity<ExchangeOfficeService>().Property(x => x.ID).ValueGeneratedNever();
            modelBuilder.Entity<ExchangeOfficeTransactionStatus>().Property(x => x.ID).ValueGeneratedNever();

            modelBuilder.Entity<ExchangeOfficeServiceType>().HasMany(x => x.ExchangeOfficeService).WithOne().HasForeignKey(x => x.TypeID);

            // The licence shares its key with the office, and its parameters with the licence.
            modelBuilder.Entity<ExchangeOfficeSoftwareLicence>().HasOne(x => x.ExchangeOffice).WithOne().HasForeignKey<ExchangeOfficeSoftwareLicence>(x => x.ID);
            modelBuilder.Entity<ExchangeOfficeSoftwareLicence>().HasOne(x => x.ExchangeOfficeSoftwareLicenceParam).WithOne().HasForeignKey<ExchangeOfficeSoftwareLicenceParam>(x => x.ID);

            // A transaction's client, banknotes and reversal share its key.
            modelBuilder.Entity<ExchangeOfficeTransactionClient>().HasKey(x => x.ExchangeOfficeTransactionID);
            modelBuilder.Entity<ExchangeOfficeTransactionBanknote>().HasKey(x => x.ExchangeOfficeTransactionID);
            modelBuilder.Entity<ExchangeOfficeTransactionStorno>().HasKey(x => x.ExchangeOfficeTransactionID);
            modelBuilder.Entity<ExchangeOfficeTransaction>().HasOne(x => x.ExchangeOfficeTransactionClient).WithOne().HasForeignKey<ExchangeOfficeTransactionClient>(x => x.ExchangeOfficeTransactionID);
            modelBuilder.Entity<ExchangeOfficeTransaction>().HasOne(x => x.ExchangeOfficeTransactionBanknote).WithOne().HasForeignKey<ExchangeOfficeTransactionBanknote>(x => x.ExchangeOfficeTransactionID);
            modelBuilder.Entity<ExchangeOfficeTransaction>().HasOne(x => x.ExchangeOfficeTransactionStorno).WithOne().HasForeignKey<ExchangeOfficeTransactionStorno>(x => x.ExchangeOfficeTransactionID);

            // Everything recorded on a work day goes with it.
            modelBuilder.Entity<ExchangeOfficeTransaction>().HasOne<ExchangeOfficeWorkDay>().WithMany().HasForeignKey(x => x.ExchangeOfficeWorkDayID);
            modelBuilder.Entity<ExchangeOfficeTransactionState>().HasOne<ExchangeOfficeWorkDay>().WithMany().HasForeignKey(x => x.ExchangeOfficeWorkDayID);
            modelBuilder.Entity<ExchangeRate>().HasOne<ExchangeRateList>().WithMany(x => x.ExchangeRate).HasForeignKey(x => x.ExchangeRateListID);

            // The program sets every Guid key itself, so a new row it adds to a loaded row's
            // collection is inserted, not taken for an existing row.
            foreach (var key in modelBuilder.Model.GetEntityTypes().SelectMany(x => x.GetKeys()).SelectMany(x => x.Properties).Where(x => x.ClrType == typeof(Guid)))
                key.ValueGenerated = Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never;
        }

        /// <summary>
        /// The day's active transactions of the office, summed per employee, service and
        /// currency; the rate and the provision percent are their averages.
        /// </summary>
        public virtual List<PrepareExchangeOfficeTransactionState_Result> PrepareExchangeOfficeTransactionState(Nullable<long> exchangeOfficeWorkDayID, Nullable<int> exchangeOfficeCode)
        {
            var transactions = ExchangeOfficeTransaction
                .Where(x => x.ExchangeOfficeWorkDayID == exchangeOfficeWorkDayID && x.ExchangeOfficeTransactionStatusID == 0
                    && ExchangeOfficeWorkDay.Any(d => d.ID == x.ExchangeOfficeWorkDayID && d.ExchangeOffice.Code == exchangeOfficeCode))
                .ToList();

            return transactions
                .GroupBy(x => new { x.ExchangeOfficeWorkDayID, x.ExchangeOfficeEmployeeID, x.ExchangeOfficeServiceID, x.CurrencyID })
                .Select(g => new PrepareExchangeOfficeTransactionState_Result
                {
                    ExchangeOfficeWorkDayID = g.Key.ExchangeOfficeWorkDayID,
                    ExchangeOfficeEmployeeID = g.Key.ExchangeOfficeEmployeeID,
                    ExchangeOfficeServiceID = g.Key.ExchangeOfficeServiceID,
                    CurrencyID = g.Key.CurrencyID,
                    CurrencyAmmount = g.Sum(x => x.CurrencyAmmount),
                    ExchangeRate = g.Average(x => x.ExchangeRate),
                    ProvisionPercent = g.Average(x => x.ProvisionPercent),
                    ProvisionAmmount = g.Sum(x => x.ProvisionAmmount),
                    BaseCurrencyAmmount = g.Sum(x => x.BaseCurrencyAmmount),
                    BaseCurrencyAmmountFinal = g.Sum(x => x.BaseCurrencyAmmountFinal)
                })
                .ToList();
        }

        /// <summary>
        /// Deletes the work days before the date, with everything recorded on them. Runs at once;
        /// returns the number of days deleted.
        /// </summary>
        public virtual int ExchangeOfficeWorkDayDeletePeriod(Nullable<DateTime> date)
        {
            return ExchangeOfficeWorkDay.Where(x => x.Date < date).ExecuteDelete();
        }
    }
}

namespace QUAVOVEX
{
    using System.Linq;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// The program names navigation paths to Include as text, on sets and queries of files that
    /// do not import Microsoft.EntityFrameworkCore. Being in the enclosing namespace, this is
    /// found there first; files that import that namespace inside their own namespace get
    /// Entity Framework's method.
    /// </summary>
    public static class DbQueryIncludeExtensions
    {
        public static IQueryable<T> Include<T>(this IQueryable<T> source, string navigationPropertyPath) where T : class
        {
            return EntityFrameworkQueryableExtensions.Include(source, navigationPropertyPath);
        }
    }
}
