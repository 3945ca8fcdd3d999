/*
 * Computes a set of strings for a tour from the area within a given number of meters of its track.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin.Forms;

namespace GalleRia.Core
{
    public interface IOfflineTourCalc
    {
        /// <summary>
        /// A HashSet holds each entry at most once, even when nearby track points produce the same
        /// string.
        /// </summary>
        HashSet<string> GetList(Tour t, int metersFromTrack);
    }
}
