/*
 * Wraps a withdrawal history response: top-level code and msg strings, plus a data property that
 * turns the JSON data array into Item records carrying id, date, amount, status, message and info,
 * all read from JSON when accessed.
 */
using LitJson;

public class withDrawRecord
{
    private JsonData Data;

    public withDrawRecord(JsonData _data)
    {
        Data = _data;
    }

    public string code
    {
        get { return (string)Data["code"]; }
    }
    public string msg
    {
        get { return (string)Data["msg"]; }
    }
    public Item[] data
    {
        get
        {
            // Each access walks the data array and allocates new Item wrappers around the existing
            // JsonData nodes; a zero-length array gives an empty result.
            int count = Data["data"].Count;
            Item[] _datas = new Item[count];
            for(int i =0; i < count; i++)
            {
                Item item = new Item(Data["data"][i]);
                _datas[i] = item;
            }
            return _datas;
        }
    }
    public class Item
    {
        private JsonData Data;

        public Item(JsonData _data)
        {
            Data = _data;
        }

        public int id
        {
            get { return (int)Data["id"]; }
        }
        public string date
        {
            get { return (string)Data["date"]; }
        }
        public string amount
        {
            get { return (string)Data["amount"]; }
        }
        public int status
        {
            get { return (int)Data["status"]; }
        }
        public string msg
        {
            get { return (string)Data["msg"]; }
        }
        public string info
        {
            get { return (string)Data["info"]; }
        }
    }
}
