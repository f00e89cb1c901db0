using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Linq;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    /// <summary>
    /// The service clients' endpoints, read from the client endpoints (system.serviceModel/client)
    /// of the program's configuration file: the file the application domain's APP_CONFIG_FILE
    /// names, as for the .NET configuration system, or else the program's assembly file with
    /// ".config" (App.config, shipped as QUAVOVEX.Mepo.DesktopManager.dll.config).
    /// </summary>
    public class ServiceEndpointController
    {
        public static string GetConfigurationFilePath()
        {
            return AppContext.GetData("APP_CONFIG_FILE") as string ?? Assembly.GetEntryAssembly().Location + ".config";
        }

        public static EndpointAddress GetEndpointAddress(string endpointConfigurationName)
        {
            XElement endpoint = XDocument.Load(GetConfigurationFilePath()).Root
                .Elements("system.serviceModel").Elements("client").Elements("endpoint")
                .SingleOrDefault(x => (string)x.Attribute("name") == endpointConfigurationName);

            if (endpoint == null)
            {
                throw new InvalidOperationException("У конфигурацији апликације не постоји адреса сервиса " + endpointConfigurationName + ".");
            }

            return new EndpointAddress((string)endpoint.Attribute("address"));
        }

        /// <summary>
        /// The services are reached over plain http, without message security, so the user name
        /// and password that ServiceController sets on a client travel with no call.
        /// </summary>
        public static Binding CreateBinding()
        {
            return new WSHttpBinding(SecurityMode.None);
        }
    }
}
