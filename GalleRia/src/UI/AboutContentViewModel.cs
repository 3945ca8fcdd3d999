using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GalleRia.Core;

namespace GalleRia.UI
{
    /// <summary>
    /// The HTML of one About topic.
    /// </summary>
    public class AboutContentViewModel
    {
        protected FeatureName _topic;

        public virtual async Task<string> LoadHtml()
        {
            return "";
        }

        /// <summary>
        /// Reads a resource embedded in the app's assembly; a missing one gives an empty page.
        /// </summary>
        protected string LoadHtmlLocal(string resourceName)
        {
            using (Stream stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return "";
                using (StreamReader reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Downloads the page; offline or on failure the page is empty.
        /// </summary>
        protected async Task<string> LoadHtmlRemote(string url)
        {
            try
            {
                byte[] page = await Global.GetClient(true).Download(url);
                return Encoding.UTF8.GetString(page);
            }
            catch (Exception ex)
            {
                Global.Logger.Error(string.Format("LoadHtmlRemote {0}: {1}", url, ex.Message));
                return "";
            }
        }
    }
}
