/*
 * Pairs a file path with the time it was last updated.
 */
using System;

namespace GalleRia.Core
{
    public class FileAttributes
    {
        public DateTime dateUpdated;
        public string path;
    }
}
