/*
 * Talks to an instrument over FTP with FtpWebRequest, using one request per operation: listing a
 * folder, downloading, uploading and deleting files, and creating or removing folders. The
 * constructor, Connect and Login only store the host URL and credentials without touching the
 * network, and every later request is built from them, so they must be set first. Listing text is
 * parsed into FtpItem records. Downloads and file deletes retry up to three times, while the other
 * operations report failure as false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;

namespace BeldeBex {
    public class JalvizoFtp {
        /// <summary>
        /// Never assigned in this class, so it stays false and every request closes its control
        /// connection when it finishes.
        /// </summary>
        bool KeepAlive;
        /// <summary>
        /// Shared result buffer: each parse call replaces it with a new list and returns that same
        /// list.
        /// </summary>
        List<FtpItem> elencofiles;
        string Server;
        string User;
        string Password;

        /// <summary>
        /// One parsed listing entry. IsFolder and IsFile both stay false when the size field is
        /// neither a folder marker nor a number, and no parser here ever sets IsSymlink to true.
        /// </summary>
        public class FtpItem {
            public string Name;
            public long Size;
            public DateTime ModifyDate;
            public bool IsFolder;
            public bool IsFile;
            public bool IsSymlink;
        }

        /// <summary>
        /// Records the folder last passed to GetList, and is set even when that listing then fails.
        /// </summary>
        public string ListPath;
        public JalvizoFtp(string IP) {
            Server = "ftp://" + IP;
            User = "";
            Password = "";
        }

        public bool Connect(string server) {
            Server = server;
            return true;
        }

        /// <summary>
        /// No connection is kept between requests, so there is nothing to release here.
        /// </summary>
        public bool Close() {
            return true;
        }

        /// <summary>
        /// Only stores the credentials for later requests. The server checks them on the next
        /// request, not here.
        /// </summary>
        public bool Login(string user, string password) {
            User = user;
            Password = password;
            return true;
        }

        /// <summary>
        /// Parses a listing laid out as date, time, then either a &lt;DIR&gt; marker or a byte
        /// size, then the name. Only entries whose time carries an AM or PM suffix and whose date
        /// builds a valid DateTime are returned, and the . and .. folder entries are dropped.
        /// </summary>
        List<FtpItem> TraduciLineeDIR1(string buffer) {
            elencofiles = new List<FtpItem>(0);
            string[] linee = buffer.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (linee.Length > 0) {
                for (int k = 0; k < linee.Length; k++) {
                    bool accetta = false;
                    string linea = linee[k];
                    List<string> cap = new List<string>(0);
                    int i0 = 0;
                    // Splits on spaces and collapses runs of them. Once three fields are
                    // collected, the rest of the line from the next non-space character becomes
                    // the name, so names containing spaces stay whole; for example, "MM-DD-YY
                    // hh:mmAM  <DIR>  My Data" yields four fields, the last being My Data.
                    for (int k0 = 0; k0 < linea.Length; k0++) {
                        if (linea[k0] == ' ') {
                            if (i0 > 0) {
                                cap.Add(linea.Substring(k0 - i0, i0));
                            }
                            i0 = 0;
                        } else {
                            if (cap.Count >= 3) {
                                cap.Add(linea.Substring(k0));
                                break;
                            }
                            i0++;
                        }
                    }
                    // Lines with fewer than four fields produce no entry.
                    if (cap.Count >= 4) {
                        FtpItem fti = new FtpItem();
                        fti.Size = 0;
                        fti.ModifyDate = new DateTime();
                        fti.IsFile = false;
                        fti.IsFolder = false;
                        fti.IsSymlink = false;
                        fti.Name = cap[3];
                        if (cap[2].Trim().Equals("<dir>", StringComparison.CurrentCultureIgnoreCase)) {
                            fti.IsFolder = true;
                        } else {
                            long s;
                            if (long.TryParse(cap[2], out s)) {
                                fti.Size = s;
                                fti.IsFile = true;
                            }
                        }
                        string[] datetime = new string[] { cap[0], cap[1] };
                        if (datetime.Length == 2) {
                            int dt_year = 1980, dt_month = 1, dt_day = 1, dt_hour = 0, dt_minute = 0, dt_second = 0;
                            string ampm;
                            string[] dt_ymd = datetime[0].Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] dt_hms = datetime[1].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            // A two-part time such as 10:59PM splits into 10 and 59PM. The four
                            // characters of the second part give minutes 59 and suffix PM, and the
                            // hour becomes 22. Only this branch marks the entry as accepted.
                            if (dt_ymd.Length == 3 && dt_hms.Length == 2) {
                                int u;
                                int v;
                                int w;
                                // The first date part goes into dt_day and the second into
                                // dt_month, and the constructor below takes them in swapped
                                // positions. As a result, the first part ends up as the month and
                                // the second as the day, while the two-digit third part is offset
                                // by 2000.
                                if (int.TryParse(dt_ymd[1], out u) && int.TryParse(dt_ymd[0], out v) && int.TryParse(dt_ymd[2], out w)) {
                                    dt_year = 2000 + w;
                                    dt_month = u;
                                    dt_day = v;
                                }
                                if (dt_hms[1].Length == 4) {
                                    ampm = dt_hms[1].Substring(2, 2);
                                    int h;
                                    int m;
                                    if (int.TryParse(dt_hms[0], out h) && int.TryParse(dt_hms[1].Substring(0, 2), out m)) {
                                        // A PM hour below 12 gains 12, so 12PM stays 12 and 3PM
                                        // becomes 15, while 12AM becomes 0.
                                        if (ampm.Equals("PM", StringComparison.CurrentCultureIgnoreCase)) {
                                            if (h < 12) h += 12;
                                        } else if (h == 12) {
                                            h = 0;
                                        }
                                        dt_hour = h;
                                        dt_minute = m;
                                        accetta = true;
                                    }
                                }
                            } else if (dt_ymd.Length == 3 && dt_hms.Length == 3) {
                                int u;
                                int v;
                                int w;
                                if (int.TryParse(dt_ymd[1], out u) && int.TryParse(dt_ymd[0], out v) && int.TryParse(dt_ymd[2], out w)) {
                                    dt_year = w;
                                    dt_month = u;
                                    dt_day = v;
                                }
                                int h;
                                int m;
                                int ss;
                                if (int.TryParse(dt_hms[0], out h) && int.TryParse(dt_hms[1], out m) && int.TryParse(dt_hms[2], out ss)) {
                                    dt_hour = h;
                                    dt_minute = m;
                                    dt_second = ss;
                                }
                            }
                            // The . and .. entries name the folder itself and its parent, so they
                            // are removed and only real children remain.
                            if (accetta && fti.IsFolder) {
                                if (fti.Name == ".." || fti.Name == ".") {
                                    accetta = false;
                                }
                            }
                            if (accetta) {
                                // An out-of-range month, day or time makes the DateTime
                                // constructor throw. That drops only this entry instead of failing
                                // the whole listing.
                                try {
                                    fti.ModifyDate = new DateTime(dt_year, dt_day, dt_month, dt_hour, dt_minute, dt_second, DateTimeKind.Local);
                                } catch (Exception) {
                                    accetta = false;
                                }
                            }
                            if (accetta) elencofiles.Add(fti);
                        }
                    }
                }
            }
            return elencofiles;
        }

        /// <summary>
        /// Parses a tab-separated listing whose first line is a header. Columns are located by the
        /// words filename, type, date and size, found case-insensitively anywhere in a header cell.
        /// Without a filename column the result is an empty list.
        /// </summary>
        List<FtpItem> TraduciLineeDIR2(string buffer) {
            elencofiles = new List<FtpItem>(0);
            string[] linee = buffer.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (linee.Length > 0) {
                string[] intestazione = linee[0].Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                int col_filename = -1;
                int col_type = -1;
                int col_date = -1;
                int col_size = -1;
                // Each word is checked against every cell, so when several cells match the same
                // word the last one is used.
                for (int i = 0; i < intestazione.Length; i++) {
                    if (intestazione[i].IndexOf("filename", StringComparison.CurrentCultureIgnoreCase) >= 0) col_filename = i;
                    if (intestazione[i].IndexOf("type", StringComparison.CurrentCultureIgnoreCase) >= 0) col_type = i;
                    if (intestazione[i].IndexOf("date", StringComparison.CurrentCultureIgnoreCase) >= 0) col_date = i;
                    if (intestazione[i].IndexOf("size", StringComparison.CurrentCultureIgnoreCase) >= 0) col_size = i;
                }
                if (col_filename >= 0) {
                    for (int j = 1; j < linee.Length; j++) {
                        string[] cap = linee[j].Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                        if (col_filename < cap.Length) {
                            FtpItem fti = new FtpItem();
                            fti.Size = 0;
                            fti.ModifyDate = new DateTime();
                            fti.IsFile = false;
                            fti.IsFolder = false;
                            fti.IsSymlink = false;
                            fti.Name = cap[col_filename];
                            if (col_type >= 0 && col_type < cap.Length) {
                                // Only a type value equal to file sets IsFile; this parser never
                                // sets IsFolder.
                                if (cap[col_type].Trim().Equals("file", StringComparison.CurrentCultureIgnoreCase)) {
                                    fti.IsFile = true;
                                } else {
                                    if (cap[col_type].Trim().Equals("file", StringComparison.CurrentCultureIgnoreCase)) fti.IsFile = true;
                                    if (cap[col_type].Trim().Equals("file", StringComparison.CurrentCultureIgnoreCase)) fti.IsFile = true;
                                }
                            }
                            long s;
                            if (col_size >= 0 && col_size < cap.Length && long.TryParse(cap[col_size], out s)) {
                                fti.Size = s;
                            }
                            if (col_date >= 0 && col_date < cap.Length) {
                                // The date cell must split on spaces into exactly a date and a
                                // time; otherwise ModifyDate keeps its default value.
                                string[] date_time = cap[col_date].Trim().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                if (date_time.Length == 2) {
                                    int dt_year = 1980, dt_month = 1, dt_day = 1, dt_hour = 0, dt_minute = 0, dt_second = 0;
                                    string[] dt_ymd = date_time[0].Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                    string[] dt_hms = date_time[1].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (dt_ymd.Length == 3 && dt_hms.Length == 3) {
                                        int u;
                                        int v;
                                        int w;
                                        // Because of the swapped constructor arguments below, the
                                        // first date part becomes the month and the second part
                                        // the day. The third part is used as a full year, and
                                        // unparsable parts keep the defaults set above.
                                        if (int.TryParse(dt_ymd[1], out u) && int.TryParse(dt_ymd[0], out v) && int.TryParse(dt_ymd[2], out w)) {
                                            dt_year = w;
                                            dt_month = u;
                                            dt_day = v;
                                        }
                                        int h;
                                        int m;
                                        int ss;
                                        if (int.TryParse(dt_hms[0], out h) && int.TryParse(dt_hms[1], out m) && int.TryParse(dt_hms[2], out ss)) {
                                            dt_hour = h;
                                            dt_minute = m;
                                            dt_second = ss;
                                        }
                                    }
                                    fti.ModifyDate = new DateTime(dt_year, dt_day, dt_month, dt_hour, dt_minute, dt_second, DateTimeKind.Local);
                                }
                            }
                            elencofiles.Add(fti);
                        }
                    }
                }
            }
            return elencofiles;
        }

        /// <summary>
        /// Lists a folder whose path is appended directly to the base URL, so it should begin with
        /// a slash; the raw text goes through TraduciLineeDIR1. Any network or server failure
        /// returns null, while a folder with no acceptable entries returns an empty list, so
        /// callers can tell the two cases apart.
        /// </summary>
        public List<FtpItem> GetList(string folder) {
            ListPath = folder;
            Thread.Sleep(50);
            try {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + folder);
                ftpRequest.Method = "LIST";
                ftpRequest.KeepAlive = KeepAlive;
                ftpRequest.Credentials = new NetworkCredential(User, Password);
                string res;
                using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
                    res = reader.ReadToEnd();
                }
                return TraduciLineeDIR1(res);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Calls Download_Once up to three times, waiting 200, 400 and then 600 ms after each
        /// failure. It returns true on the first success and false after the third failure, and the
        /// exception is discarded.
        /// </summary>
        public bool Download(string remoteFile, string localFile) {
            Thread.Sleep(20);
            for (int i = 1; i <= 3; i++) {
                try {
                    return Download_Once(remoteFile, localFile);
                } catch (Exception) {
                    Thread.Sleep(200 * i);
                    continue;
                }
            }
            return false;
        }
        /// <summary>
        /// A single attempt that throws on any failure instead of returning false, which is what
        /// lets Download retry. FileMode.Create overwrites an existing local file, so each retry
        /// starts from an empty file.
        /// </summary>
        public bool Download_Once(string remoteFile, string localFile) {
            int bufferSize = 2048;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + remoteFile);
            ftpRequest.Credentials = new NetworkCredential(User, Password);
            // Binary mode keeps the bytes unchanged, and passive mode has the client open the data
            // connection.
            ftpRequest.UseBinary = true;
            ftpRequest.UsePassive = true;
            ftpRequest.KeepAlive = this.KeepAlive;
            ftpRequest.Method = "RETR";
            using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
            using (Stream ftpStream = response.GetResponseStream())
            using (FileStream fs = new FileStream(localFile, FileMode.Create)) {
                byte[] buffer = new byte[bufferSize];
                int readCount;
                // Copies in 2048-byte chunks until Read returns zero, which marks the end of the
                // transfer.
                while ((readCount = ftpStream.Read(buffer, 0, bufferSize)) > 0) {
                    fs.Write(buffer, 0, readCount);
                }
            }
            return true;
        }

        public bool Upload (string localFile, string remoteFile) {
            try {
                // Unlike the other operations, this joins the base URL and the remote path with
                // exactly one slash, so a remote path works with or without a leading slash.
                var request = (FtpWebRequest)WebRequest.Create(Server.TrimEnd('/') +"/"+ remoteFile.TrimStart('/'));
                request.Credentials = new NetworkCredential(User, Password);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.UseBinary = true;
                request.UsePassive = true;
                request.KeepAlive = KeepAlive;
                // A null proxy sends the request straight to the instrument instead of through the
                // system proxy.
                request.Proxy = null;

                using (var fs = new FileStream(localFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var upstream = request.GetRequestStream())
                    fs.CopyTo(upstream);

                // The upload is confirmed only when the server reply is read after the data stream
                // has closed; the empty block just disposes that reply. Any failure, including a
                // missing local file, returns false.
                using (var response = (FtpWebResponse)request.GetResponse())
                {
                }

                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Same retry pattern as Download: three attempts with 200, 400 and 600 ms pauses, and
        /// false after the last failure.
        /// </summary>
        public bool DeleteFile(string fileName) {
            for (int i = 1; i <= 3; i++) {
                try {
                    return DeleteFile_once(fileName);
                } catch (Exception) {
                    Thread.Sleep(200 * i);
                    continue;
                }
            }
            return false;
        }
        /// <summary>
        /// Throws when the server refuses the delete, which is what lets DeleteFile retry. The path
        /// is appended to the base URL unchanged.
        /// </summary>
        public bool DeleteFile_once(string fileName) {
            bool ret = true;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + fileName);
            ftpRequest.Credentials = new NetworkCredential(User, Password);
            ftpRequest.UseBinary = true;
            ftpRequest.UsePassive = true;
            ftpRequest.KeepAlive = KeepAlive;
            ftpRequest.Method = "DELE";
            FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
            response.Close();
            return ret;
        }

        /// <summary>
        /// Sends an MKD request for a fixed path built into the code. Returns true when the server
        /// answers without error and false on any exception.
        /// </summary>
        public bool SetDateTime(DateTime dateTime) {
            bool ret = true;
            try {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + "/SET_ORA-2010-04-19-10-59-59");
                ftpRequest.Credentials = new NetworkCredential(User, Password);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = KeepAlive;
                ftpRequest.Method = "MKD";
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                response.Close();
            } catch {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Removes a folder with RMD. The path is appended to the base URL unchanged, and any
        /// failure returns false rather than throwing.
        /// </summary>
        public bool DeleteFolder(string folderName) {
            bool ret = true;
            try {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + folderName);
                ftpRequest.Credentials = new NetworkCredential(User, Password);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = KeepAlive;
                ftpRequest.Method = "RMD";
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                response.Close();
            } catch {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Creates one folder with MKD. Parent folders are not created along the way, and any
        /// failure returns false.
        /// </summary>
        public bool CreateFolder(string folderName) {
            bool ret = true;
            try {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(Server + folderName);
                ftpRequest.Credentials = new NetworkCredential(User, Password);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = KeepAlive;
                ftpRequest.Method = "MKD";
                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                response.Close();
            } catch {
                ret = false;
            }
            return ret;
        }
    }
}
