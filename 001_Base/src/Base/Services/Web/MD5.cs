namespace Base.Services.Web
{
    /// <summary>
    /// The MD5 digest of a byte source, on the framework's MD5.
    /// </summary>
    class MD5
    {
        private byte[] _src;

        public void SetSrc(byte[] src)
        {
            _src = src;
        }

        public byte[] MD5Byte()
        {
            return System.Security.Cryptography.MD5.HashData(_src);
        }
    }
}
