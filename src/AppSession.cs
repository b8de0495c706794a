/*
 * Holds the mutable state of one scraping run: search parameters, paging and scroll position,
 * processing flags, the collected leads and logs, and insert, update and ignore tallies. The
 * three-argument constructor seeds defaults and empty lists, while SetData swaps in new result and
 * log lists and refreshes the timestamp.
 */
namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }

        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public string Country { get; set; }

        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }

        public bool IsLoadImage { get; set; }
        public int Page { get; set; }
        public int ScrollKe { get; set; }

        public bool IsProcessing { get; set; }
        public bool IsStopScroll { get; set; }

        public AppSettings Cfg { get; set; }

        public System.Collections.Generic.List<LeadTarget> Targets { get; set; }

        public System.Collections.Generic.List<Lead> Results { get; set; }
        public System.Collections.Generic.List<Log> Logs { get; set; }
        public System.Collections.Generic.List<string> ListIds { get; set; }
        public System.Collections.Generic.List<string> ListIdsStr { get; set; }

        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }
        public System.DateTime LastUpdate { get; set; }

        public string LoginName { get; set; }
        public string PathMain { get; set; }
        public string LastCustomer { get; set; }
        public ScrapingStep ScrapingStep { get; set; }
        public int ToolId { get; set; }
        public int MenuId { get; set; }
        public int Id { get; set; }
        public int SessionId { get; set; }

        /// <summary>
        /// Leaves every property at its default, so the list properties stay null until assigned;
        /// code reading Results or Logs from such an instance must check for null.
        /// </summary>
        public AppSession()
        {
        }

        public AppSession(string code, string name, AppSettings cfg)
        {
            this.Code = code;
            Name = name;
            this.LastProcess = "";
            this.SearchKeyword = "";
            this.Category = "";
            this.Country = "";
            // The defaults cap the run at 10 targets and start page and scroll counting at 1, not
            // 0.
            this.TargetLimit = 10;
            this.IsDebug = false;
            IsLoadImage = false;
            this.Page = 1;
            this.ScrollKe = 1;
            this.IsProcessing = false;
            this.IsStopScroll = false;
            this.Cfg = cfg;
            Targets = new System.Collections.Generic.List<LeadTarget>();
            Results = new System.Collections.Generic.List<Lead>();
            Logs = new System.Collections.Generic.List<Log>();
            ListIds = new System.Collections.Generic.List<string>();
            ListIdsStr = new System.Collections.Generic.List<string>();
            this.JmlInsert = 0;
            this.JmlUpdate = 0;
            this.JmlIgnored = 0;
            // Recorded in UTC, as is the timestamp set by SetData.
            this.LastUpdate = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Stores the given list references rather than copying their items, so later changes the
        /// caller makes to those lists show through here; null arguments are stored as given.
        /// </summary>
        public void SetData(System.Collections.Generic.List<Lead> results, System.Collections.Generic.List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = System.DateTime.UtcNow;
        }
    }
}
