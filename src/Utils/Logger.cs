using System;
using LanroVel.Consts;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace LanroVel.Utils
{
    /// <summary>
    /// What a log line is about; with the compliance module on it is the audit trail's action.
    /// </summary>
    public enum Actions
    {
        SYSTEM_EVENT,
        LOGIN,
        LOGOUT,
        DOWNLOAD_DATA,
        SAVE_DATA,
        IMPORT_DATA,
        CONFIGURE_DEVICE,
    }

    /// <summary>
    /// The program's log: a file beside the program and, with the compliance module on, the
    /// audit trail in the database (the logged-in user and the data set's id when given).
    /// </summary>
    public static class logger
    {
        private static readonly Logger log = createLog();

        private static Logger createLog()
        {
            var config = new LoggingConfiguration();
            var file = new FileTarget("file")
            {
                FileName = "${basedir}/logs/${shortdate}.log",
                Layout = "${longdate} ${level:uppercase=true} ${message}"
            };
            config.AddRuleForAllLevels(file);
            LogManager.Configuration = config;
            return LogManager.GetLogger("LanroVel");
        }

        public static void Info(Actions action, string details, int parameterID = 0)
        {
            log.Info("{0} {1}", action, details);
            if (Public.EnableFDAModule)
            {
                Db.GetDb().AddLog(Public.LoginUser.Username, action.ToString(), details, parameterID);
            }
        }

        public static void Debug(Actions action, string details)
        {
            log.Debug("{0} {1}", action, details);
        }

        public static void Error(Actions action, string details)
        {
            log.Error("{0} {1}", action, details);
        }
    }
}
