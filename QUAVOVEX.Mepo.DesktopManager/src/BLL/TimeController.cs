/*
 * Supplies the current time and date in the fixed Central Europe Standard Time zone, and checks
 * whether the machine already uses that zone. Each method resolves the zone by id on every call
 * and converts from UTC, so the results do not depend on the machine's zone setting.
 */
using System;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class TimeController
    {
        public static string GetCurrentTimeInRequiredTimeZoneFormatedString()
        {
            // Formats the converted time as two-digit day, two-digit month and four-digit year
            // with dots, then 24-hour hours, minutes and seconds.
            return GetCurrentTimeInRequiredTimeZone().ToString("dd.MM.yyyy HH:mm:ss");
        }

        public static DateTime GetCurrentDateInRequiredTimeZone()
        {
            #region serbian timezone
            // This is a Windows time zone identifier; FindSystemTimeZoneById throws
            // TimeZoneNotFoundException if the system does not know it.
            String timeZone = "Central Europe Standard Time";
            #endregion serbian timezone

            // The current instant, not local midnight, is moved to the office zone, so the date
            // is the office's even when the machine's zone is on another calendar day.
            DateTime systemTime = DateTime.Now.ToUniversalTime();
            TimeZoneInfo currentTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            systemTime = TimeZoneInfo.ConvertTimeFromUtc(systemTime, currentTimeZoneInfo);

            // Drops the time of day. The result's Kind is Unspecified, so it carries no zone
            // information.
            return new DateTime(systemTime.Year, systemTime.Month, systemTime.Day);
        }

        public static DateTime GetCurrentTimeInRequiredTimeZone()
        {
            #region serbian timezone
            String timeZone = "Central Europe Standard Time";
            #endregion serbian timezone

            DateTime systemTime = DateTime.Now.ToUniversalTime();
            TimeZoneInfo currentTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            // The converted value has Kind Unspecified because the target zone is neither UTC nor
            // necessarily local, so it is not marked as local or UTC time.
            systemTime = TimeZoneInfo.ConvertTimeFromUtc(systemTime, currentTimeZoneInfo);

            return systemTime;
        }

        public static Boolean IsSystemSetToRequiredTimeZone()
        {
            #region serbian timezone
            String timeZone = "Central Europe Standard Time";
            #endregion serbian timezone

            // Compares zone ids only, so a machine set to a different zone with the same offset
            // still returns false.
            if (TimeZoneInfo.FindSystemTimeZoneById(timeZone).Id == TimeZoneInfo.Local.Id)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
