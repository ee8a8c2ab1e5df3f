/*
 * Downloads a URL to a file and can resume a partial download. An existing file's length becomes
 * the start of an HTTP Range request, and the body streams through a 64 KB memory cache that is
 * written to the file at the right offset each time it fills. DownloadFile restarts from zero when
 * the server reports the range cannot be satisfied. ProcessWebRequest checks the response and
 * works out the total size, and ReadStream copies data and reports progress. Stop makes the read
 * loop give up with -1.
 */
using EVTELIX.Extensions;
using System;
using System.IO;
using System.Net;

namespace EVTELIX.Network {
   
    public class WebClient
    {
        private const int BufferSize = 8 * 1024;
        private const int DownloadCacheSize = 64 * 1024; // write file with size in multiple of 64k could improve performance on some devices. 

        private const int DownloadProgressSize = 32 * 1024;
        private const int DefaultConnectionTimeoutInMillis = 30 * 1000;
        private const int DefaultReadWriteTimeoutInMillis= 60 * 1000;
        
        /// <summary>
        /// Volatile so a Stop call from another thread is seen by the read loop. Nothing sets it
        /// back to true, so after Stop every download on this instance ends with -1 after its first
        /// read.
        /// </summary>
        private volatile bool _running = true;
        
        public WebClient()
        {
            ConnectionTimeoutInMillis = DefaultConnectionTimeoutInMillis;
            ReadWriteTimeoutInMillis = DefaultReadWriteTimeoutInMillis;
        }

        public int ConnectionTimeoutInMillis { get; set; }
        public int ReadWriteTimeoutInMillis { get; set; }

        public int RetryCount { get; set; }
        public int RetryWaitInMillis { get; set; }


        /// <summary>
        /// Sentinel thrown by ProcessWebRequest and recognised by reference in DownloadFile's
        /// catch.
        /// </summary>
        private static readonly Exception RangeNotSatisfiable = new Exception("RangeNotSatisfiable");

        public long DownloadFile(string url, string downloadPath, Action<DownloadProgress> progress)
        {
            long downloadedSize = 0;
            var downloadFileInfo = new FileInfo(downloadPath);
            // The existing file's length is taken as the number of bytes already downloaded and
            // becomes the Range start.
            if (downloadFileInfo.Exists)
            {
                downloadedSize = downloadFileInfo.Length;
            }
            while(true) {
                try {
                    Debug.Log("WebClient: Downloading {0} to {1} [{2}]", url, downloadPath, downloadedSize);
                    
                    var request = (HttpWebRequest)HttpWebRequest.Create(url);
                    request.Method = "GET";
                    request.Timeout = ConnectionTimeoutInMillis;
                    request.ReadWriteTimeout = ReadWriteTimeoutInMillis;
                    request.AllowAutoRedirect = true;
                    if (downloadedSize > 0) {
                        request.AddRange((int)downloadedSize);
                    }

                    return ProcessWebRequest(url, request, downloadedSize, downloadPath, progress);
                }
                catch (Exception e) {
                    var webException = e as WebException;
                    var errorResponse = webException != null ? webException.Response as HttpWebResponse : null;
                    bool rangeNotSatisfiable = e == RangeNotSatisfiable ||
                        (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable);
                    if (errorResponse != null) {
                        errorResponse.Close();
                    }
                    if (rangeNotSatisfiable) {
                        downloadedSize = 0;
                        // reset download size and try again
                        continue;
                    }
                    else {
                        throw e;
                    }
                }
            }
        }

