using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace AISDataHandler
{
    /// <summary>
    /// Runs the add-in's Python scripts. Scripts, their settings files and the code tables share
    /// the data folder AISDataHandler beside the host's program folder. The interpreter is named by
    /// the environment variable AISDATAHANDLER_PYTHON, else python3.
    /// </summary>
    public class clsPython
    {
        #region Public variables
        public static string DataFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)), "AISDataHandler"); }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Saves the settings as sSettingsFileName in the data folder and runs sScript there with
        /// that file name as its argument, waiting until it ends. A script that fails throws with
        /// its error output, so the caller reports it.
        /// </summary>
        public void RunPythonScript(string sScript, XmlDocument xmlDocument, string sSettingsFileName)
        {
            xmlDocument.Save(Path.Combine(DataFolder, sSettingsFileName));

            ProcessStartInfo pStartInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("AISDATAHANDLER_PYTHON") ?? "python3", "\"" + sScript + "\" \"" + sSettingsFileName + "\"");
            pStartInfo.WorkingDirectory = DataFolder;
            pStartInfo.UseShellExecute = false;
            pStartInfo.CreateNoWindow = true;
            pStartInfo.RedirectStandardError = true;

            using (Process pProcess = Process.Start(pStartInfo))
            {
                string sErrors = pProcess.StandardError.ReadToEnd();
                pProcess.WaitForExit();
                if (pProcess.ExitCode != 0) { throw new ApplicationException(sScript + " failed:" + Environment.NewLine + sErrors); }
            }
        }
        #endregion
    }
}
