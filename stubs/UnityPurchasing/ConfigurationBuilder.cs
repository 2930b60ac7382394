// Stands in for Unity IAP's ConfigurationBuilder, IDs, GooglePlay and StandardPurchasingModule (UnityEngine.Purchasing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        private readonly List<IStoreConfiguration> configurations = new List<IStoreConfiguration> { new GooglePlayConfiguration() };

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// Both modules are ignored, whereas Unity builds the configuration from the purchasing
        /// modules it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// storeIDs is ignored, so a product keeps its own id for every store, whereas Unity maps
        /// it to each store's ID; here a repeated id is skipped.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            foreach (ProductDefinition definition in products)
            {
                if (definition.id == id)
                    return this;
            }
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            foreach (IStoreConfiguration configuration in configurations)
            {
                if (configuration is T found)
                    return found;
            }
            throw new System.ArgumentException("No store configuration of type " + typeof(T).Name);
        }

        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            internal string publicKey { get; private set; }

            public void SetPublicKey(string key)
            {
                publicKey = key;
            }
        }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                storeIds[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
                instance = new StandardPurchasingModule();
            return instance;
        }
    }
}
