/*
 * Tells whether a URL is served, using a HEAD request so that only headers come back.
 */
using System.Net;

namespace garvizo
{
    public class DownLoadUtil
    {
        //服务器上是否有该文件(200)
        public static bool HttpFileExist(string url)
        {
            WebRequest wReq = WebRequest.Create(url);
            wReq.Method = "HEAD";
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)wReq.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                // GetResponse throws WebException on 404 and other error statuses, and also when
                // it cannot connect, so each of these reads as false.
                return false;
            }
        }
    }
}
