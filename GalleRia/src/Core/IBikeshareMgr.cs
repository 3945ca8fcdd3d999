/*
 * Declares bike-share lookups, either all BikeShare entries or search summary results for one
 * city.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.Core
{
	public interface IBikeshareMgr
	{
		Task<List<BikeShare>> GetBikeshares();
		Task<List<Search.SummaryResult>> GetBikeshares(string city);
	}
}
