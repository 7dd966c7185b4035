using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using LanroVel.Consts;
using LanroVel.Controls;
using LanroVel.Models;
using LanroVel.Utils;
using Newtonsoft.Json;

namespace LanroVel.Conf
{
    /// <summary>
    /// The mail settings (config "GeneralEmail") and the mailing of a logger's Excel report with
    /// its curve image to the recipients.
    /// </summary>
    public class Email
    {
        public string Server = "";
        public int Port = 25;
        public bool EnableSsl;
        /// <summary>The sender's address, also the SMTP account.</summary>
        public string Account = "";
        public string Password = "";
        /// <summary>The recipients' addresses, separated by ";" or ",".</summary>
        public string Recipients = "";

        [JsonIgnore]
        public List<Parameters> listPar;
        [JsonIgnore]
        public string bodyMessage;
        /// <summary>True: the data report; false: the security notice.</summary>
        [JsonIgnore]
        public bool GeneralOrSecurity;
        private string reportFile;

        /// <summary>
        /// Writes the Excel report of listPar's logger, with the curve image Curve.SaveBtmp left,
        /// to a temporary file that the mail attaches.
        /// </summary>
        public bool ExportReportExcel()
        {
            try
            {
                Parameters p = listPar[0];
                reportFile = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1:yyyyMMddHHmmss}.xls", p.SerialNum, DateTime.Now));
                return new ExportReport(0).ExportExcelSingle(p, reportFile, DateTime.Now.ToString(Default.DateTimeFormat), Curve.PicPath);
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the report and shows whether it went.
        /// </summary>
        public void SendEmail()
        {
            string error = Send();
            if (error == null)
                Message.ShowInfo(T._("发送邮件成功"));
            else
                Message.ShowError(T._("发送邮件失败") + "\r\n" + error);
        }

        /// <summary>
        /// Sends the report over SMTP; null when it went, otherwise why it did not.
        /// </summary>
        internal string Send()
        {
            try
            {
                using (var mail = new MailMessage())
                using (var client = new SmtpClient(Server, Port))
                {
                    mail.From = new MailAddress(Account);
                    foreach (string to in Recipients.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        mail.To.Add(to.Trim());
                    }
                    string subject = GeneralOrSecurity ? T._("记录仪数据报告") : T._("记录仪安全通知");
                    mail.Subject = string.Format("{0} {1}", subject, listPar[0].SerialNum);
                    mail.Body = bodyMessage ?? "";
                    mail.Attachments.Add(new Attachment(reportFile));
                    client.EnableSsl = EnableSsl;
                    if (Password != "")
                    {
                        client.Credentials = new NetworkCredential(Account, Password);
                    }
                    client.Send(mail);
                }
                logger.Info(Actions.SYSTEM_EVENT, T._("发送邮件成功") + " " + Recipients);
                return null;
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                return ex.InnerException == null ? ex.Message : ex.Message + " " + ex.InnerException.Message;
            }
        }
    }
}
