// Stand-in for the central server of the exchange offices: the five remote services the program
// calls (licence activation, licence info, office info, data packages, support info), as SOAP
// endpoints over plain http with the program's WSHttpBinding. The licence services always
// refuse; the others work from the data files in Data/ and from what the program sends. The
// installer addresses of Data/Support.json are served from Data/Download, which holds placeholders.
using System;
using System.ServiceModel.Channels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;
using SoapCore;

namespace QUAVOVEX.Mepo.CentralServer
{
    public static class CentralServerProgram
    {
        /// <summary>
        /// Listens on the address given as the first argument, else on the one in appsettings.json.
        /// </summary>
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : null).WaitForShutdown();
        }

        /// <summary>
        /// Builds and starts the server; with a null url it takes the address from its settings.
        /// </summary>
        public static WebApplication Start(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            if (url != null)
            {
                builder.WebHost.UseUrls(url);
            }
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton(new CentralServerData(System.IO.Path.Combine(AppContext.BaseDirectory, "Data")));
            builder.Services.AddSingleton<IAppSoftwareLicenceActivationService, AppSoftwareLicenceActivationServiceStub>();
            builder.Services.AddSingleton<IExchangeOfficeSoftwareLicenceInfoService, ExchangeOfficeSoftwareLicenceInfoServiceStub>();
            builder.Services.AddSingleton<IExchangeOfficeInfoService, ExchangeOfficeInfoServiceStub>();
            builder.Services.AddSingleton<IDataPackageService, DataPackageServiceStub>();
            builder.Services.AddSingleton<IAppSupportInfoService, AppSupportInfoServiceStub>();

            WebApplication app = builder.Build();
            // The program's WSHttpBinding without security: SOAP 1.2 with WS-Addressing over http.
            SoapEncoderOptions encoder = new SoapEncoderOptions { MessageVersion = MessageVersion.Soap12WSAddressing10 };
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "Download")), RequestPath = "/Download" });
            IApplicationBuilder soap = app;
            soap.UseSoapEndpoint<IAppSoftwareLicenceActivationService>("/ServiceAppSoftwareLicenceActivation.svc", encoder, SoapSerializer.DataContractSerializer);
            soap.UseSoapEndpoint<IExchangeOfficeSoftwareLicenceInfoService>("/ServiceExchangeOfficeSoftwareLicenceInfo.svc", encoder, SoapSerializer.DataContractSerializer);
            soap.UseSoapEndpoint<IExchangeOfficeInfoService>("/ServiceExchangeOfficeInfo.svc", encoder, SoapSerializer.DataContractSerializer);
            soap.UseSoapEndpoint<IDataPackageService>("/ServiceDataPackage.svc", encoder, SoapSerializer.DataContractSerializer);
            soap.UseSoapEndpoint<IAppSupportInfoService>("/ServiceAppSupportInfo.svc", encoder, SoapSerializer.DataContractSerializer);
            app.Start();
            return app;
        }
    }
}
