using System.Collections.Generic;

namespace ValviRa.Model.Server_Requests
{
    /// <summary>
    /// Reply of every call that starts or changes a session: the account, its token and the
    /// weddings it belongs to. Error holds the text to show when Success is false.
    /// </summary>
    public class LoginResult : BaseServerResult
    {
        public string Error { get; set; }
        public string authToken { get; set; }
        public string userId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string avatarUrl { get; set; }
        public bool isEmailVerified { get; set; }
        public List<WeddingInfo> weddingInfos { get; set; }
    }
}
