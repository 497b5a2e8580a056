using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Services {

	/// <summary>
	/// The search takes free-form query pairs, so the keys must match what the server expects.
	/// </summary>
	public partial interface IBusinessService {
    }
}
