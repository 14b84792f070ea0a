/*
 * Holds the changing state of one collection run. The constructor gives every list an empty
 * instance and sets counters, paging and flags to fixed starting values. SetData later swaps in
 * new result and log lists and restamps the time.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }
        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }
        public bool IsLoadImage { get; set; }
        public int Page { get; set; }
        public int ScrollKe { get; set; }
        public bool IsProcessing { get; set; }
        public bool IsStopScroll { get; set; }
        public AppSettings Cfg { get; set; }
        public List<LeadTarget> Targets { get; set; }
        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }
        /// <summary>
        /// These counters start at zero, and SetData never resets them.
        /// </summary>
        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppSession" /> class.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // The default target limit is 10, and callers may overwrite it before a run.
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            // Page and scroll counters are one-based, so both start at 1.
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // This timestamp uses UTC, the same clock SetData uses when it refreshes this value.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <param name="logs">The logs.</param>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            // Stores the given list references as they are, with no copy or null check, so the
            // caller's later changes show through here. Targets, the ID lists and the counters
            // stay untouched.
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
