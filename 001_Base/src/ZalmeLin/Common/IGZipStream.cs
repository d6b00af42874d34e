namespace ZalmeLin.Common
{
    /// <summary>
    /// Platform factory that wraps a compressed stream in a decompressing one.
    /// </summary>
    public interface IGZipStream
    {
        object GetZipStream(object stream);
    }
}
