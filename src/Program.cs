/*
 * Starts the program by running Form1 on the application message loop.
 */
using System;
using System.Windows.Forms;

namespace SmartDeviceProject1
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
