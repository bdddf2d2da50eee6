/*
 * Creates the About dialog for the application folder, shows it, disposes it and prints the
 * returned result.
 */
using System;
using TallaFen.Clr;

namespace TallaFenClrExample
{
    internal static class Program
    {
        private static void Main()
        {
            CalbetoAbout about = new CalbetoAbout(AppContext.BaseDirectory);
            int result = about.Show();
            about.Dispose();
            Console.WriteLine("Dialog result: " + result);
        }
    }
}
