/*
 * Editor asset that runs an external extractor tool to pull localization files from a host into a
 * folder under Assets. ProcessImportOasisFiles builds the tool path and the -host and -directory
 * arguments from the two hidden fields. It then starts the process through the shell and blocks
 * until the tool exits, logging any exception and closing the process handle in every case.
 */
using UnityEngine;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace GallaNix.Localization
{

	[System.Serializable, CreateAssetMenu]
	public class LocalizationImporter : ScriptableObject
	{

		const string OASIS_EXTRACTOR_APP_PATH = "Tools/Oasis/Vendor.Tools.Oasis.Extractor.exe";
		const string EXECUTE_ARGUMENT_HOST = "-host ";
		const string EXECUTE_ARGUMENT_DIRECTORY = "-directory ";

        [HideInInspector]
        public string OasisUrl;
        [HideInInspector]
        public string ImportFilePath;

        public void ProcessImportOasisFiles()
		{
			string targetFilePath = Directory.GetCurrentDirectory();
			string app = targetFilePath + "/" + OASIS_EXTRACTOR_APP_PATH;
			string arguments = EXECUTE_ARGUMENT_HOST + QuoteArgument(OasisUrl);
			// ImportFilePath is relative to the Assets folder, and the tool receives it as an
			// absolute path.
			arguments += " " + EXECUTE_ARGUMENT_DIRECTORY + QuoteArgument(targetFilePath + "/Assets/" + ImportFilePath);

			Process myProcess = null;
			try
			{
				ProcessStartInfo info = new ProcessStartInfo(app);
				info.Arguments = arguments;
				info.CreateNoWindow = false;
				info.ErrorDialog = true;
				info.UseShellExecute = true;

				// Stream redirection requires UseShellExecute to be off, so the redirect flags
				// follow this value.
				if (info.UseShellExecute)
				{
					info.RedirectStandardOutput = false;
					info.RedirectStandardError = false;
					info.RedirectStandardInput = false;
				}
				else
				{
					info.RedirectStandardOutput = true;
					info.RedirectStandardError = true;
					info.RedirectStandardInput = true;
					info.StandardOutputEncoding = Encoding.UTF8;
					info.StandardErrorEncoding = Encoding.UTF8;
				}

				myProcess = Process.Start(info);

				if (!info.UseShellExecute)
				{
					UnityEngine.Debug.Log(myProcess.StandardOutput);
					UnityEngine.Debug.Log(myProcess.StandardError);
				}

				// Blocks the calling thread until the tool exits.
				myProcess.WaitForExit();
				
			} 
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError(ex.Message + "\n" + ex.StackTrace);
			}
			finally
			{
				if (myProcess != null)
				{
					myProcess.Close();
                }
			}
		}

		/// <summary>
		/// Drops double quotes and trailing backslashes, then quotes the value, so a backslash
		/// cannot escape the closing quote. For example, C:\out\ becomes "C:\out", and null becomes
		/// "".
		/// </summary>
		static string QuoteArgument(string value)
		{
			string safeValue = (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\');
			return "\"" + safeValue + "\"";
		}

	}
}