        private long ProcessWebRequest(string url, HttpWebRequest request, long downloadedSize, string downloadPath, Action<DownloadProgress> progress) {
            using (var response = (HttpWebResponse) request.GetResponse()) {
                if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    Debug.Log("WebClient: RequestedRangeNotSatisfiable for [{0}]: {1}", downloadedSize, url);
                    throw RangeNotSatisfiable;
                }
                else if (response.StatusCode != HttpStatusCode.OK &&
                    response.StatusCode != HttpStatusCode.PartialContent)
                {
                        throw new WebException("Unexpected status code: " + response.StatusCode);
                }
                // A resumed request answered without Content-Range is taken as the full body, so
                // writing restarts at offset 0.
                if (downloadedSize > 0 && !(response.Headers.AllKeys.Contains("Content-Range")))
                {
                    // Assume the whole range and restart download
                    Debug.Log("WebClient: Content-Range not supported for [{0}]: {1}", downloadedSize, url);
                    downloadedSize = 0;
                }
                // The total is the bytes already on disk plus what this response will send, e.g.
                // 1000 on disk and a Content-Length of 4000 gives 5000. With no Content-Length it
                // stays 0, which suppresses progress reports.
                long totalSize = 0;
                if (response.ContentLength > 0) {
                    totalSize += downloadedSize + response.ContentLength;
                }

                using (var responseStream = response.GetResponseStream()) {
                    return ReadStream(responseStream, downloadedSize, totalSize, downloadPath, progress);
                }
            }
        }

        private long ReadStream(Stream stream, long downloadedSize, long totalSize, string downloadPath, Action<DownloadProgress> progress)
        {
            using (var downloadCache = new MemoryStream(DownloadCacheSize))
            {
                var buffer = new byte[BufferSize];
                int reportSize = 0;
                int cacheSize = 0;
                while (true)
                {
                    // Stop is checked after each read, so a blocked read must finish or time out
                    // before the loop notices. Returning -1 discards up to 64 KB of cached bytes,
                    // but what was already flushed stays in the file for the next resume.
                    int bytesRead = stream.Read(buffer, 0, buffer.Length);
                    if (!_running)
                    {
                        return -1;
                    }
                    // The cache is flushed before it would overflow or at end of stream, so the
                    // current chunk is never lost. With full 8 KB reads, eight reads fill it to
                    // 65536. The ninth triggers a flush of those 65536 bytes and then lands at the
                    // start of the emptied cache.
                    if (bytesRead == 0 || cacheSize + bytesRead > DownloadCacheSize)
                    {
                        WriteCacheToFile(downloadPath, downloadedSize, downloadCache, cacheSize);
                        downloadedSize += cacheSize;
                        if (bytesRead == 0)
                        {
                            ReportDownloadProgress(progress, downloadedSize, totalSize);
                            return downloadedSize;
                        }
                        // Seek rewinds without shrinking the stream; cacheSize, not the stream
                        // length, says how many bytes are valid.
                        downloadCache.Seek(0, SeekOrigin.Begin);
                        cacheSize = 0;
                    }
                    downloadCache.Write(buffer, 0, bytesRead);
                    cacheSize += bytesRead;
                    reportSize += bytesRead;
                    // Progress fires roughly every 32 KB read and counts cached but unwritten
                    // bytes, so it can run ahead of the file.
                    if (reportSize >= DownloadProgressSize)
                    {
                        ReportDownloadProgress(progress, downloadedSize + cacheSize, totalSize);
                        reportSize = 0;
                    }
                }
            }           
        }

        /// <summary>
        /// Reopens the file on each flush and overwrites from skipSize. OpenOrCreate does not
        /// truncate, so bytes past the written region are left as they were.
        /// </summary>
        private static void WriteCacheToFile(string downloadPath, long skipSize, MemoryStream downloadCache, int cachedSize)
        {
            using (FileStream downloadFile = File.Open(downloadPath, FileMode.OpenOrCreate))
            {
                byte[] cachedBuffer = new byte[cachedSize];
                downloadCache.Seek(0, SeekOrigin.Begin);
                downloadCache.Read(cachedBuffer, 0, cachedSize);

                downloadFile.Seek(skipSize, SeekOrigin.Begin);
                downloadFile.Write(cachedBuffer, 0, cachedSize);
            }
        }

        private static void ReportDownloadProgress(Action<DownloadProgress> progress, long downloadedSize, long totalSize)
        {
            if (progress != null && totalSize > 0)
            {
                progress(new DownloadProgress() { DownloadedSize = downloadedSize, TotalSize = totalSize });
            }
        }

        public void Stop()
        {
            _running = false;
        }

        public class DownloadProgress
        {
            public long DownloadedSize { get; set; }
            public long TotalSize { get; set; }
        }
    }
}
