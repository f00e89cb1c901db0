namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary", ConfigurationName = "ExchangeOfficeInfoService.IExchangeOfficeInfoService")]
	public interface IExchangeOfficeInfoService {
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetServic" +
			"eInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetServic" +
			"eInfoResponse")]
		ServiceInfo GetServiceInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetServic" +
			"eInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetServic" +
			"eInfoResponse")]
		System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"tDateTime", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"tDateTimeResponse")]
		System.DateTime GetCurrentDateTime();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"tDateTime", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"tDateTimeResponse")]
		System.Threading.Tasks.Task<System.DateTime> GetCurrentDateTimeAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetWorkDa" +
			"yStoringMinDate", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetWorkDa" +
			"yStoringMinDateResponse")]
		System.Nullable<System.DateTime> GetWorkDayStoringMinDate();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetWorkDa" +
			"yStoringMinDate", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetWorkDa" +
			"yStoringMinDateResponse")]
		System.Threading.Tasks.Task<System.Nullable<System.DateTime>> GetWorkDayStoringMinDateAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/SendClient" +
			"Info", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/SendClient" +
			"InfoResponse")]
		void SendClientInfo(long exchangeOfficeCode, ClientInfo clientInfo);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/SendClient" +
			"Info", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/SendClient" +
			"InfoResponse")]
		System.Threading.Tasks.Task SendClientInfoAsync(long exchangeOfficeCode, ClientInfo clientInfo);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geOfficeService", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geOfficeServiceResponse")]
		ExchangeOfficeService[] GetExchangeOfficeService();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geOfficeService", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geOfficeServiceResponse")]
		System.Threading.Tasks.Task<ExchangeOfficeService[]> GetExchangeOfficeServiceAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"cy", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"cyResponse")]
		Currency[] GetCurrency();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"cy", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetCurren" +
			"cyResponse")]
		System.Threading.Tasks.Task<Currency[]> GetCurrencyAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geRateList", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geRateListResponse")]
		ExchangeRateList GetExchangeRateList(ExchangeRateListInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geRateList", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetExchan" +
			"geRateListResponse")]
		System.Threading.Tasks.Task<ExchangeRateList> GetExchangeRateListAsync(ExchangeRateListInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppBus" +
			"inessSetting", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppBus" +
			"inessSettingResponse")]
		AppBusinessSetting GetAppBusinessSetting(long exchangeOfficeCode);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppBus" +
			"inessSetting", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppBus" +
			"inessSettingResponse")]
		System.Threading.Tasks.Task<AppBusinessSetting> GetAppBusinessSettingAsync(long exchangeOfficeCode);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppTech" +
			"Setting", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppTech" +
			"SettingResponse")]
		AppTechSetting GetAppTechSetting(long exchangeOfficeCode);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppTech" +
			"Setting", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeInfoService/GetAppTech" +
			"SettingResponse")]
		System.Threading.Tasks.Task<AppTechSetting> GetAppTechSettingAsync(long exchangeOfficeCode);
	}
}
