using System;
using System.Windows.Forms;

namespace SelsaTor
{
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				Application.Run(new Form1(args));
			}
			// Under Mono, Form1_Load's Application.Exit disposes the form while Run is still showing it.
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
