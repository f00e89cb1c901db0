// Stand-in for the central server's store: the data files in Data/ that it serves, read on each
// call, and what the offices send to it, kept while it runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;

namespace QUAVOVEX.Mepo.CentralServer
{
    public class CentralServerData
    {
        public CentralServerData(string dataDirPath)
        {
            this.DataDirPath = dataDirPath;
        }

        public string DataDirPath { get; private set; }

        /// <summary>
        /// The last client info each office (by code) sent.
        /// </summary>
        public ConcurrentDictionary<long, ClientInfo> ClientInfo { get; } = new ConcurrentDictionary<long, ClientInfo>();

        /// <summary>
        /// The data packages received, by office code and work day.
        /// </summary>
        public ConcurrentDictionary<(long, DateTime), DataPackage> DataPackage { get; } = new ConcurrentDictionary<(long, DateTime), DataPackage>();

        public T Read<T>(string fileName)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(this.DataDirPath, fileName)));
        }

        /// <summary>
        /// The same ID for the same item of the data files on every call.
        /// </summary>
        public static Guid CreateID(string itemKey)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(itemKey)));
        }
    }

    public class OfficeFile
    {
        public Nullable<int> WorkDayStoringDays { get; set; }
        public List<OfficeSetting> Offices { get; set; }
    }

    public class OfficeSetting
    {
        public long Code { get; set; }
        public AppBusinessSetting AppBusinessSetting { get; set; }
        public AppTechSetting AppTechSetting { get; set; }
    }

    public class CodeListFile
    {
        public ExchangeOfficeService[] ExchangeOfficeService { get; set; }
        public Currency[] Currency { get; set; }
    }

    /// <summary>
    /// A central bank list: its date and number, and per numeric currency code the buying, middle
    /// and selling rate.
    /// </summary>
    public class ExchangeRateListEntry
    {
        public DateTime Date { get; set; }
        public int Number { get; set; }
        public Dictionary<int, decimal[]> Rates { get; set; }
    }

    public class SupportFile
    {
        public List<VersionEntry> Versions { get; set; }
        public List<MessageEntry> Messages { get; set; }
    }

    public class VersionEntry
    {
        public string AppCode { get; set; }
        public string AppType { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
        public Nullable<DateTime> EndDate { get; set; }
    }

    public class MessageEntry
    {
        public string AppCode { get; set; }
        public DateTime Date { get; set; }
    }
}
