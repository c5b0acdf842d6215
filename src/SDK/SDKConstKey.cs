namespace SDK
{
    /// <summary>Store skus of the SDK test page.</summary>
    public static class SDKConstKey
    {
        public const string GOOGLE_SKU_NORMAL = "test.item.normal";
        public const string GOOGLE_SKU_NORMAL_SUBSCRIPTION = "test.subscription.normal";
    }

    /// <summary>Language codes for push notifications.</summary>
    public static class Lan
    {
        public const string lan_en = "en";
    }
}
