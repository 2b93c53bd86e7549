/*
 * An installer that setup tools run. On Install it takes the folder of the installed assembly from
 * the "assemblypath" context parameter and runs a CP210x driver installer from that folder's
 * "drivers" subfolder. The executable is the x64 or x86 build, chosen by OS bitness, run through a
 * hidden cmd.exe, and Install waits for it to finish. After commit it starts Pult.exe from this
 * assembly's folder. Errors are shown in message boxes and swallowed, so a failed driver step does
 * not throw out of Install.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InstallDriverLib
{
	[RunInstaller(true)]
	public class DriverInstaller:System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		

		[DllImport("DIFXApi.dll", CharSet=CharSet.Unicode)]
		public static extern int DriverPackagePreinstall(string DriverPackageInfPath, int Flags);

		public DriverInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();

			this.Committing += new InstallEventHandler(this.DriverInstaller_Committing);
			// Committed fires only after the whole installation is committed, so the program is
			// launched once its files are in place.
			this.Committed +=new InstallEventHandler(Installer_Committed);

		}

		private void DriverInstaller_Committing(object sender, InstallEventArgs e)
		{
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			try
			{
				string actionName = "";
				string projectPath = "";
		

				// With no parameters, projectPath stays empty and the driver folder becomes
				// "\drivers", relative to the current drive root.
				if (Context.Parameters.Count > 0)
				{
					// Keys are compared case-insensitively; if two keys differ only in case, the
					// later one wins.
					foreach (string key in Context.Parameters.Keys)
					{
						if ((key.ToLower()).Equals("action"))
						{
							actionName = Context.Parameters[key];
						}
						
						if ((key.ToLower()).Equals("assemblypath"))
						{
							projectPath = Context.Parameters[key];
						}
					}

					

					// Example: "C:\App\InstallDriverLib.dll" becomes "C:\App". Without a
					// backslash, or without an assemblypath key, LastIndexOf returns -1 and
					// Substring throws, which the catch below reports.
					projectPath = projectPath.Substring(0, projectPath.LastIndexOf("\\"));
				}
				DriverInstall(projectPath+"\\drivers");

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		public override void Commit(IDictionary savedState)
		{
			base.Commit(savedState);
		}
		public override void Rollback(IDictionary savedState)
		{
			base.Rollback(savedState);
		}
		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);
		}

		// Установка драйверов

		public static void DriverInstall(string driverFolderPath)//параметр - путь к заранее подготовленной папке с драйверами
		{


			try
			{
					System.Diagnostics.Process cmd = new System.Diagnostics.Process();
				cmd.StartInfo.UseShellExecute = false;
				cmd.StartInfo.CreateNoWindow = true;
				cmd.StartInfo.RedirectStandardOutput = true;
				cmd.StartInfo.RedirectStandardError = true;
				cmd.StartInfo.FileName = "cmd.exe";

					string driverPackagePath = driverFolderPath + "\\" + "CP210xVCPInstaller_x86.exe";
					// Quoting keeps a path with spaces as one argument for cmd /c.
					string quotedPath = @"""" + driverPackagePath + @"""";


				// On a 64-bit OS the x64 package replaces the x86 default set above.
				if (Environment.Is64BitOperatingSystem)
				{
					driverPackagePath = driverFolderPath + "\\" + "CP210xVCPInstaller_x64.exe";
					quotedPath = @"""" + driverPackagePath + @"""";
				};


				if (System.IO.File.Exists(driverPackagePath))
				{
					cmd.StartInfo.Arguments = @"/c " + quotedPath;
					cmd.Start();
					// Blocks the setup until the driver installer exits; its exit code is not
					// checked.
					cmd.WaitForExit();
					cmd.Dispose();
				}
				else { MessageBox.Show("driver not found"); }
			}




			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}

			return;
		}

		private void Installer_Committed(object sender, InstallEventArgs e)
		{
			// Setting the current directory first lets Pult.exe inherit the install folder as its
			// working directory.
			System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
			System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Pult.exe");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// DriverInstaller
		}
		#endregion
	}

}
