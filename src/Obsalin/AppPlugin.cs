/*
 * Wraps one account for the host: it builds a working form and a template form around it, and
 * forwards Start, Stop and ResetCount to the working form.
 */
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmLordeNor FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;

            // Created first because the template form takes it as an argument.
            FrmPlugin = new FrmLordeNor(account,frmMenu);

            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // SERT turns its one-character input into one character that separates code and id.
            return Account.Code + Module1.SERT("\uF3CC", 893187037) + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public void Stop()
        {
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        public async Task Start()
        {
            FrmPlugin.Start();
        }
    }
}
