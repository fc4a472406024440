/// <summary>
/// 内购商品：商品ID 和 商品类型（UnityEngine.Purchasing.ProductType 的值）
/// </summary>
public class Products
{
    public string id;
    public int productType;

    public Products(string _id, int _productType)
    {
        id = _id;
        productType = _productType;
    }
}
