/*
 * Data shapes for the productinfo API response: a list of products, each carrying separate Apple
 * and Android store ids, a product id and a label.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValviRa.Services
{
    public class ProductInfo
    {
        public string id { get; set; }

        public string appleId { get; set; }

        public string androidId { get; set; }

        public string productId { get; set; }

        public string label { get; set; }
    }

    public class ProductInfoResponse
    {
        public List<ProductInfo> products { get; set; }
    }
}
