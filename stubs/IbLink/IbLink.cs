// Stand-in for IbLink.exe, the journal system's companion program, which can't be had here.
// It reads the patient from iblink.xml in its own folder and prints one line of what it got.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace IbLink
{
	public class Program
	{
		static int Main()
		{
			var output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true };
			try
			{
				// Mono keeps the starter's backslash in this assembly's path.
				string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
				var xml = new XmlDocument();
				xml.Load(Path.Combine(folder, "iblink.xml"));
				XmlNode patient = xml.SelectSingleNode("/IbLink/LanmevioData/Patient");
				output.WriteLine("IbLink: PatID={0} Name={1} FirstName={2} SSN={3} in {4}", patient["PatID"].InnerText,
					patient["Name"].InnerText, patient["FirstName"].InnerText, patient["SSN"].InnerText, Environment.CurrentDirectory);
				return 0;
			}
			catch (Exception ex)
			{
				output.WriteLine("IbLink: can't read iblink.xml: " + ex.Message);
				return 1;
			}
		}
	}
}
