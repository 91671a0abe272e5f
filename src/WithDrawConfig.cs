/*
 * Wraps a parsed withdrawal configuration: an account string plus a list of amount tiers, each
 * exposed as a nested Item that reads its id, balance text, bean count, type and remaining count
 * from its own JSON node when accessed.
 */
using LitJson;

public class WithDrawConfig 
{
    private JsonData data;

    public WithDrawConfig(JsonData _data)
    {
        data = _data;
    }

    public string fjAccount
    {
        get { return (string)data["fjAccount"]; }
    }

    public Item[] withdrawConfigs
    {
        get
        {
            // Builds a fresh array on every access, one Item per element of the withdrawConfigs
            // JSON array; an empty JSON array yields a zero-length result.
            int count = data["withdrawConfigs"].Count;
            Item[] _withdrawConfigs = new Item[count];

            for (int i = 0; i < count; i++)
            {
                Item item = new Item(data["withdrawConfigs"][i]);

                _withdrawConfigs[i] = item;
            }
            return _withdrawConfigs;
        }
    }
    public class Item
    {
        private JsonData data;
        public Item(JsonData _data)
        {
            data = _data;
        }

        public int id
        {
            get { return (int)data["id"]; }
        }
        public string balance
        {
            get { return (string)data["balance"]; }
        }
        public int fjBeans
        {
            get { return (int)data["fjBeans"]; }
        }
        public int type
        {
            get { return (int)data["type"]; }
        }
        /**
         * 该档次剩余提现次数
         */
        public int residue
        {
            get { return (int)data["residue"]; }
        }
    }
}
