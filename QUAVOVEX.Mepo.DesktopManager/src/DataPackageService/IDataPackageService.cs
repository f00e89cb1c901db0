namespace QUAVOVEX.Mepo.DesktopManager.DataPackageService {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataPackageService.IDataPackageService")]
	public interface IDataPackageService {
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/GetServiceInfo", ReplyAction="http://tempuri.org/IDataPackageService/GetServiceInfoResponse")]
		ServiceInfo GetServiceInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/GetServiceInfo", ReplyAction="http://tempuri.org/IDataPackageService/GetServiceInfoResponse")]
		System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/SendDataPackage", ReplyAction="http://tempuri.org/IDataPackageService/SendDataPackageResponse")]
		int SendDataPackage(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/SendDataPackage", ReplyAction="http://tempuri.org/IDataPackageService/SendDataPackageResponse")]
		System.Threading.Tasks.Task<int> SendDataPackageAsync(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/ValidateDataPackage", ReplyAction="http://tempuri.org/IDataPackageService/ValidateDataPackageResponse")]
		ValidateDataPackageInfo ValidateDataPackage(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataPackageService/ValidateDataPackage", ReplyAction="http://tempuri.org/IDataPackageService/ValidateDataPackageResponse")]
		System.Threading.Tasks.Task<ValidateDataPackageInfo> ValidateDataPackageAsync(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage);
	}
}
