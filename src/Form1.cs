/*
 * Acts as a silent launcher: if the companion executable sits in the startup directory, the
 * command-line arguments are parsed into Options, the patient data is written as an XML file
 * beside the executable, and the companion is started. The form opens minimized and quits once it
 * loads, so all work happens in the constructor. If parsing fails or the file cannot be written,
 * nothing is started.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace SelsaTor
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		public Form1(string[] Args)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The check uses the startup directory, not the current one, so the launcher must be
			// installed next to the companion.
			if(System.IO.File.Exists(Application.StartupPath + "\\IbLink.exe"))
			{
				Options options = new Options();
				if(CommandLine.CommandLineParser.Default.ParseArguments(Args, options))
				{
					// Only null versus non-null matters here: non-null means the file was written,
					// and the returned text is not used.
					if(WriteXml(options.FirstName, 
						options.LastName, 
						options.SSN, 
						options.PatientManagementId, 
						options.RemoveCenturyFromSSN) != null)
					{
						// The companion runs with the TEMP environment folder as its working
						// directory, while the XML file stays in the startup directory.
						System.Diagnostics.Process.Start(new ProcessStartInfo { WorkingDirectory = System.Environment.GetEnvironmentVariable("TEMP"),
																					   FileName = Application.StartupPath + "\\IbLink.exe", 
																					   UseShellExecute = false
						});
					}
				}
			}
			else
			{
				MessageBox.Show("Kan inte hitta IBLink.exe!\nSe till att SelsaTor ligger i samma katalog som IBLink.exe", "IBLink saknas", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

		}

		private string WriteXml(string firstName, string lastName, string SSN, string patientManagementId, string removeCenturyFromSSN)
		{
			//Check if user wants to remove Century from SSN
			string normalizedSSN = SSN;
			bool removeCentury = false;
			// Only a value that parses as true removes the century, so null, empty or unparsable
			// text leaves the SSN unchanged; for example "19801231" becomes "801231".
			if (Boolean.TryParse(removeCenturyFromSSN, out removeCentury) && removeCentury)
			{
				//Remove Century from SSN
				normalizedSSN = SSN.Substring(2, normalizedSSN.Length -2);
			}

			// Values are escaped, so names containing markup characters keep the XML structure.
			string xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" +
				"<IbLink><AppData><Host><Name></Name><IP></IP><HWnd></HWnd></Host>" +
				"<Link><Name>Lanmevio</Name><Mode>Foreground</Mode><UniqueID>SSN</UniqueID><Date></Date><Time></Time></Link>" +
				"</AppData><LanmevioData><Patient>" +
				"<PatID>" + System.Security.SecurityElement.Escape(patientManagementId) + "</PatID>" +
				"<Name>" + System.Security.SecurityElement.Escape(lastName) + "</Name>" +
				"<FirstName>" + System.Security.SecurityElement.Escape(firstName) + "</FirstName>" +
				"<BirthDate>1900-01-01</BirthDate>" +
				"<SSN>" + System.Security.SecurityElement.Escape(normalizedSSN) + "</SSN>" +
				"<Gender></Gender>" +
				"<Address1></Address1>" +
				"<Address2></Address2>" +
				"<PostalCode></PostalCode>" +
				"<PostalOffice></PostalOffice>" +
				"<CountryCode></CountryCode>" +
				"<PhoneHome></PhoneHome>" +
				"<PhoneWork></PhoneWork>" +
				"<Mobile></Mobile>" +
				"<Fax></Fax>" +
				"<Email></Email>" +
				"</Patient>" +
				"<Provider>" +
				"<Title></Title>" +
				"<Name></Name>" +
				"<FirstName></FirstName>" +
				"</Provider>" +
				"</LanmevioData>" +
				"</IbLink>";

			try
			{
				// Passing false overwrites any earlier file instead of appending to it.
				StreamWriter xmlFile = new StreamWriter(Application.StartupPath + "\\iblink.xml", false, Encoding.Default);
				xmlFile.Write(xml);
				xmlFile.Close();
			}
			catch (Exception ex)
			{
				// On a write failure the message is shown and the companion is not started.
				MessageBox.Show(ex.Message);
				// Null tells the constructor that the write failed.
				return null;
			}
			return xml;
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(375, 53);
			this.Name = "Form1";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SelsaTor";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Exiting on load ends the message loop once the constructor's work is done, so no window
		/// stays open.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
	}
}
