using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;

namespace Netiffer {
    static class Program {
        static public bool bAdministrator;
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 현재 로그인 계정의 권한 확인 (관리자모드?)
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            bAdministrator = principal.IsInRole(WindowsBuiltInRole.Administrator);

            // A non-elevated run relaunches itself through the shell's "runas" verb and then
            // returns, so only the elevated copy shows the form.
            if (bAdministrator == false)
            {
                // 현재 프로세스 실행하기
                ProcessStartInfo startupInfo = new ProcessStartInfo();
                // The "runas" verb is honoured only through the shell, so UseShellExecute must
                // stay true.
                startupInfo.UseShellExecute = true;
                startupInfo.WorkingDirectory = Environment.CurrentDirectory;
                startupInfo.FileName = Application.ExecutablePath;
                startupInfo.Verb = "runas";

                // If the relaunch throws, typically because the elevation prompt was declined, the
                // tool still opens without administrator rights.
                try
                {
                    Process.Start(startupInfo);
                }
                catch
                {
                    Application.Run(new frmMain());
                }
            }
            else
            {
                Application.Run(new frmMain());
            }
        }
    }
}
