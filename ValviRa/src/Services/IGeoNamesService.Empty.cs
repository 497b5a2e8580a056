using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public partial interface IGeoNamesService
    {
    }
}
