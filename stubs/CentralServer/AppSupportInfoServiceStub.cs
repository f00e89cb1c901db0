// Stand-in for the central server's support service: the supported versions of the program and
// the messages to the offices, from Data/Support.json.
using System;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService;

namespace QUAVOVEX.Mepo.CentralServer
{
    public class AppSupportInfoServiceStub : IAppSupportInfoService
    {
        private readonly CentralServerData data;

        public AppSupportInfoServiceStub(CentralServerData data)
        {
            this.data = data;
        }

        public ServiceInfo GetServiceInfo()
        {
            return new ServiceInfo();
        }

        public Task<ServiceInfo> GetServiceInfoAsync()
        {
            return Task.FromResult(this.GetServiceInfo());
        }

        /// <summary>
        /// The sender's version, when still supported, followed by the newer versions.
        /// </summary>
        public UpdateInfo[] GetUpdateInfo(UpdateInfoInputParam inputParam)
        {
            return this.data.Read<SupportFile>("Support.json").Versions
                .Where(x => x.AppCode == inputParam.AppCode && x.AppType == inputParam.AppType && string.CompareOrdinal(x.Version, inputParam.AppVersion) >= 0)
                .OrderBy(x => x.Version, StringComparer.Ordinal)
                .Select(x => new UpdateInfo { Version = x.Version, Url = x.Url, EndDate = x.EndDate })
                .ToArray();
        }

        public Task<UpdateInfo[]> GetUpdateInfoAsync(UpdateInfoInputParam inputParam)
        {
            return Task.FromResult(this.GetUpdateInfo(inputParam));
        }

        /// <summary>
        /// The messages to the program published after the sender's last check.
        /// </summary>
        public MessageInfo[] GetMessageInfo(MessageInfoInputParam inputParam)
        {
            return this.data.Read<SupportFile>("Support.json").Messages
                .Where(x => x.AppCode == inputParam.AppCode && x.Date > inputParam.LastCheckDate)
                .Select(x => new MessageInfo())
                .ToArray();
        }

        public Task<MessageInfo[]> GetMessageInfoAsync(MessageInfoInputParam inputParam)
        {
            return Task.FromResult(this.GetMessageInfo(inputParam));
        }

        /// <summary>
        /// The program never calls it.
        /// </summary>
        public UpdateDbInfo[] GetUpdateDbInfo(UpdateDbInfoInputParam inputParam)
        {
            throw new NotSupportedException();
        }

        public Task<UpdateDbInfo[]> GetUpdateDbInfoAsync(UpdateDbInfoInputParam inputParam)
        {
            return Task.FromResult(this.GetUpdateDbInfo(inputParam));
        }
    }
}
