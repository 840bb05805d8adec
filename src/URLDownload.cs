using System;
using System.IO;
using System.Net;

namespace MivoNia
{
    /// <summary>
    /// HTTP downloads of the resource lists and of the files they name. ShareParameter.URLBaseAddress
    /// (config.xml, default URL_BASE_ADDR) is where the resource lists are fetched from.
    /// </summary>
    public class URLDownload
    {
        public delegate void ShowProgressPersentDelegate(int maxNo, int currentNo);
        public delegate void ShowProgressInformationDelegate(string info);

        private ShowProgressPersentDelegate m_ShowProgressPersentEvent = null;
        private ShowProgressInformationDelegate m_ShowProgressInformationEvent = null;

        public void SetShowProgressPersentEvent(ShowProgressPersentDelegate showProgressPersent)
        {
            m_ShowProgressPersentEvent = showProgressPersent;
        }

        public void SetShowProgressInformationEvent(ShowProgressInformationDelegate showProgressInformation)
        {
            m_ShowProgressInformationEvent = showProgressInformation;
        }

        /// <summary>
        /// Fetches remoteFileName from the base address into localPath, replacing what is there.
        /// </summary>
        public bool Download_ResourceFile(string remoteFileName, string localPath, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localPath.Replace('\\', Path.DirectorySeparatorChar)));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(ShareParameter.URLBaseAddress + remoteFileName, localPath);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                if (File.Exists(localPath))
                    File.Delete(localPath);
                return false;
            }
        }

        /// <summary>
        /// Downloads url into saveFolder under the url's file name. A partial file left by an
        /// earlier attempt is continued from its end. fileSize is the expected length (0 when not
        /// known); a file that ends up another length is a failure.
        /// </summary>
        public bool Download_ResumeBreakPoint(string url, string saveFolder, int fileSize, out string downloadedFile)
        {
            downloadedFile = saveFolder + url.Substring(url.LastIndexOf('/') + 1);
            try
            {
                Directory.CreateDirectory(saveFolder.Replace('\\', Path.DirectorySeparatorChar));
                long doneSize = File.Exists(downloadedFile) ? new System.IO.FileInfo(downloadedFile).Length : 0;
                if (fileSize > 0 && doneSize >= fileSize)
                    return doneSize == fileSize;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (doneSize > 0)
                    request.AddRange(doneSize);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                {
                    // A server that ignores the range sends the whole file again.
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                        doneSize = 0;
                    using (FileStream output = new FileStream(downloadedFile, doneSize > 0 ? FileMode.Append : FileMode.Create))
                    {
                        int totalSize = fileSize > 0 ? fileSize : (int)(doneSize + response.ContentLength);
                        if (m_ShowProgressInformationEvent != null)
                            m_ShowProgressInformationEvent(url.Substring(url.LastIndexOf('/') + 1));
                        byte[] buffer = new byte[8192];
                        int readSize;
                        while ((readSize = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, readSize);
                            doneSize += readSize;
                            if (m_ShowProgressPersentEvent != null && totalSize > 0)
                                m_ShowProgressPersentEvent(100, (int)(Math.Min(doneSize, totalSize) * 100 / totalSize));
                        }
                    }
                }
                return fileSize <= 0 || doneSize == fileSize;
            }
            catch
            {
                return false;
            }
        }
    }
}
