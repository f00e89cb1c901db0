namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary", ConfigurationName = "ExchangeOfficeSoftwareLicenceInfoService.IExchangeOfficeSoftwareLicenceInfoService")]
	public interface IExchangeOfficeSoftwareLicenceInfoService {
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetServiceInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetServiceInfoResponse")]
		ServiceInfo GetServiceInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetServiceInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetServiceInfoResponse")]
		System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetExchangeOfficeSoftwareLicence", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetExchangeOfficeSoftwareLicenceResponse")]
		MepoSoftwareLicenceDef GetExchangeOfficeSoftwareLicence(ExchangeOfficeSoftwareLicenceInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetExchangeOfficeSoftwareLicence", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetExchangeOfficeSoftwareLicenceResponse")]
		System.Threading.Tasks.Task<MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicenceAsync(ExchangeOfficeSoftwareLicenceInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetLastExchangeOfficeCashDeskState", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetLastExchangeOfficeCashDeskStateResponse")]
		string GetLastExchangeOfficeCashDeskState(long exchangeOffice);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetLastExchangeOfficeCashDeskState", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IExchangeOfficeSoftwareLicenceInfoSe" +
			"rvice/GetLastExchangeOfficeCashDeskStateResponse")]
		System.Threading.Tasks.Task<string> GetLastExchangeOfficeCashDeskStateAsync(long exchangeOffice);
	}
}
