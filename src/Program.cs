/*
 * Runs the HostAwait window, passing it the first command-line argument parsed as an integer.
 */
using System;
using System.Windows.Forms;

namespace PokerGameNEAProj
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new HostAwait(int.Parse(args[0])));
        }
    }
}
