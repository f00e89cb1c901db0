namespace QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="AppSupportInfoService.IAppSupportInfoService")]
	public interface IAppSupportInfoService {
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetServiceInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetServiceInfoResponse")]
		ServiceInfo GetServiceInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetServiceInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetServiceInfoResponse")]
		System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetUpdateInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetUpdateInfoResponse")]
		UpdateInfo[] GetUpdateInfo(UpdateInfoInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetUpdateInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetUpdateInfoResponse")]
		System.Threading.Tasks.Task<UpdateInfo[]> GetUpdateInfoAsync(UpdateInfoInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetMessageInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetMessageInfoResponse")]
		MessageInfo[] GetMessageInfo(MessageInfoInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetMessageInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetMessageInfoResponse")]
		System.Threading.Tasks.Task<MessageInfo[]> GetMessageInfoAsync(MessageInfoInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetUpdateDbInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetUpdateDbInfoResponse")]
		UpdateDbInfo[] GetUpdateDbInfo(UpdateDbInfoInputParam inputParam);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAppSupportInfoService/GetUpdateDbInfo", ReplyAction="http://tempuri.org/IAppSupportInfoService/GetUpdateDbInfoResponse")]
		System.Threading.Tasks.Task<UpdateDbInfo[]> GetUpdateDbInfoAsync(UpdateDbInfoInputParam inputParam);
	}
}
