using System;

namespace MergeAirCraft
{
    /// <summary>
    /// Saved content of one board slot. hbJsonData is the red-envelope config of an Hb slot.
    /// </summary>
    [Serializable]
    public class Content
    {
        public int level;
        public ContentType type;
        public string hbJsonData;
    }
}
