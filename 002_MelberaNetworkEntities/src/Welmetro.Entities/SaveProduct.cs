/*
 * Input for creating a product, with the same catalog, point, package and multipack fields as the
 * edit type but no product id or old image name. Its four audit fields are JsonIgnore, so
 * System.Text.Json neither reads them from the request nor writes them out.
 */
using System;
using System.Text.Json.Serialization;

namespace Welmetro.Entities
{
    public class SaveProduct
    {
        public bool Active { get; set; }
        public bool WholesaleVisualisable { get; set; }
        public string ProductName { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public double Price { get; set; }
        public string Category { get; set; }
        public double ActivationPoints { get; set; }
        public double NetworkPoints { get; set; }
        public double Discount { get; set; }
        public bool IsOriginalProduct { get; set; }
        public int IdOriginalProduct { get; set; }
        public int Multipack { get; set; }
        public bool PromotionPrice { get; set; }
        public bool PromotionPoints { get; set; }
        public double PointsWholesale { get; set; }
        public string CodeGalletix { get; set; }

        /// <summary>
        /// Defaults to an empty string when the JSON carries no value; productPackages has no
        /// default and stays null in that case.
        /// </summary>
        public string productPackageJson { get; set; } = "";
        public List<ProductPackageBySaveProduct> productPackages { get; set; }

        [JsonIgnore]
        public DateTime CreationTime { get; set; }
        [JsonIgnore]
        public DateTime LastModifierTime { get; set; }
        [JsonIgnore]
        public int CreationUser { get; set; }
        [JsonIgnore]
        public int LastModifierUser { get; set; }
    }
}
