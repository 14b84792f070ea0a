/*
 * Plays the host program's part: loads the plug-in for the account CODE ID, shows its form owned by
 * a small menu, whose buttons call Start, ResetCount and Stop.
 */
using System;
using System.Windows.Forms;

namespace Obsalin
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var menu = new Form();
            var plugin = new AppPlugin(new Account { Code = args[0], Id = args[1] }, menu);
            Console.WriteLine(plugin.Name());
            var start = new Button { Text = "Start", Dock = DockStyle.Top };
            var resetCount = new Button { Text = "Reset count", Dock = DockStyle.Top };
            var stop = new Button { Text = "Stop", Dock = DockStyle.Top };
            start.Click += (sender, e) => plugin.Start();
            resetCount.Click += (sender, e) => plugin.ResetCount();
            stop.Click += (sender, e) => plugin.Stop();
            menu.Controls.AddRange(new Control[] { stop, resetCount, start });
            menu.Shown += (sender, e) => plugin.PluginForm().Show(menu);
            Application.Run(menu);
        }
    }
}
