/*
 * The window starts the game executable from the launcher's own folder with the arguments it was
 * given, then closes.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace garvizo
{
    public partial class MainWindow : Window
    {
        const string gameFileName = "RalnoDor.exe";

        string startArgs;

        public MainWindow(string args)
        {
            this.InitializeComponent();
            startArgs = args;
        }

        //启动游戏
        public void StartLaunch()
        {
            // If Process.Start throws, for example because the file is missing, Close is not
            // reached and the window stays open.
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + gameFileName, startArgs);
            this.Close();
        }
    }
}
