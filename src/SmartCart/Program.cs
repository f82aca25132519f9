/*
 * Runs a SmartCart window's message loop on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace SmartCart
{
	/// <summary>
	/// Starts SmartCart.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new SmartCart());
		}
	}
}
