/*
 * Provides Android implementations of the file, gzip and socket factories, and
 * InterfaceInitor.InitInterface installs them into shared static hooks. SkyFileUtils opens either
 * app assets, through a static AssetManager, or plain paths. It also saves and loads whole byte
 * arrays under the app's files folder on external storage. ZipStreamFactory wraps a stream for
 * gzip decompression, and SocketFactory creates the transport that the socket hub uses.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.OS;
using Base.Service.Socket;
using Base.Services.Socket;

namespace ZalmeLin.Common
{
    class SkyFileUtils : IFileUtil
    {
         /// <summary>
         /// Must be assigned before assets are loaded; if it is null, the open throws inside the
         /// try and LoadFile returns null.
         /// </summary>
         public static AssetManager am;
         public string GetFileName(string FileName)
         {
             return FileName;
         }

         /// <summary>
         /// The method contains no await, so the returned task is already complete.
         /// </summary>
         public async Task<Stream> LoadFile(string fileName,bool bAssets=true)
            {
                Stream ret;
                if (bAssets)
                {
                    try
                    {
                        // Any asset open failure yields null instead of an exception.
                        return am.Open(fileName);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                else
                {
                    // A plain path is used as given, not resolved through GetAbsolutePath, and
                    // open errors fault the returned task.
                    ret = new StreamReader(fileName).BaseStream;
                }
                return ret;
            }

         public string GetAbsolutePath(string path)
         {
             // Maps "a/b.dat" to <external storage>/Android/data/<package>/files/a/b.dat; an
             // absolute path makes Path.Combine return that path unchanged.
             return Path.Combine(Path.Combine(
                 global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
                 "Android/data/" + global::Android.App.Application.Context.PackageName + "/files"), path);
         }

        public void EnsurePathExists(string path)
        {
            var directoryName = Path.GetDirectoryName(path);
            // GetDirectoryName gives null for a root path, and CreateDirectory does nothing when
            // the folder already exists.
            if (directoryName != null) Directory.CreateDirectory(directoryName);
        }

        public bool FileExists(string path)
        {
            return File.Exists(GetAbsolutePath(path));
        }

        public bool SaveToFile(string FileName, byte[] dat)
        {
            try
            {
                var st = GetAbsolutePath(FileName);
                EnsurePathExists(st);
                // FileMode.Create truncates an existing file; any exception on the way yields
                // false.
                FileStream f = new FileStream(st, FileMode.Create, FileAccess.Write);
                f.Write(dat, 0, dat.Length);
                f.Close();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
         public byte[] LoadFromFile(string FileName)
        {
            try
            {

                var st = GetAbsolutePath(FileName);
                FileStream f = new FileStream(st, FileMode.Open, FileAccess.Read);
                // An empty file returns null, the same result as a missing or unreadable one.
                if (f.Length == 0)
                {
                    return null;
                }
                var ret = new byte[f.Length];
                f.Read(ret, 0, ret.Length);
                f.Close();
                return ret;
            }
            catch (Exception)
            {
            }
            return null;
        }

    }


    class ZipStreamFactory:IGZipStream
    {
        public object GetZipStream(object stream)
        {
            // The argument must be a Stream, or the cast throws InvalidCastException.
            return new GZipStream((Stream)stream, CompressionMode.Decompress);
        }
    }
     class  SocketFactory:ITransPortFactory
     {
         public ITransportResource Create()
         {
             return new ZalmeLin.iOS.Socket.TransportResource();
         }
     }
    class InterfaceInitor
    {
         /// <summary>
         /// The file utility is installed before the base initialization runs; the gzip and socket
         /// factories are installed after it.
         /// </summary>
         public static  void InitInterface()
         {
             FileUtils.file = new SkyFileUtils();
             
             InterfaceInitorBase.InitInterface();
             FileUtils.gzipStream=new ZipStreamFactory();
             SocketHub._socketFactory = new SocketFactory();
         }
    }
}
