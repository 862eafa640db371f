using System;
using System.Collections.Generic;
using System.Configuration;
using log4net;

namespace DataASPSytem
{
    /// <summary>
    /// The program's settings, kept in appSettings of its config file and read from the file, so
    /// that what SetConfig writes is what they give from then on.
    /// </summary>
    public class Common
    {
        static readonly ILog _logger = LogManager.GetLogger(typeof(Common));

        public static string HospitalName
        {
            get { return Setting(OpenConfig(), "HospitalName"); }
        }

        public static SerialPortInfo serialInfo
        {
            get
            {
                Configuration config = OpenConfig();
                return new SerialPortInfo(Setting(config, "PortName"), Setting(config, "BaudRate"), Setting(config, "DataBit"), Setting(config, "StopBit"), Setting(config, "ParityBit"));
            }
        }

        /// <summary>
        /// Writes each key with the value at the same index into appSettings of the running
        /// program's config file. False when they cannot be written.
        /// </summary>
        public static bool SetConfig(List<string> keys, List<string> values)
        {
            try
            {
                Configuration config = OpenConfig();
                for (int i = 0; i < keys.Count; i++)
                {
                    config.AppSettings.Settings.Remove(keys[i]);
                    config.AppSettings.Settings.Add(keys[i], values[i]);
                }
                config.Save(ConfigurationSaveMode.Modified);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error("SetConfig:" + ex.Message);
                return false;
            }
        }

        private static Configuration OpenConfig()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        private static string Setting(Configuration config, string key)
        {
            KeyValueConfigurationElement setting = config.AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }
    }
}
