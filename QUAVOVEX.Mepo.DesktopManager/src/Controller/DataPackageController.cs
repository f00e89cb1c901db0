/*
 * Builds, saves, loads and unpacks data packages that carry one work day. To build one, the work
 * day is mapped to WorkDay, serialized to XML, compressed by ZipController into a string and
 * hashed. It is then wrapped with a head naming the office, date, type, version, creator and
 * creation time. Reading reverses this: the hash over the compressed content is recomputed and
 * compared before decompressing and deserializing. SaveToFile and OpenFromFile move whole packages
 * to and from disk via SerializationController, and saving first creates the target directory.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.Linq;
    using QUAVOVEX.Mepo.DesktopManager.Model;
    using System.IO;
    using System.IO.Compression;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Serialization;
    using QUAVOVEX.Db.Mepo;
    using QUAVOVEX.Mepo.DesktopManager.BLL;

    public class DataPackageController
    {
        /// <summary>
        /// Loads the work day by ID with a context that is disposed when this method returns. The
        /// CreateWorkDay call inside the try discards its result, and the entity overload below
        /// does its own mapping.
        /// </summary>
        public static DataPackage GetDataPackage(long exchangeOfficeWorkDayID)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.ID == exchangeOfficeWorkDayID);

            try
            {
                MappingController.CreateWorkDay(exchangeOfficeWorkDay);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return GetDataPackage(exchangeOfficeWorkDay);
        }

        public static DataPackage GetDataPackage(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            WorkDay workDay;
            try
            {
                 workDay = MappingController.CreateWorkDay(exchangeOfficeWorkDay);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            string content;
            try
            {
                content = new SerializationController().SerializeToXml<WorkDay>(workDay);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            string contentCompressed;
            try
            {
                contentCompressed = ZipController.CompressString(content);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            // The hash is taken over the compressed string, not the XML.
            // ReadWorkDayFromDataPackage therefore hashes Content before decompressing so that the
            // two values can match.
            string hash = GetHashValue(contentCompressed);

            DataPackage dataPackage = new DataPackage();
            dataPackage.Head.ExchangeOfficeCode = workDay.ExchangeOfficeCode;
            dataPackage.Head.Date = workDay.Date;
            // Type and Version are fixed literals for every package built by this method.
            dataPackage.Head.Type = "ExchangeOfficeWorkDay";
            dataPackage.Head.Version = "1.0";
            // AppSpace.ExchangeOfficeEmployee must be set before this method is called, because
            // its ID is read here. The creation time comes from
            // TimeController.GetCurrentTimeInRequiredTimeZone.
            dataPackage.Head.ClientCreateUserID = AppSpace.ExchangeOfficeEmployee.ID;
            dataPackage.Head.ClientCreateDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            dataPackage.Head.Hash = hash;
            dataPackage.Content = contentCompressed;

            return dataPackage;
        }

        /// <summary>
        /// Returns true only when both steps finish. A failure in either step is rethrown rather
        /// than reported as false.
        /// </summary>
        public static bool SaveToFile(string fileName, DataPackage dataPackage)
        {
            try
            {
                PrepareSave(fileName);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            try
            {
                new SerializationController().SerializeToFile<DataPackage>(dataPackage, fileName);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return true;
        }

        public static DataPackage OpenFromFile(string fileName)
        {
            try
            {
                return new SerializationController().DeserializeFromFile<DataPackage>(fileName);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public static WorkDay ReadWorkDayFromDataPackage(DataPackage dataPackage)
        {
            string packageContent = dataPackage.Content;
            // Any change to Content or to Head.Hash after packing makes the values differ. A
            // mismatch throws an exception with a fixed message before decompression is tried.
            string calculatedHash = GetHashValue(packageContent);

            if (dataPackage.Head.Hash != calculatedHash)
            {
                throw new Exception("Садржај пакета са подацима је корумпиран.");
            }

            string decompressedContent;
            try
            {
                decompressedContent = ZipController.DecompressString(packageContent);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            try
            {
                return new SerializationController().DeserializeFromXml<WorkDay>(decompressedContent);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public static string GetHashValue(string inputString)
        {
            // UTF-32 encodes each character as four bytes, so hashing the same text with another
            // encoding would give a different value. Both packing and checking call this method,
            // which keeps them consistent. The result is the 20-byte SHA-1 digest as a
            // 28-character Base64 string.
            byte[] inputBytes = Encoding.UTF32.GetBytes(inputString);
            SHA1 sha1 = SHA1.Create();
            byte[] hashBytes = sha1.ComputeHash(inputBytes);
            return Convert.ToBase64String(hashBytes);
        }

        /// <summary>
        /// Creates the directory of fileName, including any missing parent directories, and leaves
        /// an existing one as it is. A relative or bare file name resolves against the current
        /// working directory.
        /// </summary>
        protected static void PrepareSave(string fileName)
        {
            //make sure that directory exists
            FileInfo fileInfo = new FileInfo(fileName);

            if(!fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();

            }
        }
    }

}
