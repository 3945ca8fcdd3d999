/*
 * Declares favorite-tour handling: checking, toggling and setting the flag, listing favorite
 * tours, and moving a favorite from one tour ID to another.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;

using XLabs.Ioc;

namespace GalleRia.Core
{
	public interface IFavoriteMgr
	{
		bool IsFavorite(int TourID);
        Task<bool> ToggleFavoriteAsync(int TourID);
		Task<bool> SetFavoriteAsync(int tourID, bool val);
		Task<TourResults> GetTours();
		/// <summary>
		/// Moves the favorite record from the old ID to the new one, for a tour whose ID changes.
		/// </summary>
		void UpdateTourID(int oldTourID, int newTourID);
	}
}
