/*
 * The working form: a keyword box, the leads, the logs and the counters. Start runs one collection
 * from the site at OLX_URL on a worker thread, which ends once the form is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
    public class FrmLordeNor : Form
    {
        public readonly AppSession Session;
        /// <summary>
        /// Each of the four controls below is laid out by its Dock setting once AddRange places it
        /// in the form's Controls collection.
        /// </summary>
        private readonly TextBox txtKeyword = new TextBox { Dock = DockStyle.Top };
        private readonly DataGridView gridResults = new DataGridView { Dock = DockStyle.Fill };
        private readonly DataGridView gridLogs = new DataGridView { Dock = DockStyle.Bottom };
        private readonly Label lblCount = new Label { Dock = DockStyle.Bottom };
        private readonly Random random = new Random();

        public FrmLordeNor(Account account, dynamic frmMenu)
        {
            Session = new AppSession(account.Code, account.Id, new AppSettings());
            // The box's text is copied into Session.SearchKeyword on every change, and Collect
            // reads only the session, so setting SearchKeyword directly, as the tests do, works
            // the same as typing.
            txtKeyword.TextChanged += (sender, e) => Session.SearchKeyword = txtKeyword.Text;
            // gridResults comes first in the collection, so its Fill is laid out last and takes
            // the space the docked grid, label and box leave.
            Controls.AddRange(new Control[] { gridResults, gridLogs, lblCount, txtKeyword });
            ShowSession();
        }

        public void Start()
        {
            // IsProcessing is set on the calling thread before the work item is queued, so a
            // second Start right after the first returns here and only one worker runs.
            if (Session.IsProcessing)
            {
                return;
            }
            Session.IsProcessing = true;
            ThreadPool.QueueUserWorkItem(state => Collect());
        }

        public void ResetCount()
        {
            // Only the counters are zeroed: Results, Logs and ListIds stay, so an id kept earlier
            // still counts as an update on the next run.
            Session.JmlInsert = 0;
            Session.JmlUpdate = 0;
            Session.JmlIgnored = 0;
            ShowSession();
        }

        private void Collect()
        {
            // Results and logs start fresh on each run, while ListIds persists and decides insert
            // versus update.
            Session.SetData(new List<Lead>(), new List<Log>());
            Session.Targets.Clear();
            AppSettings cfg = Session.Cfg;
            var web = new WebClient { Encoding = Encoding.UTF8 };
            // Paths below are relative, so the base address needs its trailing slash for "search"
            // and "users/" to resolve under it.
            web.BaseAddress = Environment.GetEnvironmentVariable("OLX_URL") ?? "https://www.olx.co.id/api/";
            try
            {
                // Pages are fetched until TargetLimit targets are held, a page comes back empty,
                // or the form is gone.
                for (Session.Page = 1; Session.Targets.Count < Session.TargetLimit; Session.Page++)
                {
                    Wait(Session.Page > 1, cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                    var found = JsonConvert.DeserializeObject<List<LeadTarget>>(web.DownloadString(
                        "search?q=" + Uri.EscapeDataString(Session.SearchKeyword) + "&page=" + Session.Page));
                    // Take trims the last page: with a limit of 3, two targets held and a page of
                    // 2, only 1 is added.
                    Session.Targets.AddRange(found.Take(Session.TargetLimit - Session.Targets.Count));
                    // Step runs before the empty check, so even an empty page is logged before the
                    // loop ends.
                    if (!Step("Page " + Session.Page + ": " + found.Count) || found.Count == 0)
                    {
                        break;
                    }
                }
                // Closing the form ends the run between sellers instead of fetching the rest.
                for (int i = 0; i < Session.Targets.Count && !IsDisposed; i++)
                {
                    Wait(i > 0, cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                    LeadTarget target = Session.Targets[i];
                    OlxUserData seller = JsonConvert.DeserializeObject<OlxUser>(web.DownloadString("users/" + target.UserId)).data;
                    // Ignored sellers are not added to ListIds, so a later run can still insert
                    // them.
                    if (string.IsNullOrEmpty(seller.Phone) && cfg.IsSaveOnlyHasPhone)
                    {
                        Session.JmlIgnored++;
                        Step("Ignored " + target.Id);
                        continue;
                    }
                    if (Session.ListIds.Contains(target.Id))
                    {
                        Session.JmlUpdate++;
                    }
                    else
                    {
                        Session.ListIds.Add(target.Id);
                        Session.JmlInsert++;
                    }
                    Session.Results.Add(new Lead { Id = target.Id, Title = target.Title, Name = seller.Name, Phone = seller.Phone });
                    Step("Lead " + target.Id);
                }
                Step("Done");
            }
            catch (Exception ex)
            {
                // Any failure, such as a WebException for a 404 answer, ends the run with its
                // message as the last log and LastProcess.
                Step(ex.Message);
            }
            // Reached after a failure too, so a new Start is accepted and waiters on IsProcessing
            // return.
            Session.IsProcessing = false;
        }

        private void Wait(bool between, int min, int max)
        {
            if (between)
            {
                // Random.Next excludes its upper bound, so max + 1 makes max reachable: min 2 and
                // max 5 sleep 2 to 5 whole seconds.
                Thread.Sleep(random.Next(min, max + 1) * 1000);
            }
        }

        /// <summary>
        /// Called on the worker thread; the refresh is posted to the UI thread, and only once a
        /// handle exists, since BeginInvoke needs one. The false return once the form is disposed
        /// stops the page loop.
        /// </summary>
        private bool Step(string process)
        {
            Session.LastProcess = process;
            Session.Logs.Add(new Log { Time = DateTime.Now, Message = process });
            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke((Action)ShowSession);
            }
            return !IsDisposed;
        }

        private void ShowSession()
        {
            if (!IsDisposed)
            {
                // ToArray binds each grid to a snapshot, so the worker can keep adding to the
                // lists while the grid shows a copy.
                gridResults.DataSource = Session.Results.ToArray();
                gridLogs.DataSource = Session.Logs.ToArray();
                lblCount.Text = "Insert " + Session.JmlInsert + ", update " + Session.JmlUpdate
                    + ", ignored " + Session.JmlIgnored + ": " + Session.LastProcess;
            }
        }
    }
}
