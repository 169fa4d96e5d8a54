/*
 * Runs one site scan inside a document pane. ProcessSite stores the profile and settings, adds the
 * site node to the links control and starts the SiteProcessor. The processor calls OnLinkProcessed
 * back, and each call adds the page, copies the error count, moves the state forward and raises
 * ProgressUpdate. Selection changes in the links control are raised again as SelectedPageChanged.
 * Both are bubbling routed events, so ancestor elements can handle them and then read
 * SelectedPage, State, ErrorCount and IsWorking.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock;

namespace WebsiteSecurityMonitor
{       
    public partial class DocumentCtrl : DocumentContent
    {
        public static readonly RoutedEvent SelectedPageChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedPageChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(DocumentCtrl));

        public event RoutedEventHandler SelectedPageChanged
        {
            add { AddHandler(SelectedPageChangedEvent, value); }
            remove { RemoveHandler(SelectedPageChangedEvent, value); }
        }

        public static readonly RoutedEvent ProgressUpdateEvent =
            EventManager.RegisterRoutedEvent("ProgressUpdate", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(DocumentCtrl));

        public event RoutedEventHandler ProgressUpdate
        {
            add { AddHandler(ProgressUpdateEvent, value); }
            remove { RemoveHandler(ProgressUpdateEvent, value); }
        }

        void RaiseSelectedPageChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(DocumentCtrl.SelectedPageChangedEvent);
            RaiseEvent(newEventArgs);
        }

        void RaiseProgressUpdateEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(DocumentCtrl.ProgressUpdateEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Reads straight from the links control; this class keeps no copy of the selection.
        /// </summary>
        public PageItem SelectedPage
        {
            get { return this.ctrlLinks.SelectedPage; }
        }

        private SiteProfile profile { get; set; }
        private AppSettings settings { get; set; }
        
        private SiteProcessor processor = new SiteProcessor();

        public DocumentCtrl()
        {
            InitializeComponent();
            // The processor is wired in the constructor, so the callback is in place before any
            // ProcessSite call.
            processor.notifyWindow = this;
            processor.OnLinkProcessed = new OnLinkProcessedDelegate(this.OnLinkProcessed);
        }

        public void ProcessSite(SiteProfile _profile, AppSettings _settings)
        {
            profile = _profile;
            settings = _settings;

            ctrlLinks.AddSiteItem(profile);

            // The state is Starting until the first callback moves it to Analyzing.
            state = ProcessorState.Starting;
            processor.ProcessSite(profile, settings);
        }

        public void AbortSite()
        {
            // The state is set to Stopping before Abort, so callbacks arriving afterwards do not
            // overwrite it with Analyzing.
            state = ProcessorState.Stopping;
            processor.Abort();
        }

        public bool IsWorking
        {
            get { return processor.IsWorking; }
        }

        private ProcessorState state;
        public ProcessorState State
        {
            get { return state; }
        }

        /// <summary>
        /// This value is overwritten from the site statistics on every callback.
        /// </summary>
        public int ErrorCount { get; set; }

        private void ctrlLinks_SelectedPageChanged(object sender, RoutedEventArgs e)
        {
            RaiseSelectedPageChangedEvent();
        }

        /// <summary>
        /// A null page updates only the statistics and state. State steps: Starting or Analyzing
        /// become Analyzing, Stopping stays, and any state becomes Ready once the processor reports
        /// it is no longer working.
        /// </summary>
        private void OnLinkProcessed(SiteStatistics siteStats, PageItem page)
        {
            if (page != null)
            {
                ctrlLinks.AddPageItem(page);
            }

            this.ErrorCount = siteStats.ErrorCount;

            if (state != ProcessorState.Stopping)
            {
                state = ProcessorState.Analyzing;
            }
            
            // This check runs after the Analyzing step, so the last callback ends in Ready whether
            // or not a stop was requested.
            if (!IsWorking)
            {
                state = ProcessorState.Ready;
            }            

            RaiseProgressUpdateEvent();
        }        
    }
}
