using System;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    /// <summary>
    /// This machine and this program, as sent to the central server in the data exchange.
    /// </summary>
    public class ClientInfoController
    {
        public static ClientInfo GetClientInfo()
        {
            ClientInfo clientInfo = new ClientInfo();
            clientInfo.MachineName = Environment.MachineName;
            clientInfo.OSVersion = Environment.OSVersion.VersionString;
            clientInfo.AppCode = AppSpace.AppCode;
            clientInfo.AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType);
            clientInfo.AppVersion = AppSpace.AppVersion;
            return clientInfo;
        }
    }
}
