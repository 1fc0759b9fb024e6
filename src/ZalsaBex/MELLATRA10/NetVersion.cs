namespace ZalsaBex.MELLATRA10 {
    public static class NetVersion {
        /// <summary>
        /// Hàm lấy phiên bản từ trên Net
        /// </summary>
        /// <param name="myURL">Đường dẫn lấy phiên bản</param>
        /// <param name="myUserAgent">UserAgent để kết nối</param>
        /// <returns>Trả về phiên bản hiện hành nếu lấy được</returns>
        public static string GetVersion(string myURL, string myUserAgent) {
            string myVersion = "";
            System.Net.WebClient netReader = new System.Net.WebClient();
            if (myUserAgent != "") {
                netReader.Headers.Add("User-Agent", myUserAgent);
            }
            System.IO.Stream myStream;
            try {
                myStream = netReader.OpenRead(myURL);
            }
            catch (System.Exception) {
                return "";
            }
            System.Text.Encoding myDecode = System.Text.Encoding.GetEncoding("utf-8");
            System.IO.StreamReader myReader = new System.IO.StreamReader(myStream, myDecode);
            System.Xml.XmlDocument myDataInfo = new System.Xml.XmlDocument();
            myDataInfo.XmlResolver = null;
            try {
                myDataInfo.Load(myReader);
            }
            catch (System.Exception) {
                return "";
            }
            finally {
                myReader.Close();
                myStream.Close();
                netReader.Dispose();
            }
            System.Xml.XmlElement myRoot = myDataInfo.DocumentElement;
            myVersion = myRoot.GetAttribute("version");
            return myVersion;
        }
        
        /// <summary>
        /// Hàm chuyển đổi phiên bản thành dạng số để so sánh
        /// </summary>
        /// <param name="myVersion">Phiên bản cần chuyển thành số</param>
        /// <returns>Trả về dạng số theo công thức
        /// major * 1000000 + minor * 10000 + build * 100 + revision
        /// Nếu lỗi phiên bản không đúng chuẩn thì trả về -1</returns>
        public static int ConvertNumeric(string myVersion) {
            try {
                string majorRev;
                string minorRev;
                string buildRev;
                string revisionRev;
                string sRemain = myVersion;
                majorRev = sRemain.Substring(0, (sRemain.IndexOf(".")));
                sRemain = sRemain.Substring((sRemain.IndexOf(".") + 1));
                minorRev = sRemain.Substring(0, (sRemain.IndexOf(".")));
                sRemain = sRemain.Substring((sRemain.IndexOf(".") + 1));
                buildRev = sRemain.Substring(0, (sRemain.IndexOf(".")));
                sRemain = sRemain.Substring((sRemain.IndexOf(".") + 1));
                revisionRev = sRemain;
                return (System.Convert.ToInt32(majorRev) * 1000000 + System.Convert.ToInt32(minorRev) * 10000 + System.Convert.ToInt32(buildRev) * 100 + System.Convert.ToInt32(revisionRev));
            }
            catch {
                return -1;
            }
        }
    }
}
