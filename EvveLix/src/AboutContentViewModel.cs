/*
 * Supplies HTML for the about screens. The menu item's name, captured at construction, selects
 * either an embedded local resource or a remote page; any other name yields an empty string.
 */
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.UI;

namespace EvveLix
{
	public class AboutContentViewModel : GalleRia.UI.AboutContentViewModel
	{
		public AboutContentViewModel (MenuListItem item)
		{ 
			_topic = item.Name;
		}

		public override async Task<string> LoadHtml()
		{
			switch (_topic) 
			{
				case FeatureName.Using:
					return LoadHtmlLocal ("EvveLix.Content.usingtheapp.html");
				case FeatureName.AboutExtra1:
					// Remote pages resolve to Global.WebURL followed by apps/ and the file name,
					// so WebURL must end in a slash.
					return await base.LoadHtmlRemote (string.Format ("{0}apps/{1}", Global.WebURL, "st.html"));
				case FeatureName.MapUpdate:
					return await base.LoadHtmlRemote (string.Format ("{0}apps/{1}", Global.WebURL, "mapupdates.html"));
				default:
					return "";
			}
		}
	}
}
