using System;
using System.Collections.Generic;
using GalleRia.Core;

namespace GalleRia.UI
{
    /// <summary>
    /// The screens whose view model an app may replace with its own.
    /// </summary>
    public enum OverrideName {
        TourList, AboutMenu, TourMenu, GeoMap, Search, MapLegend
    }

    /// <summary>
    /// Holds the app's view-model types by override name, and the tour manager type Global.Init
    /// makes.
    /// </summary>
    public class OverrideFactory
    {
        Dictionary<OverrideName, Type> _types = new Dictionary<OverrideName, Type>();
        Type _tourMgr = typeof(TourMgr);

        /// <summary>
        /// A second type for the same name replaces the first.
        /// </summary>
        public void Add(OverrideName name, Type type)
        {
            _types[name] = type;
        }

        /// <summary>
        /// Makes a screen's view model: the app's type for the name, else the library's own T; the
        /// arguments go to the type's constructor.
        /// </summary>
        public T Create<T>(OverrideName name, params object[] args)
        {
            Type type;
            return (T)Activator.CreateInstance(_types.TryGetValue(name, out type) ? type : typeof(T), args);
        }

        public void SetTourMgr(Type type)
        {
            _tourMgr = type;
        }

        /// <summary>
        /// The type must have a constructor taking the client and the cache.
        /// </summary>
        public ITourMgr CreateTourMgr(IClientAsync client, ICacheManager cache)
        {
            return (ITourMgr)Activator.CreateInstance(_tourMgr, client, cache);
        }
    }
}
