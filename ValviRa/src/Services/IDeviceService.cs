using System.Net.Http;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public partial interface IDeviceService
    {
    }
}
