/// <summary>The kind of a product bought through IAPScript.</summary>
public enum SkuType
{
    Managed
}
