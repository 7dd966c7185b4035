using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using LanroVel.Conf;
using LanroVel.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanroVel.Utils
{
    /// <summary>
    /// The cloud platform: login and the upload of a logger's records. The platform answers
    /// {"success": true|false} as JSON.
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// Posts the account to the platform's login url; "True" when the platform accepts it.
        /// </summary>
        public static string LoginCloud(string url, string user, string password)
        {
            try
            {
                using (var client = new WebClient())
                {
                    byte[] reply = client.UploadValues(url, new NameValueCollection { { "userName", user }, { "password", password } });
                    return Success(Encoding.UTF8.GetString(reply)).ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                return false.ToString();
            }
        }

        /// <summary>
        /// Uploads the records of the logger with serialNum (saved as data set parameterID) to
        /// the platform, with the account of conf.
        /// </summary>
        public static bool AutoUploadFile(List<Parameters> list, UploadConf conf, int parameterID, string serialNum)
        {
            try
            {
                Parameters p = list.Find(x => x.SerialNum == serialNum);
                string body = JsonConvert.SerializeObject(new
                {
                    userName = conf.UserName,
                    password = conf.Password,
                    parameterID,
                    serialNum,
                    modelDesc = p.ModelDesc,
                    records = p.RecordDT
                });
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string url = string.Format("http://{0}/apiUploadAction.do", conf.IPAdd);
                    return Success(client.UploadString(url, body));
                }
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                return false;
            }
        }

        private static bool Success(string reply)
        {
            return (bool?)JObject.Parse(reply)["success"] == true;
        }
    }
}
