namespace QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary", ConfigurationName = "AppSoftwareLicenceActivationService.IAppSoftwareLicenceActivationService")]
	public interface IAppSoftwareLicenceActivationService {
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/G" +
			"etServiceInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/G" +
			"etServiceInfoResponse")]
		ServiceInfo GetServiceInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/G" +
			"etServiceInfo", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/G" +
			"etServiceInfoResponse")]
		System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/S" +
			"oftwareLicenceActivation", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/S" +
			"oftwareLicenceActivationResponse")]
		MepoSoftwareLicenceDef SoftwareLicenceActivation(SoftwareLicenceActivationInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/S" +
			"oftwareLicenceActivation", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/S" +
			"oftwareLicenceActivationResponse")]
		System.Threading.Tasks.Task<MepoSoftwareLicenceDef> SoftwareLicenceActivationAsync(SoftwareLicenceActivationInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/I" +
			"sValidAppSoftwareLicence", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/I" +
			"sValidAppSoftwareLicenceResponse")]
		SoftwareLicenceValidation IsValidAppSoftwareLicence(SoftwareLicenceValidationInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/I" +
			"sValidAppSoftwareLicence", ReplyAction = "http://QUAVOVEX.CurrencyExchange.ServiceLibrary/IAppSoftwareLicenceActivationService/I" +
			"sValidAppSoftwareLicenceResponse")]
		System.Threading.Tasks.Task<SoftwareLicenceValidation> IsValidAppSoftwareLicenceAsync(SoftwareLicenceValidationInputParam inputParam);
	}
}
