/*
 * Search contract: asynchronous query search, detail lookup by reference, the client in use, and a
 * category from a string list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalleRia.Core
{
    public interface ISearchMgr
    {
        Task<Search.Results> SearchAsync(Search.Query q);
        Task<Search.DetailResult> GetDetailAsync(string reference);
        IClientAsync GetClient();
        Search.Category GetCategory(List<string> gCat);
    }
}
