/*
 * Holds a list of string IDs and an Initialized flag, which start empty and false.
 */
using System;
using System.Collections.Generic;
using XLabs.Ioc;
using GalleRia.Service;

namespace GalleRia.Core
{
    public class Purchased
    {
        public List<String> IDs;
        public bool Initialized;

        public Purchased()
        {
            IDs = new List<string>();
            Initialized = false;
        }
    }
}
