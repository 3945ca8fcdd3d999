/*
 * Declares account actions: logging in with an email and password, registering from a full profile
 * and getting a string back, and logging out.
 */
using System.Net.Http;
using System.Threading.Tasks;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;

using Newtonsoft.Json;

namespace GalleRia.Core
{
    public interface IAccountMgr
    {
		Task<bool> LogIn(string email, string password);
		Task<string> Register(vwProfileFull p);
		void LogOut();
    }
}
