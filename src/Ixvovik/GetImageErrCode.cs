namespace Ixvovik
{
    // The outcome ImageCacheManager reports for an image. ImageCacheManager writes `success`; the widgets that wait
    // for the image test `Success`: the same outcome, so both names have the one value.
    public enum GetImageErrCode
    {
        success,
        fail,
        Success = success,
    }
}
