using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The footer of policy links an app shows under its About pages.
    /// </summary>
    public interface IPolicyLinks
    {
        View Get(string msg);
    }

    public class PolicyLinks : IPolicyLinks
    {
        public virtual View Get(string msg)
        {
            return null;
        }
    }
}
