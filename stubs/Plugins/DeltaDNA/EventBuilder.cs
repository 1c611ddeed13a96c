// Stand-in for the deltaDNA SDK's EventBuilder and ProductBuilder: they gather an event's parameters (and a
// transaction's products) as the SDK does; DDNA.RecordEvent logs them.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class EventBuilder
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();

        public EventBuilder AddParam(string key, object value)
        {
            m_params[key] = value;
            return this;
        }

        // The parameters as plain JSON shapes (nested builders become objects).
        internal Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            foreach (var p in m_params)
            {
                EventBuilder e = p.Value as EventBuilder;
                ProductBuilder pb = p.Value as ProductBuilder;
                d[p.Key] = e != null ? e.ToDictionary() : pb != null ? pb.ToDictionary() : p.Value;
            }
            return d;
        }
    }

    public class ProductBuilder
    {
        Dictionary<string, object> m_real;
        readonly List<object> m_virtual = new List<object>();
        readonly List<object> m_items = new List<object>();

        public ProductBuilder AddRealCurrency(string currencyType, int currencyAmount)
        {
            m_real = new Dictionary<string, object> { { "realCurrencyType", currencyType }, { "realCurrencyAmount", currencyAmount } };
            return this;
        }

        public ProductBuilder AddVirtualCurrency(string currencyName, string currencyType, int currencyAmount)
        {
            m_virtual.Add(new Dictionary<string, object> { { "virtualCurrency", new Dictionary<string, object> { { "virtualCurrencyName", currencyName }, { "virtualCurrencyType", currencyType }, { "virtualCurrencyAmount", currencyAmount } } } });
            return this;
        }

        public ProductBuilder AddItem(string itemName, string itemType, int itemAmount)
        {
            m_items.Add(new Dictionary<string, object> { { "item", new Dictionary<string, object> { { "itemName", itemName }, { "itemType", itemType }, { "itemAmount", itemAmount } } } });
            return this;
        }

        internal Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (m_real != null) d["realCurrency"] = m_real;
            if (m_virtual.Count > 0) d["virtualCurrencies"] = m_virtual;
            if (m_items.Count > 0) d["items"] = m_items;
            return d;
        }
    }
}
