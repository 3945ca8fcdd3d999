/*
 * Tag data: TagCount pairs a TagValue with a count for GetTagList, and TagCloud holds weighted
 * link text.
 */
namespace GalleRia.Service
{
	public class Tag {
		public int TagKey;
		public string Name;
	}

	public class TagValue {
		public string Name;
		public string Value;
	}

	public class TagCount {

		public TagValue Value;
		public int Count;
	}

    public class TagCloud
    {
        public string link;
        public string text;
        public int weight;
    }
}
