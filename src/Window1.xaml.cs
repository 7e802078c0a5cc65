/*
 * Runs a pre-launch step and then opens the main window with a launch argument string. Init picks
 * a version-file URL and, if it exists, downloads it next to the executable. The download callback
 * reads it as JSON, overwrites it with its DES-encrypted text and passes the zip version to
 * VersionCheck. Without a file or a readable version, it goes straight to StartGame, which builds
 * the arguments, opens MainWindow and closes this window.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace garvizo
{
	public partial class Window1 : Window
	{
        const string preFix = "RalnoDorLoader=1";
        const string channelID = "w21";


        const string remoteIniPath = "http://cdn.launcher.example/ub02/cn/pc/w21/pc_ver_{0}.txt";
        const string originIniPath = "http://cdn.launcher.example/ub02/cn/pc/w21/pc_ver.txt";

		const string verFileName = "pc_ver.txt";
        const int maxCheckVer = 10;

		public Window1()
		{
			this.InitializeComponent();
        }
        public void Init()
        {
            LoadGameConfig();
        }

        private void LoadGameConfig()
        {
            string iniSavePath = AppDomain.CurrentDomain.BaseDirectory + verFileName;
            // GetRemoteVerPath returns the unnumbered URL without probing it, so this check is
            // what covers that fallback.
            string iniRemotePath = GetRemoteVerPath();
            if (DownLoadUtil.HttpFileExist(iniRemotePath))
                DownloadHttpFile(iniRemotePath, iniSavePath, OnIniDownLoad);
            else
                StartGame();
        }

        private string GetRemoteVerPath()
        {
            string urlPath="";
            // The highest number wins: if files 3 and 7 both exist, 10 down to 8 miss and file 7
            // is returned; each probe is its own existence request.
            for (int i = maxCheckVer; i > 0; i--)
            {
                urlPath = string.Format(remoteIniPath,i);
                if (DownLoadUtil.HttpFileExist(urlPath))
                    return urlPath;
            }
            return originIniPath;
        }

        private void OnIniDownLoad()
        {
            string iniPath = AppDomain.CurrentDomain.BaseDirectory + verFileName;
            int[] vers = new int[2];
            VersionData ver;
            string origin;
            ver = JsonHelper.ReadJson(iniPath, out origin);
            // When no version is read, the file stays as downloaded and the game launches anyway.
            if (ver == null)
            {
                StartGame();
                return;
            }

            vers[0] = ver.zipVer;
            // The plain text returned through origin is replaced on disk by its encrypted form.
            string msgStr = DESCrypter.Encrypt(origin,"DES_KEY_PLACEHOLDER");
            using (StreamWriter writer = new StreamWriter(iniPath))
            {
                writer.WriteLine(msgStr);
            }

            VersionCheck.InitVersion(vers);
            StartGame();
        }

        private void StartGame()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(preFix);//启动参数前缀
            sb.Append(";channelID=");
            sb.Append(channelID);

            string[] args = Environment.GetCommandLineArgs();

            if (args != null)
            {
                // Index 0 is the executable path, so scanning starts at 1. Arguments without '='
                // are dropped; "--mode=fast" loses its dashes and becomes ";mode=fast", giving
                // "RalnoDorLoader=1;channelID=w21;mode=fast". The split limit of 2 keeps any later
                // '=' in the value.
                for (int i = 1; i < args.Length; i++)
                {
                    string arg = args[i];
                    arg = arg.TrimStart('-');
                    string[] param = arg.Split(new char[] { '=' }, 2);
                    if (param.Length == 2)
                    {
                        // setSetupName is consumed here and not forwarded to the main window.
                        if (param[0] == "setSetupName")
                            InitLoginParam(param[1]);
                        else
                        {
                            sb.Append(";");
                            sb.Append(arg);
                        }
                    }
                }
            }

            ShowMainWindow(sb.ToString());
        }

        private void ShowMainWindow(string args)
        {
            MainWindow win = new MainWindow(args);
            win.Show();
            win.StartLaunch();//loader启动
            this.Close(); //close win1
        }

        private void InitLoginParam(string str)
        {
            // Only text after the first underscore is saved: "abc_123" writes "123", and a value
            // with no underscore leaves login_param.txt untouched.
            int index = str.IndexOf("_");
            if (index == -1)
                return;

            string filePath = AppDomain.CurrentDomain.BaseDirectory + "login_param.txt";
            if (!File.Exists(filePath))
                File.Create(filePath).Close();

            // The writer overwrites any earlier contents rather than appending.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                writer.Write(str.Substring(index + 1));
            }
        }

        //下载文件
        public void DownloadHttpFile(string http_url, string save_path, Action OnFileDown)
		{
			WebResponse response = null;
			WebRequest wReq = null;

			wReq = WebRequest.Create(http_url);
			// The request is synchronous, so the caller's thread waits for the whole download.
			response = wReq.GetResponse();
			if (response == null)
			{
				return;
			}
            //得到输入流和准备输出的流

            using (Stream stream = response.GetResponseStream())
            using (Stream output = new FileStream(save_path, FileMode.Create))
            {
                //写入文件流
                byte[] bytes = new byte[1024];
                int size = stream.Read(bytes, 0, bytes.Length);
                // Copies in 1024-byte chunks until Read returns 0 at the end of the stream;
                // FileMode.Create truncates any earlier file.
                while (size > 0)
                {
                    output.Write(bytes, 0, size);
                    size = stream.Read(bytes, 0, bytes.Length);
                }
            }

            // The callback runs only after both streams are disposed, so OnIniDownLoad reads a
            // complete, closed file.
            if (OnFileDown != null)
                OnFileDown();
		}
	}
}
